using System;
using System.Collections.Generic;

namespace Octave.UI.Limits
{
    /// <summary>
    /// A limit template to used when setting test limits
    /// </summary>
    /// <typeparam name="T">Type that inherits from IComparable</typeparam>
    public class Limit<T> where T : IComparable
    {
        /// <summary>
        /// Floor of the limit range
        /// </summary>
        private T m_min;

        /// <summary>
        /// Ceiling of the limit range
        /// </summary>
        private T m_max;

        /// <summary>
        /// Values that are always in limit regardless of min and max
        /// </summary>
        private List<T> m_values;

        /// <summary>
        /// Used for the ToString function
        /// </summary>
        private string m_format;

        /// <summary>
        /// Initialize a new instance of the class
        /// </summary>
        public Limit()
        {
            m_values = new List<T>();
            m_format = "";
        }

        /// <summary>
        /// Initialize a new instance of the class with the specified values
        /// </summary>
        /// <param name="min">Floor of the limit range</param>
        /// <param name="max">Ceiling of the limit range</param>
        /// <param name="format">String format for ToString function</param>
        public Limit(T min, T max, string format = "")
        {
            m_min = min;
            m_max = max;
            m_values = new List<T>();
            m_format = format;
        }

        /// <summary>
        /// Floor of the limit range
        /// </summary>
        public T Min
        {
            get
            {
                return m_min;
            }
            set
            {
                m_min = value;
            }
        }

        /// <summary>
        /// Ceiling of the limit range
        /// </summary>
        public T Max
        {
            get
            {
                return m_max;
            }
            set
            {
                m_max = value;
            }
        }

        /// <summary>
        /// Values that are always in limit regardless of min and max
        /// </summary>
        public List<T> Values
        {
            get
            {
                return m_values;
            }
            set
            {
                m_values = value;
            }
        }

        /// <summary>
        /// The String format for ToString function
        /// </summary>
        public string Format
        {
            get
            {
                return m_format;
            }
            set
            {
                m_format = value;
            }
        }

        /// <summary>
        /// A function to evaluate the value against the limits
        /// </summary>
        /// <param name="inValue">The input value</param>
        /// <returns>An enum that represent the limits relevant to the input value</returns>
        public LimitResult Check(T inValue)
        {
            // A value that equals Min or Max counts as In, so the range is inclusive.
            LimitResult result = LimitResult.In;

            // Min and Max default to default(T) with the parameterless constructor. For a
            // reference T, the comparison then receives null.
            if (inValue.CompareTo(m_min) < 0)
            {
                result = LimitResult.Below;
            }

            // The Above check runs last, so if Min is greater than Max, a value below Min and
            // above Max reports Above.
            if (inValue.CompareTo(m_max) > 0)
            {
                result = LimitResult.Above;
            }

            // Listed exception values pull an out-of-range result back to In. They are only
            // checked when the range test fails.
            if (result != LimitResult.In)
            {
                for (int i = 0; i < m_values.Count; i++)
                {
                    if (inValue.Equals(m_values[i]))
                    {
                        result = LimitResult.In;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks if a value is in the limit
        /// </summary>
        /// <param name="inValue">The input value</param>
        /// <returns>True if the value is within the required limits</returns>
        public bool CheckIn(T inValue)
        {
            return Check(inValue) == LimitResult.In;
        }

        /// <summary>
        /// string representation of the instance
        /// </summary>
        /// <returns>String representation of the instance</returns>
        public override string ToString()
        {
            string minStr, maxStr;

            if (m_format != "")
            {
                // Format is applied only to double and float, because other IComparable types have
                // no format overload here.
                if (m_min is double || m_min is float)
                {
                    if (m_min is double)
                    {
                        minStr = ((double)(object)m_min).ToString(m_format); maxStr = ((double)(object)m_max).ToString(m_format);
                    }
                    else
                    {
                        minStr = ((float)(object)m_min).ToString(m_format); maxStr = ((float)(object)m_max).ToString(m_format);
                    }
                }
                else
                {
                    minStr = m_min.ToString(); maxStr = m_max.ToString();
                }
            }
            else
            {
                minStr = m_min.ToString(); maxStr = m_max.ToString();
            }

            // Example output: min 1, max 5 and values {9} give "[1 - 5, 9]".
            string result = string.Format("[{0} - {1}", minStr, maxStr);

            if (m_values.Count > 0)
            {
                foreach (T inValue in m_values)
                {
                    string valueStr;

                    if (m_format != "")
                    {
                        // The type of Min decides the cast for each listed value. Values of
                        // another type would fail to cast.
                        if (m_min is double || m_min is float)
                        {
                            if (m_min is double)
                            {
                                valueStr = ((double)(object)inValue).ToString(m_format);
                            }
                            else
                            {
                                valueStr = ((float)(object)inValue).ToString(m_format);
                            }
                        }
                        else
                        {
                            valueStr = inValue.ToString();
                        }
                    }
                    else
                    {
                        valueStr = inValue.ToString();
                    }

                    result += string.Format(", {0}", valueStr);
                }
            }

            result += "]";

            return result;
        }
    }
}
