using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using Nop.Web.Framework.Models;

namespace Nop.Plugin.Payments.PayCenter.Models
{
    /// <summary>
    /// The instalment choices shown at checkout; an empty list shows none.
    /// </summary>
    public record PaymentInfoModel : BaseNopModel
    {
        public IList<SelectListItem> Installments { get; set; } = new List<SelectListItem>();
        public string installmentTitle { get; set; }
    }
}
