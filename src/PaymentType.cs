namespace Nop.Plugin.Payments.PayCenter
{
    /// <summary>
    /// Represents the default payment card
    /// </summary>
    public enum PaymentType
    {
        Visa,
        MasterCard,
        Maestro,
        AmericanExpress,
        Diners
    }
}
