/*
 * Holds the settings for one device connection, created only through two static factories that
 * choose the protocol and apply a fixed retry count, because the constructor is private; the
 * public setters still allow any value to change afterwards.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using System;

namespace Octave.Communication.Configuration
{
    public class ConnectionConfiguration
    {
        /// <summary>
        /// Both factories set Retries to this value, so callers can only choose a different count
        /// through the setter.
        /// </summary>
        private const int RetriesCount = 5;

        public int Port { get; set; }

        public int Retries { get; set; }

        public int Baudrate { get; set; }

        public Mode Mode { get; set; }
        
        public ProtocolType Protocol { get; set; }

        public String NFCSerialNumber { get; set; }

        private ConnectionConfiguration(int pPort, int pRetries, int pBaudrate, Mode pMode, ProtocolType pProtocol, String pNFCSerialNumber)
        {
            Port = pPort;
            NFCSerialNumber = pNFCSerialNumber;
            Retries = pRetries;
            Baudrate = pBaudrate;
            Mode = pMode;
            Protocol = pProtocol;
        }

        /// <summary>
        /// ConnectionConfigratuion Factory using only nfc serial number, active mode by default
        /// </summary>
        public static ConnectionConfiguration NFCConnectionConfiguration(String pNFCSerialNumber, Mode pMode = Mode.ActiveMode)
        {
            // For NFC, Port is fixed at 0 and Baudrate at 2400, so the serial number is the only
            // connection value the caller supplies.
            return new ConnectionConfiguration(0, RetriesCount, 2400, pMode, ProtocolType.NFC, pNFCSerialNumber);
        }

        /// <summary>
        /// ConnectionConfigratuion Factory using com port and baud rate, active mode by default
        /// </summary>
        public static ConnectionConfiguration COMPortConnectionConfiguration(int pPort, int pBaudRate = 2400, Mode pMode = Mode.ActiveMode)
        {
            // The NFC serial number is set to an empty string, so only Port and Baudrate carry the
            // caller's choice.
            return new ConnectionConfiguration(pPort, RetriesCount, pBaudRate, pMode, ProtocolType.COMPort, "");
        }
    }
}
