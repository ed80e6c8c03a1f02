/*
 * Shows the maximum installment count beside product prices on catalog pages as a widget. The
 * constructor loads the installment-step formula once from the plugin settings. InvokeAsync takes
 * a product details or product overview model as widget data. It uses the product's
 * NcMaxInstallments custom property when present and otherwise derives the count from the product
 * price through GetMaximumInstallments. A positive count renders the ProductInfo view; every other
 * case, including a caught exception, renders empty content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Nop.Plugin.Payments.PayCenter;
using Nop.Plugin.Payments.PayCenter.Models;
using Nop.Services.Configuration;
using Nop.Services.Logging;
using Nop.Web.Framework.Components;
using Nop.Web.Models.Catalog;

namespace Nop.Plugin.Payments.PayCenter.Components
{
    [ViewComponent(Name = "WidgetPayCenterView")]
    public class WidgetPayCenterViewComponent : NopViewComponent
    {
        private readonly ILogger _logger;
        private readonly ISettingService _settingService;

        /// <summary>
        /// Set only in the constructor, so each component instance keeps the formula that was
        /// current when it was created.
        /// </summary>
        readonly string formula;

        public WidgetPayCenterViewComponent(ILogger logger,
            ISettingService settingService)
        {
            _logger = logger;
            _settingService = settingService;
            // Constructors cannot await, so the settings load is blocked on with .Result.
            formula = _settingService.LoadSettingAsync<PayCenterPaymentSettings>().Result.InstallmentsSteps;
        }  
        /// <summary>
        /// Same rule as at checkout: in "amount-count|amount-count", the first segment whose amount
        /// exceeds the price supplies the count, and no match gives 0.
        /// </summary>
        private int GetMaximumInstallments(string formula, decimal? productPrice)
        {
            // A product without a price value gets no installments.
            if (productPrice == null) return 0;
            Dictionary<decimal, int> steps = new Dictionary<decimal, int>();
            try
            {
                // A null formula throws here and is caught, giving 0.
                var split = formula.Split('|');
                foreach (var line in split)
                {                    
                        var opts = line.Split('-');
                        // A segment without '-' returns 0 for the whole formula instead of
                        // throwing.
                        if (opts.Length <= 1) return 0;
                        decimal price;
                        decimal.TryParse(opts[0], out price);
                        int installments;
                        int.TryParse(opts[1], out installments);
                        steps.Add(price, installments);
                    

                }
                var actual = steps.Where(c => c.Key > productPrice).FirstOrDefault().Value;
                return actual;
            }
            catch (Exception ex)
            {
                _logger.InsertLogAsync(Core.Domain.Logging.LogLevel.Error, "Could not calculate the number of installments", ex.Message);
                return 0;
            }

        }

        public async Task<IViewComponentResult> InvokeAsync(string widgetZone, object additionalData)
        {
            try
            {
                var pdm = additionalData as ProductDetailsModel;
                var pom = additionalData as ProductOverviewModel;

                // Null or any other widget data type renders nothing.
                if (pdm == null && pom == null) return Content("");

                int installments = 0;

                string customMaxInstallments;

                if (pdm != null)
                {
                    // A missing key leaves customMaxInstallments null, which selects the formula
                    // path.
                    pdm.CustomProperties.TryGetValue("NcMaxInstallments", out customMaxInstallments);
                    if (customMaxInstallments == null)
                    {
                        installments = GetMaximumInstallments(formula, pdm.ProductPrice.PriceValue);
                    }
                    else
                    {
                        // A per-product value bypasses the price rule; a non-numeric value throws,
                        // is caught below and renders nothing.
                        installments = int.Parse(customMaxInstallments);
                    }
                }

                if (pom != null)
                {
                    pom.CustomProperties.TryGetValue("NcMaxInstallments", out customMaxInstallments);
                    if (customMaxInstallments == null)
                    {
                        installments = GetMaximumInstallments(formula, pom.ProductPrice.PriceValue);
                    }
                    else
                    {
                        installments = int.Parse(customMaxInstallments);
                    }
                }


                // A count of zero or less, including an explicit "0" override, hides the widget.
                if (installments > 0)
                {
                    var model = new InstallmentModel();

                    model.Installments = installments;

                    return View("~/Plugins/Payments.PayCenter/Views/PaymentPayCenter/ProductInfo.cshtml",model);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged.
                await _logger.InsertLogAsync(Core.Domain.Logging.LogLevel.Error, "Could not show the number of installments",ex.Message);              
            }
            return Content("");
           
        }

    }
}
