/*
 * Copies a version record from the FW_VERSION_PARAM struct into a plain object. From passes the
 * nested FW_Version to DeviceVersionDTO.From and copies CompDate, CheckSum and LastFunc as they
 * are. Conversion here runs one way, from struct to object.
 */
using ZendeBex.Log;
using System;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class FWSoftwareVersionDTO
    {
        public DeviceVersionDTO DeviceVersionDTO { get; set; }
        public UInt16 LastFunc { get; set; }
        public UInt32 CheckSum { get; set; }
        public string CompDate { get; set; }

        public FWSoftwareVersionDTO()
        {

        }

        /// <summary>
        /// CompDate is copied as the string the struct already holds, with no parsing into a date.
        /// </summary>
        internal static FWSoftwareVersionDTO From(FW_VERSION_PARAM pDataStruct)
        {
            return new FWSoftwareVersionDTO()
            {
                DeviceVersionDTO = DeviceVersionDTO.From(pDataStruct.FW_Version),
                CompDate = pDataStruct.CompDate,
                CheckSum = pDataStruct.CheckSum,
                LastFunc = pDataStruct.LastFunc
            };
        }
    }
}
