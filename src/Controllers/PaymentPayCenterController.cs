/*
 * Serves the PayCenter plugin's pages: the admin settings form, a licence query, the checkout view
 * component, the Pay page built from the bank settings and an order id, and the pages the bank's
 * results lead back to. Configure reads and writes PayCenterPaymentSettings through the setting
 * service, while Pay and Success read the settings instance injected for the request. Success is
 * the only action that changes an order: it stores the approval code and, depending on
 * TransactMode, marks the order authorized or paid before redirecting to Confirmation. Declines,
 * cancellations and ticket errors all end in the Confirmation view with an error description and
 * no change to the order.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Nop.Core;
using Nop.Plugin.Payments.PayCenter.Models;
using Nop.Services.Configuration;
using Nop.Services.Orders;
using Nop.Web.Framework;
using Nop.Web.Framework.Controllers;
using Nop.Web.Framework.Mvc.Filters;

namespace Nop.Plugin.Payments.PayCenter.Controllers
{
    public class PaymentPayCenterController : BasePaymentController
    {
        #region Fields

        /// <summary>
        /// Views are given by full path, so MVC's usual lookup by controller name is not used for
        /// them.
        /// </summary>
        private const string ViewsPath = "~/Plugins/Payments.PayCenter/Views/PaymentPayCenter/";
        private readonly ISettingService _settingService;
        private readonly IOrderService _orderService;
        private readonly IOrderProcessingService _orderProcessingService;
        private readonly IWorkContext _workContext;
        /// <summary>
        /// This is the instance loaded for the current request; Configure loads settings afresh
        /// through the setting service instead of using it, so it sees what it has just saved.
        /// </summary>
        private readonly PayCenterPaymentSettings _payCenterPaymentSettings;
        private readonly PayCenterPaymentProcessor _payCenterPaymentProcessor;

        #endregion

        #region Ctor

        public PaymentPayCenterController(ISettingService settingService,
            IOrderService orderService,
            IOrderProcessingService orderProcessingService,
            IWorkContext workContext,
            PayCenterPaymentSettings payCenterPaymentSettings,
            PayCenterPaymentProcessor payCenterPaymentProcessor)
        {
            _settingService = settingService;
            _orderService = orderService;
            _orderProcessingService = orderProcessingService;
            _workContext = workContext;
            _payCenterPaymentSettings = payCenterPaymentSettings;
            _payCenterPaymentProcessor = payCenterPaymentProcessor;
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Lists every value of the enum with its integer as Id and its name as text; for
        /// TransactMode this gives 0 Pending, 1 Authorize and 2 AuthorizeAndCapture.
        /// </summary>
        private static SelectList EnumSelectList<TEnum>() where TEnum : struct, Enum
        {
            return new SelectList(Enum.GetValues<TEnum>().Select(value => new { Id = Convert.ToInt32(value), Name = value.ToString() }), "Id", "Name");
        }

        /// <summary>
        /// A post brings back only the chosen ids, so the lists are built anew before each showing.
        /// </summary>
        private IActionResult ConfigureView(ConfigurationModel model)
        {
            model.TransactModeValues = EnumSelectList<TransactMode>();
            model.PaymentTypeValues = EnumSelectList<PaymentType>();
            model.RequestTypeValues = EnumSelectList<RequestType>();
            return View(ViewsPath + "Configure.cshtml", model);
        }

        private IActionResult ConfirmView(ConfirmModel model)
        {
            return View(ViewsPath + "Confirmation.cshtml", model);
        }

        #endregion

        #region Methods

        [AuthorizeAdmin]
        [Area(AreaNames.ADMIN)]
        public async Task<IActionResult> Configure()
        {
            // Enums go to the form as their integer ids and the numeric ids as text, matching the
            // select lists and the string fields that the post parses back.
            var settings = await _settingService.LoadSettingAsync<PayCenterPaymentSettings>();
            return ConfigureView(new ConfigurationModel
            {
                AdditionalFee = settings.AdditionalFee,
                TransactModeId = (int)settings.TransactMode,
                PaymentTypeId = (int)settings.PaymentType,
                RequestTypeId = (int)settings.RequestType,
                AcquirerId = settings.AcquirerId.ToString(),
                MerchantID = settings.MerchantID,
                PosId = settings.PosId.ToString(),
                Username = settings.Username,
                Password = settings.Password,
                CurrencyCode = settings.CurrencyCode.ToString(),
                ShopName = settings.ShopName,
                BankURL = settings.BankURL,
                ConfirmationPwd = settings.ConfirmationPwd,
                ExpirePreauth = settings.ExpirePreauth,
                ActivationCode = settings.ActivationCode,
                InstallmentsSteps = settings.InstallmentsSteps
            });
        }

        [HttpPost]
        [AuthorizeAdmin]
        [Area(AreaNames.ADMIN)]
        public async Task<IActionResult> Configure(ConfigurationModel model)
        {
            // AcquirerId and PosId must parse as whole numbers; a failure adds a field error and
            // the form comes back with the posted values and nothing saved, so for example "12a"
            // as PosId keeps the stored PosId.
            if (!int.TryParse(model.AcquirerId, out var acquirerId))
                ModelState.AddModelError(nameof(model.AcquirerId), "AcquirerId must be a whole number");
            if (!int.TryParse(model.PosId, out var posId))
                ModelState.AddModelError(nameof(model.PosId), "PosId must be a whole number");
            // IsValid also counts errors from model binding, not only the two added above.
            if (!ModelState.IsValid)
                return ConfigureView(model);

            var settings = await _settingService.LoadSettingAsync<PayCenterPaymentSettings>();
            settings.AdditionalFee = model.AdditionalFee;
            // The ids are cast as they arrive; the select lists built by EnumSelectList only offer
            // defined values.
            settings.TransactMode = (TransactMode)model.TransactModeId;
            settings.PaymentType = (PaymentType)model.PaymentTypeId;
            settings.RequestType = (RequestType)model.RequestTypeId;
            settings.AcquirerId = acquirerId;
            settings.MerchantID = model.MerchantID;
            settings.PosId = posId;
            settings.Username = model.Username;
            settings.Password = model.Password;
            // Unlike the two ids, CurrencyCode adds no form error: text that is not a whole number
            // is saved as 0.
            settings.CurrencyCode = int.TryParse(model.CurrencyCode, out var currencyCode) ? currencyCode : 0;
            settings.ShopName = model.ShopName;
            settings.BankURL = model.BankURL;
            settings.ConfirmationPwd = model.ConfirmationPwd;
            settings.ExpirePreauth = model.ExpirePreauth;
            settings.ActivationCode = model.ActivationCode;
            settings.InstallmentsSteps = model.InstallmentsSteps;
            await _settingService.SaveSettingAsync(settings);

            // Reloads the settings and rebuilds the form, so the page shows what was stored rather
            // than what was posted.
            return await Configure();
        }

        [AuthorizeAdmin]
        public IActionResult GetLicence()
        {
            // Answers with the processor's licence type by its enum name inside a JSON object
            // under "licence".
            return Json(new { licence = _payCenterPaymentProcessor.LicenceType.ToString() });
        }

        public IActionResult PaymentInfo()
        {
            // Renders the view component type the processor names, the same type the store's
            // checkout gets from GetPublicViewComponent.
            return ViewComponent(_payCenterPaymentProcessor.GetPublicViewComponent());
        }

        public IActionResult Pay(string orderid)
        {
            // The page gets the bank URL, the three ids and the username but no password, and
            // orderid is passed on exactly as given.
            return View(ViewsPath + "Pay.cshtml", new PayModel
            {
                BankURL = _payCenterPaymentSettings.BankURL,
                AcquirerId = _payCenterPaymentSettings.AcquirerId,
                MerchantID = _payCenterPaymentSettings.MerchantID,
                PosId = _payCenterPaymentSettings.PosId,
                Username = _payCenterPaymentSettings.Username,
                orderid = orderid
            });
        }

        /// <summary>
        /// The bank's post after a payment; only ResultCode 0 with StatusFlag Success is approved.
        /// </summary>
        public async Task<IActionResult> Success(string resultCode, string statusFlag, string responseDescription, string merchantReference, string approvalCode)
        {
            // Any other pair, including a missing field, counts as a decline and goes to NComplete
            // without touching the order.
            if (resultCode != "0" || statusFlag != "Success")
                return NComplete(responseDescription, merchantReference);

            // merchantReference has to be the order id in digits; int.Parse throws on anything
            // else.
            var order = await _orderService.GetOrderByIdAsync(int.Parse(merchantReference));
            order.AuthorizationTransactionCode = approvalCode;
            await _orderService.UpdateOrderAsync(order);
            // TransactMode picks the step: Authorize marks the order authorized,
            // AuthorizeAndCapture marks it paid and Pending leaves its status as it is; each step
            // runs only when the order processing service allows it for the order's current
            // status.
            if (_payCenterPaymentSettings.TransactMode == TransactMode.Authorize && _orderProcessingService.CanMarkOrderAsAuthorized(order))
                await _orderProcessingService.MarkAsAuthorizedAsync(order);
            if (_payCenterPaymentSettings.TransactMode == TransactMode.AuthorizeAndCapture && _orderProcessingService.CanMarkOrderAsPaid(order))
                await _orderProcessingService.MarkOrderAsPaidAsync(order);

            // Redirecting instead of rendering keeps a refresh of the result page from running the
            // order updates again.
            return RedirectToRoute("Plugin.Payments.PayCenter.Confirmation", new { orderid = order.Id });
        }

        /// <summary>
        /// A declined payment: the order stays unpaid, so the customer can pay again.
        /// </summary>
        public IActionResult NComplete(string responseDescription, string merchantReference)
        {
            // A reference that is not a number leaves OrderId at 0; the description is shown
            // either way.
            int.TryParse(merchantReference, out var orderId);
            return ConfirmView(new ConfirmModel { OrderId = orderId, ErrorDescription = responseDescription });
        }

        /// <summary>
        /// The customer left the bank's page; the order stays unpaid.
        /// </summary>
        public IActionResult Cancel(string responseDescription, string merchantReference)
        {
            // Handled exactly as a decline.
            return NComplete(responseDescription, merchantReference);
        }

        /// <summary>
        /// The ticket was refused; res is the bank's description.
        /// </summary>
        public IActionResult Error(string res)
        {
            // No order is known here, so OrderId stays 0.
            return ConfirmView(new ConfirmModel { ErrorDescription = res });
        }

        public async Task<IActionResult> Confirmation(int orderid)
        {
            var order = await _orderService.GetOrderByIdAsync(orderid);
            var customer = await _workContext.GetCurrentCustomerAsync();
            // The order must belong to the current customer: a missing order, another customer's
            // order or no current customer all give 404.
            if (order == null || order.CustomerId != customer?.Id)
                return NotFound();

            return ConfirmView(new ConfirmModel { OrderId = order.Id, AuthCode = order.AuthorizationTransactionCode });
        }

        #endregion
    }
}
