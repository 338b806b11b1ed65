/*
 * Lets the user read or write a single ASIC register, or a single ASIC memory word, of the current
 * meter by typing hex text. Each command parses the text fields it needs with HexConverter into a
 * DFlowAsicRegister or DFlowAsicMemory and passes that to MeterServiceManager. The get commands
 * write the returned value back into RegisterValue or MemoryValue as hex text. The set commands
 * ignore the status their callbacks receive.
 */
using FluentValidation.Results;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Octave.Infra.Converters;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.SystemNotifications;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.UI.ViewModel.CustomControlsViewModel
{
    public class AsicRegistersUserControlViewModel : ViewModelValidationBase
    {
        #region Constants
        /// <summary>
        /// Starting text for all five hex fields.
        /// </summary>
        private const string DefaultHexValue = "0x0";
        #endregion

        #region Properties

        public RelayCommand RegistersGetCommand { get; private set; }
        public RelayCommand RegistersSetCommand { get; private set; }
        public RelayCommand MemoryGetCommand { get; private set; }
        public RelayCommand MemorySetCommand { get; private set; }

        /// <summary>
        /// The fields hold raw text and are parsed to ushort only when a command runs, not when
        /// they are set, so typing never triggers a conversion.
        /// </summary>
        string m_registerOffset = DefaultHexValue;
        public string RegisterOffset
        {
            get
            {
                return m_registerOffset;
            }
            set
            {
                m_registerOffset = value;
                RaisePropertyChanged(() => RegisterOffset);
            }
        }

        string m_registerValue = DefaultHexValue;
        public string RegisterValue
        {
            get
            {
                return m_registerValue;
            }
            set
            {
                m_registerValue = value;
                RaisePropertyChanged(() => RegisterValue);
            }
        }

        /// <summary>
        /// Memory access needs both a base and an offset, while register access uses only an
        /// offset.
        /// </summary>
        string m_memoryBase = DefaultHexValue;
        public string MemoryBase
        {
            get
            {

                return m_memoryBase;
            }
            set
            {
                m_memoryBase = value;
                RaisePropertyChanged(() => MemoryBase);
            }
        }

        string m_memoryOffset = DefaultHexValue;
        public string MemoryOffset
        {
            get
            {
                return m_memoryOffset;
            }
            set
            {
                m_memoryOffset = value;
                RaisePropertyChanged(() => MemoryOffset);
            }
        }

        string m_memoryValue = DefaultHexValue;
        public string MemoryValue
        {
            get
            {
                return m_memoryValue;
            }
            set
            {
                m_memoryValue = value;
                RaisePropertyChanged(() => MemoryValue);
            }
        }

        #endregion

        #region Constructor
        public AsicRegistersUserControlViewModel()
        {
            InitializeCommands();
        }

        #endregion

        #region Commands Handling

        private void InitializeCommands()
        {
            RegistersGetCommand = new RelayCommand(RegistersGet);
            RegistersSetCommand = new RelayCommand(RegistersSet);
            MemoryGetCommand = new RelayCommand(MemoryGet);
            MemorySetCommand = new RelayCommand(MemorySet);
        }

        private void MemorySet()
        {
            // All three fields are parsed and sent; the empty callback discards the status that
            // comes back.
            DFlowAsicMemory memory = new DFlowAsicMemory()
            {
                Base = HexConverter.ConvertStringToUShort(MemoryBase),
                Offset = HexConverter.ConvertStringToUShort(MemoryOffset),
                Value = HexConverter.ConvertStringToUShort(MemoryValue)
            };

            IOCContainer.Get<MeterServiceManager>().SetAsicMemory(memory, (pStatus) => { }, true);
        }

        private void MemoryGet()
        {
            // Value is left unset on the request, since only the read result matters.
            DFlowAsicMemory memory = new DFlowAsicMemory()
            {
                Base = HexConverter.ConvertStringToUShort(MemoryBase),
                Offset = HexConverter.ConvertStringToUShort(MemoryOffset)
            };

            IOCContainer.Get<MeterServiceManager>().GetAsicMemory(memory, (pStatus, pRegister) =>
            {
                // pStatus is not examined, so whatever value the callback supplies is shown,
                // formatted by HexConverter with its second argument set to true.
                MemoryValue = HexConverter.ConvertUShortToString(pRegister.Value, true);
            }, true);
        }

        private void RegistersSet()
        {
            // Offset and value are parsed from the two register fields and sent; the returned
            // status is dropped by the empty callback.
            DFlowAsicRegister register = new DFlowAsicRegister()
            {
                Offset = HexConverter.ConvertStringToUShort(RegisterOffset),
                Value = HexConverter.ConvertStringToUShort(RegisterValue)
            };

            IOCContainer.Get<MeterServiceManager>().SetAsicRegister(register, (pStatus) => { }, true);
        }

        private void RegistersGet()
        {
            DFlowAsicRegister register = new DFlowAsicRegister()
            {
                Offset = HexConverter.ConvertStringToUShort(RegisterOffset)
            };
            
            // As with the memory read, the register value replaces RegisterValue whatever status
            // accompanies it.
            IOCContainer.Get<MeterServiceManager>().GetAsicRegister(register, (pStatus, pRegister) =>
            {
                RegisterValue = HexConverter.ConvertUShortToString(pRegister.Value, true);
            }, true);
        }
        #endregion

        public override ValidationResult SelfValidate()
        {
            // Runs AsicRegistersUserControlViewModelValidator against this instance and returns
            // its result.
            return ValidationHelper.Validate<AsicRegistersUserControlViewModelValidator, AsicRegistersUserControlViewModel>(this);
        }
    }
}
