/*
 * MVVM Light message carrying a password and a Result callback through which a receiver can hand a
 * boolean back to the sender.
 */
using GalaSoft.MvvmLight.Messaging;
using System;

namespace Octave.UI.Messages
{
    public class CheckEnablePasswordMessage : MessageBase
    {
        public string Password { get; set; }
        public Action<bool> Result { get; set; }

        public CheckEnablePasswordMessage(string password, Action<bool> result)
        {
            Password = password;
            Result = result;
        }      
    }
}
