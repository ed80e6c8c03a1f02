using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace Nop.Plugin.Payments.PayCenter.Models
{
    /// <summary>
    /// These are the values sent to the bank's payment page for one order. AcquirerId and PosId are
    /// ints here, so the text kept in ConfigurationModel must parse as whole numbers before it can
    /// be copied in.
    /// </summary>
    public record PayModel : BaseNopModel
    {
        /// <summary>
        /// The Web address to post the basic request
        /// </summary>
        public string BankURL { get; set; }

        /// <summary>
        /// The unique ID provided by the Issuer
        /// </summary>
        public int AcquirerId { get; set; }

        /// <summary>
        /// The unique Merchant ID. When more Merchant ID's are used please contact PayCenter.
        /// </summary>
        public int MerchantID { get; set; }

        /// <summary>
        /// The unique Sub ID. When more Merchant ID's are used please contact PayCenter.
        /// </summary>
        public int PosId { get; set; }

        /// <summary>
        /// The Username, as provided by PayCenter.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// The Order number for this transaction. Please remember to make it unique!
        /// </summary>
        public string orderid { get; set; }
    }
}
