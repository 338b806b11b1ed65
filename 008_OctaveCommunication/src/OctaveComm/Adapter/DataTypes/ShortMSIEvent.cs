/*
 * Holds a ShortMSI event built from SHORT_MSI_EVENT: mask, uncalibrated velocity, Reynolds number,
 * accumulation and the AGC values, a subset of the fields in Full1HzMSIEvent. EventObjectType is
 * fixed to ShortMSI so handlers of EventBase can tell the two event kinds apart.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   using Octave.Communication.OctaveComm.Wrapper.Structs;

   public class ShortMSIEvent : EventBase
    {
        public override EventObjectType EventObjectType { get { return EventObjectType.ShortMSI; } }

        public EventMask Mask { get; set; }

        public double UncalibVel { get; set; }

        public float ReynoldsNum { get; set; }

        public double Accumulation { get; set; }

        public ushort Agc1 { get; set; }
        public ushort Agc2 { get; set; }
        public ushort Agc3 { get; set; }
        public ushort Agc4 { get; set; }
        public ushort AgcSelect { get; set; }

        internal static ShortMSIEvent From(SHORT_MSI_EVENT pShortMSIEvent)
        {
            // dwMask passes through int before becoming EventMask, so its bits are kept as flags
            // with no check against defined members.
            return new ShortMSIEvent
            {
                Mask = (EventMask)(int)pShortMSIEvent.dwMask,
                UncalibVel = pShortMSIEvent.dbUncalibVel,
                ReynoldsNum = pShortMSIEvent.fReynoldsNum,
                Accumulation = pShortMSIEvent.dbAccumulation,
                Agc1 = pShortMSIEvent.nAGC1,
                Agc2 = pShortMSIEvent.nAGC2,
                Agc3 = pShortMSIEvent.nAGC3,
                Agc4 = pShortMSIEvent.nAGC4,
                AgcSelect = pShortMSIEvent.nAGCSelect
            };
        }
    }
}
