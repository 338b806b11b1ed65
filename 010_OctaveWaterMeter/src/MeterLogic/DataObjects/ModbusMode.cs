/*
 * Holds a Modbus mode type and converts it between ModbusMbusModeDTO, where it sits in the
 * UCHOutPulses byte, the INI section "Comm_Modbus_Mode" with a single "Mode" key, and this object.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using IniParser.Model;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class ModbusMode : IConfigurationSupport
    {
        public ModbusMode(ModbusMode pModbusMode)
        {
            ModbusModeType = pModbusMode.ModbusModeType;
        }
        public ModbusMode(ModbusModeType type)
        {
            ModbusModeType = type;
        }

        public static ModbusMode From(ModbusMbusModeDTO pModbusModeDTO)
        {
            // The DTO byte becomes the mode type directly, without a range check.
            return new ModbusMode((ModbusModeType)(pModbusModeDTO.UCHOutPulses));
        }

        #region fields

        public const string ConfigName = "Comm_Modbus_Mode";
        public const string ModbusModeFieldName = "Mode";

        #endregion

        #region Properties
        public ModbusModeType ModbusModeType { get; set; }

        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            // Writes the enum's underlying number rather than its name.
            var modbusModeTypeValue = Convert.ChangeType(ModbusModeType, ModbusModeType.GetTypeCode());
            if (modbusModeTypeValue != null)
            {
                sectionData.Keys.AddKey(ModbusModeFieldName, modbusModeTypeValue.ToString());
            }
            return sectionData;
        }

        public void FromSectionData(SectionData pSectionData)
        {
            int modbusModeTypeValue;
            // A missing key, a non-integer or an undefined value keeps the current mode.
            if (pSectionData.Keys[ModbusModeFieldName] != null && int.TryParse(pSectionData.Keys[ModbusModeFieldName], out modbusModeTypeValue) && Enum.IsDefined(typeof(ModbusModeType), modbusModeTypeValue))
            {
                ModbusModeType = (ModbusModeType) modbusModeTypeValue;
            }
        }

        public ModbusMbusModeDTO ToDTO()
        {
            // The cast to byte keeps the low eight bits of the enum value.
            var temp = new ModbusMbusModeDTO{UCHOutPulses = (byte)ModbusModeType};
            
            return temp;
        }


        #endregion

        #region compare methods

        /// <summary>
        /// Compares only ModbusModeType. Both arguments must be non-null.
        /// </summary>
        public static bool Equals(ModbusMode obj1, ModbusMode obj2)
        {
            return obj1.ModbusModeType == obj2.ModbusModeType;
        }

        public static bool NotEquals(ModbusMode obj1, ModbusMode obj2) { return !Equals(obj1, obj2); }

        #endregion
    }
}
