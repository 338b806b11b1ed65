/*
 * Wraps a SecLevel value read from a SecurityLevelDTO.
 */
#region

using Octave.Communication.OctaveComm.Adapter.DataTypes;

#endregion



namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class SecurityLevel
    {
        #region Static Methods

        public static SecurityLevel From(SecurityLevelDTO pSecurityLevelDTO)
        {
            // The DTO number is cast to SecLevel without checking that it is a defined value.
            return new SecurityLevel() { Level = (SecLevel)pSecurityLevelDTO.SecLevel };
        }
        #endregion
        #region Private Members

        /// <summary>
        /// Level reads and writes this same public field.
        /// </summary>
        public SecLevel _level;

        #endregion

        #region Public Properties

        public SecLevel Level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
            }
        }

        #endregion
    }
}
