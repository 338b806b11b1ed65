/*
 * Round-trips an object through an IniParser SectionData, writing it and reading it back.
 */
using IniParser.Model;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public interface IConfigurationSupport
    {
        SectionData ToSectionData();
        void FromSectionData(SectionData pSectionData);
    }
}
