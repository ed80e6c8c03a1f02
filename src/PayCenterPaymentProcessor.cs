/*
 * Connects a nopCommerce store to a bank's card payment service that works by redirecting the
 * buyer. After an order is placed, PostProcessPaymentAsync loads the order's customer and billing
 * address and builds a ticket request from the saved PayCenterPaymentSettings. It sends that
 * request to the SOAP ticketing service, logs the exchange, and redirects the buyer to the
 * plugin's Pay or Error page. A licence result is computed once in the constructor, and
 * HidePaymentMethodAsync uses it to decide whether the method is offered. Capture, refund, void
 * and recurring calls return errors, and InstallAsync and UninstallAsync add and remove the
 * settings and locale strings.
 */
using Microsoft.AspNetCore.Http;
using Nop.Core;
using Nop.Core.Domain.Orders;
using Nop.Core.Domain.Payments;
using Nop.Plugin.Payments.PayCenter;
using Nop.Services.Configuration;
using Nop.Services.Customers;
using Nop.Services.Localization;
using Nop.Services.Logging;
using Nop.Services.Orders;
using Nop.Services.Payments;
using Nop.Services.Plugins;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Nop.Plugin.Payments.PayCenter
{
    /// <summary>
    /// PayCenter payment processor
    /// </summary>
    public class PayCenterPaymentProcessor : BasePlugin, IPaymentMethod
    {
        #region Fields

        /// <summary>
        /// Loaded settings; PostProcessPaymentAsync reads every gateway value and the ticketing
        /// address from them, and the constructor reads the activation code.
        /// </summary>
        private readonly PayCenterPaymentSettings _payCenterPaymentSettings;
        private readonly ISettingService _settingService;
        private readonly IWebHelper _webHelper;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IPaymentService _paymentService;
        /// <summary>
        /// Static, so one counter is shared by every instance in the process; it starts at zero.
        /// </summary>
        public static int _retries = 0;
        private readonly ILocalizationService _localizationService;
        /// <summary>
        /// Overwritten by each PostProcessPaymentAsync call, so it holds the last ticket request
        /// this instance sent.
        /// </summary>
        public ServiceReference.TicketRequest _ticketRequest = null;
        public ServiceReference.TicketResponse _ticketResponse = null;
        /// <summary>
        /// Created and closed inside PostProcessPaymentAsync for each ticket; outside that call it
        /// is null or the last client used.
        /// </summary>
        ServiceReference.TicketingServiceSoapClient _ticketService = null;
        private readonly ICustomerService _customerService;
        private readonly ILogger _logger;
        private readonly IOrderTotalCalculationService _orderTotalCalculationService;
        /// <summary>
        /// Product code and version, passed to the licence check in the constructor together with
        /// the store location and activation code.
        /// </summary>
        private readonly string ModuleSku = "NC-SW-005";
        private readonly string Ver = "4.6";
        /// <summary>
        /// Set once when the processor is built; this instance never re-runs the check, so only a
        /// newly built processor sees a changed activation code.
        /// </summary>
        private LicType _licenceType;
        #endregion

        #region Ctor

        /// <summary>
        /// Every dependency arrives through dependency injection, and the licence check also runs
        /// here, once per instance.
        /// </summary>
        public PayCenterPaymentProcessor(PayCenterPaymentSettings PayCenterPaymentSettings,
            ICustomerService customerService,
            ILogger logger,
            
            ISettingService settingService,
            IHttpContextAccessor httpContextAccessor,
            IPaymentService paymentService,
            IWebHelper webHelper,
            ILocalizationService localizationService,
            IOrderTotalCalculationService orderTotalCalculationService
            )
        {
            this._payCenterPaymentSettings = PayCenterPaymentSettings;
            this._settingService = settingService;
            this._httpContextAccessor = httpContextAccessor;
            this._paymentService = paymentService;
            this._webHelper = webHelper;
            this._customerService = customerService;
            this._localizationService = localizationService;
            this._logger = logger;
            // Must stay after the assignments of _webHelper and the settings field, which it
            // reads; its result is what HidePaymentMethodAsync and LicenceType expose.
            this._licenceType = MyCrypto.Check(_webHelper.GetStoreLocation(), this.ModuleSku, Ver, _payCenterPaymentSettings.ActivationCode);
            this._orderTotalCalculationService = orderTotalCalculationService;
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Builds a 14-character code of the form XXXX-XXXX-XXXX. It appends a fixed suffix, hashes
        /// the ASCII bytes with MD5, keeps the first 12 hex characters and joins them in groups of
        /// four with dashes. checkISok compares this value with a supplied code.
        /// </summary>
        private string crypto2Hash(string text2hash)
        {
            text2hash += "Pay_Center_module";

            byte[] Code_Text;
            // ASCII encoding turns any non-ASCII character into '?', so inputs that differ only in
            // such characters hash alike.
            byte[] PTextBytes = ASCIIEncoding.ASCII.GetBytes(text2hash);

            Code_Text = new MD5CryptoServiceProvider().ComputeHash(PTextBytes);

            // ByteArrayToString gives 30 hex characters for the 16-byte digest, of which only the
            // first 12 are used.
            string hashCode = ByteArrayToString(Code_Text).Substring(0, 12);
            return hashCode.Substring(0, 4) + "-" + hashCode.Substring(4, 4) + "-" + hashCode.Substring(8, 4);
        }

        /// <summary>
        /// Returns the MD5 digest of the input's ASCII bytes as 32 uppercase hex characters.
        /// PostProcessPaymentAsync sends the stored password in this form as the ticket request's
        /// Password.
        /// </summary>
        private static string CalculateMD5Hash(string input)
        {
            // step 1, calculate MD5 hash from input
            MD5 md5 = MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            // step 2, convert byte array to hex string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // X2 gives two uppercase hex digits per byte with a leading zero, e.g. 10 becomes
                // 0A.
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }
        /// <summary>
        /// True only when the code equals crypto2Hash of the store location read with
        /// GetStoreLocation(false); any other text, including null, gives false.
        /// </summary>
        public bool checkISok(string code)
        {
            return (this.crypto2Hash(_webHelper.GetStoreLocation(false)) == code);

        }

        /// <summary>
        /// Writes bytes as two-digit uppercase hex. The loop bound is Length - 1, so the last byte
        /// is left out, and an empty array gives an empty string.
        /// </summary>
        private string ByteArrayToString(byte[] arrInput)
        {
            int i;
            StringBuilder sOutput = new StringBuilder(arrInput.Length);
            for (i = 0; i < arrInput.Length - 1; i++)
            {
                sOutput.Append(arrInput[i].ToString("X2"));
            }
            return sOutput.ToString();
        }

        /// <summary>
        /// Returns the Base64 form of the SHA-1 digest of the UTF-8 bytes of str, 28 characters for
        /// the 20-byte digest. Any exception, such as from a null str, is swallowed and the empty
        /// string is returned.
        /// </summary>
        public static string HashCode(string str)
        {
            string hash = "";
            try
            {
                System.Security.Cryptography.SHA1 hasher = System.Security.Cryptography.SHA1.Create();
                System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();

                byte[] arrBytStringToConvert;
                arrBytStringToConvert = encoder.GetBytes(str);

                hasher.ComputeHash(arrBytStringToConvert);

                hash = Convert.ToBase64String(hasher.Hash);

            }
            catch (Exception)
            {
            }
            return hash;
        }



        #endregion

        #region Methods

        /// <summary>
        /// Gets Component
        /// </summary>
        /// <returns>View component type</returns>
        public Type GetPublicViewComponent()
        {
            // The component that renders the payment info at checkout.
            return typeof(Nop.Plugin.Payments.PayCenter.Components.PaymentPayCenterViewComponent);
        }

        /// <summary>
        /// Gets configuration page URL
        /// </summary>
        public override string GetConfigurationPageUrl()
        {
            // Store location followed by the admin path of the configuration action.
            return _webHelper.GetStoreLocation() + "Admin/PaymentPayCenter/Configure";
        }

        /// <summary>
        /// Process a payment
        /// </summary>
        /// <param name="processPaymentRequest">Payment info required for an order processing</param>
        /// <returns>Process payment result</returns>
        public Task<ProcessPaymentResult> ProcessPaymentAsync(ProcessPaymentRequest processPaymentRequest)
        {
            // Returns a result with no errors and does no payment work; the charge happens later,
            // when PostProcessPaymentAsync sends the buyer to the bank.
            return Task.FromResult(new ProcessPaymentResult());
        }


        /// <summary>
        /// Post process payment (used by payment gateways that require redirecting to a third-party URL)
        /// </summary>
        /// <param name="postProcessPaymentRequest">Payment info required for an order processing</param>
        public async Task PostProcessPaymentAsync(PostProcessPaymentRequest postProcessPaymentRequest)
        {
            // The stored order total is sent as the amount, unchanged.
            decimal orderTotal = postProcessPaymentRequest.Order.OrderTotal;

            // Customer and billing address come from the order's customer id; the address supplies
            // the postcode, city, first line, name and phone sent to the bank.
            var customer = await _customerService.GetCustomerByIdAsync(postProcessPaymentRequest.Order.CustomerId);
            var BillingAddr = await _customerService.GetCustomerBillingAddressAsync(customer);
            // Fixed country code, used for both the billing and the shipping country.
            string billCountry = "300";
            // The request uses the literal "B" for both state fields.
            string billZip = BillingAddr.ZipPostalCode;
            string billCity = BillingAddr.City;
            string billAddress = BillingAddr.Address1;

            // Transport security mode makes the SOAP client require HTTPS, so the ticketing service
            // address must be an https one.
            System.ServiceModel.BasicHttpBinding httpBinding = new System.ServiceModel.BasicHttpBinding() { Name = "TicketingServiceSoap" };
            httpBinding.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
            // The service address comes from settings, so changing TicketingServiceUrl switches
            // the target without a rebuild.
            System.ServiceModel.EndpointAddress EndPointAddress = new System.ServiceModel.EndpointAddress(_payCenterPaymentSettings.TicketingServiceUrl);
                // A new client is built for every payment and kept in the field.
                _ticketService = new ServiceReference.TicketingServiceSoapClient(httpBinding,EndPointAddress);

            // Shipping fields repeat the billing address, and one phone number prefixed with 30-
            // fills the home, mobile and work numbers. For Buy, RequestType is 00 and
            // ExpirePreauth 0. Any other request type sends 02 with the configured ExpirePreauth
            // converted to a byte, so a value outside 0-255 throws OverflowException before the
            // service is called. The order id goes in both MerchantReference and Parameters, e.g.
            // order 1234 gives 1234 and OrderID=1234.
            _ticketRequest = new ServiceReference.TicketRequest()
            {
                AcquirerId = _payCenterPaymentSettings.AcquirerId,
                Amount = orderTotal,
                Bnpl = 0,
                CurrencyCode = 978,
                ExpirePreauth = _payCenterPaymentSettings.RequestType == RequestType.Buy ? Convert.ToByte(0) : Convert.ToByte(_payCenterPaymentSettings.ExpirePreauth),
                Installments = 0,
                MerchantId = _payCenterPaymentSettings.MerchantID,
                MerchantReference = postProcessPaymentRequest.Order.Id.ToString(),
                Parameters = "OrderID=" + postProcessPaymentRequest.Order.Id.ToString(),
                Password = CalculateMD5Hash(_payCenterPaymentSettings.Password),
                PosId = _payCenterPaymentSettings.PosId,
                RequestType = _payCenterPaymentSettings.RequestType == RequestType.Buy ? "00" : "02",
                Username = _payCenterPaymentSettings.Username,
                BillAddrCity = billCity,
                BillAddrCountry = billCountry,
                BillAddrLine1 = billAddress,
                BillAddrPostCode = billZip,
                BillAddrState = "B",
                ShipAddrCity = billCity,
                ShipAddrCountry = billCountry,
                ShipAddrLine1 = billAddress,
                ShipAddrPostCode = billZip,
                ShipAddrState = "B",
                CardholderName = BillingAddr.FirstName + " " + BillingAddr.LastName,
                Email = customer.Email,
                HomePhone = "30-" + BillingAddr.PhoneNumber,
                MobilePhone = "30-" + BillingAddr.PhoneNumber,
                WorkPhone = "30-" + BillingAddr.PhoneNumber,
            };

            // Synchronous call made outside the try below, so a network or SOAP fault leaves this
            // method with no redirect, and Close runs only after a successful call.
            var ticketResult = _ticketService.IssueNewTicket(_ticketRequest);
            _ticketService.Close();
            // Logging failures are swallowed so that they cannot stop the redirect that follows.
            try
            {
                // The request is serialized and re-parsed as a JSON node so that the Password
                // value can be replaced with *** before logging.
                var ticketJson = System.Text.Json.Nodes.JsonNode.Parse(System.Text.Json.JsonSerializer.Serialize(_ticketRequest));
                ticketJson["Password"] = "***";
                await _logger.InsertLogAsync(Core.Domain.Logging.LogLevel.Information, "PayCenter Ticket json", ticketJson.ToJsonString());
                await _logger.InsertLogAsync(Core.Domain.Logging.LogLevel.Information, "PayCenter Ticket result description ", ticketResult.ResultDescription);
                await _logger.InsertLogAsync(Core.Domain.Logging.LogLevel.Information, "PayCenter Ticket result code", ticketResult.ResultCode);
                await _logger.InsertLogAsync(Core.Domain.Logging.LogLevel.Information, "PayCenter TRANS Ticket ID", ticketResult.TranTicket);
                await _logger.InsertLogAsync(Core.Domain.Logging.LogLevel.Information, "PayCenter orderid", postProcessPaymentRequest.Order.Id.ToString());
            }
            catch (Exception)
            {
            }


            // Only the result code "0" counts as success. Any other code sends the buyer to the
            // error page with the bank's description, escaped, in the query string.
            if (ticketResult.ResultCode != "0")
            {
                _httpContextAccessor.HttpContext.Response.Redirect("/Plugins/PaymentPayCenter/Error?res=" + Uri.EscapeDataString(ticketResult.ResultDescription ?? ""));
            }
            else
            {
                // Success passes only the order id; the Pay route registered in RouteProvider
                // handles the next step.
                _httpContextAccessor.HttpContext.Response.Redirect("/Plugins/PaymentPayCenter/Pay?orderid=" + postProcessPaymentRequest.Order.Id.ToString());
            }
        }

        /// <summary>
        /// Gets a value indicating whether payment method should be hidden during checkout
        /// </summary>
        /// <param name="cart">Shopping cart</param>
        /// <returns>true - hide; false - display.</returns>
        public Task<bool> HidePaymentMethodAsync(IList<ShoppingCartItem> cart)
        {
            // Hides the method only when the constructor's licence check returned LicType.Error;
            // every other licence type leaves it visible.
            return Task.FromResult(_licenceType == LicType.Error);
        }

        /// <summary>
        /// Capture payment
        /// </summary>
        /// <param name="capturePaymentRequest">Capture payment request</param>
        /// <returns>Capture payment result</returns>
        public Task<CapturePaymentResult> CaptureAsync(CapturePaymentRequest capturePaymentRequest)
        {
            // The error is returned rather than thrown, in line with SupportCapture being false.
            var result = new CapturePaymentResult();
            result.Errors.Add("Capture method not supported");
            return Task.FromResult(result);
        }

        /// <summary>
        /// Gets additional handling fee
        /// </summary>
        /// <param name="cart">Shoping cart</param>
        /// <returns>Additional handling fee</returns>
        public async Task<decimal> GetAdditionalHandlingFeeAsync(IList<ShoppingCartItem> cart)
        {
            // The AdditionalFee setting is passed with false as the percentage flag, so it is
            // added as a fixed amount rather than a percent of the cart.
            return await _orderTotalCalculationService.CalculatePaymentAdditionalFeeAsync(cart,
                _payCenterPaymentSettings.AdditionalFee, false);
        }

        /// <summary>
        /// Refunds a payment
        /// </summary>
        /// <param name="refundPaymentRequest">Request</param>
        /// <returns>Result</returns>
        public Task<RefundPaymentResult> RefundAsync(RefundPaymentRequest refundPaymentRequest)
        {
            var result = new RefundPaymentResult();
            // Returned as an error result, in line with SupportRefund being false.
            result.Errors.Add("Refund method not supported");
            return Task.FromResult(result);
        }

        /// <summary>
        /// Voids a payment
        /// </summary>
        /// <param name="voidPaymentRequest">Request</param>
        /// <returns>Result</returns>
        public Task<VoidPaymentResult> VoidAsync(VoidPaymentRequest voidPaymentRequest)
        {
            var result = new VoidPaymentResult();
            // Returned as an error result, in line with SupportVoid being false.
            result.Errors.Add("Void method not supported");
            return Task.FromResult(result);
        }

        /// <summary>
        /// Process recurring payment
        /// </summary>
        /// <param name="processPaymentRequest">Payment info required for an order processing</param>
        /// <returns>Process payment result</returns>
        public Task<ProcessPaymentResult> ProcessRecurringPaymentAsync(ProcessPaymentRequest processPaymentRequest)
        {
            var result = new ProcessPaymentResult();
            // Returned as an error, in line with RecurringPaymentType being NotSupported.
            result.Errors.Add("Recurring payment not supported");
            return Task.FromResult(result);
        }

        /// <summary>
        /// Cancels a recurring payment
        /// </summary>
        /// <param name="cancelPaymentRequest">Request</param>
        /// <returns>Result</returns>
        public Task<CancelRecurringPaymentResult> CancelRecurringPaymentAsync(CancelRecurringPaymentRequest cancelPaymentRequest)
        {
            var result = new CancelRecurringPaymentResult();
            result.Errors.Add("Recurring payment not supported");
            return Task.FromResult(result);
        }

        /// <summary>
        /// Gets a value indicating whether customers can complete a payment after order is placed but not completed (for redirection payment methods)
        /// </summary>
        /// <param name="order">Order</param>
        /// <returns>Result</returns>
        public Task<bool> CanRePostProcessPaymentAsync(Core.Domain.Orders.Order order )
        {
            if (order == null)
                throw new ArgumentNullException("order");

            // Re-posting is refused during the first five seconds after the order is created, e.g.
            // an order made 3 seconds ago gives false and one made 10 seconds ago gives true.
            if ((DateTime.UtcNow - order.CreatedOnUtc).TotalSeconds < 5)
                return Task.FromResult(false);
            else
                return Task.FromResult(true);
        }

        /// <summary>
        /// Validate payment form
        /// </summary>
        /// <param name="form">The parsed form values</param>
        /// <returns>List of validating errors</returns>
        public Task<IList<string>> ValidatePaymentFormAsync(IFormCollection form)
        {
            // No form fields are checked, so validation always passes with an empty list.
            return Task.FromResult<IList<string>>(new List<string>());
        }

        /// <summary>
        /// Get payment information
        /// </summary>
        /// <param name="form">The parsed form values</param>
        /// <returns>Payment info holder</returns>
        public Task<ProcessPaymentRequest> GetPaymentInfoAsync(IFormCollection form)
        {
            // Card data is entered on the bank's side, so an empty request is returned.
            return Task.FromResult(new ProcessPaymentRequest());
        }

        /// <summary>
        /// Install the plugin
        /// </summary>
        public override async Task InstallAsync()
        {
            //settings

            var settings = new PayCenterPaymentSettings
            {
                TransactMode = TransactMode.Pending,
                ActivationCode = "0000-0000-0000"
            };
            // Saved with TransactMode Pending and the activation code shown; all other fields keep
            // their defaults, including the initial TicketingServiceUrl.
            await _settingService.SaveSettingAsync(settings);

            //locales
            await _localizationService.AddOrUpdateLocaleResourceAsync(new Dictionary<string, string>
            {
                ["Plugins.Payments.PayCenter.Fields.AdditionalFee"] = "Πρόσθετη χρέωση",
                ["Plugins.Payments.PayCenter.Fields.AdditionalFee.Hint"] = "Αν θέλετε πρόσθετη χρέωση όταν επιλέγετε αυτός ο τρόπος πληρωμής.",
                ["Plugins.Payments.PayCenter.Fields.PosId"] = "PosID",
                ["Plugins.Payments.PayCenter.Fields.PosId.Hint"] = "Σας το παρέχει η τράπεζα.",
                ["Plugins.Payments.PayCenter.Fields.Username"] = "Username",
                ["Plugins.Payments.PayCenter.Fields.Username.Hint"] = "Σας το παρέχει η τράπεζα..",
                ["Plugins.Payments.PayCenter.Fields.Password"] = "Password",
                ["Plugins.Payments.PayCenter.Fields.Password.Hint"] = "Σας το παρέχει η τράπεζα..",
                ["Plugins.Payments.PayCenter.Fields.RequestType"] = "RequestType",
                ["Plugins.Payments.PayCenter.Fields.RequestType.Hint"] = "Αν είναι PreAuthorize(Προέγκριση)Απλά θα γίνει η δέσμευση του ποσού και θα πρέπει αργότερα να γίνει ολοκλήρωση της προέγκρισης μέσω του διαχειριστικού εργαλείου AdminTool που σας παρέχει η τράπεζα , Αν είναι Buy (Αγορά) Η συναλλαγή θα εκκαθαριστεί άμεσα στο τρέχον πακέτο",
                ["Plugins.Payments.PayCenter.Fields.ExpirePreauth"] = "ExpirePreauth",
                ["Plugins.Payments.PayCenter.Fields.ExpirePreauth.Hint"] = "Αν το RequestType είναι στο PreAuthorize , τότε το expirePreauth ορίζει σε πόσες ημέρες θα πρέπει μέσω του AdminTool να ολοκληρώσετε την έκριση. Μεγιστο 30 ημέρες.Αν είναι Buy δεν παίζει ρόλο.",
                ["Plugins.Payments.PayCenter.Fields.TransactMode"] = "After checkout mark payment as",
                ["Plugins.Payments.PayCenter.Fields.TransactMode.Hint"] = "Specify transaction mode.",
                ["Plugins.Payments.PayCenter.Fields.PaymentType"] = "Default Payment Card",
                ["Plugins.Payments.PayCenter.Fields.PaymentType.Hint"] = "Specify Payment Card.",
                ["Plugins.Payments.PayCenter.Fields.MerchantID"] = "MerchantID",
                ["Plugins.Payments.PayCenter.Fields.MerchantID.Hint"] = "Unique Number That is Given to You From the PayCenter",
                ["Plugins.Payments.PayCenter.Fields.AcquirerID"] = "AcquirerID",
                ["Plugins.Payments.PayCenter.Fields.AcquirerID.Hint"] = "Give AcquirerID (Given From the Bank)",
                ["Plugins.Payments.PayCenter.Fields.ShopName"] = "ShopName",
                ["Plugins.Payments.PayCenter.Fields.ShopName.Hint"] = "Κωδικός της πηγής πληρωμής",
                ["Plugins.Payments.PayCenter.Fields.RedirectionTip"] = "Τώρα θα σας μεταφέρουμε στο PayCenter για να ολοκληρώσετε την συναλλαγή σας.<br/>Συμπληρώστε τα στοιχεία της πιστωτικής σας κάρτας , μετά το επόμενο βήμα.<br/>Η συναλλαγή αυτή θα γίνει μέσω ασφαλούς διασύνδεσης SSL και δεν διατρέχετε κανέναν κίνδυνο , γιατί η συμπλήρωση των στοιχείων της πιστωτικής σας κάρτας δεν γίνετε στον δικό μας server αλλά απ’ ευθείας στον Server της PayCenter.",
                ["Plugins.Payments.PayCenter.Fields.BankURL"] = "Redirect URL",
                ["Plugins.Payments.PayCenter.Fields.ActivationCode"] = "Κωδικός Ενεργοποίησης",
                ["Plugins.Payments.PayCenter.Fields.ActivationCode.Hint"] = "Παρακαλώ εισάγετε τον κωδικό ενεργοποίησης για να λειτουργήσει η υπηρεσία/n Αν δεν διαθέτετε κωδικό καλέστε 2100000000/6900000000",
                ["Plugins.Payments.PayCenter.Fields.PaymentDescription"] = "Πληρωμή με χρεωστική ή πιστωτική κάρτα",
            });
            // The base install runs after the settings and locale strings are stored.
            await base.InstallAsync();
        }

        /// <summary>
        /// Uninstall the plugin
        /// </summary>
        public override async Task UninstallAsync()
        {
            //settings
            await _settingService.DeleteSettingAsync<PayCenterPaymentSettings>();

            //locales
            await _localizationService.DeleteLocaleResourcesAsync("Plugins.Payments.PayCenter");

            // Runs after the settings and every locale resource under the
            // Plugins.Payments.PayCenter prefix are removed, so all keys added by InstallAsync go.
            await base.UninstallAsync();
        }


        #endregion

        #region Properties

        /// <summary>
        /// Gets the licence type that the check gave when this processor was built
        /// </summary>
        public LicType LicenceType
        {
            // Reflects the check made when this instance was built, not the current activation
            // code.
            get { return _licenceType; }
        }

        /// <summary>
        /// Gets a view component for displaying plugin in public store
        /// </summary>
        /// <returns>View component name</returns>
        public string GetPublicViewComponentName()
        {
            // Same text as the controller name used by every route in RouteProvider.
            return "PaymentPayCenter";
        }

        /// <summary>
        /// Gets a value indicating whether capture is supported
        /// </summary>
        public bool SupportCapture
        {
            // False here and in the two refund flags and the void flag, matching the error results
            // of CaptureAsync, RefundAsync and VoidAsync.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether partial refund is supported
        /// </summary>
        public bool SupportPartiallyRefund
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether refund is supported
        /// </summary>
        public bool SupportRefund
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether void is supported
        /// </summary>
        public bool SupportVoid
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a recurring payment type of payment method
        /// </summary>
        public RecurringPaymentType RecurringPaymentType
        {
            // Matches the errors returned by ProcessRecurringPaymentAsync and
            // CancelRecurringPaymentAsync.
            get { return RecurringPaymentType.NotSupported; }
        }

        /// <summary>
        /// Gets a payment method type
        /// </summary>
        public PaymentMethodType PaymentMethodType
        {
            // Redirection makes the store call PostProcessPaymentAsync after the order is placed,
            // and that call sends the buyer to the bank.
            get { return PaymentMethodType.Redirection; }
        }

        /// <summary>
        /// Gets a value indicating whether we should display a payment information page for this plugin
        /// </summary>
        public bool SkipPaymentInfo
        {
            // False keeps the payment info step, which is shown by the component from
            // GetPublicViewComponent.
            get { return false; }
        }


        public async Task<string> GetPaymentMethodDescriptionAsync()
        {
            // The text comes from the locale resource added in InstallAsync, so it follows the
            // working language.
            return await _localizationService.GetResourceAsync("Plugins.Payments.PayCenter.Fields.PaymentDescription");
        }
        #endregion

    }



}
