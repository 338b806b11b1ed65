using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Defines the <see cref="AccmData" />
    /// </summary>
    public class AccmData
    {
        public static AccmData From(AccmDataDTO pAccmData)
        {
            return new AccmData(pAccmData);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccmData"/> class.
        /// </summary>
        public AccmData(AccmDataDTO pAccmData)
        {
            Update(pAccmData);
        }

        /// <summary>
        /// Gets or sets the AxisX
        /// </summary>
        public short AxisX { get; set; }

        /// <summary>
        /// Gets or sets the AxisY
        /// </summary>
        public short AxisY { get; set; }

        /// <summary>
        /// Gets or sets the AxisZ
        /// </summary>
        public short AxisZ { get; set; }

        /// <summary>
        /// Axis values are copied as signed 16-bit readings without scaling.
        /// </summary>
        public AccmDataDTO ToDTO()
        {
            return new AccmDataDTO()
            {
                unAxisX = AxisX,
                unAxisY = AxisY,
                unAxisZ = AxisZ
            };
        }
        /// <summary>
        /// Overwrites all three axes; there is no partial update.
        /// </summary>
        public void Update(AccmDataDTO pAccmData)
        {
            AxisX = pAccmData.unAxisX;
            AxisY = pAccmData.unAxisY;
            AxisZ = pAccmData.unAxisZ;
        }
    }
}
