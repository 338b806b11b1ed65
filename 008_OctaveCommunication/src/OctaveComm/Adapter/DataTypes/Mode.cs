namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
	public enum Mode
	{
		/// <summary>
		/// Both modes start at 100, so the default value 0 is neither mode.
		/// </summary>
		ActiveMode = 100,
		/// <summary> Simulation Client Mode </summary>
		SimClientMode = 101 
	}
}
