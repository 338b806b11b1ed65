using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Defines the <see cref="AcamAdvCnfg" />
    /// </summary>
    public class AcamAdvCnfg : IConfigurationSupport
    {
        /// <summary>
        /// Section name used in the INI file; renaming it orphans previously saved settings.
        /// </summary>
        public const string ConfigName = "ACAM_Adv_Cfg";

        public const string TriggerLevelFieldName = "TriggerLevel";


        public static AcamAdvCnfg From(AcamAdvCnfgDTO pAcamAdvCnfgDTO)
        {
            return new AcamAdvCnfg(pAcamAdvCnfgDTO);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AcamAdvCnfg"/> class.
        /// </summary>
        /// <param name="pAcamAdvCnfgDTO">The pAcamAdvCnfgDTO<see cref="AcamAdvCnfgDTO"/></param>
        public AcamAdvCnfg(AcamAdvCnfgDTO pAcamAdvCnfgDTO)
        {
            this.Update(pAcamAdvCnfgDTO);
        }

        public AcamAdvCnfg(AcamAdvCnfg pAcamAdvCnfg)
        {
            this.TriggerLevel = pAcamAdvCnfg.TriggerLevel;
        }

        /// <summary>
        /// Gets or sets the TriggerLevel
        /// </summary>
        public byte TriggerLevel { get; set; }

        /// <summary>
        /// The ToSectionData
        /// </summary>
        /// <returns>The <see cref="SectionData"/></returns>
        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            // Invariant culture keeps the written number independent of the machine's regional
            // settings.
            sectionData.Keys.AddKey(TriggerLevelFieldName, TriggerLevel.ToString(CultureInfo.InvariantCulture));

            return sectionData;
        }

        /// <summary>
        /// The FromSectionData
        /// </summary>
        /// <param name="pSectionData">The pSectionData<see cref="SectionData"/></param>
        public void FromSectionData(SectionData pSectionData)
        {
            // A missing key or text that is not 0-255 leaves the current TriggerLevel untouched,
            // e.g. "300" fails byte parsing and is ignored.
            if (pSectionData.Keys[TriggerLevelFieldName] != null && byte.TryParse(pSectionData.Keys[TriggerLevelFieldName], out var parsedTriggerLevel))
                TriggerLevel = parsedTriggerLevel;
        }

        /// <summary>
        /// The ToDTO
        /// </summary>
        /// <returns>The <see cref="AcamAdvCnfgDTO"/></returns>
        public AcamAdvCnfgDTO ToDTO()
        {
            return new AcamAdvCnfgDTO() { TriggerLevel = this.TriggerLevel };
        }
        /// <summary>
        /// The Update
        /// </summary>
        /// <param name="pAcamAdvCnfgDTO">The pAcamAdvCnfgDTO<see cref="AcamAdvCnfgDTO"/></param>
        public void Update(AcamAdvCnfgDTO pAcamAdvCnfgDTO)
        {
            this.TriggerLevel = pAcamAdvCnfgDTO.TriggerLevel;
        }

        /// <summary>
        /// Static helper rather than an override of Object.Equals; a null argument throws.
        /// </summary>
        public static bool Equals(AcamAdvCnfg obj1, AcamAdvCnfg obj2)
        {
            return
                obj1.TriggerLevel == obj2.TriggerLevel;
        }

        public static bool NotEquals(AcamAdvCnfg obj1, AcamAdvCnfg obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
