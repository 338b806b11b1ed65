/*
 * Holds one meter event type and converts it between three forms: the communication DTO, which
 * carries it as a ushort; an INI section named "Event_Type" with a single "Type" key; and this
 * object. Building from a DTO goes through Update. ToSectionData writes the enum's numeric value.
 * FromSectionData overwrites the value only when the stored text is a defined member, and
 * otherwise keeps the current one.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using IniParser.Model;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class MeterEventType : IConfigurationSupport
    {
        #region fields
        public const string ConfigName = "Event_Type";
        public const string TypeFieldName = "Type";
        #endregion

        public static MeterEventType From(MeterEventTypeDTO pMetereEventTypeDTO)
        {
            return new MeterEventType(pMetereEventTypeDTO);
        }

        public MeterEventType(MeterEventTypeDTO pMeterEventTypeDTO)
        {
            Update(pMeterEventTypeDTO);
        }

        public MeterEventType(MeterEventType pMeterEventType)
        {
            EventType = pMeterEventType.EventType;
        }

        #region Properties

        public EventType EventType { get; set; }

        #endregion

        #region Public Methods

        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            // Convert.ChangeType with the enum's own type code produces its underlying integer, so
            // the key stores a number such as "3", not the member name.
            var eventTypeValue = Convert.ChangeType(EventType, EventType.GetTypeCode());
            if (eventTypeValue!= null)
            {
                sectionData.Keys.AddKey(TypeFieldName, eventTypeValue.ToString());
            }           
            return sectionData;
        }

        public void FromSectionData(SectionData pSectionData)
        {
            int eventTypeValue;
            // A missing key, text that is not an integer, or an undefined number leaves EventType
            // unchanged.
            if (pSectionData.Keys[TypeFieldName] != null && int.TryParse(pSectionData.Keys[TypeFieldName], out eventTypeValue) && Enum.IsDefined(typeof(EventType), eventTypeValue))
            {
                EventType = (EventType) eventTypeValue;
            }
        }

        public MeterEventTypeDTO ToDTO()
        {
            return new MeterEventTypeDTO {EventType = (ushort) EventType};
        }

        #endregion
        #region Update

        public void Update(MeterEventTypeDTO pMeterEventTypeDTO)
        {
            // The DTO's number is cast without a range check, so an undefined value is kept as is.
            EventType = (EventType) pMeterEventTypeDTO.EventType;           
        }

        #endregion

        #region compare methods

        /// <summary>
        /// Compares only EventType. Both arguments must be non-null, because each one is
        /// dereferenced.
        /// </summary>
        public static bool Equals(MeterEventType obj1, MeterEventType obj2)
        {
            return obj1.EventType == obj2.EventType;
        }

        public static bool NotEquals(MeterEventType obj1, MeterEventType obj2) { return !Equals(obj1, obj2); }

        #endregion
    }
}
