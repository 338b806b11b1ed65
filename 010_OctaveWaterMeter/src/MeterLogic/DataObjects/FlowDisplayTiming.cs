/*
 * Holds three byte settings (water flow, delay and a firmware version byte). It copies them
 * between the INI section named by ConfigName, FlowDisplayTimingDTO and copies of itself. No
 * scaling or validation beyond byte parsing is done, so the three values pass through every form
 * unchanged.
 */
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using System.Globalization;

namespace Octave.WaterMeter.MeterLogic.DataObjects {
    public class FlowDisplayTiming : IConfigurationSupport {
        public const string ConfigName = "Flow_Disp_Timing";

        public const string WaterFlowFieldName = "WaterFlow";
        public const string DelayFieldName = "Delay";
        public const string FWVersionFieldName = "FWVersion";

        public byte WaterFlow { get; set; }
        public byte Delay { get; set; }
        public byte FWVersion { get; set; }

        public static FlowDisplayTiming From(FlowDisplayTimingDTO pFlowDisplayFilterDTO) {
            return new FlowDisplayTiming(pFlowDisplayFilterDTO);
        }

        public FlowDisplayTiming(FlowDisplayTimingDTO pFlowDisplayFilterDTO) {
            this.Update(pFlowDisplayFilterDTO);
        }

        /// <summary>
        /// Copies the three bytes field by field.
        /// </summary>
        public FlowDisplayTiming(FlowDisplayTiming pFlowDisplayTiming) {
            this.WaterFlow = pFlowDisplayTiming.WaterFlow;
            this.FWVersion = pFlowDisplayTiming.FWVersion;
            this.Delay = pFlowDisplayTiming.Delay;
        }

        /// <summary>
        /// Writes all three values with invariant culture so each key holds plain digits.
        /// </summary>
        public SectionData ToSectionData() {
            SectionData retSD = new SectionData(ConfigName);

            retSD.Keys.AddKey(WaterFlowFieldName, WaterFlow.ToString(CultureInfo.InvariantCulture));
            retSD.Keys.AddKey(DelayFieldName, Delay.ToString(CultureInfo.InvariantCulture));
            retSD.Keys.AddKey(FWVersionFieldName, FWVersion.ToString(CultureInfo.InvariantCulture));

            return retSD;
        }

        /// <summary>
        /// Each key is read on its own. Text that is missing or not a number from 0 to 255 leaves
        /// that property unchanged, so the other two can still load.
        /// </summary>
        public void FromSectionData(SectionData pSectionData) {
            if ((pSectionData.Keys[WaterFlowFieldName] != null)
                && (byte.TryParse(pSectionData.Keys[WaterFlowFieldName], out byte waterFlow))) {
                this.WaterFlow = waterFlow;
            }

            if ((pSectionData.Keys[DelayFieldName] != null)
                && (byte.TryParse(pSectionData.Keys[DelayFieldName], out byte delay))) {
                this.Delay = delay;
            }

            if ((pSectionData.Keys[FWVersionFieldName] != null)
                && (byte.TryParse(pSectionData.Keys[FWVersionFieldName], out byte fwVersion))) {
                this.FWVersion = fwVersion;
            }
        }

        /// <summary>
        /// Field-for-field mirror of Update.
        /// </summary>
        public FlowDisplayTimingDTO ToDTO() {
            FlowDisplayTimingDTO pflowDisplayFilterDTO = new FlowDisplayTimingDTO {
                WaterFlow = this.WaterFlow,
                Delay = Delay,
                FWVersion = FWVersion,
            };
            return pflowDisplayFilterDTO;
        }

        /// <summary>
        /// Takes the three DTO bytes as they are.
        /// </summary>
        public void Update(FlowDisplayTimingDTO pFlowDisplayTimingDTO) {
            WaterFlow = pFlowDisplayTimingDTO.WaterFlow;
            Delay = pFlowDisplayTimingDTO.Delay;
            FWVersion = pFlowDisplayTimingDTO.FWVersion;
        }

        /// <summary>
        /// Both arguments must be non-null.
        /// </summary>
        public static bool Equals(FlowDisplayTiming obj1, FlowDisplayTiming obj2) {
            return (obj1.WaterFlow == obj2.WaterFlow &&
                    obj1.Delay == obj2.Delay &&
                    obj1.FWVersion == obj2.FWVersion);
        }

        public static bool NotEquals(FlowDisplayTiming obj1, FlowDisplayTiming obj2) => !(Equals(obj1, obj2));
    }
}
