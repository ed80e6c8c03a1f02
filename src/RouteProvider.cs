/*
 * Maps eight fixed URLs to actions of the PaymentPayCenter controller: seven under
 * Plugins/PaymentPayCenter and one, GetLicence, under Admin. The Pay and Error routes receive the
 * buyer when PostProcessPaymentAsync redirects after asking the bank for a ticket. The other
 * routes cover payment info, confirmation, success, cancel and NComplete.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Nop.Web.Framework.Mvc.Routing;

namespace Nop.Plugin.Payments.PayCenter
{
    public class RouteProvider : IRouteProvider
    {
        public void RegisterRoutes(IEndpointRouteBuilder endpointRouteBuilder)
        {
            endpointRouteBuilder.MapControllerRoute("Plugin.Payments.PayCenter.PaymentInfo", "Plugins/PaymentPayCenter/PaymentInfo",
                 new { controller = "PaymentPayCenter", action = "PaymentInfo" });

            endpointRouteBuilder.MapControllerRoute("Plugin.Payments.PayCenter.Confirmation", "Plugins/PaymentPayCenter/Confirmation",
                 new { controller = "PaymentPayCenter", action = "Confirmation" });

            // Pay and Error are the targets of the literal redirect URLs in
            // PostProcessPaymentAsync, so their paths must stay in step with those strings.
            endpointRouteBuilder.MapControllerRoute("Plugin.Payments.PayCenter.Pay", "Plugins/PaymentPayCenter/Pay",
                 new { controller = "PaymentPayCenter", action = "Pay" });

            endpointRouteBuilder.MapControllerRoute("Plugin.Payments.PayCenter.Success", "Plugins/PaymentPayCenter/Success",
                 new { controller = "PaymentPayCenter", action = "Success" });

            endpointRouteBuilder.MapControllerRoute("Plugin.Payments.PayCenter.Error", "Plugins/PaymentPayCenter/Error",
                 new { controller = "PaymentPayCenter", action = "Error" });

            endpointRouteBuilder.MapControllerRoute("Plugin.Payments.PayCenter.NComplete", "Plugins/PaymentPayCenter/NComplete",
                 new { controller = "PaymentPayCenter", action = "NComplete" });

            endpointRouteBuilder.MapControllerRoute("Plugin.Payments.PayCenter.Cancel", "Plugins/PaymentPayCenter/Cancel",
                 new { controller = "PaymentPayCenter", action = "Cancel" });

            // The only route under Admin rather than Plugins.
            endpointRouteBuilder.MapControllerRoute("Plugin.Payments.PayCenter.GetLicence", "Admin/PaymentPayCenter/GetLicence",
                 new { controller = "PaymentPayCenter", action = "GetLicence" });
        }

        /// <summary>
        /// A negative priority places this provider after providers with higher priority.
        /// </summary>
        public int Priority => -1;
    }
}
