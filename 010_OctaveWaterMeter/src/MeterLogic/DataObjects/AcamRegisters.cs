/*
 * Keeps three uint register arrays (config, system and status) and moves them between an
 * AcamRegistersDTO and an INI section. Each path that takes in or hands out arrays allocates fresh
 * arrays and copies into them: both constructors, Update and ToDTO. So an instance never shares an
 * array with its source or with the DTO it returns. The INI side carries no array sizes, so
 * FromSectionData fills arrays already sized by a constructor and can only overwrite existing
 * slots. Equals checks lengths and then contents, in config, system, status order.
 */
using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Defines the <see cref="AcamRegisters" />
    /// </summary>
    public class AcamRegisters : IConfigurationSupport
    {
        /// <summary>
        /// Section header that ToSectionData writes for this object.
        /// </summary>
        public const string ConfigName = "ACAM_Registers";

        /// <summary>
        /// Prefixes for the per-register keys; the index is appended, so the third config register
        /// is stored under "ConfigReg2".
        /// </summary>
        public const string ConfigRegisterFieldName = "ConfigReg";
        public const string SystemRegisterFieldName = "SystemReg";
        public const string StatusregisterFieldName = "StatusReg";
        /// <summary>
        /// Deep copy: each array is reallocated at the source's length and copied, so later writes
        /// to either instance stay separate.
        /// </summary>
        public AcamRegisters(AcamRegisters pAcamRegisters)
        {
            ConfigRegisters = new uint[pAcamRegisters.ConfigRegisters.Length];
            Array.Copy(pAcamRegisters.ConfigRegisters, ConfigRegisters, pAcamRegisters.ConfigRegisters.Length);

            SystemRegisters = new uint[pAcamRegisters.SystemRegisters.Length];
            Array.Copy(pAcamRegisters.SystemRegisters, SystemRegisters, pAcamRegisters.SystemRegisters.Length);

            StatusRegisters = new uint[pAcamRegisters.StatusRegisters.Length];
            Array.Copy(pAcamRegisters.StatusRegisters, StatusRegisters, pAcamRegisters.StatusRegisters.Length);
        }

        /// <summary>
        /// Array lengths come from the DTO, and those lengths then fix how many keys
        /// FromSectionData reads.
        /// </summary>
        public AcamRegisters(AcamRegistersDTO pAcamRegistersDTO)
        {
            Update(pAcamRegistersDTO);
        }

        public static AcamRegisters From(AcamRegistersDTO pAcamRegistersDTO)
        {
            return new AcamRegisters(pAcamRegistersDTO);
        }
        /// <summary>
        /// Gets or sets the ConfigRegisters
        /// </summary>
        public uint[] ConfigRegisters { get; set; }

        /// <summary>
        /// Gets or sets the SystemRegisters
        /// </summary>
        public uint[] SystemRegisters { get; set; }

        /// <summary>
        /// Gets or sets the StatusRegisters
        /// </summary>
        public uint[] StatusRegisters { get; set; }

        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            string fieldName;
            // Each value is written as eight upper-case hex digits, so 26 in slot 0 becomes
            // "0000001A" under key "ConfigReg0".
            for (int i = 0; i < ConfigRegisters.Length; i++)
            {
                fieldName = ConfigRegisterFieldName + i;
                sectionData.Keys.AddKey(fieldName, ConfigRegisters[i].ToString("X8", CultureInfo.InvariantCulture));
            }

            for (int i = 0; i < SystemRegisters.Length; i++)
            {
                fieldName = SystemRegisterFieldName + i;
                sectionData.Keys.AddKey(fieldName, SystemRegisters[i].ToString("X8", CultureInfo.InvariantCulture));
            }

            for (int i = 0; i < StatusRegisters.Length; i++)
            {
                fieldName = StatusregisterFieldName + i;
                sectionData.Keys.AddKey(fieldName, StatusRegisters[i].ToString("X8", CultureInfo.InvariantCulture));
            }

            return sectionData;
        }

        /// <summary>
        /// Loops over the current array lengths, so keys whose index lies past the end are ignored.
        /// A missing or unparsable key leaves that slot's old value.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            string fieldName;
            uint parsedValue;

            for (int i = 0; i < ConfigRegisters.Length; i++)
            {
                fieldName = ConfigRegisterFieldName + i;
                // HexNumber accepts the digits ToSectionData writes, so "0000001A" gives 26. It
                // does not accept a "0x" prefix, which makes the parse fail and keeps the old
                // value.
                if (pSectionData.Keys[fieldName] != null && uint.TryParse(pSectionData.Keys[fieldName], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out parsedValue))
                {
                    ConfigRegisters[i] = parsedValue;
                }
            }
            for (int i = 0; i < SystemRegisters.Length; i++)
            {
                fieldName = SystemRegisterFieldName + i;
                if (pSectionData.Keys[fieldName] != null && uint.TryParse(pSectionData.Keys[fieldName], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out parsedValue))
                {
                    SystemRegisters[i] = parsedValue;
                }
            }
            for (int i = 0; i < StatusRegisters.Length; i++)
            {
                fieldName = StatusregisterFieldName + i;
                if (pSectionData.Keys[fieldName] != null && uint.TryParse(pSectionData.Keys[fieldName], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out parsedValue))
                {
                    StatusRegisters[i] = parsedValue;
                }
            }
        }
        /// <summary>
        /// The ToDTO
        /// </summary>
        /// <returns>The <see cref="AcamRegistersDTO"/></returns>
        public AcamRegistersDTO ToDTO()
        {
            // Copies each array into the DTO so the caller can change the DTO without touching
            // this instance.
            var acamRegister = new AcamRegistersDTO();
            acamRegister.ConfigRegisters = new uint[ConfigRegisters.Length];
            Array.Copy(ConfigRegisters, acamRegister.ConfigRegisters, ConfigRegisters.Length);
            acamRegister.SystemRegisters = new uint[SystemRegisters.Length];
            Array.Copy(SystemRegisters, acamRegister.SystemRegisters, SystemRegisters.Length);
            acamRegister.StatusRegisters = new uint[StatusRegisters.Length];
            Array.Copy(StatusRegisters, acamRegister.StatusRegisters, StatusRegisters.Length);

            return acamRegister;
        }
        /// <summary>
        /// The Update
        /// </summary>
        /// <param name="pAcamRegistersDTO">The pAcamRegistersDTO<see cref="AcamRegistersDTO"/></param>
        public void Update(AcamRegistersDTO pAcamRegistersDTO)
        {
            // Replaces the arrays rather than writing into them, so array lengths follow the DTO.
            // Any array taken earlier from this instance is left as it was.
            ConfigRegisters = new uint[pAcamRegistersDTO.ConfigRegisters.Length];
            Array.Copy(pAcamRegistersDTO.ConfigRegisters, ConfigRegisters, pAcamRegistersDTO.ConfigRegisters.Length);
            SystemRegisters = new uint[pAcamRegistersDTO.SystemRegisters.Length];
            Array.Copy(pAcamRegistersDTO.SystemRegisters, SystemRegisters, pAcamRegistersDTO.SystemRegisters.Length);
            StatusRegisters = new uint[pAcamRegistersDTO.StatusRegisters.Length];
            Array.Copy(pAcamRegistersDTO.StatusRegisters, StatusRegisters, pAcamRegistersDTO.StatusRegisters.Length);
        }

        /// <summary>
        /// A length mismatch returns false before any contents are read. For example, config arrays
        /// of 4 and 5 entries are unequal even when the first four match.
        /// </summary>
        public static bool Equals(AcamRegisters obj1, AcamRegisters obj2)
        {
            if (obj1.ConfigRegisters.Length != obj2.ConfigRegisters.Length)
                return false;

            for (int i = 0; i < obj1.ConfigRegisters.Length; i++)
            {
                if (obj1.ConfigRegisters[i] != obj2.ConfigRegisters[i])
                    return false;
            }

            if (obj1.SystemRegisters.Length != obj2.SystemRegisters.Length)
                return false;

            for (int i = 0; i < obj1.SystemRegisters.Length; i++)
            {
                if (obj1.SystemRegisters[i] != obj2.SystemRegisters[i])
                    return false;
            }

            if (obj1.StatusRegisters.Length != obj2.StatusRegisters.Length)
                return false;

            for (int i = 0; i < obj1.StatusRegisters.Length; i++)
            {
                if (obj1.StatusRegisters[i] != obj2.StatusRegisters[i])
                    return false;
            }

            return true;
        }

        public static bool NotEquals(AcamRegisters obj1, AcamRegisters obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
