/*
 * Names the HTTP methods a request can use; each member's EnumStringValue is the uppercase method
 * name itself.
 */
using Elmetro.Ef.Broker.ElementModel;

namespace Elmetro.Ef.Broker.Enum
{
    public enum HHttpRequestMethodEnum
    {
        [EnumStringValue("POST")]
        POST,

        [EnumStringValue("GET")]
        GET,
        
        [EnumStringValue("PUT")]
        PUT,

        [EnumStringValue("DELETE")]
        DELETE
    }
}
