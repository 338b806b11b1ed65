/*
 * Carries the Sigfox transmit settings between the SIGFOX_CONFIGURATION struct and the rest of the
 * adapter. Numeric fields copy one to one; only the PAC changes form, from a byte buffer to a
 * string and back, through StringHelper.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class SigfoxConfigurationDTO
   {
      public byte TxTransmitEnabled { get; set; }

      public uint TxIntervalInSeconds { get; set; }

      public byte SelfActivationOnOff { get; set; }

      public float SelfActivationOnOffVol { get; set; }

      public byte TxCounter { get; set; }

      public byte Units { get; set; }

      public string PAC { get; set; }

      public uint ModuleID { get; set; }

      public byte OutputPower { get; set; }

      public ushort OutOfBandPeriod { get; set; }


      /// <summary>
      /// PAC is decoded over the whole pac buffer and cut at its first NUL byte, so padding zeros
      /// never reach the string.
      /// </summary>
      internal static SigfoxConfigurationDTO From(SIGFOX_CONFIGURATION pDataStructure)
      {
         return new SigfoxConfigurationDTO
         {
            TxTransmitEnabled = pDataStructure.txTransmitEnabled,
            TxIntervalInSeconds = pDataStructure.txIntervalInSeconds,
            SelfActivationOnOff = pDataStructure.selfActivationOnOff,
            SelfActivationOnOffVol = pDataStructure.selfActivationOnOffVol,
            TxCounter = pDataStructure.txCounter,
            Units = pDataStructure.units,
            PAC = StringHelper.ToString(pDataStructure.pac, pDataStructure.pac.Length),
            ModuleID = pDataStructure.moduleID,
            OutputPower = pDataStructure.outputPower,
            OutOfBandPeriod = pDataStructure.outOfBandPeriod
         };
      }

      /// <summary>
      /// PAC is written as 16 ASCII bytes: "AB12" becomes A, B, 1, 2 followed by twelve zeros,
      /// longer text is cut at 16 bytes, and an empty PAC gives a null pac array.
      /// </summary>
      internal SIGFOX_CONFIGURATION ToStruct()
      {
         return new SIGFOX_CONFIGURATION
         {
            txTransmitEnabled = TxTransmitEnabled,
            txIntervalInSeconds = TxIntervalInSeconds,
            selfActivationOnOff = SelfActivationOnOff,
            selfActivationOnOffVol = SelfActivationOnOffVol,
            txCounter = TxCounter,
            units = Units,
            pac = StringHelper.ToByteArry(PAC,16),
            moduleID = ModuleID,
            outputPower = OutputPower,
            outOfBandPeriod = OutOfBandPeriod

         };
      }
   }
}
