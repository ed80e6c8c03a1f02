namespace Nop.Plugin.Payments.PayCenter
{
    /// <summary>
    /// Represents the payment status that a successful payment marks the order with
    /// </summary>
    public enum TransactMode
    {
        Pending,
        Authorize,
        AuthorizeAndCapture
    }
}
