/*
 * Registers the meter, recording, zero-flow calibration and ACAM calibration services with Ninject
 * as singletons, so every component that resolves one of them shares a single instance and its
 * state.
 */
using Octave.WaterMeter.AcamCalibration;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.Recording;
using Octave.WaterMeter.ZeroFlowCalibration;
using Ninject.Modules;

namespace Octave.WaterMeter.IOC
{
    public class WaterMeterModule : NinjectModule
    {
        public override void Load()
        {
            Bind<IWaterMeter>().To<WaterMeter.MeterLogic.WaterMeter>().InSingletonScope();
            Bind<RecordingManager>().ToSelf().InSingletonScope();
            Bind<ZeroFlowCalibrationManager>().ToSelf().InSingletonScope();
            Bind<AcamCalibrationManager>().ToSelf().InSingletonScope();
        }
    }
}
