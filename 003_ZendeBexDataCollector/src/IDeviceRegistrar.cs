namespace ZendeBex.DataCollector
{ 
    using System;

    /// <summary>
    /// An interface that defines functions related to the registration of the device.
    /// </summary>
    public interface IDeviceRegistrar
    {
        /// <summary>
        /// Registers the device.
        /// </summary>
        /// <returns>The device ID.</returns>
        Guid RegisterDevice();
    }
}
