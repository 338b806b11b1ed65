/*
 * Event type carrying an OctaveLCDUpdateDTO payload. It passes the active flag to LCDUpdateEvent
 * and answers false for Sonata.
 */
using ZendeBex.Log;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    class OctaveLCDUpdateEvent : LCDUpdateEvent
    {
        /// <summary>
        /// Fixed at false for every instance of this type.
        /// </summary>
        public override bool Sonata
        {
            get
            {
                return false;
            }
        }

        public OctaveLCDUpdateEvent(bool active, OctaveLCDUpdateDTO data) : base(active)
        {
            Data = data;
        }

        public OctaveLCDUpdateDTO Data { get; set; }
    }
}
