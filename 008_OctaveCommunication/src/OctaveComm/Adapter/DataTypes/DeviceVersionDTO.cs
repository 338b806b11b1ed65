/*
 * Represents a major.minor.build version, built either from the native struct or directly, and
 * compares versions field by field. CompareVersion orders two versions, and IsBetweenOrEqual uses
 * it to test an inclusive range, such as the one bounded by the two display-flow-timing versions.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class DeviceVersionDTO
    {
        public int Major { get; set; }

        public int Minor { get; set; }

        public int Build { get; set; }

        public DeviceVersionDTO(int major, int minor, int build)
        {
            Major = major;
            Minor = minor;
            Build = build;
        }

        public DeviceVersionDTO()
        {

        }

        internal static DeviceVersionDTO From(DEV_VER pFwVersion)
        {
            return new DeviceVersionDTO()
            {
                Major = pFwVersion.major,
                Minor = pFwVersion.minor,
                Build = pFwVersion.build
            };
        }

        /// <summary>
        /// Each get returns a new instance, so a caller that changes its fields cannot alter the
        /// bound seen by later callers.
        /// </summary>
        public static DeviceVersionDTO OctaveVersion_DisplayFlowTimingMinSupport
        {
            get
            {
                return new DeviceVersionDTO
                {
                    Major = 0x04,
                    Minor = 0x02,
                    Build = 0x1A
                };
            }
        }

        public static DeviceVersionDTO OctaveVersion_DisplayFlowTimingMaxSupport
        {
            get
            {
                return new DeviceVersionDTO
                {
                    Major = 0x04,
                    Minor = 0x02,
                    Build = 0x5F
                };
            }
        }

        public static DeviceVersionDTO MinLoRaSupportVersion
        {
            get
            {
                return new DeviceVersionDTO
                {
                    Major = 0x05,
                    Minor = 0x01,
                    Build = 0x3D
                };
            }
        }

        /// <summary>
        /// Both ends are inclusive: a version equal to minVersion or to maxVersion returns true. It
        /// returns false only when the version is below min or above max.
        /// </summary>
        public bool IsBetweenOrEqual(DeviceVersionDTO minVersion, DeviceVersionDTO maxVersion)
        {
            var res = CompareVersion(minVersion);

            if(res < 0)
            {
                return false;
            }

            res = CompareVersion(maxVersion);
            if(res > 0)
            {
                return false;
            }

            return true;

        }

        ///Compare this to ver. 
        public int CompareVersion(DeviceVersionDTO ver)
        {            
            // Returns 1, -1 or 0 by comparing Major, then Minor, then Build, stopping at the first
            // difference. For example, 5.1.0 against 5.0.9 returns 1, because Minor decides before
            // Build is looked at. ver must not be null.
            if (Major > ver.Major)
            {
                return 1;
            }
            else if (Major < ver.Major)
            {
                return -1;
            }
            else
            {
                if (Minor > ver.Minor)
                {
                    return 1;
                }
                else if (Minor < ver.Minor)
                {
                    return -1;
                }
                else
                {
                    if (Build > ver.Build)
                    {
                        return 1;
                    }
                    else if (Build < ver.Build)
                    {
                        return -1;
                    }
                }
            }
            // Reached only when all three fields are equal.
            return 0;
        }
    }
}
