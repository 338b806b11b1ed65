using Octave.Communication.OctaveComm.Adapter;

namespace Octave.Communication.Service.Delegates {
    /// <summary>
    /// Provides a way to update consumers on progress
    /// </summary>
    /// <param name="responseType">The meter response type</param>
    public delegate void ProgressUpdateDelegate(MeterCommandType responseType);
}
