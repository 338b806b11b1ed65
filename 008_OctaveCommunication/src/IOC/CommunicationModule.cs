/*
 * Registers the meter communication service and its adapter with Ninject, so each one resolves to
 * a single shared instance per kernel.
 */
using Ninject.Modules;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.Service;
using Octave.Communication.OctaveComm.Wrapper;

namespace Octave.Communication.IOC
{
    public class CommunicationModule : NinjectModule
    {
        public override void Load()
        {
            Bind<IMeterCommService>().To<MeterCommService>().InSingletonScope();
            Bind<MeterCommAdapter>().ToSelf().InSingletonScope();
        }
    }
}
