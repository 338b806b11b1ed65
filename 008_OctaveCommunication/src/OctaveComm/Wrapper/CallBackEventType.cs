namespace Octave.Communication.OctaveComm.Wrapper
{
    public enum CallBackEventType
    {
        /// <summary>
        /// Inactivity and EndLimitRec sit at 10001 and 10002, outside the low range.
        /// </summary>
        EventCalCalcStType = 2,
        EventShortStType = 3,
        EventFull1HzStType = 4,
        EventFull1HzStByteType = 5,
        CommTimeout = 6,
        AcamMeasure = 7,
        EventFull1HzExtendedStByteType = 8,
        EventFull1HzExtendedStType = 9,
        Inactivity = 10001, 
        EndLimitRec = 10002
    }

}
