/*
 * Keeps a test mode state and moves it between three forms: a TestModeDTO byte (From, the DTO
 * constructor and Update read it; ToDTO writes it), the Test_Mode INI section with a State key
 * (ToSectionData writes it, FromSectionData reads it), and another TestMode through the copy
 * constructor. Reading from the INI section checks the value against TestModeState, while reading
 * from the DTO does not.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using IniParser.Model;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class TestMode : IConfigurationSupport
    {
        public const string ConfigName = "Test_Mode";
        public const string StateFieldName = "State";

        public static TestMode From(TestModeDTO pTestModeDTO)
        {
            return new TestMode(pTestModeDTO);
        }

        /// <summary>
        /// Reads State through Update, so construction and later refreshes share one conversion
        /// path.
        /// </summary>
        public TestMode(TestModeDTO pTestModeDTO)
        {
            Update(pTestModeDTO);
        }

        public TestMode(TestMode pTestMode)
        {
            State = pTestMode.State;
        }

        public TestModeState State { get; set; }

        public SectionData ToSectionData()
        {
            SectionData lSectionData = new SectionData(ConfigName);
            // State is written as its underlying integer, matching the int parse in
            // FromSectionData.
            object value = Convert.ChangeType(State, State.GetTypeCode());
            if (value != null)
            {
                lSectionData.Keys.AddKey(StateFieldName, value.ToString());
            }

            return lSectionData;
        }

        /// <summary>
        /// A missing, non-numeric or undefined State value leaves the current State unchanged.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            int Value;
            if ((pSectionData.Keys[StateFieldName] != null) &&
                int.TryParse(pSectionData.Keys[StateFieldName], out Value) && Enum.IsDefined(typeof(TestModeState), Value))
            {
                State = (TestModeState)Value;
            }
        }

        public TestModeDTO ToDTO()
        {
            // The cast keeps only the low byte of State; values set by Update came from a byte and
            // round-trip unchanged.
            return new TestModeDTO
            {
                State = (byte)State
            };
        }

        public void Update(TestModeDTO pTestModeDTO)
        {
            // Any byte is cast to TestModeState without validation.
            State = (TestModeState)pTestModeDTO.State;
        }

        /// <summary>
        /// Compares State only; both arguments must be non-null, as neither is checked.
        /// </summary>
        public static bool Equals(TestMode obj1, TestMode obj2)
        {
            return (obj1.State == obj2.State);
        }

        public static bool NotEquals(TestMode obj1, TestMode obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
