/*
 * Maps the GUI_MODBUS_MBUS_CONFIG struct to an object and back. Most fields are single bytes or
 * integers copied as they are. The AMR serial number is the one field that gets converted, through
 * StringHelper: from a byte array to a string on reading and from a string to a byte array on
 * writing. ModbusMbusInterfaceDTO builds and consumes this object as one part of the full
 * interface.
 */
using ZendeBex.Log;
using System;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class ModbusMbusConfigurationDTO
    {
	public byte UCHSlaveAddress { get; set; }
        public UInt32 UNTBaudRate { get; set; }
        public byte UCHMode { get; set; }
        public byte UCHParity { get; set; }
        public byte UCHFlowUnit { get; set; }
        public byte UCHVolumeUnit { get; set; }
        public byte UCHFlowResolution { get; set; }
        public byte UCHVolumeResolution { get; set; }
        /// <summary>
        /// Text form of the serial number; ToStruct turns it back into bytes with a length of 16.
        /// </summary>
        public string AMRSerialNumb { get; set; }
        public UInt16 UShOctaveAlarmStatus { get; set; }

        public ModbusMbusConfigurationDTO()
        {

        }

        /// <summary>
        /// The serial bytes are decoded using the array's own length, so the whole field is handed
        /// to StringHelper.ToString.
        /// </summary>
        internal static ModbusMbusConfigurationDTO From(GUI_MODBUS_MBUS_CONFIG pDataStructure)
        {
            return new ModbusMbusConfigurationDTO()
            {
                UCHSlaveAddress = pDataStructure.ubSlaveAddress,
                UNTBaudRate = pDataStructure.ulBaudRate,
                UCHMode = pDataStructure.eMode,
                UCHParity = pDataStructure.ubParity,
                UCHFlowUnit = pDataStructure.ubFlowUnit,
                UCHVolumeUnit = pDataStructure.ubVolumeUnit,
                UCHFlowResolution = pDataStructure.ubFlowResolutionIndex,
                UCHVolumeResolution = pDataStructure.ubVolumeResolutionIndex,
                AMRSerialNumb = StringHelper.ToString(pDataStructure.ubAMRSerialNumber, pDataStructure.ubAMRSerialNumber.Length),

                UShOctaveAlarmStatus = pDataStructure.usOctaveAlarmStatus
            };
        }

        internal GUI_MODBUS_MBUS_CONFIG ToStruct()
        {
            // The serial number is encoded with a fixed length of 16, independent of how long the
            // array read by From was.
            return new GUI_MODBUS_MBUS_CONFIG()
            {
                ubSlaveAddress = this.UCHSlaveAddress,
                ulBaudRate = this.UNTBaudRate,
                eMode = UCHMode,
                ubParity = UCHParity,
                ubFlowUnit = UCHFlowUnit,
                ubVolumeUnit = UCHVolumeUnit,
                ubFlowResolutionIndex = UCHFlowResolution,
                ubVolumeResolutionIndex = UCHVolumeResolution,
                ubAMRSerialNumber = StringHelper.ToByteArry(this.AMRSerialNumb, 16),
                usOctaveAlarmStatus = this.UShOctaveAlarmStatus
            };
        }
    }
}
