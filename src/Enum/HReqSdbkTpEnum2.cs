/*
 * Has the same members and string codes as HReqSdbkTpEnum, Request "01" and Sendback "02", as a
 * separate type.
 */
using Elmetro.Ef.Broker.ElementModel;

namespace Elmetro.Ef.Broker.Enum
{
    public enum HReqSdbkTpEnum2
    {
        [EnumStringValue("")]
        All,
        [EnumStringValue("01")]
        Request,
        [EnumStringValue("02")]
        Sendback
    }
}
