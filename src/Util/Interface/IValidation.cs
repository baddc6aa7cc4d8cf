namespace Elmetro.Ef.Broker.Util.Interface
{
    /// <summary>
    /// ELMETRO 의 Validation이 구현된 하위 entity 의 추상 Validation
    /// </summary>
    public interface IValidation
    {
        // 실제 하는일
        void Validate();
    }
}
