/*
 * Decides whether a content view should be shown as locked, using a fixed table from each view
 * type to the security modules it touches. IsViewLocked gets the current water meter through the
 * service manager. It reports locked only when the view has at least one module and the meter's
 * security manager says every one of them is locked. Views missing from the table, such as
 * PressureConfiguration or HydraulicCalibration43, are never locked, and neither are views with an
 * empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Octave.UI.IOC;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.UI.OctaveService;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;


namespace Octave.UI.ViewModel.ContentViewModels.Security
{
    public static class ContentViewSecurityValidator
	{
		/// <summary>
		/// Filled once by the static constructor and only read afterwards; Add throws on a
		/// duplicate key, so each view type may appear only once.
		/// </summary>
		private static readonly Dictionary<ContentViewType, List<SecurityModule>> ContentViewSecurityModulesDictionary;

		static ContentViewSecurityValidator()
		{
			ContentViewSecurityModulesDictionary = new Dictionary<ContentViewType, List<SecurityModule>>();

			// An empty list marks a view that no module can lock.
			ContentViewSecurityModulesDictionary.Add(ContentViewType.About, new List<SecurityModule>() { });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.AlarmThresholds, new List<SecurityModule>() { SecurityModule.Alarms });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.ClockSettings, new List<SecurityModule>() { SecurityModule.DateTime, SecurityModule.OutputModules });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.ConfigurationFile, new List<SecurityModule>() { });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.DisplaySettings, new List<SecurityModule>() { SecurityModule.Display });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.HydraulicCalibration, new List<SecurityModule>() { });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.LCDTest, new List<SecurityModule>() { });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.MeasureThreshold, new List<SecurityModule>() { SecurityModule.QMinMax });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.MeasurementParameters, new List<SecurityModule>() { SecurityModule.DateTime, SecurityModule.Calibration });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.MeterInfo, new List<SecurityModule>() { SecurityModule.MeterSize });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.OutputSettings, new List<SecurityModule>() { SecurityModule.OutputModules });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.Reports, new List<SecurityModule>() { });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.Reset, new List<SecurityModule>() { });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.SecuritySettings, new List<SecurityModule>() { SecurityModule.SecuritySettings });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.TotalizerData, new List<SecurityModule>() { SecurityModule.Accumulator });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.ZeroFlowCalibration, new List<SecurityModule>() { });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.Logs, new List<SecurityModule>() { });
			ContentViewSecurityModulesDictionary.Add(ContentViewType.SpecialFunctions, new List<SecurityModule>() { });
		}

		public static bool IsViewLocked(ContentViewType pContentViewType)
		{
			bool viewToLockedState = false;

			IWaterMeter waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

			if (ContentViewSecurityModulesDictionary.TryGetValue(pContentViewType, out var modulesOfTheContentView))
			{
				// Needed because All on an empty list is true; without this check, every view
				// listed with no modules would count as locked.
				if (modulesOfTheContentView.Any())
				{
					// A meter with no security manager leaves the view unlocked. For
					// ClockSettings, both DateTime and OutputModules must be locked; if only
					// DateTime is locked, the view stays open.
					if (waterMeter.SecurityManager != null &&
						modulesOfTheContentView.All(waterMeter.SecurityManager.IsModuleLocked))
					{
						viewToLockedState = true;
					}
				}
			}
			
			return viewToLockedState;
		}

	}
}
