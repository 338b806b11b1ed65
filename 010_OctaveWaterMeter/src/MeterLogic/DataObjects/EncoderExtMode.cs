/*
 * Wraps the encoder output mode as an EncoderModeType. It converts the mode to and from the Mode
 * key of the INI section named by ConfigName, and to and from the UCHEncoderOutPulses byte of
 * EncoderModeDTO.
 */
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using System;

namespace Octave.WaterMeter.MeterLogic.DataObjects {
    /// <summary>
    /// Communication Wrapper Representation of the Encoder V2 Mode
    /// </summary>
    public class EncoderExtMode : IConfigurationSupport {
        public const string ConfigName = "Comm_Ext_Encoder_Mode";
        public const string EncoderModeFieldName = "Mode";

        #region Properties

        private EncoderModeType _EncoderModeType;
        public EncoderModeType EncoderModeType {
            get { return _EncoderModeType; }
            set { _EncoderModeType = value; }
        }

        #endregion

        public EncoderExtMode(EncoderExtMode pEncoderMode) {
            EncoderModeType = pEncoderMode.EncoderModeType;
        }

        public EncoderExtMode(EncoderModeType type) {
            EncoderModeType = type;
        }

        /// <summary>
        /// Casts the DTO byte through int to the enum without a defined-value check, so any byte
        /// value is kept.
        /// </summary>
        public static EncoderExtMode From(EncoderModeDTO pEncoderModeDTO) {
            return new EncoderExtMode((EncoderModeType)(int)pEncoderModeDTO.UCHEncoderOutPulses);
        }

        #region Methods

        public SectionData ToSectionData() {
            SectionData retSD = new SectionData(ConfigName);
            // ChangeType with the enum's own type code yields its underlying integer, so the key
            // holds a number that FromSectionData can parse.
            if (Convert.ChangeType(EncoderModeType, EncoderModeType.GetTypeCode()) is { } encoderModeType) {
                retSD.Keys.AddKey(EncoderModeFieldName, encoderModeType.ToString());
            }
            return retSD;
        }

        /// <summary>
        /// Only a present, integer and defined value replaces the current mode; anything else
        /// leaves it unchanged.
        /// </summary>
        public void FromSectionData(SectionData pSectionData) {
            if ((pSectionData.Keys[EncoderModeFieldName] != null)
                && (int.TryParse(pSectionData.Keys[EncoderModeFieldName], out int num))
                && Enum.IsDefined(typeof(EncoderModeType), num)) {

                EncoderModeType = (EncoderModeType)num;
            }
        }

        /// <summary>
        /// Writes the mode back into the same byte that From reads.
        /// </summary>
        public EncoderModeDTO ToDTO() {
            EncoderModeDTO pEncoderModeDTO = new EncoderModeDTO {
                UCHEncoderOutPulses = (byte)EncoderModeType
            };
            return pEncoderModeDTO;
        }
        #endregion

        #region Equality Methods

        /// <summary>
        /// Both arguments must be non-null.
        /// </summary>
        public static bool Equals(EncoderExtMode obj1, EncoderExtMode obj2) {
            return obj1.EncoderModeType == obj2.EncoderModeType;
        }

        public static bool NotEquals(EncoderExtMode obj1, EncoderExtMode obj2) => !(Equals(obj1, obj2));

        #endregion
    }
}
