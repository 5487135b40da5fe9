// Stand-in for a Commeter: its configuration memory (0x40 bytes, laid out by
// ConfigurationBuilderCommeter, at first a default configuration with its serial number) and its
// device information (the firmware's four bytes). A download returns the records of its one
// channel as SimulatedDevice.Loggers.cs describes them; erasing starts them anew. Its states
// (ChangeOfState) give its serial number.
using System;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Commeter;
using Melvitia.Configuration.Builder.Commeter;
using Melvitia.Configuration.Types.Commeter;
using Melvitia.Types;

namespace Melvitia.CommService.Stub
{
    public partial class SimulatedDevice
    {
        #region Methods
        /// <summary>
        /// Answers the operations of a Commeter; false for another device or operation.
        /// </summary>
        private bool ExecuteCommeter(OpType opType, OpRequestData requestData, out OpResponseData response)
        {
            response = null;
            if (DevType != DevType.Commeter)
            {
                return false;
            }
            if (opType == OpType.EraseDataMemory)
            {
                recordsStart = DateTime.Now;
                return true;
            }
            if (opType == OpType.ChangeOfState)
            {
                response = new CommeterReadCurrentDevStatesResponseData { SerialNumber = SerialNumber };
                return true;
            }
            return ExecuteBlockLogger<ConfigurationCommeter, ConfigurationBuilderCommeterError, CommeterReadConfResponseData, CommeterReadDataMemoryResponseData>(
                new ConfigurationBuilderCommeter(), new ConfigurationCommeter { Kind = 1, DeviceDescription = "Commeter " + SerialNumber },
                new FirmwareMelvitiaType(1, 2, 3, 1), opType, requestData, conf => RecordsMemory(new byte[0], 1, conf.RecordInterval), out response);
        }
        #endregion
    }
}
