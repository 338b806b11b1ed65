/*
 * Mirrors the A3G_ADV2_CNFG struct as a mutable class. From builds the nested RTC and CCW parts
 * through their own DTOs, and ToStruct rebuilds the struct the same way.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class A3GAdv2CfgDTO
    {
        public A3GRtcParamDTO RTCParam { get; set; }
        public A3GUpdateCCWDTO CCWParam { get; set; }
        public UInt16 LogTimeBetweenRead { get; set; }

        internal static A3GAdv2CfgDTO From(A3G_ADV2_CNFG pDataStructure)
        {
            return new A3GAdv2CfgDTO
            {
                RTCParam = A3GRtcParamDTO.From(pDataStructure.rtcParam),
                CCWParam = A3GUpdateCCWDTO.From(pDataStructure.ccwParam),
                LogTimeBetweenRead = pDataStructure.logTimeBetweenRead
            };
        }

        /// <summary>
        /// RTCParam and CCWParam must both be set before this call, because their ToStruct is
        /// called directly. The three spare fields are always written as zero and are not carried
        /// over from a read.
        /// </summary>
        internal A3G_ADV2_CNFG ToStruct()
        {
            return new A3G_ADV2_CNFG()
            {
                rtcParam = RTCParam.ToStruct(),
                ccwParam = CCWParam.ToStruct(),
                logTimeBetweenRead = LogTimeBetweenRead,
                spare1 = 0,
                spare2 = 0,
                spare3 = 0
            };
        }
    }
}
