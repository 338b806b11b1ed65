using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;

namespace Octave.UI.MarkupExtensions
{
    /// <summary>
    /// A markup extension to ease the lookup in \Resources\LCDLayout.xaml
    /// </summary>
    [ContentProperty("Parameters")]
    public class PathConstructorMarkupExtension : MarkupExtension
    {
        #region Properties

        /// <summary>
        /// The path where the data is
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// An extra path to the specified data
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        /// The enum value representing an index where the data resides
        /// </summary>
        public IList Parameters { get; set; }

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public PathConstructorMarkupExtension()
        {
            Parameters = new List<object>();
        }

        /// <summary>
        /// Initialzes a new instance of the class
        /// </summary>
        /// <param name="path">The path to the requested data</param>
        /// <param name="p0">An enum value representing an index of the requested data</param>
        /// <param name="field">An extra path</param>
        public PathConstructorMarkupExtension(string path, object p0, string field = null)
        {
            Path = path;
            Field = field;
            Parameters = new[] { p0 };
        }

        #endregion

        #region Methods

        /// <summary>
        /// Provides the evaluated value of the markup extension
        /// </summary>
        /// <param name="serviceProvider">The service provider</param>
        /// <returns>The evaluated value of the markup extension</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Field != null)
            {
                // Builds "Path[index].Field", for example "Items[3].Text" when Index returns 3.
                return new PropertyPath(string.Format("{0}[{1}].{2}", Path, Index(Parameters[0]), Field));
            }

            // Only Parameters[0] is used. An empty list throws here.
            return new PropertyPath(string.Format("{0}[{1}]", Path, Index(Parameters[0])));
        }

        /// <summary>
        /// returns the index of the specified enum
        /// </summary>
        /// <param name="obj">An enum instance</param>
        /// <returns>An integer index of the specified enum</returns>
        protected virtual int Index(object obj)
        {
            // The base class always gives index 0. Subclasses map their enum instead.
            return 0;
        }

        /// <summary>
        /// Converts the specified object to the specified Type
        /// </summary>
        /// <typeparam name="T">A type</typeparam>
        /// <param name="value">An object that can be converted to the specified Type</param>
        /// <returns></returns>
        protected int ConvertToEnum<T>(object value)
        {
            // Parses by name through ToString, so a string or an enum value both work. An unknown
            // name throws.
            return (int)Enum.Parse(typeof(T), value.ToString());
        }
        #endregion
    }
}
