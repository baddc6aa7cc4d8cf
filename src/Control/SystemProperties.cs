using System.Runtime.InteropServices;

namespace Elmetro.Ef.Broker.Control
{
    /// <summary>
    /// Common.Properties 의 형식. 호출되는 멤버가 없다.
    /// </summary>
    [Guid("0B7C2E7A-5B7E-4C36-9C55-2F0A2B1D7E11")]
    public class SystemProperties
    {
    }
}
