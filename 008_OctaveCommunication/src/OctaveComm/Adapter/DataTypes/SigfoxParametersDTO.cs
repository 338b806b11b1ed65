/*
 * Bundles the Sigfox configuration and the element package, passing each half through
 * SigfoxConfigurationDTO and SigfoxElementsPackageDTO, so the PAC and array handling of those
 * classes applies here too.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class SigfoxParametersDTO
   {
      public SigfoxConfigurationDTO SigfoxConfig { get; set; }

      public SigfoxElementsPackageDTO SigfoxElemPack { get; set; }

      internal static SigfoxParametersDTO From(SIGFOX_PARAMETERS pDataStructure)
      {
         return new SigfoxParametersDTO
         {
            SigfoxConfig = SigfoxConfigurationDTO.From(pDataStructure.sigFoxConf),
            SigfoxElemPack = SigfoxElementsPackageDTO.From(pDataStructure.sigFoxElements)
         };
      }

      /// <summary>
      /// Both parts must be set; a null one throws NullReferenceException.
      /// </summary>
      internal SIGFOX_PARAMETERS ToStruct()
      {
         return new SIGFOX_PARAMETERS
         {
            sigFoxConf = SigfoxConfig.ToStruct(),
            sigFoxElements = SigfoxElemPack.ToStruct()
         };
      }
   }
}
