using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Defines the <see cref="AccmCurrentData" />
    /// </summary>
    public class AccmCurrentData
    {
        /// <summary>
        /// Defines the Data
        /// </summary>
        public AccmData Data;

        /// <summary>
        /// Defines the LastState
        /// </summary>
        public AccmLastStateMashine LastState;

        /// <summary>
        /// Builds fresh nested objects from the DTO; both nested DTOs must be present.
        /// </summary>
        public static AccmCurrentData From(AccmCurrentDataDTO pAccmCurrentDTO)
        {
            return new AccmCurrentData(pAccmCurrentDTO);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccmCurrentData"/> class.
        /// </summary>
        public AccmCurrentData(AccmCurrentDataDTO pAccmCurrentDTO)
        {
            this.Update(pAccmCurrentDTO);
        }
        /// <summary>
        /// Data and LastState are public fields; if either was set to null this throws.
        /// </summary>
        public AccmCurrentDataDTO ToDTO()
        {
            return new AccmCurrentDataDTO() {AccmData = this.Data.ToDTO(), AccmLastStateMash = this.LastState.ToDTO() };
        }

        /// <summary>
        /// The Update
        /// </summary>
        /// <param name="pAccmCurrentDTO">The pAccmCurrentDTO<see cref="AccmCurrentDataDTO"/></param>
        public void Update(AccmCurrentDataDTO pAccmCurrentDTO)
        {
            // Each update creates new nested instances instead of mutating existing ones, so
            // references held elsewhere keep the older values.
            Data = AccmData.From(pAccmCurrentDTO.AccmData);
            LastState = AccmLastStateMashine.From(pAccmCurrentDTO.AccmLastStateMash);
        }
    }
}
