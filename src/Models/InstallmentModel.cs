using Nop.Web.Framework.Models;

namespace Nop.Plugin.Payments.PayCenter.Models
{
    /// <summary>
    /// The most instalments that a product can be paid in.
    /// </summary>
    public record InstallmentModel : BaseNopModel
    {
        public int Installments { get; set; }
    }
}
