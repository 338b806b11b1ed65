/*
 * Carries the ReguieredElements byte and the element number array of a SIGFOX_ELEMENTS_PACKAGE
 * struct. ElementNumbers is assigned by reference in both directions, so the DTO and the struct
 * share one byte array rather than holding copies.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class SigfoxElementsPackageDTO
   {
      public byte ReguieredElements { get; set; }

      public byte[] ElementNumbers { get; set; }

      internal static SigfoxElementsPackageDTO From(SIGFOX_ELEMENTS_PACKAGE pDataStructure)
      {
         return new SigfoxElementsPackageDTO
         {
            ReguieredElements = pDataStructure.reguieredElements,
            ElementNumbers = pDataStructure.elementNumbers
         };
      }

      internal SIGFOX_ELEMENTS_PACKAGE ToStruct()
      {
         return new SIGFOX_ELEMENTS_PACKAGE
         {
            reguieredElements = ReguieredElements,
            elementNumbers = ElementNumbers
         };
      }
   }
}
