/*
 * Holds pulse output settings (mode, width, unit, resolution) and converts them between
 * ModbusMbusPulsesDTO, an INI section and this object. The same object can be written under either
 * "Comm_Modbus_Pulses" or "Comm_Mbus_Pulses", because the caller passes the section name to
 * ToSectionData(string). The parameterless ToSectionData returns null. FromSectionData reads the
 * four keys without checking the section's name. Values read from a section replace the current
 * ones only when they parse and, for enums, are defined.
 */
using System;
using System.Globalization;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using IniParser.Model;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class ModbusMbusPulses : IConfigurationSupport
    {
        /// <summary>
        /// Copies all four properties. Keep it in step with From, ToDTO and Equals when adding a
        /// property.
        /// </summary>
        public ModbusMbusPulses(ModbusMbusPulses pModbusMbusPulses)
        {
            Resolution = pModbusMbusPulses.Resolution;
            UchPulseMode = pModbusMbusPulses.UchPulseMode;
            UchUnit = pModbusMbusPulses.UchUnit;
            UshPulseWidth = pModbusMbusPulses.UshPulseWidth;
        }

        private ModbusMbusPulses() { }

        /// <summary>
        /// The DTO numbers are cast into their enums without range checks. PulseWidth is copied
        /// unchanged.
        /// </summary>
        public static ModbusMbusPulses From(ModbusMbusPulsesDTO pModbusMbusPulsesDTO)
        {
            return new ModbusMbusPulses
            {
                Resolution = (Resolution) pModbusMbusPulsesDTO.Resolution,
                UchPulseMode = (ModulePulseMode) pModbusMbusPulsesDTO.PulseMode,
                UchUnit = (ModulVolumeUnit) pModbusMbusPulsesDTO.Unit,
                UshPulseWidth = pModbusMbusPulsesDTO.PulseWidth                
            };
        }

        #region fields

        /// <summary>
        /// Neither section name is used inside this class. A caller picks one and passes it to
        /// ToSectionData(string).
        /// </summary>
        public const string ModbusConfigName = "Comm_Modbus_Pulses";
        public const string MbusConfigName = "Comm_Mbus_Pulses";
        public const string ResolutionFieldName = "Resolution";
        public const string UchPulseModeFieldName = "PulseMode";
        public const string UchUnitFieldName = "Unit";
        public const string UshPulseWidthFieldName = "PulseWidth";
        #endregion

        #region Properties

        public ModulePulseMode UchPulseMode { get; set; }
        public Resolution Resolution { get; set; }
        public ModulVolumeUnit UchUnit { get; set; }
        public ushort UshPulseWidth { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null, so a caller needs the overload that takes a section name to get any data.
        /// </summary>
        public SectionData ToSectionData()
        {
            return null;
        }

        /// <summary>
        /// Writes four keys: PulseMode, PulseWidth, Unit and Resolution. Enums are written as their
        /// underlying numbers.
        /// </summary>
        public SectionData ToSectionData(string sectionName)
        {
            var sectionData = new SectionData(sectionName);
            var modulePulseType = Convert.ChangeType(UchPulseMode, UchPulseMode.GetTypeCode());
            if (modulePulseType != null)
            {
                sectionData.Keys.AddKey(UchPulseModeFieldName, modulePulseType.ToString());
            }
            // Uses the invariant culture so the width is plain digits, for example "500", whatever
            // the machine's locale.
            sectionData.Keys.AddKey(UshPulseWidthFieldName, UshPulseWidth.ToString(CultureInfo.InvariantCulture));
            var uchUnitValue = Convert.ChangeType(UchUnit, UchUnit.GetTypeCode());
            if (uchUnitValue != null)
            {
                sectionData.Keys.AddKey(UchUnitFieldName, uchUnitValue.ToString());
            }
            var resolutionValue = Convert.ChangeType(Resolution, Resolution.GetTypeCode());
            if (resolutionValue != null)
            {
                sectionData.Keys.AddKey(ResolutionFieldName, resolutionValue.ToString());
            }
            return sectionData;
        }

        /// <summary>
        /// Any key that is missing, unparsable or undefined leaves its property unchanged.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            int modulePulseModeValue;
            ushort uchPulseWidthValue;
            int uchUnitValue;
            int resolutionValue;

            if (pSectionData.Keys[UchPulseModeFieldName] != null && int.TryParse(pSectionData.Keys[UchPulseModeFieldName], out modulePulseModeValue) && Enum.IsDefined(typeof(ModulePulseMode), modulePulseModeValue))
            {
                UchPulseMode = (ModulePulseMode)modulePulseModeValue;
            }
            // ushort.TryParse accepts 0–65535. A larger width is ignored.
            if (pSectionData.Keys[UshPulseWidthFieldName] != null && ushort.TryParse(pSectionData.Keys[UshPulseWidthFieldName], out uchPulseWidthValue))
            {
                UshPulseWidth = uchPulseWidthValue;
            }
            if (pSectionData.Keys[UchUnitFieldName] != null && int.TryParse(pSectionData.Keys[UchUnitFieldName], out uchUnitValue) && Enum.IsDefined(typeof(ModulVolumeUnit), uchUnitValue))
            {
                UchUnit = (ModulVolumeUnit) uchUnitValue;
            }
            if (pSectionData.Keys[ResolutionFieldName] != null && int.TryParse(pSectionData.Keys[ResolutionFieldName], out resolutionValue) && Enum.IsDefined(typeof(Resolution), resolutionValue))
            {
                Resolution = (Resolution)resolutionValue;
            }
        }

        /// <summary>
        /// Resolution is widened to ushort. PulseMode and Unit are cast to byte, which keeps only
        /// the low eight bits of their enum values.
        /// </summary>
        public ModbusMbusPulsesDTO ToDTO()
        {
            return new ModbusMbusPulsesDTO
            {
                Resolution = (ushort)Resolution,
                PulseMode = (byte)UchPulseMode,
                Unit = (byte)UchUnit,
                PulseWidth = UshPulseWidth
            };
        }


        #endregion

        #region compare methods

        /// <summary>
        /// Compares all four properties. Both arguments must be non-null.
        /// </summary>
        public static bool Equals(ModbusMbusPulses obj1, ModbusMbusPulses obj2)
        {
            return obj1.Resolution == obj2.Resolution && obj1.UchPulseMode == obj2.UchPulseMode &&
                   obj1.UchUnit == obj2.UchUnit && obj1.UshPulseWidth == obj2.UshPulseWidth;
        }

        public static bool NotEquals(ModbusMbusPulses obj1, ModbusMbusPulses obj2) { return !Equals(obj1, obj2); }

        #endregion
    }
}
