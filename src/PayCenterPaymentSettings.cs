using Microsoft.AspNetCore.Http;
using Nop.Core;
using Nop.Core.Configuration;
using Nop.Core.Domain.Payments;
using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;
using System;
using System.ComponentModel.DataAnnotations;

namespace Nop.Plugin.Payments.PayCenter
{
    /// <summary>
    /// Stored through ISettingService and loaded into the processor's constructor. Username,
    /// Password, MerchantID, AcquirerId and PosId go into each ticket request.
    /// </summary>
    public class PayCenterPaymentSettings : ISettings
    {
        public TransactMode TransactMode { get; set; }
        public decimal AdditionalFee { get; set; }
        public string ShopName { get; set; }
        public int AcquirerId { get; set; }
        public int MerchantID { get; set; }
        public int PosId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public int CurrencyCode { get; set; }
        public string ConfirmationPwd { get; set; }
        public string BankURL { get; set; }
        /// <summary>
        /// Used only for non-Buy requests, and it must fit in a byte when sent.
        /// </summary>
        public int ExpirePreauth { get; set; }
        public PaymentType PaymentType { get; set; }
        /// <summary>
        /// Gets or sets Payment Request Type
        /// </summary>
        public RequestType RequestType { get; set; }
        /// <summary>
        /// Checked once per processor instance. The install value keeps the method hidden.
        /// </summary>
        public string ActivationCode { get; set; }
        /// <summary>
        /// Steps "amount-count" joined by "|", giving the most instalments below each amount.
        /// </summary>
        public string InstallmentsSteps { get; set; }
        /// <summary>
        /// The address of the bank's ticketing service that PostProcessPaymentAsync calls.
        /// </summary>
        public string TicketingServiceUrl { get; set; } = "https://paycenter.piraeusbank.gr/services/tickets/issuer.asmx";
    }
}
