using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Flow limit
    /// </summary>
    public class FlowLimit : IConfigurationSupport
    {
        /// <summary>
        /// Flow limits config file section name.
        /// </summary>
        public const string ConfigName = "Flow_Limits";

        #region Config File Field Names
        /// <summary>
        /// Config file flow upper limit field name.
        /// </summary>
        public const string HighFieldName = "FRL_Up";

        /// <summary>
        /// Config file flow lower limit field name.
        /// </summary>
        public const string LowFieldName = "FRL_Low";

        /// <summary>
        /// Config file flow reverse limit field name.
        /// </summary>
        public const string ReverseFieldName = "FRL_Reverse";

        #endregion

        /// <summary>
        /// Constructor from flow limit object.
        /// </summary>
        /// <param name="pFlowLimitDTO"> The flow limit DTO object to copy. </param>
        public FlowLimit(FlowLimitDTO pFlowLimitDTO)
        {
            // Copies all three limits from the transfer object through Update.
            Update(pFlowLimitDTO);
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="pFlowLimit"> The flow limit object to copy. </param>
        public FlowLimit(FlowLimit pFlowLimit)
        {
            // The limits are doubles, so the copy holds the exact bit values of the source.
            High = pFlowLimit.High;
            Low = pFlowLimit.Low;
            Reverse = pFlowLimit.Reverse;
        }

        /// <summary>
        /// Creates a flow limit object from an existing flow limit DTO object. 
        /// (object created in the Communication project by receiving a response from the MTR).
        /// </summary>
        /// <param name="pFlowLimitDTO"> The flow limit DTO object. </param>
        public static FlowLimit From(FlowLimitDTO pFlowLimitDTO)
        {
            return new FlowLimit(pFlowLimitDTO);
        }

        #region Public Properties

        public double Reverse { get; set; }

        public double Low { get; set; }

        public double High { get; set; }

        #endregion

        #region Interface Impelentation - IConfigurationSupport
        /// <summary>
        /// Converts a <see cref="FlowLimit"/> object to SectionData object,
        /// which is the type the IniParser uses to hold sectioned data section.
        /// </summary>
        /// <returns> A SectionData equivalent to the calling object values. </returns>
        public SectionData ToSectionData()
        {
            SectionData sectionData = new SectionData(ConfigName);

            // Invariant culture writes a dot as the decimal mark, e.g. 12.5, whatever the machine
            // locale.
            sectionData.Keys.AddKey(HighFieldName, High.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(LowFieldName, Low.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(ReverseFieldName, Reverse.ToString(CultureInfo.InvariantCulture));

            return sectionData;
        }

        /// <summary>
        /// Sets the object values from a SectionData object.
        /// </summary>
        /// <param name="pSectionData"> A SectionData equivalent to the calling object values. </param>
        public void FromSectionData(SectionData pSectionData)
        {
            double tmpDouble;

            // Float with AllowThousands accepts text such as "1,250.5" or "1e3"; a missing or
            // unparsable key keeps the current value.
            if (pSectionData.Keys[HighFieldName] != null &&
                Double.TryParse(pSectionData.Keys[HighFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tmpDouble))
            {
                High = tmpDouble;
            }

            if (pSectionData.Keys[LowFieldName] != null &&
                Double.TryParse(pSectionData.Keys[LowFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tmpDouble))
            {
                Low = tmpDouble;
            }

            if (pSectionData.Keys[ReverseFieldName] != null &&
                Double.TryParse(pSectionData.Keys[ReverseFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tmpDouble))
            {
                Reverse = tmpDouble;
            }
        }

        #endregion

        /// <summary>
        /// Converts a <see cref="FlowLimit"/> object to a FlowLimitDTO object,
        /// which is the type the needed when sending a request to the MTR.
        /// </summary>
        /// <returns> A <see cref="FlowLimit"/> equivalent to the calling object values. </returns>
        public FlowLimitDTO ToDTO()
        {
            // Frl_UP takes High and Frl_LOW takes Low; swapping them would reverse the limits sent
            // to the device.
            return new FlowLimitDTO
            {
                Frl_UP = High,
                Frl_LOW = Low,
                Frl_Reverse = Reverse,
            };
        }

        /// <summary>
        /// Updates the <see cref="FlowLimit"/> object from a flow limit DTO object.
        /// </summary>
        /// <param name="pFlowLimitDTO"> A FlowLimit equivalent to the updated object values. </param>
        public void Update(FlowLimitDTO pFlowLimitDTO)
        {
            High = pFlowLimitDTO.Frl_UP;
            Low = pFlowLimitDTO.Frl_LOW;
            Reverse = pFlowLimitDTO.Frl_Reverse;
        }

        #region Static functions
        /// <summary>
        /// Compares between two <see cref="FlowLimit"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are equal or not. </returns>
        public static bool Equals(FlowLimit obj1, FlowLimit obj2)
        {
            // Exact double comparison: a limit that went through text may differ in its last bit,
            // so the two objects would compare unequal. NaN never equals itself, so an object
            // holding NaN is unequal even to itself.
            return obj1.High == obj2.High && obj1.Low == obj2.Low && obj1.Reverse == obj2.Reverse;
        }

        /// <summary>
        /// Compares between two <see cref="FlowLimit"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are not equal or equal. </returns>
        public static bool NotEquals(FlowLimit obj1, FlowLimit obj2)
        {
            return !Equals(obj1, obj2);
        }

        #endregion
    }
}
