/*
 * Provides the shared behaviour of every content page: view type and header, save, revert and
 * loaded commands, a dirty flag, and the reaction to water meter messages. The constructor creates
 * the commands and registers with the default messenger before any derived constructor runs. A
 * data-updated message calls the page's LoadViewModelData and then, on the UI thread, clears
 * FieldDirty. Derived pages override the virtual hooks and call Dirty and ClearDirty around their
 * setters and loads.
 */
using System.Linq.Expressions;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using log4net;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.UI.IOC;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.UI.SystemNotifications;
using Octave.UI.Validation;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.UI.ViewModel.ContentViewModels.Security;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public abstract class ContentViewModelBase : ViewModelValidationBase
    {
        private bool m_isDirty;

        public abstract ContentViewType ViewType { get; }

        public virtual bool ShowEditControls { get { return true; } }

        /// <summary>
        /// Looked up from the service manager on every access, so it always reflects whichever
        /// meter is current.
        /// </summary>
        public IWaterMeter CurrentMeter
        {
            get { return IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter(); }
        }

        public DeviceVersion DeviceVersion
        {
            get { return CurrentMeter.FWSoftwareVersion.Device; }
        }

        public virtual bool EditControlEnabled
        {
            // Editing is allowed unless ContentViewSecurityValidator reports this page's view type
            // as locked.
            get { return !ContentViewSecurityValidator.IsViewLocked(ViewType); }
        }

        public RelayCommand RevertChangesCommand { get; private set; }
        public RelayCommand SaveChangesCommand { get; private set; }

        public RelayCommand CommandHandleLoaded { get; private set; }
        public virtual bool WaitCursorOnLoad { get { return false; } }
        public abstract string HeaderTitle { get; }
        public abstract string HeaderImage { get; }
        /// <summary>
        /// Has no setter and raises no change notification. Only Dirty, ClearDirty and a successful
        /// OnOperationCompleted change it.
        /// </summary>
        public bool IsDirty
        {
            get { return m_isDirty; }
        }

        protected ContentViewModelBase()
        {
            InitializeCommands();
            // Registration happens here, before the derived constructor, so a message arriving
            // early can reach the derived overrides before their own initialization is done.
            RegisterForMessages();
        }

        public virtual void LoadViewModelData() { }

        public virtual void ViewModelWillUnload()
        {
        }

        public virtual void ViewModelWillLoad()
        {
            SetCursorMode(true);
        }

        private void RegisterForMessages()
        {
            Messenger.Default.Register<WaterMeterDataUpdatedMessage>(this, WaterMeterDataUpdatedMessage);
            Messenger.Default.Register<WaterMeterEventReceivedMessage>(this, WaterMeterEventReceivedMessage);
        }

        public virtual void WaterMeterEventReceivedMessage(WaterMeterEventReceivedMessage pMessage)
        {
        }

        public virtual void WaterMeterDataUpdatedMessage(WaterMeterDataUpdatedMessage pMessage)
        {
            LoadViewModelData();
            DispatcherHelper.CheckBeginInvokeOnUI(RaiseFieldNotDirty);
        }

        private void InitializeCommands()
        {
            RevertChangesCommand = new RelayCommand(RevertChanges);
            SaveChangesCommand = new RelayCommand(OnSaveChanges);
            CommandHandleLoaded = new RelayCommand(Loaded);
        }

        private void OnSaveChanges()
        {
            // IsValid is read after SaveChanges has run, and the SaveNotValid error is shown only
            // when it is false.
            SaveChanges();
            if (!IsValid)
                SystemNotification.ShowError(Properties.Resources.SaveNotValid);
        }

        public virtual void SaveChanges() { }

        public virtual bool CkeckValidity()
        {
            return true;
        }

        public virtual void RevertChanges() { }

        public virtual void Loaded()
        {
            SetCursorMode(false);
        }

        private void SetCursorMode(bool start)
        {
            // Does nothing unless the page sets WaitCursorOnLoad. ViewModelWillLoad shows the wait
            // cursor, and Loaded sets the override back to null, restoring the normal cursor.
            if (WaitCursorOnLoad)
                DispatcherHelper.CheckBeginInvokeOnUI(() => { Mouse.OverrideCursor = start ? Cursors.Wait : null; });
        }

        protected void Dirty()
        {
            m_isDirty = true;
        }

        protected void ClearDirty()
        {
            m_isDirty = false;
        }

        protected void OnOperationCompleted(ResponseStatus pResponseStatus)
        {
            // Any status other than Success leaves the page dirty, so unsaved edits are still
            // flagged.
            if (pResponseStatus == ResponseStatus.Success)
            {
                ClearDirty();
            }
        }

        private bool m_fieldDirty = false;
        public bool FieldDirty 
        { 
            get
            {
                return m_fieldDirty;
            }
            set
            {
                m_fieldDirty = value;
            }
        }

        //  Base class implementation
        protected void RaiseFieldNotDirty()
        {
            FieldDirty = false;
            // Raised here by hand because the FieldDirty setter does not notify.
            RaisePropertyChanged(() => FieldDirty);
        }
    }
}
