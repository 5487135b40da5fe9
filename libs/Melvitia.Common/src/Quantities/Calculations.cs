using System;
using Melvitia.Utils;
using Melvitia.Utils.ConvertUtils;

namespace Melvitia.Quantities
{
    /// <summary>
    /// Conversions of sensor quantities: Pt1000 resistance (ohm) by the Callendar-Van Dusen
    /// relation of IEC 60751, type K thermocouple voltage (mV) by the ITS-90 reference
    /// polynomials, and the line through two points.
    /// </summary>
    public static class Calculations
    {
        #region Constants
        private const double PT_R0 = 1000.0;
        private const double PT_A = 3.9083e-3;
        private const double PT_B = -5.775e-7;
        private const double PT_C = -4.183e-12;

        // Voltage (mV) from temperature (degC), -270 to 0 degC.
        private static readonly double[] K_E_NEG =
        {
            0.0, 0.394501280250e-1, 0.236223735980e-4, -0.328589067840e-6, -0.499048287770e-8,
            -0.675090591730e-10, -0.574103274280e-12, -0.310888728940e-14, -0.104516093650e-16,
            -0.198892668780e-19, -0.163226974860e-22
        };
        // Voltage (mV) from temperature (degC), 0 to 1372 degC, plus the exponential term below.
        private static readonly double[] K_E_POS =
        {
            -0.176004136860e-1, 0.389212049750e-1, 0.185587700320e-4, -0.994575928740e-7,
            0.318409457190e-9, -0.560728448890e-12, 0.560750590590e-15, -0.320207200030e-18,
            0.971511471520e-22, -0.121047212750e-25
        };
        private const double K_A0 = 0.118597600000;
        private const double K_A1 = -0.118343200000e-3;
        private const double K_A2 = 0.126968600000e3;

        // Temperature (degC) from voltage (mV): -5.891 to 0 mV, 0 to 20.644 mV, 20.644 to 54.886 mV.
        private static readonly double[] K_T_NEG =
        {
            0.0, 2.5173462e1, -1.1662878, -1.0833638, -8.9773540e-1, -3.7342377e-1,
            -8.6632643e-2, -1.0450598e-2, -5.1920577e-4
        };
        private static readonly double[] K_T_LOW =
        {
            0.0, 2.508355e1, 7.860106e-2, -2.503131e-1, 8.315270e-2, -1.228034e-2,
            9.804036e-4, -4.413030e-5, 1.057734e-6, -1.052755e-8
        };
        private static readonly double[] K_T_HIGH =
        {
            -1.318058e2, 4.830222e1, -1.646031, 5.464731e-2, -9.650715e-4, 8.802193e-6,
            -3.110810e-8
        };
        private const double K_MV_500C = 20.644;
        #endregion

        #region Methods
        /// <summary>
        /// Temperature (degC) of a Pt1000 of the given resistance (ohm); the state is kept.
        /// </summary>
        public static FloatAndState CalcTemp_Pt1000(FloatAndState resistance)
        {
            double r = resistance.Value / PT_R0;
            // At and above 0 degC the relation is quadratic.
            double t = (-PT_A + Math.Sqrt(PT_A * PT_A - 4 * PT_B * (1 - r))) / (2 * PT_B);
            if (t < 0)
            {
                // Below 0 degC the C term joins in: Newton steps from the quadratic guess.
                for (int i = 0; i < 10; i++)
                {
                    double f = 1 + PT_A * t + PT_B * t * t + PT_C * (t - 100) * t * t * t - r;
                    double df = PT_A + 2 * PT_B * t + PT_C * (4 * t * t * t - 300 * t * t);
                    t -= f / df;
                }
            }
            return new FloatAndStateCommon((float)t, resistance.State);
        }

        /// <summary>
        /// Resistance (ohm) of a Pt1000 at the given temperature (degC).
        /// </summary>
        public static float CalcResist_Pt1000(float temperature)
        {
            double t = temperature;
            double r = 1 + PT_A * t + PT_B * t * t;
            if (t < 0)
                r += PT_C * (t - 100) * t * t * t;
            return (float)(PT_R0 * r);
        }

        /// <summary>
        /// Temperature (degC) of a type K thermocouple giving the voltage (mV) against a 0 degC
        /// reference junction; the state is kept.
        /// </summary>
        public static FloatAndState CalcTemp_Thermocouple_K(FloatAndState voltage)
        {
            double e = voltage.Value;
            double[] d = e < 0 ? K_T_NEG : e < K_MV_500C ? K_T_LOW : K_T_HIGH;
            return new FloatAndStateCommon((float)Polynomial(d, e), voltage.State);
        }

        /// <summary>
        /// Voltage (mV) of a type K thermocouple at the given temperature (degC) against a 0 degC
        /// reference junction.
        /// </summary>
        public static float CalcVoltage_Thermocouple_K(float temperature)
        {
            double t = temperature;
            if (t < 0)
                return (float)Polynomial(K_E_NEG, t);
            return (float)(Polynomial(K_E_POS, t) + K_A0 * Math.Exp(K_A1 * (t - K_A2) * (t - K_A2)));
        }

        /// <summary>
        /// The line y = k * x + q through (x1, y1) and (x2, y2); false, with q and k 0, when
        /// x1 equals x2.
        /// </summary>
        public static bool CalcLineFormula(float x1, float y1, float x2, float y2, out float q, out float k)
        {
            if (x1 == x2)
            {
                q = 0;
                k = 0;
                return false;
            }
            k = (y2 - y1) / (x2 - x1);
            q = y1 - k * x1;
            return true;
        }

        private static double Polynomial(double[] c, double x)
        {
            double result = 0;
            for (int i = c.Length - 1; i >= 0; i--)
                result = result * x + c[i];
            return result;
        }
        #endregion
    }
}
