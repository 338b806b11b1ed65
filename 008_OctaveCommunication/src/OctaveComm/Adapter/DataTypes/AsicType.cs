/*
 * Two ASIC kinds; Acam and AsicD2C alias ACAM, and Asic2kb aliases DFLOW.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public enum AsicType : int
    {
        DFLOW = 1,
        ACAM = 2,
        Acam = ACAM,
        AsicD2C = ACAM,
        Asic2kb = DFLOW
    } ;

}
