/*
 * Kinds of validation check, from None through Null, Type, Length, Value and Size.
 */
namespace Elmetro.Ef.Broker.Enum
{
    public enum HValidationTypeEnum
    {
        None,
        Null,
        Type,
        Length,
        Value,
        Size
    }
}
