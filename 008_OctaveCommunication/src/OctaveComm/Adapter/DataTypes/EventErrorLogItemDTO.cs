/*
 * Stands in a meter event log for a log packet that could not be downloaded. It records which
 * packet failed, its start and end, and the response status. It renders as a fixed English
 * sentence.
 */
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.OctaveComm.Wrapper.Structs;
using Octave.Communication.Service.Operations.MeterLogs;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class EventErrorLogItemDTO : BaseEventLogItemDTO
    {
        private readonly int _packet;
        private readonly int _start;
        private readonly int _end;
        private readonly ResponseStatus _responseStatus;

        /// <summary>
        /// The values are fixed at construction; there are no setters.
        /// </summary>
        public EventErrorLogItemDTO(int packet,int start, int end, ResponseStatus responseStatus)
        {
            _packet = packet;
            _start = start;
            _end = end;
            _responseStatus = responseStatus;
        }

        /// <summary>
        /// The format and timestamp arguments are not used. Packet 3 with start 100, end 199 and a
        /// status S renders as "Failure to download log packet number 3, from 100 to 199, with
        /// error S", with the status shown through its ToString.
        /// </summary>
        public override string ToString(LogFormat logFormat, DateTime timeStamp)
        {
            return
                $"Failure to download log packet number {_packet}, from {_start} to {_end}, with error {_responseStatus}";
        }
        
    }
}
