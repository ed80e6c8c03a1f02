// Stand-in for nopCommerce's payment and plugin contracts (Nop.Services.Payments, Nop.Services.Plugins).
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Nop.Core.Domain.Orders;
using Nop.Core.Domain.Payments;

namespace Nop.Services.Plugins
{
    /// <summary>
    /// The host marks a plugin installed or uninstalled after these run; the stand-in keeps no list.
    /// </summary>
    public abstract class BasePlugin
    {
        public virtual string GetConfigurationPageUrl()
        {
            return null;
        }

        public virtual Task InstallAsync()
        {
            return Task.CompletedTask;
        }

        public virtual Task UninstallAsync()
        {
            return Task.CompletedTask;
        }
    }
}

namespace Nop.Services.Payments
{
    /// <summary>
    /// The processor takes it at construction and calls none of its members.
    /// </summary>
    public interface IPaymentService
    {
    }

    public class PaymentService : IPaymentService
    {
    }

    public enum RecurringPaymentType
    {
        NotSupported = 0
    }

    public enum PaymentMethodType
    {
        Redirection = 15
    }

    /// <summary>
    /// Carries only the customer and the total; nopCommerce's request also carries the store, the
    /// order guid, the payment method name, card fields and custom values.
    /// </summary>
    public class ProcessPaymentRequest
    {
        public int CustomerId { get; set; }
        public decimal OrderTotal { get; set; }
    }

    /// <summary>
    /// Lacks the transaction ids and codes that nopCommerce's result carries, so a processor here
    /// can report only errors and the new status.
    /// </summary>
    public class ProcessPaymentResult
    {
        public IList<string> Errors { get; set; } = new List<string>();
        public bool Success => Errors.Count == 0;
        public PaymentStatus NewPaymentStatus { get; set; } = PaymentStatus.Pending;
    }

    public class PostProcessPaymentRequest
    {
        public Order Order { get; set; }
    }

    public class CapturePaymentRequest
    {
    }

    public class CapturePaymentResult
    {
        public IList<string> Errors { get; set; } = new List<string>();
    }

    public class RefundPaymentRequest
    {
    }

    public class RefundPaymentResult
    {
        public IList<string> Errors { get; set; } = new List<string>();
    }

    public class VoidPaymentRequest
    {
    }

    public class VoidPaymentResult
    {
        public IList<string> Errors { get; set; } = new List<string>();
    }

    public class CancelRecurringPaymentRequest
    {
    }

    public class CancelRecurringPaymentResult
    {
        public IList<string> Errors { get; set; } = new List<string>();
    }

    public interface IPaymentMethod
    {
        Task<ProcessPaymentResult> ProcessPaymentAsync(ProcessPaymentRequest processPaymentRequest);
        Task PostProcessPaymentAsync(PostProcessPaymentRequest postProcessPaymentRequest);
        Task<bool> HidePaymentMethodAsync(IList<ShoppingCartItem> cart);
        Task<decimal> GetAdditionalHandlingFeeAsync(IList<ShoppingCartItem> cart);
        Task<CapturePaymentResult> CaptureAsync(CapturePaymentRequest capturePaymentRequest);
        Task<RefundPaymentResult> RefundAsync(RefundPaymentRequest refundPaymentRequest);
        Task<VoidPaymentResult> VoidAsync(VoidPaymentRequest voidPaymentRequest);
        Task<ProcessPaymentResult> ProcessRecurringPaymentAsync(ProcessPaymentRequest processPaymentRequest);
        Task<CancelRecurringPaymentResult> CancelRecurringPaymentAsync(CancelRecurringPaymentRequest cancelPaymentRequest);
        Task<bool> CanRePostProcessPaymentAsync(Order order);
        Task<IList<string>> ValidatePaymentFormAsync(IFormCollection form);
        Task<ProcessPaymentRequest> GetPaymentInfoAsync(IFormCollection form);
        System.Type GetPublicViewComponent();
        Task<string> GetPaymentMethodDescriptionAsync();
        bool SupportCapture { get; }
        bool SupportPartiallyRefund { get; }
        bool SupportRefund { get; }
        bool SupportVoid { get; }
        RecurringPaymentType RecurringPaymentType { get; }
        PaymentMethodType PaymentMethodType { get; }
        bool SkipPaymentInfo { get; }
    }
}
