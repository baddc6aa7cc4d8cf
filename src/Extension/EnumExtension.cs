/*
 * Extension methods that convert between enum types by member name and read the EnumStringValue
 * and EnumDisplayValue attributes. Both attribute lookups find the member's field by the name
 * ToString gives, so the value must equal one named member. They return the first matching
 * attribute's Value, or null when there is none.
 */
using Elmetro.Ef.Broker.ElementModel;
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Elmetro.Ef.Broker.Extension
{
    [Guid("218B3497-9E7C-4E7D-8C97-E4ED8072FD0A")]
    public static class EnumExtension
    {
        /// <summary>
        /// Generic으로 해당 enum값 반환
        /// 사용법 : 변수명.Convert<EnumName>();
        /// </summary>
        public static T Convert<T>(this System.Enum value)
        {
            // Converts by name, so Color.Red becomes T.Red whatever its number. A name that T
            // lacks throws ArgumentException.
            return (T)System.Enum.Parse(typeof(T), value.ToString());
        }

        /// <summary>
        /// StringValue Attribute 값 반환
        /// 사용법: 변수명.ToStringValue();
        /// </summary>
        public static string ToStringValue(this System.Enum value)
        {
            string result = null;
            EnumStringValue[] sValue = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(EnumStringValue), false) as EnumStringValue[];

            if (sValue.Length > 0)
            {
                result = sValue[0].Value;
            }
            return result;
        }

        /// <summary>
        /// DisplayValue Attribute값 반환
        /// 사용법: 변수명.ToDisplayValue();
        /// </summary>
        public static string ToDisplayValue(this System.Enum value)
        {
            string result = null;

            EnumDisplayValue[] dValue = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(EnumDisplayValue), false) as EnumDisplayValue[];

            if (dValue.Length > 0)
            {
                result = dValue[0].Value;
            }
            return result;
        }
    }
}
