/*
 * Holds a LoRa radio identifier, mode and validity flag as a plain object and maps them to and
 * from LoraInfoDTO. The DTO constructor and Update share one mapping, in which the DTO's OpMode
 * byte becomes the RadioModuleStatus enum; ToDTO casts it back to a byte.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes.Lora;

namespace Octave.WaterMeter.MeterLogic.DataObjects.Lora
{
    public class LoraInfo
    {
        public static LoraInfo From(LoraInfoDTO pLoraInfoDTO)
        {
            return new LoraInfo(pLoraInfoDTO);
        }
        public LoraInfo(LoraInfoDTO pLoraInfoDTO)
        {
            Update(pLoraInfoDTO);
        }

        public LoraInfo(LoraInfo pLoraInfo)
        {
            Id = pLoraInfo.Id;
            RadioModuleStatus = pLoraInfo.RadioModuleStatus;
            IsValid = pLoraInfo.IsValid;
        }

        public string Id { get; set; }
        public RadioModuleStatus RadioModuleStatus { get; set; }
        public bool IsValid { get; set; }

        public LoraInfoDTO ToDTO()
        {
            return new LoraInfoDTO(true)
            {
                OpMode = (byte)RadioModuleStatus,
                Id = Id,
                IsValid = IsValid
            };
        }

        public void Update(LoraInfoDTO pLoraInfoDTO)
        {
            Id = pLoraInfoDTO.Id;
            // The byte is cast with no range check, so an OpMode with no named RadioModuleStatus
            // member is kept as a bare number.
            RadioModuleStatus = (RadioModuleStatus)pLoraInfoDTO.OpMode;
            IsValid = pLoraInfoDTO.IsValid;
        }

        /// <summary>
        /// Only RadioModuleStatus is compared, so objects that differ in Id or IsValid still count
        /// as equal. Both arguments must be non-null.
        /// </summary>
        public static bool Equals(LoraInfo obj1, LoraInfo obj2)
        {
            var isEqual =  (obj1.RadioModuleStatus == obj2.RadioModuleStatus);

            return isEqual;
        }

        public static bool NotEquals(LoraInfo obj1, LoraInfo obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
