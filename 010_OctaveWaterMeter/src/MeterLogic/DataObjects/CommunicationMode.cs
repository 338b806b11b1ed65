/*
 * Holds the meter's output mode as an OutputType enum and converts it between the device DTO,
 * which carries it as a uint, and an INI section named Communication.
 */
using System;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class CommunicationMode : IConfigurationSupport
    {
        public const string ConfigName = "Communication";
        public const string ModeFieldName = "CommunMode";

        public static CommunicationMode From(CommunicationModeDTO pCommunicationModeDTO)
        {
            return new CommunicationMode(pCommunicationModeDTO);
        }

        public CommunicationMode(CommunicationModeDTO pCommunicationModeDTO)
        {
            Update(pCommunicationModeDTO);
        }

        public CommunicationMode(CommunicationMode pCommunicationMode)
        {
            Mode = pCommunicationMode.Mode;
        }

        public OutputType Mode { get; set; }

        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            
            // GetTypeCode on an enum returns the code of its underlying integral type, so the mode
            // is written as its number rather than its name; a member whose value is 2 is stored
            // as "2".
            var modeValue = Convert.ChangeType(Mode, Mode.GetTypeCode());
            if (modeValue != null)
            {
                sectionData.Keys.AddKey(ModeFieldName, modeValue.ToString());
            }
            return sectionData;
        }

        /// <summary>
        /// Only an integer that matches a defined OutputType value is accepted; text such as a mode
        /// name, or a number with no matching member, leaves Mode unchanged.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            int intVar;
            if (pSectionData.Keys[ModeFieldName] != null
                && int.TryParse(pSectionData.Keys[ModeFieldName], out intVar)
                && Enum.IsDefined(typeof(OutputType), intVar))
            {
                Mode = (OutputType)intVar;
            }
        }

        public CommunicationModeDTO ToDTO()
        {
            return new CommunicationModeDTO
            {
                Mode = (uint)Mode
            };
        }

        public void Update(CommunicationModeDTO pCommunicationModeDTO)
        {
            // Unlike FromSectionData, this cast is not checked against the enum, so a DTO value
            // with no matching member is stored as it is.
            Mode = (OutputType)pCommunicationModeDTO.Mode;
        }

        /// <summary>
        /// Compares only Mode; a null argument throws NullReferenceException.
        /// </summary>
        public static bool Equals(CommunicationMode obj1, CommunicationMode obj2)
        {
            return obj1.Mode == obj2.Mode;
        }

        public static bool NotEquals(CommunicationMode obj1, CommunicationMode obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
