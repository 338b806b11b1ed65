/*
 * Holds one PulseAndQ420Type value and moves it between three forms. Those are the communication
 * DTO, where the value is a byte; an INI section named Comm_Pulses_Q4_20 with a single Type key;
 * and copies of the object. The DTO constructor reuses Update, and ToSectionData and
 * FromSectionData round-trip through the enum's numeric value.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using IniParser.Model;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class PulseAndQ420 : IConfigurationSupport
    {
        public const string ConfigName = "Comm_Pulses_Q4_20";
        public const string TypeFieldName = "Type";

        public static PulseAndQ420 From(PulseAnd4_20TypeDTO pPulseAnd4_20TypeDTO)
        {
            return new PulseAndQ420(pPulseAnd4_20TypeDTO);
        }

        public PulseAndQ420(PulseAnd4_20TypeDTO pPulseAnd4_20TypeDTOO)
        {
            Update(pPulseAnd4_20TypeDTOO);
        }

        public PulseAndQ420(PulseAndQ420 pPulseAndQ420)
        {
            Type = pPulseAndQ420.Type;
        }

        public PulseAndQ420Type Type { get; set; }

        public SectionData ToSectionData()
        {
            SectionData lSectionData = new SectionData(ConfigName);
            // Converting to the enum's own type code yields its underlying integer, so the key is
            // stored as a number such as "1" rather than the member name, which is what
            // FromSectionData parses back.
            object value = Convert.ChangeType(Type, Type.GetTypeCode());
            if (value != null)
            {
                lSectionData.Keys.AddKey(TypeFieldName, value.ToString());
            }

            return lSectionData;
        }

        public void FromSectionData(SectionData pSectionData)
        {
            int Value;
            // A missing key, non-numeric text or a number with no matching enum member leaves Type
            // unchanged.
            if ((pSectionData.Keys[TypeFieldName] != null) &&
                int.TryParse(pSectionData.Keys[TypeFieldName], out Value) && Enum.IsDefined(typeof(PulseAndQ420Type), Value))
            {
                Type = (PulseAndQ420Type)Value;
            }
        }

        public PulseAnd4_20TypeDTO ToDTO()
        {
            return new PulseAnd4_20TypeDTO
            {
                Type = (byte)Type
            };
        }

        public void Update(PulseAnd4_20TypeDTO pPulseAnd4_20TypeDTOO)
        {
            // Unlike FromSectionData, the byte is cast without an Enum.IsDefined check, so an
            // unlisted value is kept as is.
            Type = (PulseAndQ420Type)pPulseAnd4_20TypeDTOO.Type;
        }

        public static bool Equals(PulseAndQ420 obj1, PulseAndQ420 obj2)
        {
            // Both arguments are dereferenced, so neither may be null; only Type is compared.
            return (obj1.Type == obj2.Type);
        }

        public static bool NotEquals(PulseAndQ420 obj1, PulseAndQ420 obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
