using System;

namespace Octave.Infra.Extensions
{
    public static class FlagsExtensions
    {
        /// <summary>
        /// Returns the value with the flag's bits set or cleared; the value itself is not changed.
        /// </summary>
        public static T SetFlag<T>(this T pValue, T pFlag, bool pSet) where T : struct, Enum
        {
            long value = Convert.ToInt64(pValue);
            long flag = Convert.ToInt64(pFlag);
            return (T)Enum.ToObject(typeof(T), pSet ? value | flag : value & ~flag);
        }
    }
}
