/*
 * Converts a base configuration record between its native struct and a DTO with string
 * identifiers. The two byte-array identifiers become strings through StringHelper.ToString in
 * From, and become byte arrays again through StringHelper.ToByteArry in ToStruct. Every numeric
 * field is copied with its own type unchanged.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class CzBaseConfigDTO
    {
        public string ManufactorSN
        {
            get;
            set;
        }

        public string SerialNumber
        {
            get;
            set;
        }

        public byte n_start
        {
            get;
            set;
        }

        public uint Leak_time
        {
            get;
            set;
        }

        public byte QmaxAvg
        {
            get;
            set;
        }

        public byte QminAvg
        {
            get;
            set;
        }

        public byte CZFCommTO
        {
            get;
            set;
        }

        public byte CZUnidad
        {
            get;
            set;
        }

        public byte CZUnidMult
        {
            get;
            set;
        }

        public ushort BaseCfgStatus
        {
            get;
            set;
        }

        public float Qleakage_threshold
        {
            get;
            set;
        }

        /// <summary>
        /// Each identifier array is passed to StringHelper.ToString with the array's full length,
        /// so the whole buffer is converted rather than a counted prefix.
        /// </summary>
        internal static CzBaseConfigDTO From(CZ_BASE_CONFIG pDataStructure)
        {
            return new CzBaseConfigDTO()
            {
                ManufactorSN = StringHelper.ToString(pDataStructure.Manufactor_SN, pDataStructure.Manufactor_SN.Length),
                SerialNumber = StringHelper.ToString(pDataStructure.SerialNumber, pDataStructure.SerialNumber.Length),
                n_start = pDataStructure.n_start,
                Leak_time = pDataStructure.Leak_time,
                QmaxAvg = pDataStructure.QmaxAvg,
                QminAvg = pDataStructure.QminAvg,
                CZFCommTO = pDataStructure.CZFCommTO,
                CZUnidad = pDataStructure.CZUnidad,
                CZUnidMult = pDataStructure.CZUnidMult,
                BaseCfgStatus = pDataStructure.BaseCfgStatus,
                Qleakage_threshold = pDataStructure.Qleakage_threshold
            };
        }

        /// <summary>
        /// ToByteArry is given fixed sizes here, 2 bytes for ManufactorSN and 14 for SerialNumber,
        /// while From reads whatever length the struct arrays have. These two numbers must match
        /// the array sizes the native struct expects, or a round trip will not line up.
        /// </summary>
        internal CZ_BASE_CONFIG ToStruct()
        {
            return new CZ_BASE_CONFIG()
            {
                Manufactor_SN = StringHelper.ToByteArry(ManufactorSN, 2),
                SerialNumber = StringHelper.ToByteArry(SerialNumber, 14),
                n_start = n_start,
                Leak_time = Leak_time,
                QmaxAvg = QmaxAvg,              
                QminAvg = QminAvg,
                CZFCommTO = CZFCommTO,
                CZUnidad = CZUnidad,
                CZUnidMult = CZUnidMult,
                BaseCfgStatus = BaseCfgStatus,
                Qleakage_threshold = Qleakage_threshold
            };
        }
    }
}
