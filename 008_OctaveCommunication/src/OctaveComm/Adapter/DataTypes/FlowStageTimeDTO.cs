/*
 * Holds one ushort stage time as a public field, with no struct conversion.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class FlowStageTimeDTO
    {
        public ushort dflowStageTime;
    }
}
