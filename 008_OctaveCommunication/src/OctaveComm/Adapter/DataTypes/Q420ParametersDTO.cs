/*
 * Holds the four double values of Q4_20_PARAM (max, min, min high and min low) and copies them
 * unchanged between struct and object in From and ToStruct.
 */
using ZendeBex.Log;
using System;
using System.Linq;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class Q420ParametersDTO
    {
        internal static Q420ParametersDTO From(Q4_20_PARAM pDataStruct)
        {
            return new Q420ParametersDTO()
            {
                Max = pDataStruct.max,
                Min = pDataStruct.min,
                MinHigh = pDataStruct.min_High,
                MinLow = pDataStruct.min_Low
            };
        }

        public Double MinLow { set;get;}
        public Double MinHigh { set; get; }
        public Double Max { set; get; }
        public Double Min { set; get; }

        /// <summary>
        /// No ordering such as Min below Max is enforced; a round trip returns exactly the doubles
        /// that were set.
        /// </summary>
        internal Q4_20_PARAM ToStruct()
        {
            return new Q4_20_PARAM()
            {
                max = this.Max,
                min = this.Min,
                min_High = this.MinHigh,
                min_Low = this.MinLow
            };
        }
    }
}
