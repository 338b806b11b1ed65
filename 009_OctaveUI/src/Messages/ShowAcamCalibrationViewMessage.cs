/*
 * Empty internal MVVM Light message; its type alone is the signal.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Octave.UI.Messages
{
    class ShowAcamCalibrationViewMessage : MessageBase
    {       
    }
}
