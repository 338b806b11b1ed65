/*
 * Mirrors the FLOW_ALARM struct as a pair of upper and lower alarm values. From copies the struct
 * into the object and ToStruct builds a fresh struct back, so a value that is read, edited and
 * written round-trips unchanged.
 */
using ZendeBex.Log;
using System;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class FlowAlarmDTO
    {
        internal static FlowAlarmDTO From(FLOW_ALARM pDataStructure)
        {
            return new FlowAlarmDTO()
            {
                Fra_UP = pDataStructure.fra_up,
                Fra_LOW = pDataStructure.fra_low
            };
        }

        public Double Fra_UP
        {
            set;
            get;
        }
        public Double Fra_LOW
        {
            set;
            get;
        }

        /// <summary>
        /// Builds a new struct on each call, so later changes to the properties do not reach a
        /// struct returned earlier.
        /// </summary>
        internal FLOW_ALARM ToStruct()
        {
            return new FLOW_ALARM()
            {
                fra_up = this.Fra_UP,
                fra_low = this.Fra_LOW
            };
        }
    }
}
