using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Defines the <see cref="AccmLastStateMashine" />
    /// </summary>
    public class AccmLastStateMashine
    {
        /// <summary>
        /// Factory that wraps the DTO's raw state byte unchanged.
        /// </summary>
        public static AccmLastStateMashine From(AccmLastStateMashDTO pAccmLast)
        {
            return new AccmLastStateMashine(pAccmLast);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccmLastStateMashine"/> class.
        /// </summary>
        public AccmLastStateMashine(AccmLastStateMashDTO pAccmLast)
        {
            Update(pAccmLast);
        }

        /// <summary>
        /// Gets or sets the LastState
        /// </summary>
        public byte LastState { get; set; }

        /// <summary>
        /// Round trip is lossless: the single byte is copied both ways.
        /// </summary>
        public AccmLastStateMashDTO ToDTO()
        {
            return new AccmLastStateMashDTO() { ucLastStateMash = this.LastState };
        }
        /// <summary>
        /// The state byte is stored as is, with no validation against known states.
        /// </summary>
        public void Update(AccmLastStateMashDTO pAccmLast)
        {
            LastState = pAccmLast.ucLastStateMash;
        }
    }
}
