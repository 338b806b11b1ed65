/*
 * Holds one set of ASIC flow settings and moves it between three forms. The inputs are the two
 * DTOs the device exchanges, a configuration set and a high/low setup. The other forms are an INI
 * section named D_Flow and three outgoing DTOs. Update fills everything except StageTime from the
 * incoming DTOs, so StageTime only changes through FromSectionData, the copy constructor or its
 * setter. The trigger level is held as a PTrigLevel object and crosses every boundary as a single
 * raw number, read with PTrigLevel.From and written with CalculateRawValue.
 */
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class AsicConfigurationSet : IConfigurationSupport
    {
        public const string ConfigName = "D_Flow";

        public const string AnasampleFieldName = "Anasample(usec)";

        public const string LoopCFieldName = "Loopc";

        public const string PulseWidthFieldName = "Pwidth(usec)";

        public const string SmarkFieldName = "Smark(usec)";

        public const string SspaceFieldName = "Sspace(usec)";

        public const string PtrigLevelFieldName = "Ptriglev";

        public const string HighSetupFieldName = "HighSetup";

        public const string LowSetupFieldName = "LowSetup";

        public const string StageTimeFieldName = "StageTime";

        /// <summary>
        /// Factory for use inside the assembly; it gives the same result as calling the public
        /// constructor with both DTOs.
        /// </summary>
        internal static AsicConfigurationSet From(AsicConfigurationSetDTO pAsicConfigurationSetDTO, AsicHighLowSetupDTO pDflowHighLowSetupDTO)
        { 
            return new AsicConfigurationSet(pAsicConfigurationSetDTO, pDflowHighLowSetupDTO);
        }

        public AsicConfigurationSet (AsicConfigurationSetDTO pAsicConfigurationSetDTO, AsicHighLowSetupDTO pDflowHighLowSetupDTO)
        {
            // StageTime stays at its default of zero here, since Update reads it from neither DTO.
            Update(pAsicConfigurationSetDTO, pDflowHighLowSetupDTO);
        }

        public AsicConfigurationSet(AsicConfigurationSet pAsicConfigurationSet)
        {
            Anasample = pAsicConfigurationSet.Anasample;
            LoopC = pAsicConfigurationSet.LoopC;
            PulseWidth = pAsicConfigurationSet.PulseWidth;
            Smark = pAsicConfigurationSet.Smark;
            Sspace = pAsicConfigurationSet.Sspace;
            // A fresh PTrigLevel is created and filled field by field, so the copy and the source
            // never share one trigger-level object and editing High or Low on one leaves the other
            // unchanged.
            PtrigLevel = new PTrigLevel();
            PtrigLevel.High = pAsicConfigurationSet.PtrigLevel.High;
            PtrigLevel.Low = pAsicConfigurationSet.PtrigLevel.Low;
            PtrigLevel.Value = pAsicConfigurationSet.PtrigLevel.Value;
            HighSetupUcv = pAsicConfigurationSet.HighSetupUcv;
            LowSetupUcv = pAsicConfigurationSet.LowSetupUcv;
            StageTime = pAsicConfigurationSet.StageTime;
        }

        public ushort Sspace { get; set; }

        public ushort Smark { get; set; }

        public ushort PulseWidth { get; set; }

        public PTrigLevel PtrigLevel { get; set; }

        public ushort LoopC { get; set; }

        public ushort Anasample { get; set; }

        public uint HighSetupUcv { get; set; }

        public uint LowSetupUcv { get; set; }

        public ushort StageTime { get; set; }

        /// <summary>
        /// Writes every field as an invariant-culture integer string under its INI key, with the
        /// trigger level flattened to its raw value; FromSectionData reads the same keys back.
        /// </summary>
        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            sectionData.Keys.AddKey(SmarkFieldName, Smark.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(SspaceFieldName, Sspace.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(AnasampleFieldName, Anasample.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(PulseWidthFieldName, PulseWidth.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(PtrigLevelFieldName, PtrigLevel.CalculateRawValue().ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(LoopCFieldName, LoopC.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(HighSetupFieldName, HighSetupUcv.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(LowSetupFieldName, LowSetupUcv.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(StageTimeFieldName, StageTime.ToString(CultureInfo.InvariantCulture));
            return sectionData;
        }

        /// <summary>
        /// Each key is parsed on its own: a key that is missing or does not parse into the target
        /// type leaves that property as it was, so a partial section only overrides the values it
        /// holds. For example, a Loopc of 70000 exceeds the ushort range and is skipped, keeping
        /// the old LoopC.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            ushort intVar;
            if (pSectionData.Keys[AnasampleFieldName] != null && ushort.TryParse(pSectionData.Keys[AnasampleFieldName], out intVar))
            {
                Anasample = intVar;
            }
           
            if (pSectionData.Keys[LoopCFieldName] != null && ushort.TryParse(pSectionData.Keys[LoopCFieldName], out intVar))
            {
                LoopC = intVar;
            }

            if (pSectionData.Keys[PulseWidthFieldName] != null && ushort.TryParse(pSectionData.Keys[PulseWidthFieldName], out intVar))
            {
                PulseWidth = intVar;
            }

            if (pSectionData.Keys[SmarkFieldName] != null && ushort.TryParse(pSectionData.Keys[SmarkFieldName], out intVar))
            {
                Smark = intVar;
            }

            if (pSectionData.Keys[SspaceFieldName] != null && ushort.TryParse(pSectionData.Keys[SspaceFieldName], out intVar))
            {
                Sspace = intVar;
            }

            // The stored text is the raw trigger value, so it is rebuilt into a new PTrigLevel
            // rather than written into the existing one.
            if (pSectionData.Keys[PtrigLevelFieldName] != null && ushort.TryParse(pSectionData.Keys[PtrigLevelFieldName], out intVar))
            {
                PtrigLevel = PTrigLevel.From(intVar);
            }

            // The two setup values are parsed as uint to match their 32-bit properties; parsing
            // them as ushort would reject anything above 65535.
            uint uintVar;
            if (pSectionData.Keys[HighSetupFieldName] != null && uint.TryParse(pSectionData.Keys[HighSetupFieldName], out uintVar))
            {
                HighSetupUcv = uintVar;
            }

            if (pSectionData.Keys[LowSetupFieldName] != null && uint.TryParse(pSectionData.Keys[LowSetupFieldName], out uintVar))
            {
                LowSetupUcv = uintVar;
            }

            if (pSectionData.Keys[StageTimeFieldName] != null && ushort.TryParse(pSectionData.Keys[StageTimeFieldName], out intVar))
            {
                StageTime = intVar;
            }
        }

        /// <summary>
        /// Only the six pulse and trigger fields go into this DTO; the setup values and the stage
        /// time leave through ToHighLowDTO and FlowStageTimeDTO.
        /// </summary>
        public AsicConfigurationSetDTO ToConfigDTO()
        {
            return new AsicConfigurationSetDTO
            {
                Anasample = Anasample,
                Loopc = LoopC,
                PulseWidth = PulseWidth,
                Smark = Smark,
                Sspace = Sspace,
                PtrigLevel = PtrigLevel.CalculateRawValue()
            };
        }

        public AsicHighLowSetupDTO ToHighLowDTO()
        {
            return new AsicHighLowSetupDTO
            {
                highSetupUCV = HighSetupUcv,
                lowSetupUCV = LowSetupUcv
            };
        }

        public FlowStageTimeDTO FlowStageTimeDTO()
        {
            return new FlowStageTimeDTO
            {
                dflowStageTime = StageTime
            };
        }

        /// <summary>
        /// Overwrites all fields except StageTime; PtrigLevel is replaced with a new object built
        /// from the DTO's raw value rather than updated in place.
        /// </summary>
        public void Update(AsicConfigurationSetDTO pAsicConfigurationSetDTO, AsicHighLowSetupDTO pDflowHighLowSetupDTO)
        {
            Anasample = pAsicConfigurationSetDTO.Anasample;
            LoopC = pAsicConfigurationSetDTO.Loopc;
            PulseWidth = pAsicConfigurationSetDTO.PulseWidth;
            Smark = pAsicConfigurationSetDTO.Smark;
            Sspace = pAsicConfigurationSetDTO.Sspace;
            PtrigLevel = PTrigLevel.From(pAsicConfigurationSetDTO.PtrigLevel);
            HighSetupUcv = pDflowHighLowSetupDTO.highSetupUCV;
            LowSetupUcv = pDflowHighLowSetupDTO.lowSetupUCV;
        }

        /// <summary>
        /// Compares field by field, with the trigger level compared through High, Low and Value
        /// rather than by reference. StageTime is not compared, so two sets that differ only in
        /// stage time count as equal. A null argument or a null PtrigLevel throws
        /// NullReferenceException.
        /// </summary>
        public static bool Equals(AsicConfigurationSet obj1, AsicConfigurationSet obj2)
        {
            return obj1.Anasample == obj2.Anasample &&
                obj1.LoopC == obj2.LoopC &&
                obj1.PulseWidth == obj2.PulseWidth &&
                obj1.Smark == obj2.Smark &&
                obj1.Sspace == obj2.Sspace &&
                obj1.PtrigLevel.High == obj2.PtrigLevel.High &&
                obj1.PtrigLevel.Low == obj2.PtrigLevel.Low &&
                obj1.PtrigLevel.Value == obj2.PtrigLevel.Value &&
                obj1.HighSetupUcv == obj2.HighSetupUcv &&
                obj1.LowSetupUcv == obj2.LowSetupUcv;
        }

        public static bool NotEquals(AsicConfigurationSet obj1, AsicConfigurationSet obj2)
        {
            return !Equals(obj1, obj2);
        }

    }
}
