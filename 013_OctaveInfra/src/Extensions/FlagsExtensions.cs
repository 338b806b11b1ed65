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

        /// <summary>
        /// True when every set bit belongs to a declared member, so combined flags count as defined.
        /// </summary>
        public static bool IsDefinedFlags<T>(long pValue) where T : struct, Enum
        {
            long allFlags = 0;
            foreach (T flag in Enum.GetValues(typeof(T)))
            {
                allFlags |= Convert.ToInt64(flag);
            }
            return (pValue & ~allFlags) == 0;
        }
    }
}
