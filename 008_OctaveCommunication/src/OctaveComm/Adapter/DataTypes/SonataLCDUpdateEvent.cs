/*
 * LCD update event whose Sonata flag is always true. The active flag goes to the base constructor
 * and the payload is kept in Data.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   internal class SonataLCDUpdateEvent : LCDUpdateEvent
   {
      public override bool Sonata { get { return true; } }

      public SonataLCDUpdateEvent(bool active, SonataLCDUpdateDTO data) : base(active)
      {
          this.Data = data;
      }
      public SonataLCDUpdateDTO Data { get; set; }

   }
}
