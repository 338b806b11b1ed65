/*
 * Holds the advanced pulse setting PulseMaxFlow and moves it between the adapter DTO and an INI
 * section named Comm_Pulse_Adv. It also offers a copy constructor and a static equality check.
 */
using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
	public class PulseAdvParameters
	{
		public const string ConfigName = "Comm_Pulse_Adv";
		public const string PulseMaxFlowFieldName = "PulseMaxFlow";


	    public static PulseAdvParameters From(PulseParAdvDTO pPulseParAdvDTO)
	    {
	        return new PulseAdvParameters(pPulseParAdvDTO);
	    }

		public PulseAdvParameters(PulseParAdvDTO pPulseParAdvDTO)
	    {
	        Update(pPulseParAdvDTO);
	    }

        /// <summary>
        /// Copies the single value, giving an independent object.
        /// </summary>
        public PulseAdvParameters(PulseAdvParameters pPulseParAdv)
		{
			PulseMaxFlow = pPulseParAdv.PulseMaxFlow;
		}

		public double PulseMaxFlow { get; set; }

		/// <summary>
		/// Writes with the invariant culture so FromSectionData reads a value such as "12.5" back
		/// on any locale.
		/// </summary>
		public IniParser.Model.SectionData ToSectionData()

        {
            SectionData sectionData = new SectionData(ConfigName);
            sectionData.Keys.AddKey(PulseMaxFlowFieldName, PulseMaxFlow.ToString(CultureInfo.InvariantCulture));
            return sectionData;
		}
		
		public void FromSectionData(SectionData pSectionData)
		{
            double lDouble;
			if (pSectionData.Keys[PulseMaxFlowFieldName] != null)
			{
				// This parse uses the invariant culture, matching the write. A missing or unparsable
				// key keeps the current value.
				if (Double.TryParse(pSectionData.Keys[PulseMaxFlowFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out lDouble))
				{
					PulseMaxFlow = lDouble;
				}
			}
		}

        public PulseParAdvDTO ToDTO()
        {
            return new PulseParAdvDTO()
            {
                PulseMaxFlow = PulseMaxFlow
            };
        }

        public void Update(PulseParAdvDTO pPulseParAdvDTO)
        {
            PulseMaxFlow = pPulseParAdvDTO.PulseMaxFlow;
        }

	    /// <summary>
	    /// Uses exact double comparison, and both arguments must be non-null. A NaN value is never
	    /// equal, even to itself.
	    /// </summary>
	    public static bool Equals(PulseAdvParameters obj1, PulseAdvParameters obj2)
	    {
		    return obj1.PulseMaxFlow == obj2.PulseMaxFlow;
	    }

	    public static bool NotEquals(PulseAdvParameters obj1, PulseAdvParameters obj2)
	    {
		    return !Equals(obj1, obj2);
	    }
	}
}
