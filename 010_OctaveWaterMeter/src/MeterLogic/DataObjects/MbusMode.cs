/*
 * Holds the M-Bus output mode as one MbusModeType value and moves it between the DTO's
 * UCHOutPulses byte, an INI section named Comm_Mbus_Mode with a single Mode key, and copies.
 */
using System;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class MbusMode : IConfigurationSupport
    {
        public const string ConfigName = "Comm_Mbus_Mode";
        public const string ModeFieldName = "Mode";

        public MbusMode(MbusMode pMbusMode)
        {
            ModeType = pMbusMode.ModeType;
        }

        public MbusMode(MbusModeType type)
        {
            ModeType = type;
        }

        public static MbusMode From(ModbusMbusModeDTO pMbusModeDTO)
        {
            // The cast does not check that UCHOutPulses names a defined MbusModeType.
            return new MbusMode((MbusModeType)pMbusModeDTO.UCHOutPulses);
        }

        public MbusModeType ModeType { get; set; }

        public SectionData ToSectionData()
        {
            SectionData ans = new SectionData(ConfigName);
            // Convert.ChangeType with the enum's type code gives its underlying integer, so the
            // Mode key holds a number that FromSectionData parses back.
            object convMode = Convert.ChangeType(ModeType, ModeType.GetTypeCode());
            if (convMode != null)
                ans.Keys.AddKey(ModeFieldName, convMode.ToString());
            
            return ans;
        }

        /// <summary>
        /// Leaves ModeType unchanged when the Mode key is missing, is not an integer, or is not a
        /// defined MbusModeType.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            int sMode;
            if (pSectionData.Keys[ModeFieldName] != null && Int32.TryParse(pSectionData.Keys[ModeFieldName], out sMode) &&
                Enum.IsDefined(typeof(MbusModeType), sMode))
            {
                ModeType = (MbusModeType)sMode;
            }
        }

        public ModbusMbusModeDTO ToDTO()
        {
            ModbusMbusModeDTO retVal = new ModbusMbusModeDTO
            {
                UCHOutPulses = (byte)ModeType
            };

            return retVal;
        }

        public static bool Equals(MbusMode obj1, MbusMode obj2)
        {
            return obj1.ModeType == obj2.ModeType;
        }

        public static bool NotEquals(MbusMode obj1, MbusMode obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
