namespace Octave.Communication.OctaveComm.Wrapper.Structs
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sequential with Pack = 1 keeps the record at 20 bytes with no padding: two 8-byte doubles
    /// followed by four 1-byte pressure values. Reordering or retyping any field shifts every later
    /// field in the marshalled buffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class PRESSURE_DATA_LOG_ITEM
    {
        /// <summary>
        /// Size: 8 bytes
        /// </summary>
        public double dbPositive;

        /// <summary>
        /// Size: 8 bytes
        /// </summary>
        public double dbNegative;

        /// <summary>
        /// Size: 1 byte
        ///pressure value during the log period other than the first and the last
        ///but the measurement is performed while serving the water
        /// </summary>
        public byte PsiPressure;        //pressure value during the log period other than the first and the last but the measurement is performed while serving the water

        /// <summary>
        /// Size: 1 byte
        ///the minimum pressure value during the log period
        /// </summary>
        public byte PsiPressueMinimum;  //the minimum pressure value during the log period   

        /// <summary>
        /// Size: 1 byte
        ///the maximum pressure value during the log period
        /// </summary>
        public byte PsiPressureMaximum; //the maximum pressure value during the log period   

        /// <summary>
        /// Size: 1 byte
        ///the average pressure value during the log period
        /// </summary>
        public byte PsiPressureAverage; //the average pressure value during the log period   

    }
}
