/*
 * Holds the Allegro radio values and copies them field for field to and from AllegroConfigTypeDTO.
 * These are the transmit and receive frequencies, a spare float, a version and a serial number.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Defines the <see cref="AllegroConfig" />
    /// </summary>
    public class AllegroConfig
    {
        /// <summary>
        /// AllegroConfiguration writes these floats to INI with the invariant culture, so a dot is
        /// the decimal separator whatever the machine's locale.
        /// </summary>
        public float txFreq;
        public float rxFreq;
        public float spare1;
        public ushort allegro_ver;
        /// <summary>
        /// AllegroConfiguration writes neither allegro_sn nor spare1 to INI, so only the DTO path
        /// carries them.
        /// </summary>
        public uint allegro_sn;

        /// <summary>
        /// Initializes a new instance of the <see cref="AllegroConfig"/> class.
        /// </summary>
        public AllegroConfig() { }

        public AllegroConfig(AllegroConfig allegroConfig)
        {
            this.txFreq = allegroConfig.txFreq;
            this.rxFreq = allegroConfig.rxFreq;
            this.spare1 = allegroConfig.spare1;
            this.allegro_ver = allegroConfig.allegro_ver;
            this.allegro_sn = allegroConfig.allegro_sn;
        }

        public static AllegroConfig From(AllegroConfigTypeDTO allegroConfigTypeDTO)
        {
            return new AllegroConfig()
            {
                 txFreq = allegroConfigTypeDTO.txFreq,
                 rxFreq = allegroConfigTypeDTO.rxFreq,
                 spare1 = allegroConfigTypeDTO.spare1,
                 allegro_ver = allegroConfigTypeDTO.allegro_ver,
                 allegro_sn = allegroConfigTypeDTO.allegro_sn,
            };
        }
        public AllegroConfigTypeDTO ToDTO()
        {
            return new AllegroConfigTypeDTO() { 
                allegro_ver = this.allegro_ver,
                txFreq = this.txFreq,
                rxFreq = this.rxFreq,
                spare1 = this.spare1,
                allegro_sn = this.allegro_sn
            };
        }
        /// <summary>
        /// spare1 is not compared, so two configs that differ only there count as equal. The floats
        /// compare exactly, so any rounding of a frequency makes two configs differ.
        /// </summary>
        public static bool Equals(AllegroConfig obj1, AllegroConfig obj2)
        {
            return
            obj1.allegro_ver == obj2.allegro_ver &&
            obj1.txFreq == obj2.txFreq &&
            obj1.rxFreq == obj2.rxFreq &&
            obj1.allegro_sn == obj2.allegro_sn;
        }

        public static bool NotEquals(AllegroConfig obj1, AllegroConfig obj2)
        {
            return !Equals(obj1, obj2);
        }
    }

}
