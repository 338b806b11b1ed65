/*
 * Holds the two calibration values, DSOS and DZC, as doubles and moves them between the device DTO
 * and an INI section named Calibration. Writing and reading both use the invariant culture, so the
 * file text uses a dot as decimal separator whatever the machine's locale.
 */
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class CalibrationParametersMCU : IConfigurationSupport
    {
        public const string ConfigName = "Calibration";

        public const string DZCFieldName = "Dzc(usec)";

        public const string DSOSFieldName = "Dsos(usec)";

        public double DZC { get; set; }

        public double DSOS { get; set; }

        public static CalibrationParametersMCU From(CalibrationParametersMCUDTO pCalibrationParametersMcudto)
        {
            // The DTO's DSOS is passed first to match the constructor's (dsos, dzc) parameter
            // order; swapping the arguments would silently exchange the two calibration values.
            return new CalibrationParametersMCU(pCalibrationParametersMcudto.DSOS, pCalibrationParametersMcudto.DZC);
        }

        public CalibrationParametersMCU(CalibrationParametersMCU pCalibrationParametersMCU)
        {
            DSOS = pCalibrationParametersMCU.DSOS;
            DZC = pCalibrationParametersMCU.DZC;
        }

        public CalibrationParametersMCU(double dsos, double dzc)
        {
            DSOS = dsos;
            DZC = dzc;
        }

        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            sectionData.Keys.AddKey(DSOSFieldName, DSOS.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(DZCFieldName, DZC.ToString(CultureInfo.InvariantCulture));
            return sectionData;
        }

        /// <summary>
        /// NumberStyles.Float accepts a sign, a decimal point and an exponent such as "1.5e-3", but
        /// not thousands separators. A missing or unparsable key leaves that value unchanged, so
        /// each of the two keys is optional.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            double dblParseVar;
            if (pSectionData.Keys[DSOSFieldName] != null && double.TryParse(pSectionData.Keys[DSOSFieldName], NumberStyles.Float, CultureInfo.InvariantCulture, out dblParseVar))
            {
                DSOS = dblParseVar;
            }

            if (pSectionData.Keys[DZCFieldName] != null && double.TryParse(pSectionData.Keys[DZCFieldName], NumberStyles.Float, CultureInfo.InvariantCulture, out dblParseVar))
            {
                DZC = dblParseVar;
            }
        }

        public void Update(CalibrationParametersMCUDTO pCalibrationParametersDTO)
        {
            DSOS = pCalibrationParametersDTO.DSOS;
            DZC = pCalibrationParametersDTO.DZC;
        }
    }
}
