/*
 * Holds the meter's application transmit counter, alarm enable mask and display unit. It converts
 * them to and from the communication DTO and an INI section named Comm_3G_Param. Instances come
 * only from From, which reads a DTO, or from the copy constructor, because the parameterless
 * constructor is private. The activation flag is not stored: ToSectionData and ToDTO both write 1
 * for it, and neither From nor FromSectionData reads it. FromSectionData checks each key
 * separately and leaves a field unchanged when its key is missing or invalid.
 */
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Infra.Extensions;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// 3G Application parameters of water meter.
    /// </summary>
    public class A3GAppParameters : IConfigurationSupport
    {
        /// <summary>
        /// Copies all three values; there are no nested objects to duplicate.
        /// </summary>
        public A3GAppParameters(A3GAppParameters pA3GAppParameters)
        {
            TxCounter = pA3GAppParameters.TxCounter;
            AlarmDef = pA3GAppParameters.AlarmDef;
            Units = pA3GAppParameters.Units;
        }

        private A3GAppParameters() { }

        /// <summary>
        /// Get A3GAppCfg instance for water meter from \a pA3GAppParamDTO.
        /// </summary>
        /// <param name="pA3GAppParametersDTO">the meter data as a DTO struct</param>
        /// <returns>AppMeter instance</returns>
        public static A3GAppParameters From(A3GAppParametersDTO pA3GAppParametersDTO)
        {
            // The DTO's a3GActivation field is ignored here, and the unit byte is cast to
            // DisplayUnit without a definedness check.
            return new A3GAppParameters
            {
                TxCounter = pA3GAppParametersDTO.a3GTxCounter,
                AlarmDef = pA3GAppParametersDTO.eAlarmEnable,
                Units = (DisplayUnit) pA3GAppParametersDTO.a3GDispUnits
            };
        }

        public byte TxCounter { get; set; }
        public AlarmDef AlarmDef { get; set; }
        public DisplayUnit Units { get; set; }

        public const string ConfigName = "Comm_3G_Param";
        public const string ActivationFieldName = "Activation";
        public const string TxCounterFieldName = "TxCounter";
        public const string DispUnitsFieldName = "DispUnits";
        public const string EnableMaskFieldName = "EnableMask";

        public SectionData ToSectionData()
        {
            var section = new SectionData(ConfigName);
            // Activation is written as the constant 1, not taken from any property.
            section.Keys.AddKey(ActivationFieldName, 1.ToString(CultureInfo.InvariantCulture));
            section.Keys.AddKey(TxCounterFieldName, TxCounter.ToString(CultureInfo.InvariantCulture));
            // Enum values are converted to their underlying integers, so the unit and mask keys
            // hold numbers, which the int parses in FromSectionData read back.
            var dispUnitsValue = System.Convert.ChangeType(Units, Units.GetTypeCode());
            if (dispUnitsValue != null)
            {
                section.Keys.AddKey(DispUnitsFieldName, dispUnitsValue.ToString());
            }
            var alarmDefValue = System.Convert.ChangeType(AlarmDef, AlarmDef.GetTypeCode());
            if (alarmDefValue != null)
            {
                section.Keys.AddKey(EnableMaskFieldName, alarmDefValue.ToString());
            }
            return section;
        }

        public void FromSectionData(SectionData pSectionData)
        {
            int dispUnits;
            // The unit is taken only when the key parses as an int and is a defined DisplayUnit
            // member; otherwise Units stays as it was.
            if (pSectionData.Keys[DispUnitsFieldName] != null && 
                int.TryParse(pSectionData.Keys[DispUnitsFieldName], out dispUnits) && 
                System.Enum.IsDefined(typeof(DisplayUnit), dispUnits))
            {
                Units = (DisplayUnit) dispUnits;
            }
            byte txCounter;
            // byte.TryParse rejects negative values and values above 255, so for example "300"
            // keeps the current TxCounter.
            if (pSectionData.Keys[TxCounterFieldName] != null && byte.TryParse(pSectionData.Keys[TxCounterFieldName], out txCounter))
            {
                TxCounter = txCounter;
            }
            int alarmDef;
            // The mask is accepted only when IsDefinedFlags reports it valid for AlarmDef;
            // otherwise AlarmDef keeps its value.
            if (pSectionData.Keys[EnableMaskFieldName] != null && 
                int.TryParse(pSectionData.Keys[EnableMaskFieldName], out alarmDef) &&
                FlagsExtensions.IsDefinedFlags<AlarmDef>(alarmDef))
            {
                AlarmDef = (AlarmDef) alarmDef;
            }
        }

        public A3GAppParametersDTO ToDTO()
        {
            // Units is narrowed to a byte, and activation is always sent as 1.
            return new A3GAppParametersDTO
            {
                a3GActivation = 1,
                a3GDispUnits = (byte)Units,
                a3GTxCounter = TxCounter,
                eAlarmEnable = AlarmDef
            };
        }

        public static bool Equals(A3GAppParameters obj1, A3GAppParameters obj2)
        {
            // Both arguments must be non-null; all three fields must match.
            return obj1.TxCounter == obj2.TxCounter
                   && obj1.AlarmDef == obj2.AlarmDef
                   && obj1.Units == obj2.Units;
        }

        public static bool NotEquals(A3GAppParameters obj1, A3GAppParameters obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
