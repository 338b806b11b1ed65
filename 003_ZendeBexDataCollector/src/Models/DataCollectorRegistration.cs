using System;

namespace ZendeBex.DataCollector.Models
{
    /// <summary>
    /// A class that is used only as a Json parser for the data collector registration file.
    /// </summary>
    class DataCollectorRegistration
    {
        /// <summary>
        /// Gets or sets the device ID.
        /// </summary>
        public Guid DeviceId { get; set; }
    }
}
