/*
 * Builds a fixed LCD update pattern. It has 64 icon flags that are all visible and all blinking, a
 * volume sequence 0 to 14, and a flow sequence 0 to 9. The result is kept in plain lists, and
 * nothing here converts it to a struct.
 */
using System.Collections.Generic;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class LCDUpdateCommonDTO
    {
        private const int IconsLength = 64;
        private const int VolumeLength = 15;
        private const int FlowLength = 10;

        /// <summary>
        /// Takes no input, so every call returns the same pattern in a new set of lists.
        /// </summary>
        public static LCDUpdateCommonDTO From()
        {
            LCDUpdateCommonDTO lcdUpdateCommon = new LCDUpdateCommonDTO
            {
                Visible = new List<bool>()
            };

            for (int i = 0; i < IconsLength; i++)
            {
                lcdUpdateCommon.Visible.Add(true);
            }

            lcdUpdateCommon.Blinking = new List<bool>();
            for (int i = 0; i < IconsLength; i++)
            {
                lcdUpdateCommon.Blinking.Add(true);
            }

            lcdUpdateCommon.Volume = new List<byte>();
            // The counter is a byte, so VolumeLength and FlowLength must stay at 255 or less for
            // these loops to end.
            for (byte i = 0; i < VolumeLength; i++)
            {
                // Each element equals its index, so Volume holds 0, 1, … 14 and Flow later holds 0
                // to 9.
                lcdUpdateCommon.Volume.Add(i);
            }

            lcdUpdateCommon.Flow = new List<byte>();
            for (byte i = 0; i < FlowLength; i++)
            {
                lcdUpdateCommon.Flow.Add(i);
            }

            return lcdUpdateCommon;
        }

        public List<bool> Visible { get; set; }

        public List<bool> Blinking { get; set; }

        public List<byte> Volume { get; set; }

        public List<byte> Flow { get; set; }
    }
}
