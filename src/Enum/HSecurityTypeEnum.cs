namespace Elmetro.Ef.Broker.Enum
{
    /// <summary>
    /// TLS is declared first, so it is the default value of the enum.
    /// </summary>
    public enum HSecurityTypeEnum
    {
        /// <summary>
        /// HTTPS - API
        /// </summary>
        TLS,
        
        /// <summary>
        /// HTTP - API
        /// </summary>
        NonTLS,

        /// <summary>
        /// HTTPS - client certificate (P12)
        /// </summary>
        P12
    }
}
