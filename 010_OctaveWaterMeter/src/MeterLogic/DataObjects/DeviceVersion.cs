/*
 * Represents a firmware version as Major.Minor.Build and orders versions by comparing those three
 * numbers in turn. A set of static properties names fixed versions of two device families, the
 * supported minimums and a HighestDeviceVersion sentinel. Each getter builds a new instance, so a
 * caller may change the result without affecting later reads. The comparison operators and
 * InBetweenOrEqual all go through CompareVersion, while IsVersion checks only Major and Minor.
 * From and ToDTO copy the three numbers to and from the DTO form.
 */
using System;

using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Device version structure.
    /// </summary>
    public class DeviceVersion
    {
        /// <summary>
        /// Copies Major, Minor and Build from the DTO unchanged.
        /// </summary>
        public static DeviceVersion From(DeviceVersionDTO pDeviceVersionDTO)
        {
            return new DeviceVersion()
            {
                Major = pDeviceVersionDTO.Major,
                Minor = pDeviceVersionDTO.Minor,
                Build = pDeviceVersionDTO.Build
            };
        }

        public static DeviceVersion OctaveVersion_4_17
        {
            get { return new DeviceVersion() { Major = 4, Minor = 17, Build = 0 }; }
        }

        public static DeviceVersion OctaveVersion_4_2_17
        {
            get { return new DeviceVersion() { Major = 4, Minor = 2, Build = 17 }; }
        }

        public static DeviceVersion OctaveVersion_4_2
        {
            get { return new DeviceVersion() { Major = 4, Minor = 2, Build = 0 }; }
        }

        /// <summary>
        /// Returns build 20 exactly, and ToString gives "4.2.20"; a leading zero in names such as
        /// 4_02 has no effect on the stored numbers.
        /// </summary>
        public static DeviceVersion OctaveVersion_4_02_2X
        {
            get { return new DeviceVersion() { Major = 4, Minor = 2, Build = 20 }; }
        }

        public static DeviceVersion OctaveVersion_4_02_26
        {
            get { return new DeviceVersion() { Major = 4, Minor = 2, Build = 26 }; }
        }

        public static DeviceVersion OctaveVersion_4_02_29
        {
            get { return new DeviceVersion() { Major = 4, Minor = 2, Build = 29 }; }
        }

        public static DeviceVersion OctaveVersion_4_02_95
        {
            get { return new DeviceVersion() { Major = 4, Minor = 2, Build = 95 }; }
        }

        public static DeviceVersion OctaveVersion_4_2_21
        {
            get { return new DeviceVersion() { Major = 4, Minor = 2, Build = 21 }; }
        }

        public static DeviceVersion OctaveVersion_4_3
        {
            get { return new DeviceVersion() { Major = 4, Minor = 3, Build = 0 }; }
        }

        public static DeviceVersion OctaveVersion_6_1_3
        {
            get { return new DeviceVersion() { Major = 6, Minor = 1, Build = 3 }; }
        }

        public static DeviceVersion OctaveVersion_6_2
        {
            get { return new DeviceVersion() { Major = 6, Minor = 2, Build = 0 }; }
        }

        public static DeviceVersion SonataVersion_5_1_50
        {
            get { return new DeviceVersion() { Major = 5, Minor = 1, Build = 50 }; }
        }

        public static DeviceVersion SonataVersion_5_1_64
        {
            get { return new DeviceVersion() { Major = 5, Minor = 1, Build = 64 }; }
        }

        public static DeviceVersion SonataVersion_5_1_46
        {
            get { return new DeviceVersion() { Major = 5, Minor = 1, Build = 46 }; }
        }

        public static DeviceVersion SonataVersion_5_30_1
        {
            get { return new DeviceVersion() { Major = 5, Minor = 30, Build = 1 }; }
        }

        public static DeviceVersion SonataVersion_5_30_99
        {
            get { return new DeviceVersion() { Major = 5, Minor = 30, Build = 99 }; }
        }

        public static DeviceVersion SonataVersion_5_60_00
        {
            get { return new DeviceVersion() { Major = 5, Minor = 60, Build = 0 }; }
        }

        public static DeviceVersion SonataVersion_5_60_06
        {
            get { return new DeviceVersion() { Major = 5, Minor = 60, Build = 6 }; }
        }

        public static DeviceVersion SonataVersion_5_60_07
        {
            get { return new DeviceVersion() { Major = 5, Minor = 60, Build = 7 }; }
        }

        public static DeviceVersion SonataVersion_5_60_11
        {
            get { return new DeviceVersion() { Major = 5, Minor = 60, Build = 11 }; }
        }

        /// <summary>
        /// Every field is int.MaxValue, so CompareVersion finds this greater than or equal to any
        /// version, which makes it an upper bound for InBetweenOrEqual that no version exceeds.
        /// </summary>
        public static DeviceVersion HighestDeviceVersion
        {
            get { return new DeviceVersion() { Major = int.MaxValue, Minor = int.MaxValue, Build = int.MaxValue }; }
        }

        public static DeviceVersion SonataVersion_5_60_12
        {
            get { return new DeviceVersion() { Major = 5, Minor = 60, Build = 12 }; }
        }

        public static DeviceVersion SonataVersion_5_60_99
        {
            get { return new DeviceVersion() { Major = 5, Minor = 60, Build = 99 }; }
        }

        public static DeviceVersion SonataVersion_5_70_00
        {
            get { return new DeviceVersion() { Major = 5, Minor = 70, Build = 0 }; }
        }

        public static DeviceVersion SonataVersion_5_70_99
        {
            get { return new DeviceVersion() { Major = 5, Minor = 70, Build = 99 }; }
        }

        public static DeviceVersion SonataVersion_5_1_35
        {
            get { return new DeviceVersion() { Major = 5, Minor = 1, Build = 35 }; }
        }

        /// <summary>
        /// Holds 4.2.9. Compare against it with operators such as &gt;= rather than IsVersion,
        /// because IsVersion ignores the build.
        /// </summary>
        public static DeviceVersion MinOctaveVersionSupported
        {
            get { return new DeviceVersion() { Major = 4, Minor = 2, Build = 9 }; }
        }

        /// <summary>
        /// Holds the same numbers as SonataVersion_5_1, so the two compare equal with ==.
        /// </summary>
        public static DeviceVersion MinSonataVersionSupported
        {
            get { return new DeviceVersion() { Major = 5, Minor = 1, Build = 0 }; }
        }

        public static DeviceVersion SonataVersion_5_1
        {
            get { return new DeviceVersion() { Major = 5, Minor = 1, Build = 0 }; }
        }

        public static DeviceVersion SonataVersion_5_3
        {
            get { return new DeviceVersion() { Major = 5, Minor = 3, Build = 0 }; }
        }

        public static DeviceVersion SonataVersion_5_30_0
        {
            get { return new DeviceVersion() { Major = 5, Minor = 30, Build = 0 }; }
        }

        public static DeviceVersion SonataVersion_5_30_12
        {
            get { return new DeviceVersion() { Major = 5, Minor = 30, Build = 12 }; }
        }

        public static DeviceVersion SonataVersion_5_60_31
        {
            get { return new DeviceVersion() { Major = 5, Minor = 60, Build = 31 }; }
        }

        /// <summary>
        /// Holds 5.1.48, which sorts between SonataVersion_5_1_46 and SonataVersion_5_1_50.
        /// </summary>
        public static DeviceVersion SonataAlarmFilter
        {
            get { return new DeviceVersion() { Major = 5, Minor = 1, Build = 48 }; }
        }

        #region Overloaded Operators

        /// <summary>
        /// Each operator calls CompareVersion on its left operand, so both operands must be
        /// non-null instances.
        /// </summary>
        public static bool operator <(DeviceVersion d1, DeviceVersion d2)
        {
            return d1.CompareVersion(d2) < 0;
        }

        public static bool operator >(DeviceVersion d1, DeviceVersion d2)
        {
            return d1.CompareVersion(d2) > 0;
        }

        public static bool operator <=(DeviceVersion d1, DeviceVersion d2)
        {
            return d1.CompareVersion(d2) <= 0;
        }

        public static bool operator >=(DeviceVersion d1, DeviceVersion d2)
        {
            return d1.CompareVersion(d2) >= 0;
        }

        /// <summary>
        /// Equality is by value: two separately created instances of 4.2.17 compare equal, unlike
        /// the default reference comparison for classes.
        /// </summary>
        public static bool operator ==(DeviceVersion d1, DeviceVersion d2)
        {
            return d1.CompareVersion(d2) == 0;
        }

        public static bool operator !=(DeviceVersion d1, DeviceVersion d2)
        {
            return d1.CompareVersion(d2) != 0;
        }

        #endregion Overloaded Operators

        /// <summary>
        /// Formats without padding; for example Major 5, Minor 60 and Build 6 give "5.60.6".
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}.{1}.{2}", Major, Minor, Build);
        }

        public int Minor { get; set; }

        public int Major { get; set; }

        public int Build { get; set; }

        public DeviceVersionDTO ToDTO()
        {
            return new DeviceVersionDTO
            {
                Build = Build,
                Major = Major,
                Minor = Minor
            };
        }

        /// <summary>
        /// Matches on Major and Minor only: 4.2.17 IsVersion 4.2.0 is true, while 4.2.17 == 4.2.0
        /// is false.
        /// </summary>
        public bool IsVersion(DeviceVersion ver)
        {
            return Major == ver.Major && Minor == ver.Minor;
        }

        /// <summary>
        /// Compares Major first, then Minor, then Build, and returns 1 or -1 at the first
        /// difference, or 0 if all three match. Example: 5.1.50 against 5.30.1 returns -1 because
        /// Minor 1 is less than 30, even though Build 50 is greater than 1.
        /// </summary>
        public int CompareVersion(DeviceVersion ver)
        {
            if (Major > ver.Major)
                return 1;
            if (Major < ver.Major)
                return -1;
            if (Minor > ver.Minor)
                return 1;
            if (Minor < ver.Minor)
                return -1;
            if (Build > ver.Build)
                return 1;
            if (Build < ver.Build)
                return -1;
            return 0;
        }

        /// <summary>
        /// Both bounds are inclusive, so 5.60.6 lies between 5.60.0 and 5.60.6. If lowerBound is
        /// greater than upperBound, no value passes.
        /// </summary>
        public static bool InBetweenOrEqual(DeviceVersion value, DeviceVersion lowerBound, DeviceVersion upperBound)
        {
            return value.CompareVersion(lowerBound) >= 0 && value.CompareVersion(upperBound) <= 0;
        }
    }
}
