/*
 * Checks the sensor conversion helpers against reference table rows and the two-point line
 * formula. It also checks the text that ExcExplorer builds from a nested exception. Each Pt1000
 * and type K row is converted forward and then back, so one row tests a formula and its inverse
 * together.
 */
using System;
using Melvitia.Exceptions;
using Melvitia.Quantities;
using Melvitia.Utils;
using Melvitia.Utils.ConvertUtils;
using Xunit;

namespace MelvitiaTurtle.Tests.Common
{
    public class CalculationsTests
    {
        // IEC 60751 Pt1000 table: degC, ohm.
        [Theory]
        [InlineData(-200, 185.20)]
        [InlineData(-100, 602.56)]
        [InlineData(0, 1000.00)]
        [InlineData(100, 1385.06)]
        [InlineData(400, 2470.92)]
        public void Pt1000MatchesTheReferenceTableBothWays(float temperature, float resistance)
        {
            // xUnit's precision argument rounds both values to one decimal here, so the resistance
            // must agree to about 0.1 ohm; the state given with it must come back unchanged.
            Assert.Equal(resistance, Calculations.CalcResist_Pt1000(temperature), 1);

            var back = Calculations.CalcTemp_Pt1000(new FloatAndStateCommon(resistance, FloatStateEnum.NEW));
            Assert.Equal(temperature, back.Value, 1);
            Assert.Equal(FloatStateEnum.NEW, back.State);
        }

        // ITS-90 type K table: degC, mV.
        [Theory]
        [InlineData(-200, -5.891)]
        [InlineData(-100, -3.554)]
        [InlineData(100, 4.096)]
        [InlineData(500, 20.644)]
        [InlineData(1000, 41.276)]
        public void ThermocoupleKMatchesTheReferenceTableBothWays(float temperature, float voltage)
        {
            Assert.Equal(voltage, Calculations.CalcVoltage_Thermocouple_K(temperature), 2);

            // The inverse gets an explicit 0.1 degC bound, and the failure message shows the
            // temperature it produced.
            var back = Calculations.CalcTemp_Thermocouple_K(new FloatAndStateCommon(voltage, FloatStateEnum.OK));
            Assert.True(Math.Abs(temperature - back.Value) < 0.1, $"{voltage} mV gave {back.Value} degC");
        }

        [Fact]
        public void LineFormulaGoesThroughBothPointsAndRefusesEqualRawValues()
        {
            // Points (raw 100, value 0) and (raw 300, value 50) give k = 50 / 200 = 0.25 and q = 0
            // - 0.25 * 100 = -25, so value = 0.25 * raw - 25.
            Assert.True(Calculations.CalcLineFormula(100, 0, 300, 50, out float q, out float k));
            Assert.Equal(0.25f, k);
            Assert.Equal(-25f, q);

            // Equal raw values give no slope, so the method returns false.
            Assert.False(Calculations.CalcLineFormula(100, 0, 100, 50, out _, out _));
        }

        [Fact]
        public void FullDebugNamesEachInnerException()
        {
            // Both exceptions are really thrown, so each carries a stack trace for FullDebug to
            // include.
            Exception thrown;
            try
            {
                try
                {
                    throw new TimeoutException("device silent");
                }
                catch (Exception inner)
                {
                    throw new InvalidOperationException("download failed", inner);
                }
            }
            catch (Exception exc)
            {
                thrown = exc;
            }

            var explorer = new ExcExplorer(thrown);
            string debug = explorer.FullDebug;

            Assert.Contains("System.InvalidOperationException: download failed", debug);
            Assert.Contains("System.TimeoutException: device silent", debug);
            // The outer exception comes first, the test's own name appears through the stack
            // trace, and UserMessage holds only the outer message.
            Assert.True(debug.IndexOf("download failed") < debug.IndexOf("device silent"));
            Assert.Contains(nameof(FullDebugNamesEachInnerException), debug);
            Assert.Equal("download failed", explorer.UserMessage);
        }
    }
}
