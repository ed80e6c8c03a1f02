/*
 * Carries an order id together with an authorization code and an error description as a
 * BaseNopModel record.
 */
using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace Nop.Plugin.Payments.PayCenter.Models
{
    public record ConfirmModel : BaseNopModel
    {
        public int OrderId { get; set; }
        public string AuthCode { get; set; }
        public string ErrorDescription { get; set; }
    }
}
