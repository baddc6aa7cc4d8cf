/*
 * An attribute holding one string, which EnumExtension.ToDisplayValue reads back from the enum
 * member it decorates.
 */
using System;
using System.Runtime.InteropServices;

namespace Elmetro.Ef.Broker.ElementModel
{
    [Guid("113FBB8A-D79B-4BC9-831E-BAD0A72AD57C")]
    public class EnumDisplayValue : Attribute
    {

        private string _value;

        public EnumDisplayValue(string value)
        {
            _value = value;
        }

        public string Value
        {
            get
            {
                return _value;
            }
        }
    }
}
