/*
 * Lists the content types a request can declare, each tagged through EnumStringValue with its MIME
 * type string.
 */
using Elmetro.Ef.Broker.ElementModel;

namespace Elmetro.Ef.Broker.Enum
{
    /// <summary>
    /// ContentType 구분
    /// </summary>
    public enum HContentTypeEnum
    {
        [EnumStringValue("application/json")]
        ApplicationJson,        //Restful

        [EnumStringValue("application/xml")]
        ApplicationXml,         // Native Http

        [EnumStringValue("text/plain")]
        PlainText
    }
}
