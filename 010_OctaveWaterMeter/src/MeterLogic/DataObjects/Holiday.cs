using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Holiday mode.
    /// </summary>
    public class Holiday : IConfigurationSupport
    {
        /// <summary>
        /// Holiday mode config file section name.
        /// </summary>
        public const string ConfigName = "Shabat";

        #region Config File Field Names
        /// <summary>
        /// Config file mode field name.
        /// </summary>
        public const string EnableFieldName = "Enable";

        /// <summary>
        /// Config file comm enable field name.
        /// </summary>
        public const string CommEnableFieldName = "CommEnable";

        /// <summary>
        /// Config file comm period field name.
        /// </summary>
        public const string CommIntervalFieldName = "CommInterval";

        #endregion

        /// <summary>
        /// Constructor from holiday mode object.
        /// </summary>
        /// <param name="pHolidayDTO"> The holiday mode DTO object to copy. </param>
        public Holiday(HolidayDTO pHolidayDTO)
        {
            // Splits the packed communication byte into Enable and Interval through Update.
            Update(pHolidayDTO);
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="pHoliday"> The holiday object to copy. </param>
        public Holiday(Holiday pHoliday)
        {
            Mode = pHoliday.Mode;
            Enable = pHoliday.Enable;
            Interval = pHoliday.Interval;
        }

        /// <summary>
        /// Creates a holiday object from an existing holiday DTO object. 
        /// (object created in the Communication project by receiving a response from the MTR).
        /// </summary>
        /// <param name="pHolidayDTO"> The holiday DTO object. </param>
        public static Holiday From(HolidayDTO pHolidayDTO)
        {
            return new Holiday(pHolidayDTO);
        }

        #region Public Properties

        public bool Enable { get; set; }

        public HolidayMode Mode { get; set; }

        public byte Interval { get; set; }

        #endregion

        #region Interface Impelentation - IConfigurationSupport
        /// <summary>
        /// Converts a <see cref="Holiday"/> object to SectionData object,
        /// which is the type the IniParser uses to hold sectioned data section.
        /// </summary>
        /// <returns> A SectionData equivalent to the calling object values. </returns>
        public SectionData ToSectionData()
        {
            SectionData sectionData = new SectionData(ConfigName);
            // The section key named Enable holds the holiday Mode number, not the Enable property;
            // the Enable property is written as CommEnable.
            var tmpShort = Convert.ChangeType(Mode, Mode.GetTypeCode());

            if (tmpShort != null)
            {
                sectionData.Keys.AddKey(EnableFieldName, tmpShort.ToString());
            }

            // Written as "1" or "0"; on reading, any nonzero byte counts as enabled.
            sectionData.Keys.AddKey(CommEnableFieldName, Enable ? "1" : "0");
            sectionData.Keys.AddKey(CommIntervalFieldName, Interval.ToString(CultureInfo.InvariantCulture));

            return sectionData;
        }

        /// <summary>
        /// Sets the object values from a SectionData object.
        /// </summary>
        /// <param name="pSectionData"> A SectionData equivalent to the calling object values. </param>
        public void FromSectionData(SectionData pSectionData)
        {
            byte tmpByte;
            int tmpInteger;

            if (pSectionData.Keys[EnableFieldName] != null && 
                Int32.TryParse(pSectionData.Keys[EnableFieldName], out tmpInteger))
            {
                if (Enum.IsDefined(typeof(HolidayMode), tmpInteger))
                {
                    Mode = (HolidayMode)tmpInteger;
                }
                // else - asked to assign an invalid value - ignore
            }

            if (pSectionData.Keys[CommEnableFieldName] != null &&
                byte.TryParse(pSectionData.Keys[CommEnableFieldName], out tmpByte))
            {
                // Any value from 1 to 255 reads as true; text outside the byte range is ignored.
                Enable = (tmpByte == 0) ? false : true;
            }

            // An interval is read in full as 0..255, but only its low 7 bits survive the move into
            // the transfer object.
            if (pSectionData.Keys[CommIntervalFieldName] != null &&
                byte.TryParse(pSectionData.Keys[CommIntervalFieldName], out tmpByte))
            {
                Interval = tmpByte;
            }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Converts a <see cref="Holiday"/> object to a HolidayDTO object,
        /// which is the type the needed when sending a request to the MTR.
        /// </summary>
        /// <returns> A <see cref="Holiday"/> equivalent to the calling object values. </returns>
        public HolidayDTO ToDTO()
        {
            // UcEnDis_COM packs the enable flag into bit 0 and the interval into bits 1..7.
            var holidayDTO = new HolidayDTO
            {
                Mode = (byte)Mode,
                UcEnDis_COM = Convert.ToByte(Enable),
            };

            // Example: Enable true with Interval 5 gives 1 | (5 << 1) = 11 (0x0B). An interval
            // above 127 loses its top bit when cast to a byte.
            holidayDTO.UcEnDis_COM |= (byte)(Interval << 1);

            return holidayDTO;
        }

        /// <summary>
        /// Updates the <see cref="Holiday"/> object from a holiday DTO object.
        /// </summary>
        /// <param name="pHolidayDTO"> A holiday object DTO with the new values. </param>
        public void Update(HolidayDTO pHolidayDTO)
        {
            // The mode is cast without a check, so an undefined value from the device is kept as a
            // raw number.
            Mode = (HolidayMode) pHolidayDTO.Mode;
            Enable = ((pHolidayDTO.UcEnDis_COM & 0x1) != 0);
            // The shift drops the enable bit: 0x0B >> 1 = 5.
            Interval = (byte)(pHolidayDTO.UcEnDis_COM >> 1);
        }

        #endregion

        #region Static functions
        /// <summary>
        /// Compares between two <see cref="Holiday"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are equal or not. </returns>
        public static bool Equals(Holiday obj1, Holiday obj2)
        {
            return obj1.Mode == obj2.Mode && obj1.Enable == obj2.Enable && obj1.Interval == obj2.Interval;
        }

        /// <summary>
        /// Compares between two <see cref="Holiday"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are not equal or equal. </returns>
        public static bool NotEquals(Holiday obj1, Holiday obj2)
        {
            return !Equals(obj1, obj2);
        }

        #endregion
    }
}
