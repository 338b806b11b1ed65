namespace ZendeBex.DataCollector
{
    using System;

    /// <summary>
    /// An interface that defines functions related to the registration of the application.
    /// </summary>
    public interface IApplicationRegistrar
    {
        /// <summary>
        /// Registers the application.
        /// </summary>
        /// <param name="deviceId">The device ID that will be inserted within the registration request.</param>
        /// <returns>The application registration in formatted string (like JSON).</returns>
        string RegisterApplication(Guid deviceId);
    }
}
