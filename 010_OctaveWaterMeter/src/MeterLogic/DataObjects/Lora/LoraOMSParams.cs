/*
 * Holds the OMS identifier and validity flag of the LoRa link and maps them to and from
 * LoraOMSParamsDTO, where the property OMDId pairs with the DTO field OMSID. The DTO constructor
 * and Update share one mapping. Equals compares both fields, so NotEquals is true when either one
 * differs.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes.Lora;

namespace Octave.WaterMeter.MeterLogic.DataObjects.Lora
{
    public class LoraOMSParams
    {
        public static LoraOMSParams From(LoraOMSParamsDTO pLoraInfoDTO)
        {
            return new LoraOMSParams(pLoraInfoDTO);
        }
        public LoraOMSParams(LoraOMSParamsDTO pLoraInfoDTO)
        {
            Update(pLoraInfoDTO);
        }

        /// <summary>
        /// The copy takes the identifier and the validity flag.
        /// </summary>
        public LoraOMSParams(LoraOMSParams pLoraInfo)
        {
            OMDId = pLoraInfo.OMDId;
            IsValid = pLoraInfo.IsValid;
        }

        public string OMDId { get; set; }

        public bool IsValid { get; set; }

        public LoraOMSParamsDTO ToDTO()
        {
            return new LoraOMSParamsDTO(true)
            {
                OMSID = OMDId,
                IsValid = IsValid
            };
        }

        public void Update(LoraOMSParamsDTO pLoraInfoDTO)
        {
            OMDId = pLoraInfoDTO.OMSID;
            IsValid = pLoraInfoDTO.IsValid;
        }

        public static bool Equals(LoraOMSParams obj1, LoraOMSParams obj2)
        {
            // String == is ordinal and case-sensitive, and two null ids count as equal.
            var isEqual = (obj1.OMDId == obj2.OMDId && obj1.IsValid == obj2.IsValid);

            return isEqual;
        }

        public static bool NotEquals(LoraOMSParams obj1, LoraOMSParams obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
