using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    /// <summary>
    /// Flattens a firmware image header into settable properties and builds the native
    /// IMAGE_HEADER_STORE struct from them. The major, minor, revision and dummy bytes are placed
    /// into a nested IMAGE_VER. Conversion runs in that one direction only.
    /// </summary>
    public class ImageHeaderStoreDTO
    {
        public ushort ImageHaderCrc { get; set; }
        public byte imgID_H { get; set; }
        public byte imgID_L { get; set; }
        public uint img_len { get; set; }
        public byte major { get; set; }
        public byte minor { get; set; }
        public byte revision { get; set; }
        public byte dummy { get; set; }
        /// <summary>
        /// Passed to the struct as the same array reference, so later changes to this array also
        /// show in a struct already built.
        /// </summary>
        public byte[] reserved { get; set; }

        /// <summary>
        /// The version bytes are grouped into a new IMAGE_VER, and every other field is copied
        /// under its struct name.
        /// </summary>
        internal IMAGE_HEADER_STORE ToStruct()
        {
            return new IMAGE_HEADER_STORE
            {
                img_hdr_crc = ImageHaderCrc,
                imgID_H = imgID_H,
                imgID_L = imgID_L,
                img_len = img_len,
                imgVer = new IMAGE_VER
                {
                    dummy = dummy,
                    major = major,
                    minor = minor,
                    revision = revision
                },
                reserved = reserved
            };
        }
    }

}
