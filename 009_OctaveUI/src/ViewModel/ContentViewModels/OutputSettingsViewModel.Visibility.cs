/*
 * Raises property-change notifications so WPF bindings re-read visibility flags for the encoder,
 * Modbus, M-Bus and pulse/4-20 mA views, in one update method per group. A caller runs the
 * matching method after the state behind those flags changes, so bound views show or hide their
 * panels. The file also holds a month-length lookup, a fixed image-path setter and the validation
 * entry point.
 */
using Octave.UI.ViewModel;
using FluentValidation.Results;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using Octave.Communication;
using System.Xaml;
using System.Windows;
using Microsoft.Win32;
using System.Security.Cryptography;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight;
using System.Text;
using System.Security.Policy;
using Newtonsoft.Json;
using System.Media;

namespace Octave.UI.ViewModel.ContentViewModels
{
    public sealed partial class OutputSettingsViewModel : ContentViewModelBase
    {
        #region Encoder
        /// <summary>
        /// Only notifies and assigns nothing, so each encoder-related flag is recomputed by
        /// whatever binding reads it next.
        /// </summary>
        private void UpdateEncoderViewsVisibility()
        {
            RaisePropertyChanged(() => EncoderConfigViewVisible);
            RaisePropertyChanged(() => ExtendedEncoderViewVisible);
            RaisePropertyChanged(() => EncoderOutputViewVisible);
            RaisePropertyChanged(() => EnoderPulseViewVisible);
            RaisePropertyChanged(() => PressureValueVisible);
            RaisePropertyChanged(() => EnoderAlarmPulseViewVisible);
            RaisePropertyChanged(() => ContazaraOutputViewVisible);
            RaisePropertyChanged(() => EncoderParamsViewVisible);
        }
        #endregion Encoder

        #region Modbus
        /// <summary>
        /// Notifies the Modbus group, including IsPressureAlarmVisible.
        /// </summary>
        private void UpdateModbusViewsVisibility()
        {
            RaisePropertyChanged(() => ModbusViewVisible);
            RaisePropertyChanged(() => ModbusOutputViewVisible);
            RaisePropertyChanged(() => ModbusPulseViewVisible);
            RaisePropertyChanged(() => ModbusAlarmPulseViewVisible);
            RaisePropertyChanged(() => ModbusParametersVisible);
            RaisePropertyChanged(() => IsPressureAlarmVisible);
        }
        #endregion Modbus

        #region Mbus
        /// <summary>
        /// Notifies the five M-Bus visibility flags.
        /// </summary>
        private void UpdateMbusViewsVisibility()
        {
            RaisePropertyChanged(() => MbusViewVisible);
            RaisePropertyChanged(() => MbusOutputViewVisible);
            RaisePropertyChanged(() => MbusPulseViewVisible);
            RaisePropertyChanged(() => MbusPulseAlarmViewVisible);
            RaisePropertyChanged(() => MbusParametersVisible);
        }
        #endregion Mbus

        #region Pulse+4_20

        /// <summary>
        /// Notifies the pulse and 4-20 mA view flags.
        /// </summary>
        private void UpdatePulsesAndQ420ViewsVisibility()
        {
            RaisePropertyChanged(() => Pulse4_20ViewVisible);
            RaisePropertyChanged(() => PulseAndQ420OutputViewVisible);
            RaisePropertyChanged(() => PulseAndQ420MaxFlowVisible);
        }
        #endregion

        /// <summary>
        /// Assigns the same fixed path each call, whatever M420ImagePath held before.
        /// </summary>
        private void Switchm420Image()
        {
            M420ImagePath = "/Images/4_20_ma_graph_2.png";
        }

        /// <summary>
        /// Month 1 to 12 maps to days[month - 1], so 4 gives days[3] = 30 and 2 gives 28; any other
        /// month, such as 0 or 13, keeps the default of 31.
        /// </summary>
        private int GetMaxDayinMonth(int month)
        {
            int res = 31;
            int[] days = new int[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
            if (month > 0 && month <= days.Length)
            {
                res = days[month - 1];
            }
            return res;
        }
        /// <summary>
        /// Applies OutputSettingsViewModelValidator to this instance through ValidationHelper and
        /// returns the FluentValidation result.
        /// </summary>
        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<OutputSettingsViewModelValidator, OutputSettingsViewModel>(this);
        }

    }
}
