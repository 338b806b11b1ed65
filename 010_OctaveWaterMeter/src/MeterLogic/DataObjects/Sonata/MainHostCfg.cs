/*
 * Holds the Sonata main host configuration and moves it between three forms. These are the plain
 * object, MainHostConfigDTO, and an INI SectionData named Main_Host_Cfg. The configuration has a
 * transmit interval, enabled alarms, measurement units and a nested MainExtraHostConfiguration.
 * ToSectionData writes every value under the key names declared in the constants. FromSectionData
 * reads the same keys back into the existing object, so the nested block must already exist, which
 * both constructors set up. Update replaces the nested block with a new one built from the DTO
 * instead of editing it in place.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Infra.Extensions;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Sonata;
using IniParser.Model;
using System.Globalization;

namespace Octave.WaterMeter.MeterLogic.DataObjects.Sonata
{
    public class MainHostCfg : IConfigurationSupport
    {
        public ushort DataMessageTransmitInterval;
        public AlarmDef AlarmsEnable;
        public byte MesUnits;
        public MainExtraHostConfiguration MainExtraHostConfiguration { get; set; }
        /// <summary>
        /// ToSectionData and FromSectionData both use the section name and the key constants below.
        /// Changing one changes which existing sections can be read back.
        /// </summary>
        public const string ConfigName = "Main_Host_Cfg";

        public const string DataMessageTransmitIntervalFieldName = "TransmitInterval";
        public const string AlarmsEnableFieldName = "Alarms";
        public const string MesUnitsFieldName = "MesUnits";
        public const string AmrFactorFieldName = "AmrFactor";
        public const string SelfActivationVolFieldName = "SelfActivationVol";
        public const string ReverseFlowThresholdFieldName = "ReverseFlowThreshold";
        public const string LeakageTimeSpanFieldName = "LeakageTimeSpan";
        public const string BlockingEnableFieldName = "BlockingEnable";
        public const string SelfActivationFieldName = "SelfActivation";
        public const string MSICommIDFieldName = "MSI_commID";
        public const string MSIVersionFieldName = "MSI_version";

        public static MainHostCfg From(MainHostConfigDTO pMainHostConfig)
        {
            return new MainHostCfg(pMainHostConfig);
        }

        public MainHostCfg(MainHostConfigDTO pMainHostConfig)
        {
            Update(pMainHostConfig);
        }

        /// <summary>
        /// The copy gets its own extra host block, so edits to the source leave the copy as it was.
        /// </summary>
        public MainHostCfg(MainHostCfg pMainHostConfig)
        {
            DataMessageTransmitInterval = pMainHostConfig.DataMessageTransmitInterval;
            AlarmsEnable = pMainHostConfig.AlarmsEnable;
            MesUnits = pMainHostConfig.MesUnits;
            MainExtraHostConfiguration = new MainExtraHostConfiguration(pMainHostConfig.MainExtraHostConfiguration);
        }

        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);

            // Values are written with the invariant culture, so floats always use a dot as decimal
            // separator; 2.5 becomes "2.5" whatever the machine's culture.
            sectionData.Keys.AddKey(DataMessageTransmitIntervalFieldName, DataMessageTransmitInterval.ToString(CultureInfo.InvariantCulture));
            // AlarmDef is written as its number, which is what FromSectionData accepts.
            sectionData.Keys.AddKey(AlarmsEnableFieldName, ((int)AlarmsEnable).ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(MesUnitsFieldName, MesUnits.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(AmrFactorFieldName, MainExtraHostConfiguration.amr_factor.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(SelfActivationVolFieldName, MainExtraHostConfiguration.self_activation_on_off_vol.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(ReverseFlowThresholdFieldName, MainExtraHostConfiguration.reverse_flow_threshhold.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(LeakageTimeSpanFieldName, MainExtraHostConfiguration.leakage_time_span.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(BlockingEnableFieldName, MainExtraHostConfiguration.tx_blocking_enabled.ToString(CultureInfo.InvariantCulture));

            sectionData.Keys.AddKey(SelfActivationFieldName, MainExtraHostConfiguration.self_activation_on_off.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(MSICommIDFieldName, MainExtraHostConfiguration.MSI_commID.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(MSIVersionFieldName, MainExtraHostConfiguration.MSI_version.ToString(CultureInfo.InvariantCulture));

            return sectionData;
        }

        /// <summary>
        /// Each key is read only when present; a missing key leaves the current value. A key that
        /// is present but fails to parse is handled per field. TryParse writes 0 into its out
        /// target on failure, so a TransmitInterval of "70000", above ushort's 65535, sets
        /// DataMessageTransmitInterval to 0. A bad Alarms value leaves AlarmsEnable unchanged,
        /// because it is parsed into a local first.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            if (pSectionData.Keys[DataMessageTransmitIntervalFieldName] != null)
            {
                ushort.TryParse(pSectionData.Keys[DataMessageTransmitIntervalFieldName], out DataMessageTransmitInterval);
            }
            if (pSectionData.Keys[AlarmsEnableFieldName] != null)
            {
                int alarms;
                var isValid = int.TryParse(pSectionData.Keys[AlarmsEnableFieldName], out alarms);
                // Any combination of defined AlarmDef flags is taken, as ToSectionData writes it.
                if (isValid && FlagsExtensions.IsDefinedFlags<AlarmDef>(alarms))
                {
                    AlarmsEnable = (AlarmDef)alarms;
                }
            }
            if (pSectionData.Keys[MesUnitsFieldName] != null)
            {
                // Byte fields accept only 0 to 255; "256" or "-1" fails and stores 0. These
                // integer parses use the current culture, unlike the float keys below.
                byte.TryParse(pSectionData.Keys[MesUnitsFieldName], out MesUnits);
            }

            if (pSectionData.Keys[AmrFactorFieldName] != null)
            {
                // Writes straight into the nested block's public field, so the nested object is
                // changed in place, not replaced.
                byte.TryParse(pSectionData.Keys[AmrFactorFieldName], out MainExtraHostConfiguration.amr_factor);
            }
            if (pSectionData.Keys[SelfActivationVolFieldName] != null)
            {
                // Float keys use the invariant culture and allow thousands separators, so
                // "1,234.5" reads as 1234.5 and a comma is never taken as a decimal point.
                float.TryParse(pSectionData.Keys[SelfActivationVolFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out MainExtraHostConfiguration.self_activation_on_off_vol);
            }
            if (pSectionData.Keys[ReverseFlowThresholdFieldName] != null)
            {
                float.TryParse(pSectionData.Keys[ReverseFlowThresholdFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out MainExtraHostConfiguration.reverse_flow_threshhold);
            }
            if (pSectionData.Keys[LeakageTimeSpanFieldName] != null)
            {
                float.TryParse(pSectionData.Keys[LeakageTimeSpanFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out MainExtraHostConfiguration.leakage_time_span);
            }
            if (pSectionData.Keys[BlockingEnableFieldName] != null)
            {
                byte.TryParse(pSectionData.Keys[BlockingEnableFieldName], out MainExtraHostConfiguration.tx_blocking_enabled);
            }
            if (pSectionData.Keys[SelfActivationFieldName] != null)
            {
                byte.TryParse(pSectionData.Keys[SelfActivationFieldName], out MainExtraHostConfiguration.self_activation_on_off);
            }
            if (pSectionData.Keys[MSICommIDFieldName] != null)
            {
                byte.TryParse(pSectionData.Keys[MSICommIDFieldName], out MainExtraHostConfiguration.MSI_commID);
            }
            if (pSectionData.Keys[MSIVersionFieldName] != null)
            {
                byte.TryParse(pSectionData.Keys[MSIVersionFieldName], out MainExtraHostConfiguration.MSI_version);
            }
        }

        /// <summary>
        /// The nested block is converted through its own ToDTO, so the DTO gets new values and no
        /// reference to this object's fields.
        /// </summary>
        public MainHostConfigDTO ToDTO()
        {
            return new MainHostConfigDTO
                {
                    AlarmsEnable = AlarmsEnable,
                    DataMessageTransmitInterval = DataMessageTransmitInterval,
                    MesUnits = MesUnits,
                    mainExtraHostConfigurationDTO = MainExtraHostConfiguration.ToDTO() 
                };
        }

        /// <summary>
        /// A new nested block is built from the DTO, so any earlier reference to the old
        /// MainExtraHostConfiguration keeps its old values.
        /// </summary>
        public void Update(MainHostConfigDTO pMainHostConfigDTO)
        {
            MainExtraHostConfiguration = DataObjects.Sonata.MainExtraHostConfiguration.From(pMainHostConfigDTO.mainExtraHostConfigurationDTO);
            AlarmsEnable = pMainHostConfigDTO.AlarmsEnable;
            DataMessageTransmitInterval = pMainHostConfigDTO.DataMessageTransmitInterval;
            MesUnits = pMainHostConfigDTO.MesUnits;
        }

        /// <summary>
        /// Compares every top-level field and then the nested block field by field. Both arguments
        /// and their nested blocks must be non-null.
        /// </summary>
        public static bool Equals(MainHostCfg obj1, MainHostCfg obj2)
        {
            return
            (
                obj1.AlarmsEnable == obj2.AlarmsEnable &&
                obj1.DataMessageTransmitInterval == obj2.DataMessageTransmitInterval &&
                obj1.MesUnits == obj2.MesUnits &&
                DataObjects.Sonata.MainExtraHostConfiguration.Equals(obj1.MainExtraHostConfiguration, obj2.MainExtraHostConfiguration)
                );
        }

        public static bool NotEquals(MainHostCfg obj1, MainHostCfg obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
