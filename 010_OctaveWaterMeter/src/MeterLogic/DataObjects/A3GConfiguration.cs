using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// 3G configuration of water meter.
    /// </summary>
    public class A3GConfiguration
    {
        /// <summary>
        /// Get A3GConfiguration instance for water meter from \a pA3GConfigurationDTO.
        /// </summary>
        /// <param name="pA3GConfigurationDTO">the meter data as a DTO struct</param>
        /// <returns>A3GConfiguration instance</returns>
        public static A3GConfiguration From(A3GConfigurationDTO pA3GConfigurationDTO)
        {
            return new A3GConfiguration(pA3GConfigurationDTO);
        }

        /// <summary>
        /// Delegates to Update so that construction and refresh share one decoding path.
        /// </summary>
        public A3GConfiguration(A3GConfigurationDTO pA3GConfigurationDTO)
        {
            Update(pA3GConfigurationDTO);
        }

        /// <summary>
        /// Deep copy: nested parameter objects are rebuilt, so editing the copy never changes the
        /// source.
        /// </summary>
        public A3GConfiguration(A3GConfiguration pA3GConfiguration)
        {
            A3GParameters = new A3GParameters(pA3GConfiguration.A3GParameters);
            A3GAppParameters = new A3GAppParameters(pA3GConfiguration.A3GAppParameters);
        }

        public A3GParameters A3GParameters { get; set; }
        public A3GAppParameters A3GAppParameters { get; set; }

        /// <summary>
        /// Get the current A3GConfiguration instance as an DTO struct.
        /// </summary>
        /// <returns>an DTO struct instance</returns>
        public A3GConfigurationDTO ToDTO()
        {
            return new A3GConfigurationDTO
            {
                a3GParam = A3GParameters.ToDTO(),
                appParam = A3GAppParameters.ToDTO()
            };
        }

        /// <summary>
        /// sets the current A3GConfiguration instance state from the DTO struct.
        /// </summary>
        public void Update(A3GConfigurationDTO pA3GConfigurationDTO)
        {
            // Replaces both nested objects with new instances, so references held from before keep
            // their old values.
            A3GParameters = DataObjects.A3GParameters.From(pA3GConfigurationDTO.a3GParam);
            A3GAppParameters = DataObjects.A3GAppParameters.From(pA3GConfigurationDTO.appParam);
        }

        /// <summary>
        /// Both arguments and their nested objects must be non-null.
        /// </summary>
        public static bool Equals(A3GConfiguration obj1, A3GConfiguration obj2)
        {
            return A3GParameters.Equals(obj1.A3GParameters, obj2.A3GParameters)
                   && A3GAppParameters.Equals(obj1.A3GAppParameters, obj2.A3GAppParameters);
        }

        public static bool NotEquals(A3GConfiguration obj1, A3GConfiguration obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
