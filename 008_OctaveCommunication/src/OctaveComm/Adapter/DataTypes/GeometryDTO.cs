/*
 * Holds a length and a diameter copied from the GEOMETRY struct and gives the object value
 * equality. Two instances are equal when both doubles match exactly, and the hash code and the ==
 * and != operators follow the same rule.
 */
using ZendeBex.Log;
using System;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class GeometryDTO
    {
        internal static GeometryDTO From(GEOMETRY pDataStructure)
        {
            return new GeometryDTO()
            {
                Length = pDataStructure.length,

                Diameter = pDataStructure.diameter
            };
        }

        public double Length {
            set;get;
        }
        public double Diameter {
            set;get;
        }

        internal GEOMETRY ToStruct()
        {
            return new GEOMETRY()
            {
                length = this.Length,
                diameter = this.Diameter
            };
        }

        public override bool Equals(object obj)
        {
            GeometryDTO geometryDTO = obj as GeometryDTO;

            if (geometryDTO == null)
                return false;

            // Doubles are compared exactly, so a diameter of 100.0 and one of 100.0000001 are not
            // equal.
            if(Length == geometryDTO.Length && Diameter == geometryDTO.Diameter)
                return true;

            return false;
        }

        /// <summary>
        /// Mixes both fields so that instances equal under Equals get the same hash. Setting Length
        /// or Diameter afterwards changes the hash of an object already stored in a hashed
        /// collection.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -430692009;
            hashCode = hashCode * -1521134295 + Length.GetHashCode();
            hashCode = hashCode * -1521134295 + Diameter.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(GeometryDTO c1, GeometryDTO c2)
        {
            // The cast to object compares references and avoids calling this operator again, which
            // would recurse. Two nulls are equal, while null and an instance are not.
            if ((object)c1 == null)
                return ((object)c2 == null);

            return c1.Equals(c2);
        }

        public static bool operator !=(GeometryDTO c1, GeometryDTO c2)
        {
            return !(c1 == c2);
        }
    }
}
