/*
 * Holds an extended table of points, each with Re, KFactor and KtbFactor, plus a parameter block
 * giving the table size. It is filled from DTOs through Update and saved to or loaded from an INI
 * section named Table_3_Extended. In that section MaxTablePoint gives the size and each Point_N
 * key holds one point as three comma-separated numbers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
	public class Table3Ex : IConfigurationSupport
	{
		public const string ConfigName = "Table_3_Extended";
		public const string ParametersFieldName = "MaxTablePoint";

		public static Table3Ex From(Table3ExParametersDTO pTable3ParametersDTO, List<Table3ExPointDTO> pTable3ExPointDTO)
		{
			return new Table3Ex(pTable3ParametersDTO, pTable3ExPointDTO);
		}

		private static string NameForPointField(int pIndex)
		{
			return string.Format("Point_{0}", pIndex);
		}

		public List<Table3ExtendedPoint> Points { set; get; }

		public Table3ExtendedParameters Parameters { set; get; }

		public Table3Ex(Table3ExParametersDTO pTable3ParametersDTO, List<Table3ExPointDTO> pTable3PointDTO)
		{
			Update(pTable3ParametersDTO, pTable3PointDTO);
		}

		public Table3Ex()
		{
		}

		//Configuration support
		public SectionData ToSectionData()
		{
			SectionData lSectionData = new SectionData(ConfigName);

			// Parameters and Points must both be set here; the size written is Parameters.Size,
			// which need not equal Points.Count.
			lSectionData.Keys.AddKey(ParametersFieldName, Parameters.Size.ToString(CultureInfo.InvariantCulture));

			// Keys are numbered by list position, not by each point's Index.
			for (int lPointIndex = 0; lPointIndex < Points.Count; lPointIndex++)
			{
				Table3ExtendedPoint lT3ExPoint = Points[lPointIndex];
				string keyName = NameForPointField(lPointIndex);
				// Values use the invariant culture's format, so commas only separate the three fields.
				string keyValue = string.Format(CultureInfo.InvariantCulture, "{0} , {1}, {2}", lT3ExPoint.Re, lT3ExPoint.KFactor, lT3ExPoint.KtbFactor);
				// For Re 1.5, KFactor 2 and KtbFactor 0.25 the stored value reads "1.5 , 2, 0.25".
				lSectionData.Keys.AddKey(keyName, keyValue);
			}
			return lSectionData;
		}

		public void FromSectionData(SectionData pSectionData)
		{
			uint max;
			// Without a valid MaxTablePoint nothing is replaced; with one, Points is rebuilt from
			// scratch and slots 0 to MaxTablePoint-1 are read.
			if ((pSectionData.Keys[ParametersFieldName] != null) && uint.TryParse(pSectionData.Keys[ParametersFieldName], out max))
			{
				Parameters = new Table3ExtendedParameters() { Size = max };

				Points = new List<Table3ExtendedPoint>();
				for (int i = 0; i < Parameters.Size; i++)
				{
					string lPointKey = NameForPointField(i);
					if (pSectionData.Keys[lPointKey] != null)
					{
						string[] values = pSectionData.Keys[lPointKey].Split(',');
						// A missing point, one without exactly three parts or one with any
						// unparseable part is skipped, so Points may hold fewer entries than Size.
						if (values.Length == 3)
						{
							double re;
							// NumberStyles.Float permits the leading and trailing spaces that
							// Split leaves, so " 0.25" still parses.
							bool reSuccess = double.TryParse(values[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out re);
							double k, ctbFactor;
							bool kSuccess = double.TryParse(values[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out k);
							bool ktbSuccess = double.TryParse(values[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ctbFactor);
							if (reSuccess && kSuccess && ktbSuccess)
							{
								Points.Add(new Table3ExtendedPoint() { Index = (ushort)i, Re = re, KFactor = k, KtbFactor = ctbFactor });
							}
						}
					}
				}
			}
		}

		public void Update(Table3ExParametersDTO pTable3ParametersDTO, List<Table3ExPointDTO> pTable3ExPoints)
		{
			Parameters = Table3ExtendedParameters.From(pTable3ParametersDTO);
			// Each DTO point is mapped through Table3ExtendedPoint.From, keeping its Idx as Index.
			Points = pTable3ExPoints.ConvertAll<Table3ExtendedPoint>(Table3ExtendedPoint.From);
		}
	}
}
