/*
 * Groups ChannelTypeEnum values into static sets, either by measured quantity (resistance,
 * temperature, voltage, current) or by the correction that applies to them. The sets overlap, so
 * one channel type can belong to both a quantity set and an adjustment set.
 */
using System.Collections.Generic;

namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// ChannelDeviceAdjustment includes all eight resistance types, all four current inputs and the
    /// four 10V voltage inputs, but not batteryVoltage. From the temperature set it takes only
    /// ADT7310, ADT7320, trhDigiRHInternal and trhDigiTInternal, leaving out the external trh types
    /// and internalMSPTemperature. It also adds atmosphericPressure, co2 and co2Percent, which
    /// belong to no quantity set. The four dew-point inputs in ChannelDPNoAdjustment appear in no
    /// other set. All sets are shared static instances, so any change to their contents is seen by
    /// every user.
    /// </summary>
    public static class ChannelTypeHashSets
    {
        // Сопротивление
        public static HashSet<ChannelTypeEnum> ChannelResistADC = new HashSet<ChannelTypeEnum>()
        {
            ChannelTypeEnum.resistADC1KL, ChannelTypeEnum.resistADC1KH, 
            ChannelTypeEnum.resistADC2KInput1, ChannelTypeEnum.resistADC2KInput2,
            ChannelTypeEnum.resistADC4KInput1, ChannelTypeEnum.resistADC4KInput2, ChannelTypeEnum.resistADC4KInput3, ChannelTypeEnum.resistADC4KInput4
        };

        // Температура датчики
        public static HashSet<ChannelTypeEnum> ChannelTemperature = new HashSet<ChannelTypeEnum>()
        {
            ChannelTypeEnum.digiInternalADT7310, ChannelTypeEnum.digiInternalADT7320, ChannelTypeEnum.trhDigiRHExternal,
            ChannelTypeEnum.trhDigiRHInternal, ChannelTypeEnum.trhDigiTExternal, ChannelTypeEnum.trhDigiTInternal, ChannelTypeEnum.internalMSPTemperature
        };

        // Напряжение --> вольта
        public static HashSet<ChannelTypeEnum> ChannelVoltage = new HashSet<ChannelTypeEnum>()
        {
            ChannelTypeEnum.voltage10VInput1, ChannelTypeEnum.voltage10VInput2,
            ChannelTypeEnum.voltage10VInput3, ChannelTypeEnum.voltage10VInput4, ChannelTypeEnum.batteryVoltage            
        };

        // Ток
        public static HashSet<ChannelTypeEnum> ChannelCurrent = new HashSet<ChannelTypeEnum>()
        {
            ChannelTypeEnum.current420mAInput1, ChannelTypeEnum.current420mAInput2,ChannelTypeEnum.current420mAInput3, ChannelTypeEnum.current420mAInput4
        };        

        // Тип каналов с применением к ним коэф. корректировки от юзера
        public static HashSet<ChannelTypeEnum> ChannelDeviceAdjustment = new HashSet<ChannelTypeEnum>()
        {
            ChannelTypeEnum.resistADC1KL, ChannelTypeEnum.resistADC1KH, 
            ChannelTypeEnum.resistADC2KInput1, ChannelTypeEnum.resistADC2KInput2,
            ChannelTypeEnum.resistADC4KInput1, ChannelTypeEnum.resistADC4KInput2, ChannelTypeEnum.resistADC4KInput3, ChannelTypeEnum.resistADC4KInput4,

            ChannelTypeEnum.digiInternalADT7310, ChannelTypeEnum.digiInternalADT7320, 
            ChannelTypeEnum.trhDigiRHInternal, ChannelTypeEnum.trhDigiTInternal,

            ChannelTypeEnum.voltage10VInput1, ChannelTypeEnum.voltage10VInput2,
            ChannelTypeEnum.voltage10VInput3, ChannelTypeEnum.voltage10VInput4,

            ChannelTypeEnum.current420mAInput1, ChannelTypeEnum.current420mAInput2,
            ChannelTypeEnum.current420mAInput3, ChannelTypeEnum.current420mAInput4,

            ChannelTypeEnum.atmosphericPressure, 
            ChannelTypeEnum.co2, ChannelTypeEnum.co2Percent            
        };

        // Тип каналов с применением к ним коэф. оффсета
        public static HashSet<ChannelTypeEnum> ChannelDPNoAdjustment = new HashSet<ChannelTypeEnum>()
        {
            ChannelTypeEnum.dewPointInput1, ChannelTypeEnum.dewPointInput2, ChannelTypeEnum.dewPointInput3, ChannelTypeEnum.dewPointInput4
        };
    }
}
