/*
 * Carries a high and a low uint setup value between the native struct and callers, copying both in
 * From and both back in ToStruct.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AsicHighLowSetupDTO
    {
        public uint highSetupUCV
        {
            get;
            set;
        }
        public uint lowSetupUCV
        {
            get;
            set;
        }

        internal static AsicHighLowSetupDTO From(DFLOW_HIGH_LOW_SETUP pDataStructure)
        {
            return new AsicHighLowSetupDTO()
            {
                highSetupUCV = pDataStructure.highSetupUCV,
                lowSetupUCV = pDataStructure.lowSetupUCV
            };
        }

        /// <summary>
        /// Both values are plain uint copies, so From followed by ToStruct yields the same pair.
        /// </summary>
        internal DFLOW_HIGH_LOW_SETUP ToStruct()
        {
            return new Wrapper.Structs.DFLOW_HIGH_LOW_SETUP()
            {
                highSetupUCV = this.highSetupUCV,
                lowSetupUCV = this.lowSetupUCV
            };
        }
    }
}
