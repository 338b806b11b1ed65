/*
 * Holds a CCW update mode and period, and maps them to and from A3GUpdateCCWDTO. A copy
 * constructor and a comparison over both fields sit alongside.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Defines the <see cref="A3GUpdateCCW" />
    /// </summary>
    public class A3GUpdateCCW
    {
        public A3GUpdateCCW(A3GUpdateCCW pA3GUpdateCCW)
        {
            Mode = pA3GUpdateCCW.Mode;
            Period = pA3GUpdateCCW.Period;
        }

        /// <summary>
        /// This constructor is private, so outside code builds instances only through From or the
        /// copy constructor.
        /// </summary>
        private A3GUpdateCCW()
        { }

        public static A3GUpdateCCW From(A3GUpdateCCWDTO pA3GUpdateCCWDTO)
        {
            // The byte is cast straight to A3GCcwUpdateMode with no range check, so a byte that
            // names no member still round-trips unchanged through ToDTO.
            return new A3GUpdateCCW() { Mode = (A3GCcwUpdateMode) pA3GUpdateCCWDTO.UpdateMode, Period = pA3GUpdateCCWDTO.Period };
        }
        public A3GCcwUpdateMode Mode { get; set; }
        public ushort Period { get; set; }
        public A3GUpdateCCWDTO ToDTO()
        {
            return new A3GUpdateCCWDTO() { UpdateMode = (byte) Mode, Period = Period };
        }
        public static bool Equals(A3GUpdateCCW obj1, A3GUpdateCCW obj2)
        {
            return
                obj1.Mode == obj2.Mode &&
                obj1.Period == obj2.Period;
        }

        public static bool NotEquals(A3GUpdateCCW obj1, A3GUpdateCCW obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
