/*
 * Holds a device's manufacturing identity (board id, first meter number, calibration date and
 * type) and moves it between three forms: the device DTO, an INI section named by ConfigName, and
 * copies of itself. Values from the device come in through the DTO constructor or Update. They can
 * be saved with ToSectionData and read back later with FromSectionData, which overwrites only
 * those properties whose keys are present and parse. Equals and NotEquals compare all four
 * properties.
 */
using System;

using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Manufacturing ID.
    /// </summary>
    public class DeviceID : IConfigurationSupport
    {
        #region Constants

        /// <summary>
        /// Name of the section that ToSectionData writes and from which FromSectionData reads the
        /// four keys below.
        /// </summary>
        public const string ConfigName = "Manufacturing";

        public const string FirstMeterIDFieldName = "MeterID";
        public const string PcbIDFieldName = "PCB";
        public const string CalibrationDateFieldName = "CalibDoc";
        public const string TypeFieldName = "Type";

        #endregion

        #region Construction

        /// <summary>
        /// Factory form of the DTO constructor; both paths end up in Update.
        /// </summary>
        public static DeviceID From(DeviceIDDTO pDeviceIdDTO)
        {
            return new DeviceID(pDeviceIdDTO);
        }

        public DeviceID(DeviceIDDTO pDeviceIdDTO)
        {
            Update(pDeviceIdDTO);
        }

        /// <summary>
        /// Copies all four properties, so Equals(copy, original) is true right after construction.
        /// </summary>
        public DeviceID(DeviceID pDeviceId)
        {
            this.CalibrationDate = pDeviceId.CalibrationDate;
            this.FirstMeterID = pDeviceId.FirstMeterID;
            this.PcbID = pDeviceId.PcbID;
            this.Type = pDeviceId.Type;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get and set Board id
        /// </summary>
        public string PcbID { get; set; }

        /// <summary>
        /// Get and set first water meter number in the Octave device
        /// </summary>
        public string FirstMeterID { get; set; }

        /// <summary>
        /// Get and set Manufacturing date
        /// </summary>
        public uint CalibrationDate { get; set; }

        /// <summary>
        /// Get and set device type
        /// </summary>
        public byte Type { get; set; }

        #endregion

        /// <summary>
        /// Convert Item to sectionData object.
        /// </summary>
        /// <returns></returns>
        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            sectionData.Keys.AddKey(FirstMeterIDFieldName, FirstMeterID);
            sectionData.Keys.AddKey(PcbIDFieldName, PcbID);
            // The numbers are written with the invariant culture, giving plain digits such as 65
            // for Type, which FromSectionData parses back with uint.TryParse and byte.TryParse.
            sectionData.Keys.AddKey(CalibrationDateFieldName, CalibrationDate.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(TypeFieldName, Type.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return sectionData;
        }

        /// <summary>
        /// Update item from sectionData object.
        /// </summary>
        /// <param name="pSectionData"></param>
        /// <returns></returns>
        public void FromSectionData(SectionData pSectionData)
        {
            // A missing key leaves the current property as it was, as does a numeric value that
            // does not parse, so a partial section updates only what it contains.
            if (pSectionData.Keys[FirstMeterIDFieldName] != null)
            {
                FirstMeterID = pSectionData.Keys[FirstMeterIDFieldName];
            }
            if (pSectionData.Keys[PcbIDFieldName] != null)
            {
                PcbID = pSectionData.Keys[PcbIDFieldName];
            }
            uint calibrationDate;
            // Example: "CalibDoc=abc" fails uint.TryParse, and so does a negative number; in both
            // cases CalibrationDate keeps its old value.
            if (pSectionData.Keys[CalibrationDateFieldName] != null && uint.TryParse(pSectionData.Keys[CalibrationDateFieldName], out calibrationDate))
            {
                CalibrationDate = calibrationDate;
            }
            byte type;
            if (pSectionData.Keys[TypeFieldName] != null && byte.TryParse(pSectionData.Keys[TypeFieldName], out type))
            {
                Type = type;
            }
        }

        /// <summary>
        /// Converting object to DTO object.
        /// </summary>
        /// <returns></returns>
        public DeviceIDDTO ToDTO()
        {
            // Type goes out as a char with the same numeric code, for example 65 becomes 'A', and
            // Update casts it back to byte.
            return new DeviceIDDTO
            {
                CalibrationDate = CalibrationDate,
                FirstMeterId = FirstMeterID,
                PCB_Id = PcbID,
                Type = (char)Type,
            };
        }

        /// <summary>
        /// Update this object from a DTO object.
        /// </summary>
        /// <param name="pDeviceIdDTO">DTO object </param>
        public void Update(DeviceIDDTO pDeviceIdDTO)
        {
            CalibrationDate = pDeviceIdDTO.CalibrationDate;
            FirstMeterID = pDeviceIdDTO.FirstMeterId;
            PcbID = pDeviceIdDTO.PCB_Id;
            // In an unchecked context the char-to-byte cast keeps only the low eight bits, so a
            // code such as 0x141 arrives as 0x41.
            Type = (byte)pDeviceIdDTO.Type;
        }

        /// <summary>
        /// Compares all four properties; the string ids use C# string equality, so they match by
        /// content and two nulls count as equal.
        /// </summary>
        public static bool Equals(DeviceID obj1, DeviceID obj2)
        {
            return obj1.CalibrationDate == obj2.CalibrationDate
                   && obj1.FirstMeterID == obj2.FirstMeterID
                   && obj1.PcbID == obj2.PcbID
                   && obj1.Type == obj2.Type;
        }

        public static bool NotEquals(DeviceID obj1, DeviceID obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
