/*
 * Places the Sigfox configuration block directly before the elements package, with no padding
 * between them.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    public struct SIGFOX_PARAMETERS {
        public SIGFOX_CONFIGURATION sigFoxConf;
        public SIGFOX_ELEMENTS_PACKAGE sigFoxElements;
    }
}
