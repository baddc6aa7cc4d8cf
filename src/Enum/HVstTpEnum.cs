/*
 * Visit kind: Inpatient carries code "1" and Outpatient "2"; None has no EnumStringValue.
 */
using Elmetro.Ef.Broker.ElementModel;

namespace Elmetro.Ef.Broker.Enum
{
    public enum HVstTpEnum
    {
        None,
        [EnumStringValue("1")]
        Inpatient,
        [EnumStringValue("2")]
        Outpatient
    }
}
