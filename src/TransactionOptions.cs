/*
 * Carries one order code string as a settable property.
 */
namespace Nop.Plugin.Payments.PayCenter
{
    public class TransactionOptions
    {
        public string ordercode { get; set; }
    }
}
