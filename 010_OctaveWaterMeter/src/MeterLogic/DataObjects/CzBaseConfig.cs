/*
 * Carries the meter's base settings between the device record (Update and ToDTO), the INI section
 * (ToSectionData and FromSectionData) and copies of itself. The record constructor and From both
 * go through Update, so building from a record and refreshing from one set the fields identically.
 * Reading a section merges: each key that is present and parses replaces one field, and the rest
 * are kept. Equals and NotEquals compare field by field.
 */
using System;
using System.Diagnostics.Eventing.Reader;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Base settings of the meter, mapped one to one onto the device base record and the
    /// "Comm_CZ_BaseCfg" section.
    /// </summary>
    public class CzBaseConfig : IConfigurationSupport
    {
        /// <summary>
        /// The field-name constants are the exact keys used by both ToSectionData and
        /// FromSectionData; changing one means values saved under the old key are no longer read
        /// back.
        /// </summary>
        public const string ConfigName = "Comm_CZ_BaseCfg";
        public const string ManufacturSerialNumbFieldName = "ManufactorSN";
        public const string SerialNumbFieldName = "SerialNumber";
        public const string StartDelayFieldName = "StartDelay";
        public const string LeakTimeFieldName = "LeakTime";
        public const string MinFlowAvgFieldName = "MinFlowAvgTime";
        public const string MaxFlowAvgFieldName = "MaxFlowAvgTime";
        public const string CommTimeoutFieldName = "CommTimeout";
        public const string UnitsFieldName = "Units";
        public const string ResolutionFieldName = "Resolution";
        public const string LeakThresholdFieldName = "LeakThreshold";

        public string ManufacturSerialNumber { get; set; }

        public string SerialNumber { get; set; }

        public CzUnits Units { get; set; }

        public Resolution Resolution { get; set; }

        /// <summary>
        /// The byte-typed settings hold 0 to 255, the same range byte.TryParse accepts when reading
        /// them back from the section.
        /// </summary>
        public byte StartDelay { get; set; }
        public uint LeakTime { get; set; }
        public byte MaxFlowAvg { get; set; }
        public byte MinFlowAvg { get; set; }

        public byte CommTimeOut { get; set; }

        public float LeakageThreshold { get; set; }
        /// <summary>
        /// BaseCfgStatus comes only from the device record. It is neither written to nor read from
        /// the INI section, but it does take part in Equals.
        /// </summary>
        public ushort BaseCfgStatus { get; set; }

        public static CzBaseConfig From(CzBaseConfigDTO pCzBaseConfig)
        {
            return new CzBaseConfig(pCzBaseConfig);
        }

        public CzBaseConfig(CzBaseConfigDTO pCzBaseConfig)
        {
            Update(pCzBaseConfig);
        }

        /// <summary>
        /// Copies every property, including BaseCfgStatus. The two serial number strings are shared
        /// references, which is harmless because strings are immutable.
        /// </summary>
        public CzBaseConfig(CzBaseConfig pCzBaseConfig)
        {
            ManufacturSerialNumber = pCzBaseConfig.ManufacturSerialNumber;
            SerialNumber = pCzBaseConfig.SerialNumber;
            BaseCfgStatus = pCzBaseConfig.BaseCfgStatus;
            CommTimeOut = pCzBaseConfig.CommTimeOut;
            LeakTime = pCzBaseConfig.LeakTime;
            LeakageThreshold = pCzBaseConfig.LeakageThreshold;
            MaxFlowAvg = pCzBaseConfig.MaxFlowAvg;
            MinFlowAvg = pCzBaseConfig.MinFlowAvg;
            StartDelay = pCzBaseConfig.StartDelay;
            Units = pCzBaseConfig.Units;
            Resolution = pCzBaseConfig.Resolution;
        }

        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            // The serial number strings are written unformatted. A null value goes straight to
            // AddKey.
            sectionData.Keys.AddKey(ManufacturSerialNumbFieldName, ManufacturSerialNumber);
            sectionData.Keys.AddKey(SerialNumbFieldName, SerialNumber);
            // Integer values are written without separators, so the invariant-culture text parses
            // back with the plain TryParse calls in FromSectionData.
            sectionData.Keys.AddKey(StartDelayFieldName, StartDelay.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(LeakTimeFieldName, LeakTime.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(MinFlowAvgFieldName, MinFlowAvg.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(MaxFlowAvgFieldName, MaxFlowAvg.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(CommTimeoutFieldName, CommTimeOut.ToString(CultureInfo.InvariantCulture));
            // Units and Resolution are written as numbers. FromSectionData accepts them back only
            // if they are defined enum members.
            var unitsValue = Convert.ChangeType(Units, Units.GetTypeCode());
            if (unitsValue != null)
            {
                sectionData.Keys.AddKey(UnitsFieldName, unitsValue.ToString());
            }
            var resolutionValue = Convert.ChangeType(Resolution, Resolution.GetTypeCode());
            if (resolutionValue != null)
            {
                sectionData.Keys.AddKey(ResolutionFieldName, resolutionValue.ToString());
            }
            sectionData.Keys.AddKey(LeakThresholdFieldName, LeakageThreshold.ToString(CultureInfo.InvariantCulture));

            return sectionData;
        }

        public void FromSectionData(SectionData pSectionData)
        {
            // Strings are taken as they stand, including empty ones; only a missing key keeps the
            // old value.
            if (pSectionData.Keys[ManufacturSerialNumbFieldName] != null)
            {
                ManufacturSerialNumber = pSectionData.Keys[ManufacturSerialNumbFieldName];
            }
            if (pSectionData.Keys[SerialNumbFieldName] != null)
            {
                SerialNumber = pSectionData.Keys[SerialNumbFieldName];
            }
            // byteVar is reused for four keys. A field is assigned only inside the branch whose
            // TryParse succeeded, so a failed parse never passes on the previous key's value.
            byte byteVar;
            if (pSectionData.Keys[StartDelayFieldName] != null
                && byte.TryParse(pSectionData.Keys[StartDelayFieldName], out byteVar))
            {
                StartDelay = byteVar;
            }

            // LeakTime accepts 0 to 4294967295; a negative or larger number fails and keeps the
            // old value.
            uint uIntVar;
            if (pSectionData.Keys[LeakTimeFieldName] != null
                && uint.TryParse(pSectionData.Keys[LeakTimeFieldName], out uIntVar))
            {
                LeakTime = uIntVar;
            }

            // MinFlowAvg and MaxFlowAvg are read independently, so a section may replace one and
            // keep the other.
            if (pSectionData.Keys[MinFlowAvgFieldName] != null
                && byte.TryParse(pSectionData.Keys[MinFlowAvgFieldName], out byteVar))
            {
                MinFlowAvg = byteVar;
            }

            if (pSectionData.Keys[MaxFlowAvgFieldName] != null
                && byte.TryParse(pSectionData.Keys[MaxFlowAvgFieldName], out byteVar))
            {
                MaxFlowAvg = byteVar;
            }

            if (pSectionData.Keys[CommTimeoutFieldName] != null
                && byte.TryParse(pSectionData.Keys[CommTimeoutFieldName], out byteVar))
            {
                CommTimeOut = byteVar;
            }

            // Units and Resolution parse as int, but ToDTO narrows them to byte, so both enums
            // must stay within 0 to 255.
            int intVar;
            // A number that CzUnits does not define fails IsDefined and leaves Units as it was,
            // even though it parsed as an int.
            if (pSectionData.Keys[UnitsFieldName] != null
                && int.TryParse(pSectionData.Keys[UnitsFieldName], out intVar)
                && Enum.IsDefined(typeof(CzUnits), intVar))
            {
                Units = (CzUnits)intVar;
            }

            if (pSectionData.Keys[ResolutionFieldName] != null
                && int.TryParse(pSectionData.Keys[ResolutionFieldName], out intVar)
                && Enum.IsDefined(typeof(Resolution), intVar))
            {
                Resolution = (Resolution)intVar;
            }

            float floatVar;
            // The threshold uses the invariant culture on both write and read, so "0.5"
            // round-trips on a comma-decimal system.
            if (pSectionData.Keys[LeakThresholdFieldName] != null
                && float.TryParse(pSectionData.Keys[LeakThresholdFieldName], NumberStyles.Float, CultureInfo.InvariantCulture, out floatVar))
            {
                LeakageThreshold = floatVar;
            }

        }

        /// <summary>
        /// Maps each property to its device field: StartDelay to n_start, CommTimeOut to CZFCommTO,
        /// Resolution to CZUnidMult, Units to CZUnidad. BaseCfgStatus is sent as last set by Update
        /// or the copy constructor, because no section read changes it.
        /// </summary>
        public CzBaseConfigDTO ToDTO()
        {
            return new CzBaseConfigDTO
            {
                ManufactorSN = ManufacturSerialNumber,
                SerialNumber = SerialNumber,
                BaseCfgStatus = BaseCfgStatus,
                CZFCommTO = CommTimeOut,
                Leak_time = LeakTime,
                Qleakage_threshold = LeakageThreshold,
                QmaxAvg = MaxFlowAvg,
                QminAvg = MinFlowAvg,
                n_start = StartDelay,
                CZUnidMult =(byte)Resolution,
                CZUnidad = (byte)Units
            };
        }

        /// <summary>
        /// Overwrites every field, BaseCfgStatus included, so a refresh from the device replaces
        /// any values merged in from a section.
        /// </summary>
        public void Update(CzBaseConfigDTO pCzBaseConfig)
        {
            ManufacturSerialNumber = pCzBaseConfig.ManufactorSN;
            SerialNumber = pCzBaseConfig.SerialNumber;
            BaseCfgStatus = pCzBaseConfig.BaseCfgStatus;
            CommTimeOut = pCzBaseConfig.CZFCommTO;
            LeakTime = pCzBaseConfig.Leak_time;
            LeakageThreshold = pCzBaseConfig.Qleakage_threshold;
            MaxFlowAvg = pCzBaseConfig.QmaxAvg;
            MinFlowAvg = pCzBaseConfig.QminAvg;
            StartDelay = pCzBaseConfig.n_start;
            // Casts from the device bytes without IsDefined, unlike the INI path, so unknown codes
            // pass through unchanged.
            Units = (CzUnits)pCzBaseConfig.CZUnidad;
            Resolution = (Resolution)pCzBaseConfig.CZUnidMult;
        }

        /// <summary>
        /// Compares all fields including BaseCfgStatus. The strings compare by value with ordinal
        /// equality, and the float compares exactly.
        /// </summary>
        public static bool Equals(CzBaseConfig obj1, CzBaseConfig obj2)
        {
            // LeakageThreshold uses float ==, so a NaN threshold makes an object unequal even to
            // its own copy. Both arguments must be non-null, because every property of each is
            // read.
            return obj1.ManufacturSerialNumber == obj2.ManufacturSerialNumber &&
                obj1.SerialNumber == obj2.SerialNumber &&
                obj1.BaseCfgStatus == obj2.BaseCfgStatus &&
                obj1.CommTimeOut == obj2.CommTimeOut &&
                obj1.LeakTime == obj2.LeakTime &&
                obj1.LeakageThreshold == obj2.LeakageThreshold &&
                obj1.MaxFlowAvg == obj2.MaxFlowAvg &&
                obj1.MinFlowAvg == obj2.MinFlowAvg &&
                obj1.StartDelay == obj2.StartDelay &&
                obj1.Units == obj2.Units &&
                obj1.Resolution == obj2.Resolution;
        }

        /// <summary>
        /// The exact negation of Equals, with the same need for two non-null arguments.
        /// </summary>
        public static bool NotEquals(CzBaseConfig obj1, CzBaseConfig obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
