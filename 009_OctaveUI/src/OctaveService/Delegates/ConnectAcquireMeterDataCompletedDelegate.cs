/*
 * Callback signature for a finished connect-and-acquire step, receiving the command type that
 * responded, the response status and an IWaterMeter instance.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.WaterMeter.MeterLogic;

namespace Octave.UI.OctaveService.Delegates
{
    public delegate void ConnectAcquireMeterDataCompletedDelegate(MeterCommandType pResponseType, ResponseStatus pResponseStatus,
                                                                  IWaterMeter pWaterMeter);
}
