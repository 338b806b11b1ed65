/*
 * Holds the A3G device parameter block exchanged through A3G_PARAMETERS: byte flags, 16-bit
 * counters and three byte arrays. From and ToStruct are exact field-by-field inverses, with two
 * renames: userId maps to usrId and systemType maps to ucSystemType.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class A3GParametersDTO
    {
        public byte txBlockingEnabled { get; set; }

        /// <summary>
        /// Unsigned 16-bit, so the interval ranges from 0 to 65535 seconds, which is about 18.2
        /// hours at most.
        /// </summary>
        public UInt16 txIntervalInSeconds { get; set; }

        public byte a3GStatus { get; set; }

        public byte sonataStatus { get; set; }

        public byte operationMode { get; set; }

        /// <summary>
        /// Unsigned 16-bit, so at most 65535 minutes, about 45.5 days.
        /// </summary>
        public UInt16 autoAlertResetMinutes { get; set; }

        /// <summary>
        /// factoryId, userId and softwareVersion are assigned by reference in both directions, so
        /// the DTO and the struct share one array instance. Changing an element through one is seen
        /// through the other, and array lengths are not checked here.
        /// </summary>
        public byte[] factoryId { get; set; }

        public byte[] userId { get; set; }

        public byte[] softwareVersion { get; set; }

        public byte systemType { get; set; }

        public byte moduleId { get; set; }

        public byte tf { get; set; }

        internal static A3GParametersDTO From(A3G_PARAMETERS pDataStructure)
        {
            return new A3GParametersDTO
            {
                txBlockingEnabled = pDataStructure.txBlockingEnabled,
                txIntervalInSeconds = pDataStructure.txIntervalInSeconds,
                a3GStatus = pDataStructure.a3GStatus,
                sonataStatus = pDataStructure.sonataStatus,
                operationMode = pDataStructure.operationMode,
                autoAlertResetMinutes = pDataStructure.autoAlertResetMinutes,
                factoryId = pDataStructure.factoryId,
                moduleId = pDataStructure.moduleId,
                userId = pDataStructure.usrId,
                systemType = pDataStructure.ucSystemType,
                tf = pDataStructure.tf,
                softwareVersion = pDataStructure.softwareVersion
            };
        }

        internal A3G_PARAMETERS ToStruct()
        {
            return new A3G_PARAMETERS
            {
                txBlockingEnabled = txBlockingEnabled,
                txIntervalInSeconds = txIntervalInSeconds,
                a3GStatus = a3GStatus,
                sonataStatus = sonataStatus,
                operationMode = operationMode,
                autoAlertResetMinutes = autoAlertResetMinutes,
                factoryId = factoryId,
                moduleId = moduleId,
                usrId = userId,
                ucSystemType = systemType,
                tf = tf,
                softwareVersion = softwareVersion
            };
        }
    }
}
