/*
 * Turns one native FULL_1HZ_EXTENDED_MSI_EVENT struct into an event object. It holds flow
 * measurement values such as upstream and downstream readings, velocity, speed of sound,
 * viscosity, Reynolds number, calibration factor, volume flow and net volume. It also holds six
 * AGC readings, two pressure sensor values and a strength byte array. Conversion goes one way
 * only: From fills every property from the struct, and there is no ToStruct.
 */
using System.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class Full1HzExtendedMSIEvent : EventBase
    {
        /// <summary>
        /// Filled with ToArray in From, so it is a new array. Changing it does not touch the
        /// struct's pstrength data.
        /// </summary>
        public byte[] Strength { get; set; }

        public override EventObjectType EventObjectType
        {
            get
            {
                return EventObjectType.Full1HzExtendedMSI;
            }
        }

        /// <summary>
        /// Filled from the struct field dbUp.
        /// </summary>
        public double UpStream { get; set; }

        public double DownStream { get; set; }

        public double UncalibVel { get; set; }

        public double SpeedOfSound { get; set; }

        public double Viscosity { get; set; }

        public double ReynoldsNum { get; set; }

        public double CalibFactor { get; set; }

        public double VolFlow { get; set; }

        public double dbNettoVolume { get; set; }

        public ushort Agc1 { get; set; }
        public ushort Agc2 { get; set; }
        public ushort Agc3 { get; set; }
        public ushort Agc4 { get; set; }
        public ushort Agc5 { get; set; }
        public ushort Agc6 { get; set; }

        public float PressureSensorBarPt { get; set; }

        public float PressureSensorBarPtb { get; set; }

        /// <summary>
        /// The struct's pstrength is copied into a new array with LINQ ToArray. Every other value
        /// is assigned directly, keeping the struct's double, ushort and float types.
        /// </summary>
        internal static Full1HzExtendedMSIEvent From(FULL_1HZ_EXTENDED_MSI_EVENT pFull1HzExtendedMSIEvent)
        {
            return new Full1HzExtendedMSIEvent()
            {
                UpStream = pFull1HzExtendedMSIEvent.dbUp,
                DownStream = pFull1HzExtendedMSIEvent.dbDownStream,
                dbNettoVolume = pFull1HzExtendedMSIEvent.dbNettoVolume,
                UncalibVel = pFull1HzExtendedMSIEvent.dbUncalibVel,
                ReynoldsNum = pFull1HzExtendedMSIEvent.dbReynoldsNum,
                Agc1 = pFull1HzExtendedMSIEvent.AGC1,
                Agc2 = pFull1HzExtendedMSIEvent.AGC2,
                Agc3 = pFull1HzExtendedMSIEvent.AGC3,
                Agc4 = pFull1HzExtendedMSIEvent.AGC4,
                Agc5 = pFull1HzExtendedMSIEvent.AGC5,
                Agc6 = pFull1HzExtendedMSIEvent.AGC6,
                CalibFactor = pFull1HzExtendedMSIEvent.dbCalibFactor,
                Viscosity = pFull1HzExtendedMSIEvent.dbViscosity,
                VolFlow = pFull1HzExtendedMSIEvent.dbVolFlow,
                SpeedOfSound = pFull1HzExtendedMSIEvent.dbSpeedOfSound,
                Strength = pFull1HzExtendedMSIEvent.pstrength.ToArray(),
                PressureSensorBarPt = pFull1HzExtendedMSIEvent.fPressureSensorBarPt,
                PressureSensorBarPtb = pFull1HzExtendedMSIEvent.fPressureSensorBarPtb
            };
        }
    }
}
