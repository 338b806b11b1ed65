/*
 * Callback signature that delivers a response status together with the DFlowAsicRegister returned
 * by the request.
 */
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.UI.OctaveService.Delegates
{
    public delegate void GetAsicRegisterCompletionDelegate(ResponseStatus pResponseStatus, DFlowAsicRegister pDFlowAsicRegister);
}
