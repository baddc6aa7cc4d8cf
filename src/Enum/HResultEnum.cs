namespace Elmetro.Ef.Broker.Enum
{
    /// <summary>
    /// HttpRequest의 전송 상태 결과
    /// </summary>
    public enum HResultEnum
    {
        /// <summary>
        /// FAILURE is declared first, so it is the default value until a result is set.
        /// </summary>
        FAILURE,
        /// <summary>
        /// SUCCESS must be set explicitly, since FAILURE is the default.
        /// </summary>
        SUCCESS
    }
}
