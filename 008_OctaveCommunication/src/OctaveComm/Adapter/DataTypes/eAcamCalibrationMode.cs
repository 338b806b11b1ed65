namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    /// <summary>
    /// Mode bytes for AcamCalibModeDTO.Mode.
    /// </summary>
    public static class eAcamCalibrationMode
    {
        public const byte STOP_CAL = 0;
        public const byte START_CAL = 1;
    }
}
