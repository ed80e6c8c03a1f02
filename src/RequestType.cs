namespace Nop.Plugin.Payments.PayCenter
{
    /// <summary>
    /// Represents the kind of ticket request: a sale settled at once, or an amount held for later completion
    /// </summary>
    public enum RequestType
    {
        Buy,
        PreAuthorize
    }
}
