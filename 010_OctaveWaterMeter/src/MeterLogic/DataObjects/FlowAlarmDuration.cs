using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Flow alarm duration
    /// </summary>
    public class FlowAlarmDuration : IConfigurationSupport
    {

        /// <summary>
        /// Flow alarm duration config file section name.
        /// </summary>
        public const string ConfigName = "Flow_Alarm_Duration";

        #region Config File Field Names
        /// <summary>
        /// Config file alarm duration start duration filed name.
        /// </summary>
        public const string StartEventFieldName = "StartEvent";

        /// <summary>
        /// Config file alarm duration stop duration field name.
        /// </summary>
        public const string StopEventFieldName = "StopEvent";

        #endregion

        /// <summary>
        /// Constructor from flow alarm duration DTO object.
        /// </summary>
        /// <param name="pFlowAlDurationDTO"> The flow alarm duration DTO object to copy. </param>
        public FlowAlarmDuration(FlowAlarmDurationDTO pFlowAlDurationDTO)
        {
            // Update fills both fields, so the object built from a transfer object matches it
            // exactly.
            Update(pFlowAlDurationDTO);
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="pFlowAlDuration"> The flow alarm duration object to copy. </param>
        public FlowAlarmDuration(FlowAlarmDuration pFlowAlDuration)
        {
            StartEvent = pFlowAlDuration.StartEvent;
            StopEvent = pFlowAlDuration.StopEvent;
        }

        /// <summary>
        /// Creates a flow alarm duration object from an existing flow alarm duration DTO object. 
        /// (object created in the Communication project by receiving a response from the MTR).
        /// </summary>
        /// <param name="pFlowAlDurationDTO"> The flow alarm duration DTO object. </param>
        public static FlowAlarmDuration From(FlowAlarmDurationDTO pFlowAlDurationDTO)
        {
            return new FlowAlarmDuration(pFlowAlDurationDTO);
        }

        #region Public Properties

        /// <summary>
        /// The start duration; stored in the file as StartEvent and sent to the device as
        /// StartDuration.
        /// </summary>
        public UInt16 StartEvent { get; set; }

        /// <summary>
        /// The stop duration; stored in the file as StopEvent and sent to the device as
        /// StopDuration.
        /// </summary>
        public UInt16 StopEvent { get; set; }

        #endregion

        #region Interface Impelentation - IConfigurationSupport
        /// <summary>
        /// Converts a <see cref="FlowAlarmDuration"/> object to SectionData object,
        /// which is the type the IniParser uses to hold sectioned data section.
        /// </summary>
        /// <returns> A SectionData equivalent to the calling object values. </returns>
        public SectionData ToSectionData()
        {
            SectionData sectionData = new SectionData(ConfigName);

            // Written in invariant culture so UInt16.TryParse in FromSectionData reads the same
            // text back.
            sectionData.Keys.AddKey(StartEventFieldName, StartEvent.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(StopEventFieldName, StopEvent.ToString(CultureInfo.InvariantCulture));

            return sectionData;
        }

        /// <summary>
        /// Sets the object values from a SectionData object.
        /// </summary>
        /// <param name="pSectionData"> A SectionData equivalent to the calling object values. </param>
        public void FromSectionData(SectionData pSectionData)
        {
            UInt16 tmpUshort;

            // A key that is missing or does not parse as 0..65535 keeps the value already held.
            if (pSectionData.Keys[StartEventFieldName] != null &&
                UInt16.TryParse(pSectionData.Keys[StartEventFieldName], out tmpUshort))
            {
                StartEvent = tmpUshort;
            }

            if (pSectionData.Keys[StopEventFieldName] != null &&
                UInt16.TryParse(pSectionData.Keys[StopEventFieldName], out tmpUshort))
            {
                StopEvent = tmpUshort;
            }
        }
        #endregion

        /// <summary>
        /// Converts a <see cref="FlowAlarmDuration"/> object to a FlowAlarmDurationDTO object,
        /// which is the type the needed when sending a request to the MTR.
        /// </summary>
        /// <returns> A <see cref="FlowAlarmDuration"/> equivalent to the calling object values. </returns>
        public FlowAlarmDurationDTO ToDTO()
        {
            // The property names differ from the transfer object's field names; a change to either
            // side has to keep this mapping.
            return new FlowAlarmDurationDTO
            {
                StartDuration = StartEvent,
                StopDuration = StopEvent,
            };
        }

        /// <summary>
        /// Updates the <see cref="FlowAlarmDuration"/> object from a FlowAlarmDurationDTO object.
        /// </summary>
        /// <param name="pFlowAlDurationDTO"> A FlowAlarmDuration equivalent to the updated object values. </param>
        public void Update(FlowAlarmDurationDTO pFlowAlDurationDTO)
        {
            // Both durations are copied as they are, with no range check.
            StartEvent = pFlowAlDurationDTO.StartDuration;
            StopEvent = pFlowAlDurationDTO.StopDuration;
        }

        #region Static functions
        /// <summary>
        /// Compares between two <see cref="FlowAlarmDuration"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are equal or not. </returns>
        public static bool Equals(FlowAlarmDuration obj1, FlowAlarmDuration obj2)
        {
            // Both arguments must be non-null; a null throws NullReferenceException.
            return obj1.StartEvent == obj2.StartEvent
                && obj1.StopEvent == obj2.StopEvent;
        }

        /// <summary>
        /// Compares between two <see cref="FlowAlarmDuration"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are not equal or equal. </returns>
        public static bool NotEquals(FlowAlarmDuration obj1, FlowAlarmDuration obj2)
        {
            return !Equals(obj1, obj2);
        }

        #endregion
    }
}
