using System;
using System.Windows;
using Octave.UI.CustomControls.UserControls.LCDUserControls;

namespace Octave.UI.MarkupExtensions
{
    /// <summary>
    /// A markup extension for quick lookups from the \Resources\LCDLayout.xaml file by using an enum value
    /// </summary>
    class SonataPathConstructorMarkupExtension : PathConstructorMarkupExtension
    {
        /// <summary>
        /// Initilizes a new instance of the class
        /// </summary>
        /// <param name="path">The path in the resource</param>
        /// <param name="p0">An enum value representing an index of the data in the resource</param>
        /// <param name="field">An extra path to the specified data</param>
        public SonataPathConstructorMarkupExtension(string path, object p0, string field = null)
            : base(path, p0, field)
        {
        }

        /// <summary>
        /// Returns the index of the requested enum
        /// </summary>
        /// <param name="obj">A SonataLCDFieldType enum instance</param>
        /// <returns>An integer representing the index of the SonataLCDFieldType</returns>
        protected override int Index(object obj)
        {
            // Maps the name of a SonataLCDFieldType value to its integer, which is used as the
            // list index in the path.
            return this.ConvertToEnum<SonataLCDFieldType>(obj);
        }
    }
}
