/*
 * Callback signature that delivers a response status together with the VolumeTotalizer returned by
 * the request.
 */
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.UI.OctaveService.Delegates
{
    public delegate void GetVolumeTotalizerCompletionDelegate(ResponseStatus pResponseStatus, VolumeTotalizer pVolumeTotalizer);
}
