/*
 * Holds the defence-system radio settings: central frequency, output power and wide-band beacon
 * interval. It moves them between the communication DTO, an INI section named Comm_3G_DS_Param and
 * copies of other instances. From, the DTO constructor and Update take the values straight from
 * the DTO bytes, casting the frequency to A3GDsFrequency unchecked. ToSectionData writes all three
 * keys. FromSectionData changes a field only when its key is present and valid, so a section
 * holding any subset of the keys can be applied.
 */
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// 3G Defence System parameters of water meter.
    /// </summary>
    public class A3GDsParameters : IConfigurationSupport
    {
        /// <summary>
        /// Get A3GDsParameters instance for water meter from \a pA3GDsParametersDTO.
        /// </summary>
        /// <param name="pA3GDsParametersDTO">the meter data as a DTO struct</param>
        /// <returns>A3GDsParameters instance</returns>
        public static A3GDsParameters From(A3GDsParametersDTO pA3GDsParametersDTO)
        {
            return new A3GDsParameters(pA3GDsParametersDTO);
        }

        public A3GDsParameters(A3GDsParametersDTO pA3GDsParametersDTO)
        {
            // Delegates to Update, so construction from a DTO and later refreshes use the same
            // mapping.
            Update(pA3GDsParametersDTO);
        }

        /// <summary>
        /// Copies the three values from another instance.
        /// </summary>
        public A3GDsParameters(A3GDsParameters pA3GDsParameters)
        {
            Frequency = pA3GDsParameters.Frequency;
            OutputPower = pA3GDsParameters.OutputPower;
            WbBeaconInterval = pA3GDsParameters.WbBeaconInterval;
        }

        public A3GDsFrequency Frequency { get; set; }
        public byte OutputPower { get; set; }
        public byte WbBeaconInterval { get; set; }

        public const string ConfigName = "Comm_3G_DS_Param";
        public const string CentralFrequencyFieldName = "CentralFrequency";
        public const string OutputPowerFieldName = "OutputPower";
        public const string WideBandBeaconFieldName = "WideBandBeacon";

        public SectionData ToSectionData()
        {
            var section = new SectionData(ConfigName);
            // The frequency is stored as its underlying integer, so a member with value 2 becomes
            // "2", which the int parse in FromSectionData reads back.
            var frequencyValue = System.Convert.ChangeType(Frequency, Frequency.GetTypeCode());
            if (frequencyValue != null)
            {
                section.Keys.AddKey(CentralFrequencyFieldName, frequencyValue.ToString());
            }
            // Power and beacon interval are bytes written in invariant form, so they always fit
            // the byte parses in FromSectionData.
            section.Keys.AddKey(OutputPowerFieldName, OutputPower.ToString(CultureInfo.InvariantCulture));
            section.Keys.AddKey(WideBandBeaconFieldName, WbBeaconInterval.ToString(CultureInfo.InvariantCulture));
            return section;
        }

        public void FromSectionData(SectionData pSectionData)
        {
            byte outputPower;
            byte wbBeaconInterval;
            int frequency;
            // The frequency is taken only when the key parses as an int and names a defined
            // A3GDsFrequency member; otherwise the current frequency stays.
            if (pSectionData.Keys[CentralFrequencyFieldName] != null && 
                int.TryParse(pSectionData.Keys[CentralFrequencyFieldName], out frequency) &&
                System.Enum.IsDefined(typeof(A3GDsFrequency), frequency))
            {
                Frequency = (A3GDsFrequency)frequency;
            }
            // Non-numeric text or values outside 0–255 fail byte.TryParse and keep OutputPower
            // unchanged; the beacon interval below follows the same rule.
            if (pSectionData.Keys[OutputPowerFieldName] != null && byte.TryParse(pSectionData.Keys[OutputPowerFieldName], out outputPower))
            {
                OutputPower = outputPower;
            }
            if (pSectionData.Keys[WideBandBeaconFieldName] != null && byte.TryParse(pSectionData.Keys[WideBandBeaconFieldName], out wbBeaconInterval))
            {
                WbBeaconInterval = wbBeaconInterval;
            }
        }

        /// <summary>
        /// Get the current A3GDsParameters instance as an DTO struct.
        /// </summary>
        /// <returns>an DTO struct instance</returns>
        public A3GDsParametersDTO ToDTO()
        {
            // The frequency is narrowed to a byte to fit centralFrequency.
            return new A3GDsParametersDTO
            {
                centralFrequency = (byte)Frequency,
                outputPower = OutputPower,
                wbBeaconInterval = WbBeaconInterval
            };
        }

        /// <summary>
        /// sets the current A3GDsParameters instance state from the DTO struct.
        /// </summary>
        public void Update(A3GDsParametersDTO pA3GDsParametersDTO)
        {
            // There is no range or definedness check here, so any DTO byte becomes the frequency
            // as is.
            Frequency = (A3GDsFrequency)pA3GDsParametersDTO.centralFrequency;
            OutputPower = pA3GDsParametersDTO.outputPower;
            WbBeaconInterval = pA3GDsParametersDTO.wbBeaconInterval;
        }

        public static bool Equals(A3GDsParameters obj1, A3GDsParameters obj2)
        {
            // Both arguments must be non-null; all three fields must match.
            return obj1.Frequency == obj2.Frequency
                   && obj1.OutputPower == obj2.OutputPower
                   && obj1.WbBeaconInterval == obj2.WbBeaconInterval;
        }

        public static bool NotEquals(A3GDsParameters obj1, A3GDsParameters obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
