/*
 * Holds the settings shown on the plugin's configuration form as a mutable record deriving from
 * BaseNopModel. Most properties carry a NopResourceDisplayName attribute whose key names the
 * localized label, but the three integer ids and the two result strings at the end carry none.
 * Being a record, two instances compare equal only when every property, including the SelectList
 * references, is equal.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace Nop.Plugin.Payments.PayCenter.Models
{
    /// <summary>
    /// Represents a configuration model
    /// </summary>
    public record ConfigurationModel : BaseNopModel
    {
        #region Properties

        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.AdditionalFee")]
        public decimal AdditionalFee { get; set; }
        /// <summary>
        /// The three integer ids have no label of their own; the labels sit on the SelectList
        /// properties with the matching names further down.
        /// </summary>
        public int TransactModeId { get; set; }
        public int PaymentTypeId { get; set; }
        public int RequestTypeId { get; set; }

        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.TransactMode")]
        public SelectList TransactModeValues { get; set; }
        /// <summary>
        /// AcquirerId and PosId are strings here, unlike the int properties of the same names in
        /// PayModel, so a value passed between the two models needs a conversion.
        /// </summary>
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.AcquirerId")]
        public string AcquirerId { get; set; }
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.MerchantID")]
        public int MerchantID { get; set; }
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.PosId")]
        public string PosId { get; set; }
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.Username")]
        public string Username { get; set; }
        /// <summary>
        /// Password and ConfirmationPwd are plain strings with no attribute beyond the label key.
        /// </summary>
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.Password")]
        public string Password { get; set; }
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.CurrencyCode")]
        public string CurrencyCode { get; set; }
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.MerchantReference")]
        public string MerchantReference { get; set; }
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.ShopName")]
        public string ShopName { get; set; }
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.BankURL")]
        public string BankURL { get; set; }
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.ConfirmationPwd")]
        public string ConfirmationPwd { get; set; }
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.PaymentType")]
        public SelectList PaymentTypeValues { get; set; }
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.RequestType")]
        public SelectList RequestTypeValues { get; set; }
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.ExpirePreauth")]
        public int ExpirePreauth { get; set; }
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.ActivationCode")]
        public string ActivationCode { get; set; }
        [NopResourceDisplayName("Plugins.Payments.PayCenter.Fields.InstallmentsSteps")]
        public string InstallmentsSteps { get; set; }
        /// <summary>
        /// Neither GenerateFeedResult nor AuthenticationOK has a label key, unlike the settings
        /// above them.
        /// </summary>
        public string GenerateFeedResult { get; set; }
        public string AuthenticationOK { get; set; }
        #endregion
    }
}
