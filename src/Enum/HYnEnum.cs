/*
 * Yes/no flag whose members carry their own letter, "Y" or "N", as EnumStringValue.
 */
using Elmetro.Ef.Broker.ElementModel;

namespace Elmetro.Ef.Broker.Enum
{
    public enum HYnEnum
    {
        [EnumStringValue("Y")]
        Y,
        [EnumStringValue("N")]
        N
    }
}
