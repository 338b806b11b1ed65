using System;
using System.Windows;
using Octave.UI.CustomControls.UserControls.LCDUserControls;

namespace Octave.UI.MarkupExtensions
{
    /// <summary>
    /// A markup extension for quick lookups from the \Resources\LCDLayout.xaml file by using an enum value
    /// </summary>
    class OctavePathConstructorMarkupExtension : PathConstructorMarkupExtension
    {
        /// <summary>
        /// Initilizes a new instance of the class
        /// </summary>
        /// <param name="path">The path in the resource</param>
        /// <param name="p0">An enum value representing an index of the data in the resource</param>
        /// <param name="field">An extra path to the specified data</param>
        public OctavePathConstructorMarkupExtension(string path, object p0, string field = null)
            : base(path, p0, field)
        {
        }

        /// <summary>
        /// Returns the index of the requested enum
        /// </summary>
        /// <param name="obj">An OctaveLCDFieldType enum instance</param>
        /// <returns>An integer representing the index of the OctaveLCDFieldType</returns>
        protected override int Index(object obj)
        {
            // Maps the name of an OctaveLCDFieldType value to its integer, which is used as the
            // list index in the path.
            return this.ConvertToEnum<OctaveLCDFieldType>(obj);
        }
    }
}
