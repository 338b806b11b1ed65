/*
 * Carries the single State byte of a TEST_MODE struct to and from the adapter, copied unchanged
 * with no validation.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class TestModeDTO
   {
       internal static TestModeDTO From(TEST_MODE pDataStructure)
      {
         return new TestModeDTO
         {
            State = pDataStructure.State
         };
      }

      public byte State { get; set; }

      internal TEST_MODE ToStruct()
      {
         return new TEST_MODE
         {
            State = State
         };
      }
   }
}
