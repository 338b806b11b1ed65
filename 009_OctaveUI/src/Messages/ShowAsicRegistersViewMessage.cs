/*
 * Empty MVVM Light message; its type alone is the signal.
 */
using GalaSoft.MvvmLight.Messaging;
using Octave.WaterMeter.MeterLogic;

namespace Octave.UI.Messages
{
    public class ShowAsicRegistersViewMessage : MessageBase
    {       
    }
}
