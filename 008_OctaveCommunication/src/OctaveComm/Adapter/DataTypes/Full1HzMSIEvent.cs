/*
 * Holds a Full1HzMSI event as a managed object, built from the FULL_1HZ_MSI_EVENT struct by From.
 * It carries all the fields ShortMSIEvent has (mask, uncalibrated velocity, Reynolds number,
 * accumulation and the AGC values), plus upstream, downstream, speed of sound, viscosity,
 * calibration factor and volume flow. Because EventObjectType is fixed to Full1HzMSI, code holding
 * an EventBase can branch on the kind.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   using Octave.Communication.OctaveComm.Wrapper.Structs;

   public class Full1HzMSIEvent : EventBase
    {
        /// <summary>
        /// Constant tag: every instance reports Full1HzMSI, whatever its field values are.
        /// </summary>
        public override EventObjectType EventObjectType { get { return EventObjectType.Full1HzMSI; } }

        public EventMask Mask { get; set; }

        public double UpStream { get; set; }

        public double DownStream { get; set; }

        public double UncalibVel { get; set; }
        
        public long SpeedOfSound { get; set; }
        
        public float Viscosity { get; set; }

        public float ReynoldsNum { get; set; }

        public float CalibFactor { get; set; }

        public float VolFlow { get; set; }

        public double Accumulation { get; set; }

        public ushort Agc1 { get; set; }
        public ushort Agc2 { get; set; }
        public ushort Agc3 { get; set; }
        public ushort Agc4 { get; set; }
        public ushort AgcSelect { get; set; }

        // Pressure Sensor Data
        public float pressure_sensor_bar_pt { get; set; }
        public float pressure_sensor_bar_ptb { get; set; }

        internal static Full1HzMSIEvent From(FULL_1HZ_MSI_EVENT pFull1HzMSIEvent)
        {
            // Copies each field straight from the struct. dwMask is cast to int and then to
            // EventMask, so its bits carry over as flags with no check that they match defined
            // members.
            return new Full1HzMSIEvent
            {
                Mask =(EventMask)(int) pFull1HzMSIEvent.dwMask,
                UpStream = pFull1HzMSIEvent.dbUpStream,
                DownStream = pFull1HzMSIEvent.dbDownStream,
                Accumulation = pFull1HzMSIEvent.dbAccumulation,
                UncalibVel = pFull1HzMSIEvent.dbUncalibVel,
                ReynoldsNum = pFull1HzMSIEvent.fReynoldsNum,
                Agc1 = pFull1HzMSIEvent.nAGC1,
                Agc2 = pFull1HzMSIEvent.nAGC2,
                Agc3 = pFull1HzMSIEvent.nAGC3,
                Agc4 = pFull1HzMSIEvent.nAGC4,
                CalibFactor = pFull1HzMSIEvent.fCalibFactor,
                Viscosity = pFull1HzMSIEvent.fViscosity,
                VolFlow = pFull1HzMSIEvent.fVolFlow,
                SpeedOfSound = pFull1HzMSIEvent.lSpeedOfSound,
                AgcSelect = pFull1HzMSIEvent.nAGCSelect
            };
        }
    }
}
