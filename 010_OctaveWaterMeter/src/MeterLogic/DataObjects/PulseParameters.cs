/*
 * Holds settings for two pulse output channels plus one shared pulse unit. It converts them
 * between PulseParametersDTO, the INI section "Comm_Pulse" and this object. The DTO keeps channel
 * values in parallel arrays: index 0 is the first channel and index 1 the second. Building from a
 * DTO goes through Update, which reads both indices. FromSectionData replaces a value only when
 * its key parses and, for enums, names a defined member.
 */
using System;
using System.Globalization;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using IniParser.Model;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class PulseParameters : IConfigurationSupport
    {
        #region fields
        public const string ConfigName = "Comm_Pulse";
        public const string FirstPulseModeFieldName = "Mode1";
        /// <summary>
        /// These strings, including the "(msec)" suffix, are the literal INI key names. Renaming
        /// one stops existing sections from being read back.
        /// </summary>
        public const string FirstPulseWidthFieldName = "PulseWidth1(msec)";
        public const string FirstPulseResolutionFieldName = "PulseResCh1";
        public const string SecondPulseModeFieldName = "Mode2";
        public const string SecondPulseWidthFieldName = "PulseWidth2(msec)";
        public const string SecondPulseResolutionFieldName = "PulseResCh2";
        public const string UnitsFieldName = "Units";
        #endregion

        public static PulseParameters From(PulseParametersDTO pPulseParametersDTO)
        {
            return new PulseParameters(pPulseParametersDTO);
        }

        /// <summary>
        /// The DTO must be non-null, and each of its three arrays needs at least two elements, or
        /// Update throws.
        /// </summary>
        public PulseParameters(PulseParametersDTO pPulseParametersDTO)
        {
            Update(pPulseParametersDTO);
        }

        /// <summary>
        /// Copies all seven properties. Keep it in step with Update, ToDTO, both section methods
        /// and Equals.
        /// </summary>
        public PulseParameters(PulseParameters pPulseParameters)
        {
            Units = pPulseParameters.Units;
            FirstPulseMode = pPulseParameters.FirstPulseMode;
            FirstPulseWidth = pPulseParameters.FirstPulseWidth;
            FirstPulseResolution = pPulseParameters.FirstPulseResolution;
            SecondPulseMode = pPulseParameters.SecondPulseMode;
            SecondPulseWidth = pPulseParameters.SecondPulseWidth;
            SecondPulseResolution = pPulseParameters.SecondPulseResolution;
        }

        #region Properties

        public PulseUnit Units { get; set; }
        public Resolution SecondPulseResolution { get; set; }
        public ushort SecondPulseWidth { get; set; }
        public PulseTwoMode SecondPulseMode { get; set; }
        public Resolution FirstPulseResolution { get; set; }
        public ushort FirstPulseWidth { get; set; }
        public PulseOneMode FirstPulseMode { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Writes seven keys: both modes, both resolutions, both widths and the unit. Enums are
        /// written as underlying numbers.
        /// </summary>
        public SectionData ToSectionData()
        {
            var sectionData = new SectionData(ConfigName);
            var firstPulseModeValue = Convert.ChangeType(FirstPulseMode, FirstPulseMode.GetTypeCode());
            if (firstPulseModeValue != null)
            {
                sectionData.Keys.AddKey(FirstPulseModeFieldName, firstPulseModeValue.ToString());
            }
            var secondPulseModeValue = Convert.ChangeType(SecondPulseMode, SecondPulseMode.GetTypeCode());
            if (secondPulseModeValue != null)
            {
                sectionData.Keys.AddKey(SecondPulseModeFieldName, secondPulseModeValue.ToString());
            }
            var firstPulseResolutionValue = Convert.ChangeType(FirstPulseResolution, FirstPulseResolution.GetTypeCode());
            if (firstPulseResolutionValue != null)
            {
                sectionData.Keys.AddKey(FirstPulseResolutionFieldName, firstPulseResolutionValue.ToString());
            }
            var secondPulseResolutionValue = Convert.ChangeType(SecondPulseResolution, SecondPulseResolution.GetTypeCode());
            if (secondPulseResolutionValue != null)
            {
                sectionData.Keys.AddKey(SecondPulseResolutionFieldName, secondPulseResolutionValue.ToString());
            }

            // Widths use the invariant culture, so they are plain digits such as "250".
            sectionData.Keys.AddKey(FirstPulseWidthFieldName, FirstPulseWidth.ToString(CultureInfo.InvariantCulture));
            sectionData.Keys.AddKey(SecondPulseWidthFieldName, SecondPulseWidth.ToString(CultureInfo.InvariantCulture));
            
            var unitsValue = Convert.ChangeType(Units, Units.GetTypeCode());
            if (unitsValue != null)
            {
                sectionData.Keys.AddKey(UnitsFieldName, unitsValue.ToString());
            }



            return sectionData;
        }

        /// <summary>
        /// pulseModeValue is reused for Units and both modes, and resolutionValue for both
        /// resolutions. Each condition parses afresh before its use, so sharing the variables
        /// carries nothing over.
        /// </summary>
        public void FromSectionData(SectionData pSectionData)
        {
            ushort pulseWidthValue;
            int pulseModeValue;
            int resolutionValue;


            if (pSectionData.Keys[UnitsFieldName] != null && int.TryParse(pSectionData.Keys[UnitsFieldName], out pulseModeValue) && Enum.IsDefined(typeof(PulseUnit), pulseModeValue))
            {
                Units = (PulseUnit)pulseModeValue;
            }

            if (pSectionData.Keys[FirstPulseModeFieldName] != null && int.TryParse(pSectionData.Keys[FirstPulseModeFieldName], out pulseModeValue) && Enum.IsDefined(typeof(PulseOneMode), pulseModeValue))
            {
                FirstPulseMode = (PulseOneMode) pulseModeValue;
            }
            // ushort.TryParse accepts 0–65535. A larger or negative width is ignored and the
            // current one is kept.
            if (pSectionData.Keys[FirstPulseWidthFieldName] != null && ushort.TryParse(pSectionData.Keys[FirstPulseWidthFieldName], out pulseWidthValue))
            {
                FirstPulseWidth = pulseWidthValue;
            }
            if (pSectionData.Keys[FirstPulseResolutionFieldName] != null && int.TryParse(pSectionData.Keys[FirstPulseResolutionFieldName], out resolutionValue) && Enum.IsDefined(typeof(Resolution), resolutionValue))
            {
                FirstPulseResolution = (Resolution)resolutionValue;
            }
            if (pSectionData.Keys[SecondPulseModeFieldName] != null && int.TryParse(pSectionData.Keys[SecondPulseModeFieldName], out pulseModeValue) && Enum.IsDefined(typeof(PulseTwoMode), pulseModeValue))
            {
                SecondPulseMode = (PulseTwoMode)pulseModeValue;
            }
            if (pSectionData.Keys[SecondPulseResolutionFieldName] != null && int.TryParse(pSectionData.Keys[SecondPulseResolutionFieldName], out resolutionValue) && Enum.IsDefined(typeof(Resolution), resolutionValue))
            {
                SecondPulseResolution = (Resolution)resolutionValue;
            }
            if (pSectionData.Keys[SecondPulseWidthFieldName] != null && ushort.TryParse(pSectionData.Keys[SecondPulseWidthFieldName], out pulseWidthValue))
            {
                SecondPulseWidth = pulseWidthValue;
            }
        }

        /// <summary>
        /// Allocates new two-element arrays on each call, so the returned DTO shares no arrays with
        /// earlier results. Units is cast to byte, and resolutions to ushort.
        /// </summary>
        public PulseParametersDTO ToDTO()
        {
            var temp = new PulseParametersDTO
            {
                PulseUnits = (byte) Units,
                PulseMode = new uint[2],
                PulseWidth = new ushort[2],
                PulseRes = new ushort[2]
            };
            
            
            // Index 0 is the first channel and index 1 the second. This must match the indices
            // Update reads.
            temp.PulseMode[0] = (uint) FirstPulseMode;
            temp.PulseWidth[0] = FirstPulseWidth;
            temp.PulseRes[0] = (ushort) FirstPulseResolution;

            temp.PulseMode[1] = (uint) SecondPulseMode;
            temp.PulseWidth[1] = SecondPulseWidth;
            temp.PulseRes[1] = (ushort) SecondPulseResolution;
            return temp;
        }


        #endregion

        #region Update

        /// <summary>
        /// Overwrites all seven properties, with unchecked enum casts. A null array, or one with
        /// fewer than two elements, throws before the remaining properties are set, which leaves
        /// the object partly updated.
        /// </summary>
        public void Update(PulseParametersDTO pPulseParametersDTO)
        {
            Units = (PulseUnit) pPulseParametersDTO.PulseUnits;

            FirstPulseMode = (PulseOneMode) pPulseParametersDTO.PulseMode[0];
            FirstPulseWidth = pPulseParametersDTO.PulseWidth[0];
            FirstPulseResolution = (Resolution) pPulseParametersDTO.PulseRes[0];

            SecondPulseMode = (PulseTwoMode) pPulseParametersDTO.PulseMode[1];
            SecondPulseWidth = pPulseParametersDTO.PulseWidth[1];
            SecondPulseResolution = (Resolution) pPulseParametersDTO.PulseRes[1];
        }

        #endregion

        #region compare methods

        /// <summary>
        /// Compares all seven properties. Both arguments must be non-null.
        /// </summary>
        public static bool Equals(PulseParameters obj1, PulseParameters obj2)
        {
            return obj1.Units == obj2.Units && obj1.FirstPulseMode == obj2.FirstPulseMode &&
                   obj1.FirstPulseWidth == obj2.FirstPulseWidth &&
                   obj1.FirstPulseResolution == obj2.FirstPulseResolution &&
                   obj1.SecondPulseMode == obj2.SecondPulseMode && obj1.SecondPulseWidth == obj2.SecondPulseWidth &&
                   obj1.SecondPulseResolution == obj2.SecondPulseResolution;
        }

        public static bool NotEquals(PulseParameters obj1, PulseParameters obj2) { return !Equals(obj1, obj2); }

        #endregion
    }
}
