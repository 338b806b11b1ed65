/*
 * Converts a large configuration record, made of doubles, byte arrays, a float array and a
 * TimeDistrib table, between its native struct and a DTO. Scalars and arrays are assigned as they
 * stand in both directions. TimeDistrib has to be rebuilt element by element through
 * CzTmDistStrDTO, because its element type differs on each side. The last three scalars are set
 * after that loop, and their position has no effect on the result.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class CzConfigDTO
    {
        public byte[] HVconfiguration1
        {
            get;
            set;
        }

        public byte[] HVconfiguration2
        {
            get;
            set;
        }

        public byte VRconfiguration
        {
            get;
            set;
        }

        public double Alarm_VolExc
        {
            get;
            set;
        }

        public double IndAlarmEXC
        {
            get;
            set;
        }

        public byte[] Alarm_EXC_Cfg
        {
            get;
            set;
        }

        public double Alarm_VolDef
        {
            get;
            set;
        }

        public double IndAlarmD
        {
            get;
            set;
        }

        public byte[] Alarm_DEF_Cfg
        {
            get;
            set;
        }

        public double Alarm_VolNoc
        {
            get;
            set;
        }

        public double IndAlarmN
        {
            get;
            set;
        }

        public byte[] Alarm_noct_Cfg
        {
            get;
            set;
        }

        public float[] HistoThresholdQ
        {
            get;
            set;
        }

        public CzTmDistStrDTO[] TimeDistrib
        {
            get;
            set;
        }

        public byte LightDaySavCfg
        {
            get;
            set;
        }

        public ushort VFrameCfg
        {
            get;
            set;
        }

        public ushort CfgStatus
        {
            get;set;
        }

        /// <summary>
        /// The new TimeDistrib array takes the struct array's length. A null struct TimeDistrib
        /// therefore throws here, and an empty one gives an empty DTO array.
        /// </summary>
        internal static CzConfigDTO From(CZ_CONFIG pDataStructure)
        {
            var retCzConfigDTO = new CzConfigDTO()
            {
                HVconfiguration1 = pDataStructure.HVconfiguration1,
                HVconfiguration2 = pDataStructure.HVconfiguration2,
                VRconfiguration = pDataStructure.VRconfiguration,
                Alarm_VolExc = pDataStructure.Alarm_VolExc,
                IndAlarmEXC = pDataStructure.IndAlarmEXC,
                Alarm_EXC_Cfg = pDataStructure.Alarm_EXC_Cfg,
                Alarm_VolDef = pDataStructure.Alarm_VolDef,
                IndAlarmD = pDataStructure.IndAlarmD,
                Alarm_DEF_Cfg = pDataStructure.Alarm_DEF_Cfg,
                Alarm_VolNoc = pDataStructure.Alarm_VolNoc,
                IndAlarmN = pDataStructure.IndAlarmN,
                Alarm_noct_Cfg = pDataStructure.Alarm_noct_Cfg,
                HistoThresholdQ = pDataStructure.HistoThresholdQ,
                TimeDistrib = new CzTmDistStrDTO[pDataStructure.TimeDistrib.Length]
            };

            // Walks the DTO array, whose length equals the struct array's, converting entry i with
            // CzTmDistStrDTO.From. With three entries the loop runs for i = 0, 1 and 2.
            for(int i = 0; i < retCzConfigDTO.TimeDistrib.Length; i++)
            {
                retCzConfigDTO.TimeDistrib[i] = CzTmDistStrDTO.From(pDataStructure.TimeDistrib[i]);
            }

            retCzConfigDTO.LightDaySavCfg = pDataStructure.LightDaySavCfg;
            retCzConfigDTO.VFrameCfg = pDataStructure.VFrameCfg;
            retCzConfigDTO.CfgStatus = pDataStructure.CfgStatus;

            return retCzConfigDTO;
        }

        /// <summary>
        /// TimeDistrib and every entry in it must be non-null before this call, since its length
        /// sizes the struct array and each entry's ToStruct is invoked. The byte and float arrays
        /// are passed on as they are, so their lengths are not checked against the struct layout
        /// here.
        /// </summary>
        internal CZ_CONFIG ToStruct()
        {
            var retCzConfigDTO = new CZ_CONFIG()
            {
                HVconfiguration1 = HVconfiguration1,
                HVconfiguration2 = HVconfiguration2,
                VRconfiguration = VRconfiguration,
                Alarm_VolExc = Alarm_VolExc,
                IndAlarmEXC = IndAlarmEXC,
                Alarm_EXC_Cfg = Alarm_EXC_Cfg,
                Alarm_VolDef = Alarm_VolDef,
                IndAlarmD = IndAlarmD,
                Alarm_DEF_Cfg = Alarm_DEF_Cfg,
                Alarm_VolNoc = Alarm_VolNoc,
                IndAlarmN = IndAlarmN,
                Alarm_noct_Cfg = Alarm_noct_Cfg,
                HistoThresholdQ = HistoThresholdQ,
                TimeDistrib = new CZ_TmDistStr[TimeDistrib.Length]
            };

            // Each DTO entry is converted back with CzTmDistStrDTO.ToStruct in the same index
            // order as From, so entry order is kept across a round trip.
            for(int i = 0; i < TimeDistrib.Length; i++)
            {
                retCzConfigDTO.TimeDistrib[i] = TimeDistrib[i].ToStruct();
            }

            retCzConfigDTO.LightDaySavCfg = LightDaySavCfg;
            retCzConfigDTO.VFrameCfg = VFrameCfg;
            retCzConfigDTO.CfgStatus = CfgStatus;

            return retCzConfigDTO;
        }
    }
}
