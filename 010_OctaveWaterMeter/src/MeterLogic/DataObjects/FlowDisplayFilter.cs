/*
 * Holds the flow display filter as a mode and a byte period. It converts them to and from the INI
 * section named by ConfigName, where the State key carries the mode, and FlowDisplayFilterDTO,
 * whose State byte carries it. The DTO constructor and From both go through Update.
 */
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using System;
using System.Globalization;

namespace Octave.WaterMeter.MeterLogic.DataObjects {
    public class FlowDisplayFilter : IConfigurationSupport {
        public const string ConfigName = "Flow_Disp_Filter";
        public const string StateFieldName = "State";
        public const string PeriodFieldName = "Period";

        public static FlowDisplayFilter From(FlowDisplayFilterDTO pFlowDisplayFilterDTO) {
            return new FlowDisplayFilter(pFlowDisplayFilterDTO);
        }

        public FlowDisplayFilter(FlowDisplayFilterDTO pFlowDisplayFilterDTO) {
            this.Update(pFlowDisplayFilterDTO);
        }

        public FlowDisplayFilter(FlowDisplayFilter pFlowDisplayFilter) {
            this.Mode = pFlowDisplayFilter.Mode;
            this.Period = pFlowDisplayFilter.Period;
        }

        public FlowDisplayFilterMode Mode { get; set; }

        public byte Period { get; set; }

        public SectionData ToSectionData() {
            SectionData retSD = new SectionData(ConfigName);

            // The enum is written as its underlying integer, so FromSectionData can parse it back.
            if (Convert.ChangeType(Mode, Mode.GetTypeCode()) is { } mode) {
                retSD.Keys.AddKey(StateFieldName, mode.ToString());
            }

            retSD.Keys.AddKey(PeriodFieldName, Period.ToString(CultureInfo.InvariantCulture));

            return retSD;
        }

        /// <summary>
        /// Each key is applied on its own; a missing or invalid one leaves that property as it was.
        /// Mode must be a defined enum value, and Period must parse as a byte from 0 to 255.
        /// </summary>
        public void FromSectionData(SectionData pSectionData) {
            if ((pSectionData.Keys[StateFieldName] != null)
                && (int.TryParse(pSectionData.Keys[StateFieldName], out int mode))
                && Enum.IsDefined(typeof(FlowDisplayFilterMode), mode)) {

                Mode = (FlowDisplayFilterMode)mode;
            }
            if ((pSectionData.Keys[PeriodFieldName] != null)
                && (byte.TryParse(pSectionData.Keys[PeriodFieldName], out byte period))) {

                Period = period;
            }
        }

        public FlowDisplayFilterDTO ToDTO() {
            FlowDisplayFilterDTO pflowDisplayFilterDTO = new FlowDisplayFilterDTO {
                State = (byte)Mode,
                Period = Period,
            };
            return pflowDisplayFilterDTO;
        }

        /// <summary>
        /// Casts State to the mode without Enum.IsDefined, unlike FromSectionData.
        /// </summary>
        public void Update(FlowDisplayFilterDTO pFlowDisplayFilterDTO) {
            Mode = (FlowDisplayFilterMode)pFlowDisplayFilterDTO.State;
            Period = pFlowDisplayFilterDTO.Period;
        }

        /// <summary>
        /// Compares both values; both arguments must be non-null.
        /// </summary>
        public static bool Equals(FlowDisplayFilter obj1, FlowDisplayFilter obj2) {
            return (obj1.Mode == obj2.Mode &&
                    obj1.Period == obj2.Period);
        }

        public static bool NotEquals(FlowDisplayFilter obj1, FlowDisplayFilter obj2) => !(Equals(obj1, obj2));
    }
}
