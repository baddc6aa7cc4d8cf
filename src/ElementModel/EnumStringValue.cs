/*
 * An attribute holding one string, which EnumExtension.ToStringValue reads back from the enum
 * member it decorates.
 */
using System;
using System.Runtime.InteropServices;

namespace Elmetro.Ef.Broker.ElementModel
{
    [Guid("9E4EBB37-043F-4CB5-9FAE-3FA2E70EDECE")]
    public class EnumStringValue : Attribute
    {

        private string _value;

        public EnumStringValue(string value)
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
