/*
 * Tags Request with code "01" and Sendback with "02" through EnumStringValue.
 */
using Elmetro.Ef.Broker.ElementModel;

namespace Elmetro.Ef.Broker.Enum
{
    public enum HReqSdbkTpEnum
    {
        [EnumStringValue("")]
        All,
        [EnumStringValue("01")]
        Request,
        [EnumStringValue("02")]
        Sendback
    }
}
