namespace ZendeBex.DataCollector.Models
{
    using System;

    using ZendeBex.DataCollector.Enums;

    using static Helpers.MessageTypes;

    /// <summary>
    /// A class that represents the application registration.
    /// </summary>
    public class ApplicationRegistration
    {
        /// <summary>
        /// The message type.<para/>
        /// This field cannot be edited by the user because its used for formatting purposes.
        /// </summary>
        public readonly string MessageType = APPLICATION_REGISTRATION;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="deviceId">The device ID.</param>
        /// <param name="applicationName">The application name.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="id">The GUID as a string. Used as a unique identifier.</param>
        /// <param name="time">The registration time in UTC.</param>
        /// <param name="deviceName">The name of the computer.</param>
        /// <param name="deviceDescription">The description of the computer.</param>
        /// <param name="operatingSystemName">The operating system name.</param>
        /// <param name="operationSystemVersion">The operating system version.</param>
        /// <param name="softwareVersion">The application software version.</param>
        /// <param name="screenResolution">The resolution of the screen.</param>
        /// <param name="systemManufacturer">The system manufacturer.</param>
        /// <param name="systemModel">The system model.</param>
        /// <param name="systemType">The system type.</param>
        /// <param name="systemSku">The system stock keeping unit.</param>
        /// <param name="processor">The processor.</param>
        /// <param name="processorDescription">The processor description.</param>
        /// <param name="physicalMemory">The physical memory.</param>
        /// <param name="timeZone">The time zone.</param>
        /// <param name="locale">The locale.</param>
        public ApplicationRegistration(
            Guid deviceId,
            string applicationName,
            string userName,
            string id,
            DateTime time,
            string deviceName,
            string deviceDescription,
            string operatingSystemName,
            string operationSystemVersion,
            string softwareVersion,
            Resolution screenResolution,
            string systemManufacturer,
            string systemModel,
            string systemType,
            string systemSku,
            string processor,
            string processorDescription,
            string physicalMemory,
            string timeZone,
            string locale)
        {
            // Values are stored as given with no null or range checks; Time is expected in UTC but
            // its Kind is not enforced.
            DeviceId = deviceId;
            ApplicationName = applicationName;
            UserName = userName;
            Id = id;
            Time = time;
            DeviceName = deviceName;
            DeviceDescription = deviceDescription;
            OperatingSystemName = operatingSystemName;
            // The property keeps the "OperationSystemVersion" spelling, so a serializer using
            // property names emits that key.
            OperationSystemVersion = operationSystemVersion;
            SoftwareVersion = softwareVersion;
            // The resolution object is held by reference, not copied.
            ScreenResolution = screenResolution;
            SystemManufacturer = systemManufacturer;
            SystemModel = systemModel;
            SystemType = systemType;
            SystemSku = systemSku;
            Processor = processor;
            ProcessorDescription = processorDescription;
            // Physical memory is a caller-formatted string, so units are whatever the caller
            // chose.
            PhysicalMemory = physicalMemory;
            TimeZone = timeZone;
            Locale = locale;
        }

        /// <summary>
        /// Gets the device ID.
        /// </summary>
        public Guid DeviceId { get; }

        /// <summary>
        /// Gets the application name.
        /// </summary>
        public string ApplicationName { get; }

        /// <summary>
        /// Gets the user name.
        /// </summary>
        public string UserName { get; }
     
        /// <summary>
        /// Gets the GUID as a string. Used as a unique identifier.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the registration time in UTC.
        /// </summary>
        public DateTime Time { get; }

        /// <summary>
        /// Gets the name of the computer.
        /// </summary>
        public string DeviceName { get; }

        /// <summary>
        /// Gets the description of the computer.
        /// </summary>
        public string DeviceDescription { get; }

        /// <summary>
        /// Gets the operating system name.
        /// </summary>
        public string OperatingSystemName { get; }

        /// <summary>
        /// Gets the operating system version.
        /// </summary>
        public string OperationSystemVersion { get; }

        /// <summary>
        /// Gets the application software version.
        /// </summary>
        public string SoftwareVersion { get; }

        /// <summary>
        /// Gets the resolution of the screen.
        /// </summary>
        public Resolution ScreenResolution { get; }

        /// <summary>
        /// Gets the system manufacturer.
        /// </summary>
        public string SystemManufacturer { get; }

        /// <summary>
        /// Gets the system model.
        /// </summary>
        public string SystemModel { get; }

        /// <summary>
        /// Gets the system type.
        /// </summary>
        public string SystemType { get; }

        /// <summary>
        /// Gets the system stock keeping unit.
        /// </summary>
        public string SystemSku { get; }

        /// <summary>
        /// Gets the processor.
        /// </summary>
        public string Processor { get; }

        /// <summary>
        /// Gets the processor description.
        /// </summary>
        public string ProcessorDescription { get; }

        /// <summary>
        /// Gets the physical memory.
        /// </summary>
        public string PhysicalMemory { get;  }

        /// <summary>
        /// Gets the time zone.
        /// </summary>
        public string TimeZone { get; }

        /// <summary>
        /// Gets the locale.
        /// </summary>
        public string Locale { get; }
    }
}
