/*
 * Holds the meter's self-activation mode and volume. It converts them between three forms: the
 * communication DTO, an INI section named Comm_3G_Adv_Param, and copies of another instance. From,
 * the DTO constructor and Update read the DTO, and ToDTO writes it. ToSectionData writes the
 * section and FromSectionData reads it back. DTO values are cast without checks, while section
 * values are validated key by key. A missing or bad key keeps the value the instance already
 * holds, so FromSectionData overlays values onto existing state.
 */
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// 3G advanced parameters of water meter.
    /// </summary>
    public class A3GAdvCfg : IConfigurationSupport
    {
        /// <summary>
        /// Get 3GAdvCfg instance for water meter from \a pA3GAdvCfgDTO.
        /// </summary>
        /// <param name="pA3GAdvCfgDTO">the meter data as a DTO struct</param>
        /// <returns>A3GAdvCfg instance</returns>
        public static A3GAdvCfg From(A3GAdvCfgDTO pA3GAdvCfgDTO)
        {
            return new A3GAdvCfg(pA3GAdvCfgDTO);
        }

        public A3GAdvCfg(A3GAdvCfgDTO pA3GAdvCfgDTO)
        {
            // Delegates to Update, so building from a DTO and refreshing from a later DTO share
            // one mapping.
            Update(pA3GAdvCfgDTO);
        }

        public A3GAdvCfg(A3GAdvCfg pA3GAdvCfg)
        {
            SelfActiveMode = pA3GAdvCfg.SelfActiveMode;
            SelfActiveVolume = pA3GAdvCfg.SelfActiveVolume;
        }

        public A3GSelfActiveMode SelfActiveMode { get; set; }

        public float SelfActiveVolume { get; set; }

        /// <summary>
        /// These section and key names are shared by ToSectionData and FromSectionData, so renaming
        /// one changes the INI layout that both write and read.
        /// </summary>
        public const string ConfigName = "Comm_3G_Adv_Param";
        public const string SelfActiveEnableFieldName = "SelfActiveEnable";
        public const string SelfActiveVolumeFieldName = "SelfActiveVolume";

        public SectionData ToSectionData()
        {
            var section = new SectionData(ConfigName);
            // ChangeType with the enum's own type code gives its underlying integral value, so the
            // key holds a number such as "1" rather than the member name; this matches the int
            // parse in FromSectionData.
            var selfActiveEnabledValue = System.Convert.ChangeType(SelfActiveMode, SelfActiveMode.GetTypeCode());
            if (selfActiveEnabledValue != null)
            {
                section.Keys.AddKey(SelfActiveEnableFieldName, selfActiveEnabledValue.ToString());
            }
            // The invariant culture writes 2.5 as "2.5" whatever the machine's culture, which the
            // invariant parse in FromSectionData accepts.
            section.Keys.AddKey(SelfActiveVolumeFieldName, SelfActiveVolume.ToString(CultureInfo.InvariantCulture));
            return section;
        }

        public void FromSectionData(SectionData pSectionData)
        {
            int selfActiveMode;
            // The mode is taken only when the key exists, parses as an int and names a defined
            // A3GSelfActiveMode member; otherwise SelfActiveMode keeps its current value.
            if (pSectionData.Keys[SelfActiveEnableFieldName] != null &&
                int.TryParse(pSectionData.Keys[SelfActiveEnableFieldName], out selfActiveMode) && 
                System.Enum.IsDefined(typeof(A3GSelfActiveMode), selfActiveMode))
            {
                SelfActiveMode = (A3GSelfActiveMode)selfActiveMode;
            }

            float selfActiveVolume;
            // Thousands separators are allowed, so "1,250.5" reads as 1250.5 under the invariant
            // culture; a missing or unparsable value keeps the current volume.
            if (pSectionData.Keys[SelfActiveVolumeFieldName] != null &&
                float.TryParse(pSectionData.Keys[SelfActiveVolumeFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out selfActiveVolume))
            {
                SelfActiveVolume = selfActiveVolume;
            }
        }
        
        /// <summary>
        /// Get the current 3GAdvCfg instance as an DTO struct.
        /// </summary>
        /// <returns>an DTO struct instance</returns>
        public A3GAdvCfgDTO ToDTO()
        {
            // The mode is narrowed to a byte, so only its low 8 bits reach the DTO.
            return new A3GAdvCfgDTO()
            {
                selfActivationOnOff = (byte)SelfActiveMode,
                selfActivationOnOffVol = SelfActiveVolume
            };
        }

        /// <summary>
        /// sets the current 3GAdvCfg instance state from the DTO struct.
        /// </summary>
        public void Update(A3GAdvCfgDTO pA3GAdvCfgDTO)
        {
            // Unlike FromSectionData, the byte is cast straight to the enum with no IsDefined
            // check, so an undefined value is stored as is.
            SelfActiveMode = (A3GSelfActiveMode)pA3GAdvCfgDTO.selfActivationOnOff;
            SelfActiveVolume = pA3GAdvCfgDTO.selfActivationOnOffVol;
        }

        public static bool Equals(A3GAdvCfg obj1, A3GAdvCfg obj2)
        {
            // Both arguments must be non-null; volumes are compared with exact float equality.
            return obj1.SelfActiveMode == obj2.SelfActiveMode && obj1.SelfActiveVolume == obj2.SelfActiveVolume;
        }

        public static bool NotEquals(A3GAdvCfg obj1, A3GAdvCfg obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
