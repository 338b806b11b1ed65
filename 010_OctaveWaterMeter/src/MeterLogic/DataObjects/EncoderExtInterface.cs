/*
 * Groups four encoder parts (pulses, mode, parameters and configuration) and moves them together
 * to and from one EncoderExtInterfaceDTO. Update and ToDTO each delegate to the four parts' own
 * From and ToDTO methods, and Equals combines the parts' static Equals results.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects {
    /// <summary>
    /// Communication Wrapper Representation of the Encoder Interface V2
    /// </summary>
    public class EncoderExtInterface {

        public static EncoderExtInterface From(EncoderExtInterfaceDTO pEncoderInterfaceDTO) {
            return new EncoderExtInterface(pEncoderInterfaceDTO);
        }

        public EncoderExtInterface(EncoderExtInterfaceDTO pEncoderInterfaceDTO) {
            Update(pEncoderInterfaceDTO);
        }

        /// <summary>
        /// Builds a new object for each part through its copy constructor, so the copy holds its
        /// own part objects rather than the source's.
        /// </summary>
        public EncoderExtInterface(EncoderExtInterface pEncoderInterface) {
            EncoderPulses = new EncoderPulses(pEncoderInterface.EncoderPulses);
            EncoderExtMode = new EncoderExtMode(pEncoderInterface.EncoderExtMode);
            EncoderParams = new EncoderParams(pEncoderInterface.EncoderParams);
            EncoderExtConfig = new EncoderExtConfig(pEncoderInterface.EncoderExtConfig);
        }

        #region Properties

        public EncoderParams EncoderParams { get; set; }

        public EncoderPulses EncoderPulses { get; set; }

        public EncoderExtMode EncoderExtMode { get; set; }

        public EncoderExtConfig EncoderExtConfig { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Calls ToDTO on all four parts, so each part must be set.
        /// </summary>
        public EncoderExtInterfaceDTO ToDTO() {
            EncoderExtInterfaceDTO pEncoderInterfaceDTO = new EncoderExtInterfaceDTO {
                EncoderPulsesDTO = EncoderPulses.ToDTO(),
                EncoderModeDTO = EncoderExtMode.ToDTO(),
                EncoderParametersDTO = EncoderParams.ToDTO(),
                EncoderExtConfigDTO = EncoderExtConfig.ToDTO()
            };

            return pEncoderInterfaceDTO;
        }

        /// <summary>
        /// Replaces all four parts with new objects built from the DTO's sub-DTOs; the old part
        /// objects are not modified. The DataObjects prefix names the types rather than the
        /// same-named properties.
        /// </summary>
        public void Update(EncoderExtInterfaceDTO pEncoderInterfaceDTO) {

            EncoderPulses = DataObjects.EncoderPulses.From(pEncoderInterfaceDTO.EncoderPulsesDTO);
            EncoderExtMode = DataObjects.EncoderExtMode.From(pEncoderInterfaceDTO.EncoderModeDTO);
            EncoderParams = DataObjects.EncoderParams.From(pEncoderInterfaceDTO.EncoderParametersDTO);
            EncoderExtConfig = DataObjects.EncoderExtConfig.From(pEncoderInterfaceDTO.EncoderExtConfigDTO);
        }

        #endregion

        #region Equality Methods

        /// <summary>
        /// Uses &amp; rather than &amp;&amp;, so all four comparisons run even after a mismatch;
        /// the result is the same as a logical AND. Both arguments and their parts must be
        /// non-null.
        /// </summary>
        public static bool Equals(EncoderExtInterface obj1, EncoderExtInterface obj2) {
            return EncoderPulses.Equals(obj1.EncoderPulses, obj2.EncoderPulses) &
                   EncoderExtMode.Equals(obj1.EncoderExtMode, obj2.EncoderExtMode) &
                   EncoderParams.Equals(obj1.EncoderParams, obj2.EncoderParams) &
                   EncoderExtConfig.Equals(obj1.EncoderExtConfig, obj2.EncoderExtConfig);
        }

        public static bool NotEquals(EncoderExtInterface obj1, EncoderExtInterface obj2) => !(Equals(obj1, obj2));

        #endregion
    }
}
