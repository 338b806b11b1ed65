/*
 * Maps the extended encoder configuration between the native NEW_ENCODER_CONFIG struct and a
 * managed DTO. From and ToStruct copy each field across. Several pairs have different names on the
 * two sides: b2WPulseWidth maps to PulseWidth2W, ManufacturerId to ManufacturerID, SendFlags to
 * SendParamsFlagByte, and PressureUnits to PressureUnit. Any rename has to keep those pairs
 * matched in both methods. The meter ID is the one field that is converted, between a string and a
 * byte array of length 16.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class EncoderExtConfigDTO
    {
        public byte ExtPowerAndEncFormat { get; set; }
        public byte TPOR { get; set; }
        public byte b2WPulseWidth { get; set; }
        public byte NumOfDigits { get; set; }
        public byte ManufacturerId { get; set; }
        public byte VolumeUnit { get; set; }
        public byte FlowUnit { get; set; }
        public ushort SendFlags { get; set; }
        public byte VolumeType { get; set; }
        /// <summary>
        /// Converted through StringHelper with a length of 16 in both directions.
        /// </summary>
        public string MeterIDMain { get; set; }
        public byte PressureUnits { get; set; }
        public byte TemperatureUnits { get; set; }

        /// <summary>
        /// The struct's meter ID bytes are decoded with a fixed length of 16 rather than the
        /// array's own length.
        /// </summary>
        internal static EncoderExtConfigDTO From(NEW_ENCODER_CONFIG pDataStructure)
        {
            return new EncoderExtConfigDTO()
            {
                ExtPowerAndEncFormat = pDataStructure.ExtPowerAndEncFormat,
                TPOR = pDataStructure.TPOR,
                b2WPulseWidth = pDataStructure.PulseWidth2W,
                NumOfDigits = pDataStructure.NumOfDigits,
                ManufacturerId = pDataStructure.ManufacturerID,
                VolumeUnit = pDataStructure.VolumeUnit,
                FlowUnit = pDataStructure.FlowUnit,
                SendFlags = pDataStructure.SendParamsFlagByte,
                VolumeType = pDataStructure.VolumeType,
                MeterIDMain = StringHelper.ToString(pDataStructure.MeterIDMain, 16),
                PressureUnits = pDataStructure.PressureUnit,
                TemperatureUnits = pDataStructure.TemperatureUnits
            };
        }

        /// <summary>
        /// The meter ID is encoded back into 16 bytes by StringHelper, and the other fields are
        /// copied unchanged.
        /// </summary>
        internal NEW_ENCODER_CONFIG ToStruct()
        {
            return new NEW_ENCODER_CONFIG
            {
                ExtPowerAndEncFormat = ExtPowerAndEncFormat,
                TPOR = TPOR,
                PulseWidth2W = b2WPulseWidth,
                NumOfDigits = NumOfDigits,
                ManufacturerID = ManufacturerId,
                VolumeUnit = VolumeUnit,
                FlowUnit = FlowUnit,
                SendParamsFlagByte = SendFlags,
                VolumeType = VolumeType,
                MeterIDMain = StringHelper.ToByteArry(MeterIDMain,16),
                PressureUnit = PressureUnits,
                TemperatureUnits = TemperatureUnits
            };
        }
    }
}
