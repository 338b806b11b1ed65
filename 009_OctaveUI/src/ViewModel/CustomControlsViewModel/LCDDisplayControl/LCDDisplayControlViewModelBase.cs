/*
 * Base view model for the LCD display controls, holding the list of LCDField items a control
 * shows. A one-second DispatcherTimer calls the virtual OnBlink, and two messenger registrations
 * route meter messages to virtual handlers. A data update hands the message's meter to the virtual
 * UpdateData and then raises Fields, so subclasses only fill in the fields. IconsVisible lets a
 * subclass show or hide every field at once, which suits a blink driven from OnBlink.
 */
using GalaSoft.MvvmLight;
using Octave.UI.CustomControls.UserControls.LCDUserControls;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace Octave.UI.ViewModel.CustomControlsViewModel.LCDDisplayControl
{
    public class LCDDisplayControlViewModelBase : ViewModelBase
    {
        #region Fields

        private ObservableCollection<LCDField> m_fields;
        /// <summary>
        /// A DispatcherTimer raises Tick on the dispatcher of the thread that created it, so
        /// OnBlink runs on the thread that built this view model.
        /// </summary>
        private DispatcherTimer timer;

        public ObservableCollection<LCDField> Fields
        {
            get { return m_fields; }
            set
            {
                m_fields = value;
                RaisePropertyChanged(() => Fields);
            }
        }
        #endregion

        #region Constructor

        public LCDDisplayControlViewModelBase()
        {
            timer = new DispatcherTimer();
            // One-second interval: OnBlink is called about once a second for as long as the timer
            // runs.
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += dispatcherTimer_Tick;
            timer.Start();

            RegisterForMessages();
            Fields = new ObservableCollection<LCDField>();
        }
        #endregion

        #region Messages
        private void RegisterForMessages()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<WaterMeterLCDUpdateMessage>
                (this, (pMessage) => WaterMeterLCDUpdateMessage(pMessage));
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<WaterMeterDataUpdatedMessage>
                (this, (pMessage) => WaterMeterDataUpdatedMessage(pMessage));
        }

        /// <summary>
        /// Does nothing in the base class; a subclass must override it to react to LCD updates.
        /// </summary>
        public virtual void WaterMeterLCDUpdateMessage(WaterMeterLCDUpdateMessage pMessage)
        {
        }

        public virtual void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            UpdateData(pMessage.WaterMeter);
           
            // Raised even when UpdateData keeps the same collection instance, so bindings to
            // Fields read it again.
            RaisePropertyChanged(() => Fields);
        }
        #endregion

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            OnBlink();
        }

        protected virtual void OnBlink()
        {
        }

        /// <summary>
        /// Sets Visible on every field, then raises Fields. For example, IconsVisible(false) hides
        /// all fields and IconsVisible(true) shows them all again.
        /// </summary>
        protected void IconsVisible(bool visible)
        {
            foreach (LCDField field in Fields)
            {
                field.Visible = visible;
            }

            RaisePropertyChanged(() => Fields);
        }

        /// <summary>
        /// Does nothing in the base class; a subclass overrides it to rebuild or update Fields from
        /// the given meter.
        /// </summary>
        protected virtual void UpdateData(IWaterMeter meter)
        {

        }
    }
}
