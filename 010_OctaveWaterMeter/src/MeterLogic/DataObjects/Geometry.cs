using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Pipe geometry data.
    /// </summary>
    public class Geometry : IConfigurationSupport
    {
        /// <summary>
        /// Pipe geometry config file section name.
        /// </summary>
        public const string ConfigName = "Pipe";

        #region Config File Field Names
        /// <summary>
        /// Config file length field name.
        /// </summary>
        public const string LengthFieldName = "Lenght(mm)";

        /// <summary>
        /// Config file diameter field name.
        /// </summary>
        public const string DiameterFieldName = "Diameter(mm)";

        #endregion

        /// <summary>
        /// Constructor from geometry object.
        /// </summary>
        /// <param name="pGeometryDTO"> The geometry DTO object to copy. </param>
        public Geometry(GeometryDTO pGeometryDTO)
        {
            // Fills both dimensions from the transfer object through Update.
            Update(pGeometryDTO);
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="pGeometry"> The geometry object to copy. </param>
        public Geometry(Geometry pGeometry)
        {
            Diameter = pGeometry.Diameter;
            Length = pGeometry.Length;
        }

        /// <summary>
        /// Creates a geometry object from an existing Geometry DTO object. 
        /// (object created in the Communication project by receiving a response from the MTR).
        /// </summary>
        /// <param name="pGeometryDTO"> The geometry DTO object. </param>
        public static Geometry From(GeometryDTO pGeometryDTO)
        {
            return new Geometry(pGeometryDTO);
        }

        #region Public Properties

        public double Length { get; set; }

        public double Diameter { get; set; }

        #endregion

        #region Interface Impelentation - IConfigurationSupport
        /// <summary>
        /// Converts a <see cref="Geometry"/> object to SectionData object,
        /// which is the type the IniParser uses to hold sectioned data section.
        /// </summary>
        /// <returns> A SectionData equivalent to the calling object values. </returns>
        public SectionData ToSectionData()
        {
            SectionData sectionData = new SectionData(ConfigName);

            // The key is spelled "Lenght(mm)"; existing files use this spelling, so renaming the
            // key would stop them from loading.
            sectionData.Keys.AddKey(LengthFieldName, Length.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(DiameterFieldName, Diameter.ToString(CultureInfo.InvariantCulture));

            return sectionData;
        }

        /// <summary>
        /// Sets the object values from a SectionData object.
        /// </summary>
        /// <param name="pSectionData"> A SectionData equivalent to the calling object values. </param>
        public void FromSectionData(SectionData pSectionData)
        {
            double tmpDouble;

            // Parsed in invariant culture with a dot as the decimal mark; a missing key or bad
            // text leaves Length unchanged.
            if (pSectionData.Keys[LengthFieldName] != null && Double.TryParse(pSectionData.Keys[LengthFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tmpDouble))
            {
                Length = tmpDouble;
            }

            if (pSectionData.Keys[DiameterFieldName] != null && Double.TryParse(pSectionData.Keys[DiameterFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tmpDouble))
            {
                Diameter = tmpDouble;
            }
        }

        #endregion

        /// <summary>
        /// Converts a <see cref="Geometry"/> object to a GeometryDTO object,
        /// which is the type the needed when sending a request to the MTR.
        /// </summary>
        /// <returns> A <see cref="Geometry"/> equivalent to the calling object values. </returns>
        public GeometryDTO ToDTO()
        {
            // Values pass to the device unchanged, with no unit conversion; they are in mm
            // according to the key names.
            return new GeometryDTO
            {
                Diameter = Diameter,
                Length = Length,
            };
        }

        /// <summary>
        /// Updates the <see cref="Geometry"/> object from a geometry DTO object.
        /// </summary>
        /// <param name="pGeometryDTO"> A geometry equivalent to the updated object values. </param>
        public void Update(GeometryDTO pGeometryDTO)
        {
            Diameter = pGeometryDTO.Diameter;
            Length = pGeometryDTO.Length;
        }

        #region Static functions
        /// <summary>
        /// Compares between two <see cref="Geometry"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are equal or not. </returns>
        public static bool Equals(Geometry obj1, Geometry obj2)
        {
            // Exact double equality, with the same rounding and NaN caveats as for the flow
            // limits.
            return obj1.Diameter == obj2.Diameter && obj1.Length == obj2.Length;
        }

        /// <summary>
        /// Compares between two <see cref="Geometry"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are not equal or equal. </returns>
        public static bool NotEquals(Geometry obj1, Geometry obj2)
        {
            return !Equals(obj1, obj2);
        }

        #endregion
    }
}
