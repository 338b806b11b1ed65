/*
 * Groups AllegroConfig, AllegroMBPartConfig and AllegroCommonConfig, and moves them between one
 * AllegroConfigDTO and one INI section named "Allegro". Update builds all three parts from the
 * DTO, ToDTO asks each part for its own DTO, and Equals defers to each part's Equals. The INI
 * section holds only a subset: spares, the serial number and uAlarmEnable are not written.
 * FromSectionData writes into the existing parts, which the constructors create. Enum fields are
 * stored as numbers, not member names.
 */
using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Defines the <see cref="AllegroConfiguration" /> -> config structure for Allegro module configuration
    /// </summary>
    public class AllegroConfiguration : IConfigurationSupport
    {
        public const string ConfigName = "Allegro";
        public const string txFreqFieldName = "TxFreq";
        public const string rxFreqFieldName = "RxFreq";
        public const string txIntervalInSecondsFieldName = "TxInterval";
        public const string AlarmEnableFieldName = "Alarms";
        public const string DisplayResolutionFieldName = "DisplayResolution";
        public const string DisplayUnitsFieldName = "DisplayUnits";
        public const string amr_factorFieldName = "AmrFactor";
        public const string SelfActivationOnOffFieldName = "SelfActivation";
        public const string operationModeFieldName = "OperationMode";
        public const string allegro_verFieldName = "Version";


        /// <summary>
        /// Both constructors set all three properties, and ToSectionData and FromSectionData
        /// dereference them directly.
        /// </summary>
        public AllegroConfig allegroConfig { get; set; }
        public AllegroMBPartConfig allegroMBPartConfig { get; set; }
        public AllegroCommonConfig allegroCommonConfig { get; set; }


        public static AllegroConfiguration From(AllegroConfigDTO pAllegroConfig)
        {
            return new AllegroConfiguration(pAllegroConfig);
        }


        public AllegroConfiguration(AllegroConfigDTO pAllegroConfig)
        {
            Update(pAllegroConfig);
        }

        /// <summary>
        /// Deep copy through each part's copy constructor, so changes to the copy's parts leave the
        /// source's parts alone.
        /// </summary>
        public AllegroConfiguration(AllegroConfiguration pAllegroConfiguration)
        {
            allegroConfig = new AllegroConfig(pAllegroConfiguration.allegroConfig);
            allegroMBPartConfig = new AllegroMBPartConfig(pAllegroConfiguration.allegroMBPartConfig);
            allegroCommonConfig = new AllegroCommonConfig(pAllegroConfiguration.allegroCommonConfig);
        }
        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            sectionData.Keys.AddKey(txFreqFieldName, allegroConfig.txFreq.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(rxFreqFieldName, allegroConfig.rxFreq.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(allegro_verFieldName, allegroConfig.allegro_ver.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(txIntervalInSecondsFieldName, allegroMBPartConfig.txIntervalInSeconds.ToString(CultureInfo.InvariantCulture));
            // ChangeType with the enum's own TypeCode yields its underlying integer. The key
            // therefore holds a number rather than a member name, the form that int.TryParse in
            // FromSectionData reads back.
            var convertedAlarmenable = Convert.ChangeType(allegroMBPartConfig.AlarmEnable, allegroMBPartConfig.AlarmEnable.GetTypeCode());

            if (convertedAlarmenable != null)
            {
                sectionData.Keys.AddKey(AlarmEnableFieldName, convertedAlarmenable.ToString());
            }
            var convertedAmr = Convert.ChangeType(allegroCommonConfig.AllegroResolution, allegroCommonConfig.AllegroResolution.GetTypeCode());

            if (convertedAmr != null)
            {
                sectionData.Keys.AddKey(amr_factorFieldName, convertedAmr.ToString());
            }
            sectionData.Keys.AddKey(SelfActivationOnOffFieldName, allegroCommonConfig.SelfActivationOnOff.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(operationModeFieldName, allegroCommonConfig.operationMode.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(DisplayResolutionFieldName, allegroCommonConfig.DisplayResolution.ToString(CultureInfo.InvariantCulture));
            // Stored as a number, the form FromSectionData parses back with byte.TryParse.
            sectionData.Keys.AddKey(DisplayUnitsFieldName, ((byte)allegroCommonConfig.DisplayUnit).ToString());
            return sectionData;
        }

        /// <summary>
        /// Each key is optional, and a missing key leaves its field unchanged. The plain TryParse
        /// calls write straight into the fields, and TryParse sets its out argument to 0 on
        /// failure. So a present but unparsable value, such as "abc" for TxFreq, sets txFreq to 0.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            // Float style with the invariant culture matches the invariant-culture ToString in
            // ToSectionData, so a value like "868.95" round-trips.
            if (pSectionData.Keys[txFreqFieldName] != null)
                Single.TryParse(pSectionData.Keys[txFreqFieldName], NumberStyles.Float, CultureInfo.InvariantCulture, out allegroConfig.txFreq);
            if (pSectionData.Keys[rxFreqFieldName] != null)
                Single.TryParse(pSectionData.Keys[rxFreqFieldName], NumberStyles.Float, CultureInfo.InvariantCulture, out allegroConfig.rxFreq);
            // These ushort and byte parses use the current culture.
            if (pSectionData.Keys[allegro_verFieldName] != null)
                ushort.TryParse(pSectionData.Keys[allegro_verFieldName], out allegroConfig.allegro_ver);

            if (pSectionData.Keys[txIntervalInSecondsFieldName] != null)
                ushort.TryParse(pSectionData.Keys[txIntervalInSecondsFieldName], out allegroMBPartConfig.txIntervalInSeconds);

            // AlarmEnable takes any int with no Enum.IsDefined check, so values with no named
            // member pass through. A failed parse here keeps the old value.
            if (pSectionData.Keys[AlarmEnableFieldName] != null && int.TryParse(pSectionData.Keys[AlarmEnableFieldName], out var alarmEnable))
                allegroMBPartConfig.AlarmEnable = (AlarmDef)alarmEnable;
            // An int that parses but names no AllegroResolutionDisplay member is ignored, leaving
            // the old resolution.
            if (pSectionData.Keys[amr_factorFieldName] != null && int.TryParse(pSectionData.Keys[amr_factorFieldName], out var allegroResolutionDisplay) && Enum.IsDefined(typeof(AllegroResolutionDisplay), allegroResolutionDisplay))
                allegroCommonConfig.AllegroResolution = (AllegroResolutionDisplay)allegroResolutionDisplay;
            if (pSectionData.Keys[SelfActivationOnOffFieldName] != null)
                byte.TryParse(pSectionData.Keys[SelfActivationOnOffFieldName], out allegroCommonConfig.SelfActivationOnOff);
            if (pSectionData.Keys[operationModeFieldName] != null)
                byte.TryParse(pSectionData.Keys[operationModeFieldName], out allegroCommonConfig.operationMode);
            if (pSectionData.Keys[DisplayResolutionFieldName] != null)
                byte.TryParse(pSectionData.Keys[DisplayResolutionFieldName], out allegroCommonConfig.DisplayResolution);
            // A display unit byte that names no DisplayUnit member is likewise skipped.
            if (pSectionData.Keys[DisplayUnitsFieldName] != null && byte.TryParse(pSectionData.Keys[DisplayUnitsFieldName], out var displayUnits) && Enum.IsDefined(typeof(DisplayUnit), (int)displayUnits))
                allegroCommonConfig.DisplayUnit = (DisplayUnit)displayUnits;
        }
        /// <summary>
        /// The ToDTO
        /// </summary>
        /// <returns>The <see cref="AllegroConfigDTO"/></returns>
        public AllegroConfigDTO ToDTO()
        {
            return new AllegroConfigDTO()
            {
                allegroCommonConfTypeDTO = allegroCommonConfig.ToDTO(),
                allegroConfigTypeDTO = allegroConfig.ToDTO(),
                allegroMBPartConfTypeDTO = allegroMBPartConfig.ToDTO()
            };
        }

        /// <summary>
        /// Replaces all three parts with new objects, so references to the old parts taken earlier
        /// are not updated.
        /// </summary>
        public void Update(AllegroConfigDTO pAllegroConfigurationDTO)
        {
            allegroCommonConfig = AllegroCommonConfig.From(pAllegroConfigurationDTO.allegroCommonConfTypeDTO);
            allegroConfig = AllegroConfig.From(pAllegroConfigurationDTO.allegroConfigTypeDTO);
            allegroMBPartConfig = AllegroMBPartConfig.From(pAllegroConfigurationDTO.allegroMBPartConfTypeDTO);
        }
        /// <summary>
        /// Compares the three sub-objects by value, each with its own Equals.
        /// </summary>
        public static bool Equals(AllegroConfiguration obj1, AllegroConfiguration obj2)
        {
            return
            AllegroConfig.Equals(obj1.allegroConfig, obj2.allegroConfig) &&
            AllegroMBPartConfig.Equals(obj1.allegroMBPartConfig, obj2.allegroMBPartConfig) &&
            AllegroCommonConfig.Equals(obj1.allegroCommonConfig, obj2.allegroCommonConfig);
        }

        public static bool NotEquals(AllegroConfiguration obj1, AllegroConfiguration obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
