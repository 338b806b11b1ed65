/*
 * Builds an ObservableCollection of an enum type's values ordered by the number each value returns
 * from GetDisplayOrder, leaving out values that return -1. Each value is placed by an insertion
 * sort into a list of Enum, and the list is then cast back to T. T must be an enum type, since
 * Enum.GetValues throws for any other type.
 */
using Octave.Infra.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Octave.UI.Enums
{
    public static class EnumHelper
    {
        /// <summary>
        /// This function returns an ObservableCollection sorted according to <see cref="DisplayOrderAttribute"/> ascending
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<T> ToOrderedEnumObservableCollection<T>()
        {
            Array enumValues = Enum.GetValues(typeof(T));
            List<Enum> sortedList = new List<Enum>();

            for (int i = 0; i < enumValues.Length; i++)
            {               
                int attribute = ((Enum)enumValues.GetValue(i)).GetDisplayOrder(); // -1 refers to no attribute

                // Values returning -1 are dropped, so an enum with no ordered values yields an
                // empty collection.
                if (attribute != -1)
                {
                    if (sortedList.Count == 0)
                    {
                        sortedList.Add((Enum)enumValues.GetValue(i));
                    }
                    else
                    {
                        int j;

                        for (j = 0; j < sortedList.Count; j++)
                        {
                            // The strict less-than puts a value after earlier values with the same
                            // order, so ties keep declaration order; orders 2, 1, 2 end up as 1,
                            // 2, 2, with the two 2s in their original sequence.
                            if (attribute < sortedList[j].GetDisplayOrder())
                            {
                                sortedList.Insert(j, (Enum)enumValues.GetValue(i));
                                break;
                            }
                        }

                        // j equals Count only when the loop ended without inserting, meaning no
                        // placed value has a larger order, so this value goes last.
                        if (j == sortedList.Count)
                        {
                            sortedList.Add((Enum)enumValues.GetValue(i));
                        }
                    }
                }
            }

            return new ObservableCollection<T>(sortedList.Cast<T>());
        }
    }
}
