/*
 * Holds the extra host settings of the Sonata main configuration as public fields and moves them
 * to and from MainExtraHostConfigurationDTO. Instances come only from From, which copies a DTO, or
 * from the copy constructor. Because these are fields and not properties,
 * MainHostCfg.FromSectionData can pass them to TryParse as out arguments.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes.Sonata;

namespace Octave.WaterMeter.MeterLogic.DataObjects.Sonata
{
    public class MainExtraHostConfiguration
    {
        public byte amr_factor;
        public float leakage_time_span;
        public byte MSI_commID;
        public byte MSI_version;
        public float reverse_flow_threshhold;
        public byte self_activation_on_off;
        public float self_activation_on_off_vol;
        public byte tx_blocking_enabled;

        /// <summary>
        /// Kept private. From reaches it through an object initializer, while outside code must use
        /// From or the copy constructor.
        /// </summary>
        private MainExtraHostConfiguration()
        {
        }

        /// <summary>
        /// The DTO is read at once, so a null argument throws NullReferenceException.
        /// </summary>
        public static MainExtraHostConfiguration From(MainExtraHostConfigurationDTO pMainExtraHostConfigurationDTO)
        {
            return new MainExtraHostConfiguration
            {
                amr_factor = pMainExtraHostConfigurationDTO.amr_factor,
                leakage_time_span = pMainExtraHostConfigurationDTO.leakage_time_span,
                MSI_commID = pMainExtraHostConfigurationDTO.MSI_commID,
                MSI_version = pMainExtraHostConfigurationDTO.MSI_version,
                reverse_flow_threshhold = pMainExtraHostConfigurationDTO.reverse_flow_threshhold,
                self_activation_on_off = pMainExtraHostConfigurationDTO.self_activation_on_off,
                self_activation_on_off_vol = pMainExtraHostConfigurationDTO.self_activation_on_off_vol,
                tx_blocking_enabled = pMainExtraHostConfigurationDTO.tx_blocking_enabled,
            };
        }

        /// <summary>
        /// Every field is a byte or float value, so the copy shares nothing with its source.
        /// </summary>
        public MainExtraHostConfiguration(MainExtraHostConfiguration mainExtraHostConfiguration)
        {
            amr_factor = mainExtraHostConfiguration.amr_factor;
            leakage_time_span = mainExtraHostConfiguration.leakage_time_span;
            MSI_commID = mainExtraHostConfiguration.MSI_commID;
            MSI_version = mainExtraHostConfiguration.MSI_version;
            reverse_flow_threshhold = mainExtraHostConfiguration.reverse_flow_threshhold;
            self_activation_on_off = mainExtraHostConfiguration.self_activation_on_off;
            self_activation_on_off_vol = mainExtraHostConfiguration.self_activation_on_off_vol;
            tx_blocking_enabled = mainExtraHostConfiguration.tx_blocking_enabled;
        }

        public MainExtraHostConfigurationDTO ToDTO()
        {
            return new MainExtraHostConfigurationDTO()
            {
                amr_factor = this.amr_factor,
                leakage_time_span = this.leakage_time_span,
                MSI_commID = this.MSI_commID,
                MSI_version = this.MSI_version,
                reverse_flow_threshhold = this.reverse_flow_threshhold,
                self_activation_on_off = this.self_activation_on_off,
                self_activation_on_off_vol = this.self_activation_on_off_vol,
                tx_blocking_enabled = this.tx_blocking_enabled
            };

        }

        /// <summary>
        /// Floats are compared with exact ==, so a value that went through a text round trip must
        /// come back as the same float to match. A NaN in any float field makes the two objects
        /// unequal. This class has no NotEquals; MainHostCfg negates its own Equals.
        /// </summary>
        public static bool Equals(MainExtraHostConfiguration obj1, MainExtraHostConfiguration obj2)
        {
            return obj1.amr_factor == obj2.amr_factor &&
                   obj1.leakage_time_span == obj2.leakage_time_span &&
                   obj1.MSI_commID == obj2.MSI_commID &&
                   obj1.MSI_version == obj2.MSI_version &&
                   obj1.reverse_flow_threshhold == obj2.reverse_flow_threshhold &&
                   obj1.self_activation_on_off == obj2.self_activation_on_off &&
                   obj1.self_activation_on_off_vol == obj2.self_activation_on_off_vol &&
                   obj1.tx_blocking_enabled == obj2.tx_blocking_enabled;
        }
    }
}
