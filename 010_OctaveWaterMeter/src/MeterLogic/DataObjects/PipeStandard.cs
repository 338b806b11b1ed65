/*
 * Carries a pipe standard type name and converts it between a display string, a single INI key and
 * the fixed 30-byte buffer used by the transport DTO. The DTO constructor and From go through
 * Update, which decodes the buffer into the string; ToDTO encodes it back. FromSectionData keeps
 * the current value when the key is absent.
 */
using System.Text;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class PipeStandard : IConfigurationSupport
    {
        /// <summary>
        /// The length of the byte buffer the DTO carries; longer names are cut to this size.
        /// </summary>
        private const int PIPE_STD_TYPE_SIZE = 30;

        public const string ConfigName = "PipeStdType";
        
        private const string TypeFieldName = "Type";

        //*************************************************************************************
        //Static Methods
        //*************************************************************************************
        public static PipeStandard From(PipeStandardTypeDTO pPipeStandardTypeDTO)
        {
            return new PipeStandard(pPipeStandardTypeDTO);
        }

        //*************************************************************************************
        //Methods
        //*************************************************************************************
        public PipeStandard(PipeStandardTypeDTO pPipeStandardTypeDTO)
        {
            Update(pPipeStandardTypeDTO);
        }

        public PipeStandard(PipeStandard pPipeStandard)
        {
            Type = pPipeStandard.Type;
        }

        public string Type { get; set; }

        public SectionData ToSectionData()
        {
            var section = new SectionData(PipeStandard.ConfigName);

            // Type is written exactly as held, with no encoding or padding.
            section.Keys.AddKey(PipeStandard.TypeFieldName, Type);

            return section;
        }

        public void FromSectionData(SectionData pSectionData)
        {
            if (pSectionData.Keys[PipeStandard.TypeFieldName] != null)
            {
                Type = pSectionData.Keys[PipeStandard.TypeFieldName];
            }
        }

        public PipeStandardTypeDTO ToDTO()
        {
            var dto = new PipeStandardTypeDTO();

            dto.Type = PipeStandard.TypeToValue(Type);

            return dto;
        }

        public void Update(PipeStandardTypeDTO pPipeStandardTypeDTO)
        {
            Type = PipeStandard.TypeToDisplay(pPipeStandardTypeDTO.Type);
        }

        /// <summary>
        /// Encodes the string as ASCII, copies up to 30 bytes and zero-fills the rest, so "ISO"
        /// becomes its three bytes followed by 27 zeros. Non-ASCII characters become '?', and a
        /// null string makes GetBytes throw.
        /// </summary>
        private static byte[] TypeToValue(string sVal)
        {
            byte[] arrayVal = new byte[PIPE_STD_TYPE_SIZE];

            byte[] asciiArray = Encoding.ASCII.GetBytes(sVal);

            for (int i = 0; i < PIPE_STD_TYPE_SIZE; i++)
            {
                arrayVal[i] = i < asciiArray.Length ? asciiArray[i] : (byte)((int)0);
            }

            return arrayVal;
        }

        /// <summary>
        /// Decodes the buffer as UTF-8 and cuts it at the first NUL, so the 30-byte "ISO" buffer
        /// reads back as "ISO". A buffer with no NUL is kept whole, and one that starts with NUL
        /// gives an empty string.
        /// </summary>
        private static string TypeToDisplay(byte[] bVal)
        {
            string val = Encoding.UTF8.GetString(bVal, 0, bVal.Length);

            int nullIndex = val.IndexOf('\0');
            if (nullIndex > 0)
            {
                val = val.Substring(0, nullIndex);
            }
            else if (nullIndex == 0)
            {
                val = "";
            }

            return val;
        }

        /// <summary>
        /// Ordinal string comparison; both arguments must be non-null.
        /// </summary>
        public static bool Equals(PipeStandard obj1, PipeStandard obj2)
        {
            return (obj1.Type == obj2.Type);
        }

        public static bool NotEquals(PipeStandard obj1, PipeStandard obj2)
        {
            return !PipeStandard.Equals(obj1, obj2);
        }
    }
}
