/*
 * Range checks for configuration values. Limit<T> accepts a value between Min and Max inclusive,
 * or any value listed in Values, and otherwise reports Below or Above. ByteBitLimit and
 * BitLimit<T> treat a stored value as a bit mask and return Out when the input carries a bit
 * outside it. EnumLimit<T> returns Out for a value that is not a defined member of enum T or is
 * not in its Values. Every Check returns a LimitResult, so callers can treat the different limit
 * kinds the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WaterMeter.Validation.Limits
{
    /// <summary>
    /// In means the value passed. Below and Above come only from the Limit&lt;T&gt; range checks,
    /// and Out only from the mask and enum checks.
    /// </summary>
    public enum LimitResult
    {
        In,
        Below,
        Above,
        Out
    }

    public class Limit<T> where T : IComparable
    {
        /// <summary>
        /// Min and Max are inclusive bounds. The parameterless constructor leaves both at
        /// default(T), so a new Limit&lt;byte&gt;() accepts only 0, or a listed value, until they
        /// are set.
        /// </summary>
        private T m_min;
        private T m_max;
        /// <summary>
        /// These are extra accepted values outside the range. Check compares them with Equals, so a
        /// listed double must match exactly.
        /// </summary>
        private List<T> m_values;
        /// <summary>
        /// ToString applies this numeric format only when it is not empty and T is double or float.
        /// </summary>
        private string m_format;

        public Limit()
        {
            m_values = new List<T>();
            m_format = "";
        }
        
        public Limit(T min, T max, string format = "")
        {
            m_min = min;
            m_max = max;
            m_values = new List<T>();
            m_format = format;
        }

        public T Min
        {
            get { return m_min; }
            set { m_min = value; }
        }

        public T Max
        {
            get { return m_max; }
            set { m_max = value; }
        }

        public List<T> Values
        {
            get { return m_values; }
            set { m_values = value; }
        }

        public string Format
        {
            get { return m_format; }
            set { m_format = value; }
        }

        /// <summary>
        /// Both comparisons always run, so if Min is greater than Max, a value below Min and above
        /// Max comes out Above. Values is scanned only for an out-of-range result. For example,
        /// with range 2 to 456 and Values {1500, 2000}, 1500 gives In, 1000 gives Above and 1 gives
        /// Below.
        /// </summary>
        public LimitResult Check(T inValue)
        {
            LimitResult limitFlag = LimitResult.In;
            if (inValue.CompareTo(m_min) < 0)
                limitFlag = LimitResult.Below;
            if (inValue.CompareTo(m_max) > 0)
                limitFlag = LimitResult.Above;

            if (limitFlag != LimitResult.In)
            {
                for (int i = 0; i < m_values.Count; i++)
                {
                    if (inValue.Equals(m_values[i]))
                    {
                        limitFlag = LimitResult.In;
                        break;
                    }
                }
            }

            return limitFlag;
        }

        /// <summary>
        /// This takes the same steps as Check(T) but accepts another IComparable type. U's
        /// CompareTo is handed the T bounds, so U must be able to compare itself with a T. A listed
        /// value matches only when U's Equals accepts the T value.
        /// </summary>
        public LimitResult Check<U>(U inValue) where U : IComparable
        {
            LimitResult limitFlag = LimitResult.In;
            if (inValue.CompareTo(m_min) < 0)
                limitFlag = LimitResult.Below;
            if (inValue.CompareTo(m_max) > 0)
                limitFlag = LimitResult.Above;

            if (limitFlag != LimitResult.In)
            {
                for (int i = 0; i < m_values.Count; i++)
                {
                    if (inValue.Equals(m_values[i]))
                    {
                        limitFlag = LimitResult.In;
                        break;
                    }
                }
            }

            return limitFlag;
        }

        /// <summary>
        /// Use this when only pass or fail matters; Below and Above both map to false.
        /// </summary>
        public bool CheckIn(T inValue)
        {
            return (Check(inValue) == LimitResult.In);
        }

        /// <summary>
        /// Builds text such as "[2 - 456, 1500, 2000]", with the bounds first and then each listed
        /// value. With Format "F3" and T double, Limit(0, 12.3456) prints "[0.000 - 12.346]" in a
        /// culture that uses a dot separator.
        /// </summary>
        public override string ToString()
        {
            string min, max;
            // The type test looks at the boxed Min. The casts through object unbox T to double or
            // float so that the format string can be applied.
            if (m_format != "" && (m_min is double || m_min is float))
            {
                if (m_min is double)
                {
                    min = ((double)(object)m_min).ToString(m_format);
                    max = ((double)(object)m_max).ToString(m_format);
                }
                else
                {
                    min = ((float)(object)m_min).ToString(m_format);
                    max = ((float)(object)m_max).ToString(m_format);
                }
            }
            else
            {
                min = m_min.ToString();
                max = m_max.ToString();
            }

            string limitString = string.Format("[{0} - {1}", min, max);
            if (m_values.Count > 0)
            {
                foreach (T val in m_values)
                {
                    string valString;
                    if (m_format != "" && (m_min is double || m_min is float))
                    {
                        if (m_min is double)
                            valString = ((double)(object)val).ToString(m_format);
                        else
                            valString = ((float)(object)val).ToString(m_format);
                    }
                    else
                    {
                        valString = val.ToString();
                    }

                    limitString += string.Format(", {0}", valString);
                }
            }

            limitString += "]";
            return limitString;
        }
    }

    public class ByteBitLimit
    {
        /// <summary>
        /// This is the mask of bits an input byte may carry. With 0x0F, an input of 0x05 is In,
        /// while 0x15 leaves 0x10 outside the mask and is Out.
        /// </summary>
        private byte value;

        public ByteBitLimit(byte value)
        {
            this.value = value;
        }

        public LimitResult Check(byte inValue)
        {
            LimitResult limitFlag = LimitResult.In;

            // A value with a bit outside the stored byte gives Out; Below and Above are never
            // returned.
            if ((inValue & ~value) != 0)
                limitFlag = LimitResult.Out;

            return limitFlag;
        }
    }

    public class BitLimit<T> where T : IComparable
    {
        /// <summary>
        /// The mask may be any integer type. Mask and input are both widened with Convert.ToUInt64,
        /// which throws OverflowException for a negative signed value.
        /// </summary>
        private T value;

        public BitLimit(T value)
        {
            this.value = value;
        }

        public LimitResult Check(T inValue)
        {
            LimitResult limitFlag = LimitResult.In;

            // Any set of the permitted mask bits is In; a bit outside the mask gives Out.
            if ((Convert.ToUInt64(inValue) & ~Convert.ToUInt64(value)) != 0)
                limitFlag = LimitResult.Out;

            return limitFlag;
        }
    }

    public class EnumLimit<T> : IEnumerable<T> where T : IComparable
    {
        /// <summary>
        /// Holds the accepted enum members. Constructors that take no sequence leave it null, so it
        /// must be assigned before Check or enumeration.
        /// </summary>
        public List<T> Values { get; set; }

        public EnumLimit()
        {
        }

        public EnumLimit(IEnumerable<T> values)
        {
            this.Values = values.ToList<T>();
        }

        public EnumLimit(params T[] exclude)
        {
        }


        public EnumLimit(T enumItemType)
        {
            IEnumerable<T> values = Enum.GetValues(typeof(T)).Cast<T>();
        }

        public static EnumLimit<T> operator -(EnumLimit<T> e1, EnumLimit<T> e2)
        {
            EnumLimit<T> e = new EnumLimit<T>();

            return e;
        }

        /// <summary>
        /// Except yields distinct items, so include {A, B, B, C} with exclude {B} gives Values {A,
        /// C}.
        /// </summary>
        public EnumLimit(IEnumerable<T> include, IEnumerable<T> exclude)
        {
            this.Values = include.Except(exclude).ToList();
        }

        /// <summary>
        /// T must be an enum type, and inValue must be a T or T's underlying integer type;
        /// otherwise IsDefined or Enum.ToObject throws ArgumentException. A flag combination that
        /// is not itself a defined member fails IsDefined and comes out Out.
        /// </summary>
        public LimitResult Check<U>(U inValue)
        {
            LimitResult limitFlag = LimitResult.In;

            if (!Enum.IsDefined(typeof(T), inValue))
                limitFlag = LimitResult.Out;            

            // A defined value is In only when it is in Values.
            if (limitFlag != LimitResult.Out)
            {
                // Converts a numeric input to T so that Equals compares like types. A boxed int 2
                // would not equal an enum member directly.
                T t = (T)Enum.ToObject(typeof(T), inValue);
                limitFlag = LimitResult.Out;
                for (int i = 0; i < Values.Count; i++)
                {
                    if (t.Equals(Values[i]))
                    {
                        limitFlag = LimitResult.In;
                        break;
                    }
                }
            }

            return limitFlag;
        }

        #region IEnumerable implementation
        /// <summary>
        /// Enumerating the limit walks Values in list order.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return Values.GetEnumerator();
        }
        #endregion
    }
}
