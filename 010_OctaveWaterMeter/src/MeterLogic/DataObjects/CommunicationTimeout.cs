/*
 * Holds the one-byte timeout period and moves it between the device record and the "Comm_TimeOut"
 * INI section. The record constructor and From both go through Update, so every record-based path
 * sets TimeInterval the same way, while the copy constructor copies the byte directly.
 */
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Communication timeout period. Its INI key is "Period" in section "Comm_Timeout".
    /// </summary>
    public class CommunicationTimeout : IConfigurationSupport
    {
        public const string ConfigName = "Comm_Timeout";

        public const string PeriodFieldName = "Period";

        public byte TimeInterval { get; set; }
       

        public static CommunicationTimeout From(CommunicationTimeoutDTO pCommunicationTimeoutDTO)
        {
            return new CommunicationTimeout(pCommunicationTimeoutDTO);
        }

        public CommunicationTimeout(CommunicationTimeoutDTO pCommunicationTimeoutDTO)
        {
            Update(pCommunicationTimeoutDTO);
        }

        public CommunicationTimeout(CommunicationTimeout pCommunicationTimeout)
        {
            TimeInterval = pCommunicationTimeout.TimeInterval;
        }

        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            sectionData.Keys.AddKey(PeriodFieldName, TimeInterval.ToString(CultureInfo.InvariantCulture));
            return sectionData;
        }

        public void FromSectionData(SectionData pSectionData)
        {
            byte byteVar;
            // A value outside 0 to 255, such as "300", or a non-number fails to parse and leaves
            // TimeInterval unchanged; a missing key does the same.
            if (pSectionData.Keys[PeriodFieldName] != null
                && byte.TryParse(pSectionData.Keys[PeriodFieldName], out byteVar))
            {
                TimeInterval = byteVar;
            }
        }

        public CommunicationTimeoutDTO ToDTO()
        {
            return new CommunicationTimeoutDTO
            {
                TimeInterval = TimeInterval
            };
        }

        public void Update(CommunicationTimeoutDTO pCommunicationTimeoutDTOResult)
        {
            TimeInterval = pCommunicationTimeoutDTOResult.TimeInterval;
        }

        /// <summary>
        /// An overload beside object.Equals(object, object): two CommunicationTimeout arguments
        /// bind here and compare by value. Both must be non-null, since each one's TimeInterval is
        /// read.
        /// </summary>
        public static bool Equals(CommunicationTimeout obj1, CommunicationTimeout obj2)
        {
            return obj1.TimeInterval == obj2.TimeInterval;
        }

        public static bool NotEquals(CommunicationTimeout obj1, CommunicationTimeout obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
