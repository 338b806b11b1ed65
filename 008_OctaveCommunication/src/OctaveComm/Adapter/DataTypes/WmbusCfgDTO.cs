/*
 * Carries the Wmbus configuration between WMBUS_CONFIGURATION and the adapter: mode, data
 * telegram, three byte-array fields, header, transmit power, flow and volume units and
 * resolutions, the alarm mask and the transmit settings. Most fields copy unchanged. The alarm
 * mask changes type, and the two spare fields are written but never read.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class WmbusCfgDTO
   {
      public byte Mode { get; set; }

      public uint DataTelegram { get; set; }

      public byte[] DeviceID { get; set; }

      public byte[] AesWmbus { get; set; }

      public byte[] SupplierInform { get; set; }

      public byte HeaderData { get; set; }

      public byte TxPower { get; set; }

      public byte FlowUnit { get; set; }

      public byte VolumeUnit { get; set; }

      public byte FlowResolutionIndex { get; set; }

      public byte VolumeResolutionIndex { get; set; }

      /// <summary>
      /// Holds uAlarmEnable reinterpreted as AlarmDef flags. ToStruct casts it back to ushort, so
      /// any bits above the low 16 set on this side are dropped.
      /// </summary>
      public AlarmDef AlarmEnable { get; set; }

      public byte TxTransmitEnabled { get; set; }

      public uint TxIntervalInSeconds { get; set; }

      public byte SelfActivationOnOff { get; set; }

      public float SelfActivationOnOffVol { get; set; }

       /// <summary>
       /// DeviceID, AesWmbus and SupplierInform take the struct's array references, so the DTO and
       /// the struct share those buffers; their lengths are not checked.
       /// </summary>
       internal static WmbusCfgDTO From(WMBUS_CONFIGURATION pDataStructure)
      {
         return new WmbusCfgDTO
         {
            Mode = pDataStructure.Mode,
            DataTelegram = pDataStructure.DataTelegram,
            DeviceID = pDataStructure.DeviceID,
            AesWmbus = pDataStructure.AES_WBUS,
            SupplierInform = pDataStructure.SuplierInform,
            HeaderData = pDataStructure.HeaderData,
            TxPower = pDataStructure.TXPower,
            FlowUnit = pDataStructure.ubFlowUnit,
            VolumeUnit = pDataStructure.ubVolumeUnit,
            FlowResolutionIndex = pDataStructure.ubFlowResolutionIndex,
            VolumeResolutionIndex = pDataStructure.ubVolumeResolutionIndex,
            AlarmEnable = (AlarmDef)pDataStructure.uAlarmEnable,
            TxTransmitEnabled = pDataStructure.TxTransmitEnabled,
            TxIntervalInSeconds = pDataStructure.TxIntervalInSeconds,
            SelfActivationOnOff = pDataStructure.SelfActivationOnOff,
            SelfActivationOnOffVol = pDataStructure.SelfActivationOnOffVol
         };
      }

      /// <summary>
      /// Writes back every mapped field and sets SPARE_1 and SPARE_2 to 0, so spare contents read
      /// from a device are not kept through a From and ToStruct round trip.
      /// </summary>
      internal WMBUS_CONFIGURATION ToStruct()
      {
         return new WMBUS_CONFIGURATION
         {
            Mode = Mode,
            DataTelegram = DataTelegram,
            DeviceID = DeviceID,
            AES_WBUS = AesWmbus,
            SuplierInform = SupplierInform,
            HeaderData = HeaderData,
            TXPower = TxPower,
            ubFlowUnit = FlowUnit,
            ubVolumeUnit = VolumeUnit,
            ubFlowResolutionIndex = FlowResolutionIndex,
            ubVolumeResolutionIndex = VolumeResolutionIndex,
            uAlarmEnable = (ushort) AlarmEnable,
            TxTransmitEnabled = TxTransmitEnabled,
            TxIntervalInSeconds = TxIntervalInSeconds,
            SelfActivationOnOff = SelfActivationOnOff,
            SelfActivationOnOffVol = SelfActivationOnOffVol,
            SPARE_1 = 0,
            SPARE_2 = 0
         };
      }
   }
}
