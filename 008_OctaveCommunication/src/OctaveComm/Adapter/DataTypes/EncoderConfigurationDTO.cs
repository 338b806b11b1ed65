/*
 * Copies one encoder's configuration between the native ENCODER_CONFIG struct and settable managed
 * properties. From reads every struct field into a new DTO, and ToStruct writes them back. The
 * numeric fields are copied one to one with no range checks or unit conversion, so the values the
 * device reports are what callers see and send. The serial number is the only field that changes
 * form: StringHelper turns it from a byte array into a string on the way in and back into a byte
 * array on the way out.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class EncoderConfigurationDTO
    {
        public byte UCHExtPowerAndEncFormat { get; set; }

        public byte UCHTPor { get; set; }

        public byte UCH2WClockFreq { get; set; }

        public float FVSenseThreshold { get; set; }

        public byte UCH2WPulseWidth { get; set; }

        public ushort USHBatteryAccessThreshold { get; set; }

        public byte UCHPointPosition { get; set; }

        public byte UCHNumOfDigits { get; set; }

        public byte UCHManufacturerId { get; set; }

        public byte UCHVolumeUnit { get; set; }

        public byte UCHFlowUnit { get; set; }

        public ushort UISendFlags { get; set; }

        public byte UCHFlowType { get; set; }

        public byte UCHVolumeType { get; set; }

        /// <summary>
        /// Held as a string on the managed side; the struct keeps it as a byte array, and
        /// StringHelper converts between the two in From and ToStruct.
        /// </summary>
        public string AMRSerialNumb { get; set; }

        internal static EncoderConfigurationDTO From(ENCODER_CONFIG pDataStructure)
        {
            // The serial number is read using the length of the struct's own byte array, so the
            // struct's array size sets how many bytes are decoded.
            return new EncoderConfigurationDTO()
            {
                UCHExtPowerAndEncFormat = pDataStructure.uchExtPowerAndEncFormat,
                UCHTPor = pDataStructure.uchTPOR,
                UCH2WClockFreq = pDataStructure.uch2W_ClockFreq,
                FVSenseThreshold = pDataStructure.fVsenseThreshold,
                UCH2WPulseWidth = pDataStructure.uch2W_PulseWidth,
                USHBatteryAccessThreshold = pDataStructure.ushBatteryAccessThreshold,
                UCHPointPosition = pDataStructure.uchPointPosition,
                UCHNumOfDigits = pDataStructure.uchNumOfDigits,
                UCHManufacturerId = pDataStructure.uchManufacturerId,
                UCHVolumeUnit = pDataStructure.uchVolumeUnit,
                UCHFlowUnit = pDataStructure.uchFlowUnit,
                UISendFlags = pDataStructure.uiSendFlags,
                UCHFlowType = pDataStructure.uchFlowType,
                UCHVolumeType = pDataStructure.uchVolumeType,
                AMRSerialNumb = StringHelper.ToString(pDataStructure.AMR_SerialNumb, pDataStructure.AMR_SerialNumb.Length)
            };
        }

        internal ENCODER_CONFIG ToStruct()
        {
            // The serial number is rebuilt as a 16-byte array by StringHelper. Every other field
            // is copied straight back under the struct's own name, so a value read with From and
            // written with ToStruct keeps its numeric value.
            return new ENCODER_CONFIG
            {
                AMR_SerialNumb = StringHelper.ToByteArry(AMRSerialNumb, 16),
                fVsenseThreshold = FVSenseThreshold,
                uch2W_ClockFreq = UCH2WClockFreq,
                uch2W_PulseWidth = UCH2WPulseWidth,
                uchExtPowerAndEncFormat = UCHExtPowerAndEncFormat,
                uchFlowType = UCHFlowType,
                uchFlowUnit = UCHFlowUnit,
                uchManufacturerId = UCHManufacturerId,
                uchNumOfDigits = UCHNumOfDigits,
                uchPointPosition = UCHPointPosition,
                uchTPOR = UCHTPor,
                uchVolumeType = UCHVolumeType,
                uchVolumeUnit = UCHVolumeUnit,
                uiSendFlags = UISendFlags,
                ushBatteryAccessThreshold = USHBatteryAccessThreshold
            };
        }
    }
}
