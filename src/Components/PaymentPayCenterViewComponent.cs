/*
 * Offers a cart-based choice of installment plans on the checkout payment form. InvokeAsync reads
 * the current customer's shopping cart and has the order total service compute the cart total. It
 * passes that total and the configured installment steps to GetMaximumInstallments, which returns
 * the highest installment count allowed for that amount. When the count is positive, the model's
 * select list gets a one-time option and then one option for each count from 2 up to the maximum,
 * each showing the monthly amount; otherwise the view gets an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Nop.Core;
using Nop.Plugin.Payments.PayCenter.Models;
using Nop.Services.Localization;
using Nop.Services.Logging;
using Nop.Services.Orders;
using Nop.Web.Framework.Components;

namespace Nop.Plugin.Payments.PayCenter.Components
{
    [ViewComponent(Name = "PaymentPayCenter")]
    public class PaymentPayCenterViewComponent : NopViewComponent
    {
        /// <summary>
        /// Its InstallmentsSteps value holds the amount-to-count rules parsed by
        /// GetMaximumInstallments.
        /// </summary>
        private readonly PayCenterPaymentSettings _payCenterPaymentSettings;
        private readonly IWorkContext _workContext;
        private readonly IOrderTotalCalculationService _orderTotalCalculationService;
        private readonly ILocalizationService _localizationService;
        private readonly IShoppingCartService _shoppingCartService;
        private readonly ILogger _logger;


        public PaymentPayCenterViewComponent(PayCenterPaymentSettings payCenterPaymentSettings,
            IWorkContext workContext,
            IOrderTotalCalculationService orderTotalCalculationService,
            ILocalizationService localizationService,
            IShoppingCartService shoppingCartService,
            ILogger logger)
        {
            _payCenterPaymentSettings = payCenterPaymentSettings;
            _workContext = workContext;
            _orderTotalCalculationService = orderTotalCalculationService;
            _localizationService = localizationService;
            _shoppingCartService = shoppingCartService;
            _logger = logger;

        }


        /// <returns>A task that represents the asynchronous operation</returns>
        public async Task<IViewComponentResult> InvokeAsync()
        {
            var model = new PaymentInfoModel();
            var customer = await _workContext.GetCurrentCustomerAsync();

            // Only the ShoppingCart type is loaded, so wishlist items never affect the total or
            // the installment count.
            var cart = await _shoppingCartService.GetShoppingCartAsync(customer, Core.Domain.Orders.ShoppingCartType.ShoppingCart);
       
            (decimal? orderTotal, _, List<Core.Domain.Discounts.Discount> appliedDiscounts,
            List<AppliedGiftCard> appliedGiftCards, _,
            decimal redeemedRewardPoints) = await _orderTotalCalculationService.GetShoppingCartTotalAsync(cart);

            // orderTotal is null when the total cannot be computed; GetMaximumInstallments then
            // returns 0 and no options are offered. Of the deconstructed values, only the total is
            // read.
            int installments = 0;

            // A blank setting skips parsing and leaves the count at 0.
            if (!string.IsNullOrWhiteSpace(_payCenterPaymentSettings.InstallmentsSteps))
            {
                installments = GetMaximumInstallments(_payCenterPaymentSettings.InstallmentsSteps, orderTotal);
            }

            if (installments > 0)
            {
                var oneTimeText = await _localizationService.GetResourceAsync("Plugins.Payments.PayCenter.Fields.OneTime");
                var nointerestText = await _localizationService.GetResourceAsync("Plugins.Payments.PayCenter.Fields.WithNoInstallments");
                var installmentType = await _localizationService.GetResourceAsync("Plugins.Payments.PayCenter.Fields.InterestFree");
                // The one-time entry's value is the localized no-installments text, not a number,
                // while every later entry posts its count.
                model.Installments.Add(new SelectListItem() { Text = oneTimeText, Value = nointerestText });
                model.installmentTitle = string.Format(await _localizationService.GetResourceAsync("Plugins.Payments.PayCenter.Fields.InterestInfo"),
                    installmentType);
                string text = await _localizationService.GetResourceAsync("Plugins.Payments.PayCenter.Fields.installmentsTitle");
                // The loop starts at 2 because the first entry already covers a single payment, so
                // a maximum of 1 yields only that entry. Example: a total of 300 and a maximum of
                // 3 give 150.00 over 2 and 100.00 over 3.
                for (int x = 2; x < installments + 1; x++)
                {
                    // orderTotal.Value has a value here because installments is only positive for
                    // a non-null total. The two-decimal monthly amount fills {0} and the count
                    // fills {1}.
                    model.Installments.Add(new SelectListItem() { Text = string.Format(text, (orderTotal.Value / x).ToString("F2"),x.ToString()), Value = x.ToString() });
                }

            }
            
   
            return View("~/Plugins/Payments.PayCenter/Views/PaymentPayCenter/PaymentInfo.cshtml", model);

        }

        /// <summary>
        /// Parses a formula such as "100-3|500-6", where '|' separates amount-count segments. It
        /// returns the count of the first segment whose amount exceeds the cart total, so each
        /// amount acts as an upper bound. With that formula, 50 gives 3, 250 gives 6, and 600
        /// matches nothing and gets 0 from the default pair.
        /// </summary>
        private int GetMaximumInstallments(string formula,decimal? cart)
        {
            if(cart==null) return 0;
            Dictionary<decimal,int> steps=new Dictionary<decimal,int>();
            try
            {
                var split = formula.Split('|');
                foreach(var line in split)
                {
                    var opts = line.Split('-');
                    decimal price;
                    // Parsing follows the current culture's number format, and an unparsable
                    // amount or count becomes 0.
                    decimal.TryParse(opts[0],out price);
                    int installments;
                    int.TryParse(opts[1], out installments);
                    // A repeated amount makes Add throw, and a segment without '-' makes opts[1]
                    // throw; both go to the catch and yield 0.
                    steps.Add(price, installments);
                }
                // Segments are tested in the dictionary's enumeration order, not sorted by amount,
                // so their order in the setting decides which bound matches first.
                var actual = steps.Where(c => c.Key > cart).FirstOrDefault().Value;
                return actual;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the caller gets 0, which means no
                // installment options.
                _logger.InsertLogAsync(Core.Domain.Logging.LogLevel.Error, "Could not calculate the number of installments",ex.Message);
                return 0;
            }
       
        }
    }
}
