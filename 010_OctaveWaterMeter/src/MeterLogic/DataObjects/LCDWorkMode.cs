using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// LCD work mode.
    /// </summary>
    public class LCDWorkMode
    {
        #region Public Properties

        public LCDWorkModeType Mode { get; set; }

        #endregion

        #region Public functions

        /// <summary>
        /// Converts a <see cref="LCDWorkMode"/> object to a LCDWorkModeDTO object,
        /// which is the type the needed when sending a request to the MTR.
        /// </summary>
        /// <returns> A <see cref="LCDWorkMode"/> equivalent to the calling object values. </returns>
        public LCDWorkModeDTO ToDTO()
        {
            // The enum is narrowed to the ushort that the transfer object carries.
            return new LCDWorkModeDTO() {Mode = (ushort) Mode};
        }

        #endregion
    }
}
