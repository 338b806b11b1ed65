using System;
using System.Linq;

namespace Octave.Infra.Extensions
{
    /// <summary>
    /// The position of an enum member in ordered lists shown to the user.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DisplayOrderAttribute : Attribute
    {
        public DisplayOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }
    }

    public static class DisplayOrderExtensions
    {
        /// <summary>
        /// Returns -1 when the member has no DisplayOrder attribute.
        /// </summary>
        public static int GetDisplayOrder(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : field.GetCustomAttributes(typeof(DisplayOrderAttribute), false).Cast<DisplayOrderAttribute>().FirstOrDefault();
            return attribute == null ? -1 : attribute.Order;
        }
    }
}
