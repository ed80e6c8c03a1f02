// Stand-in for nopCommerce's Nop.Services: settings, locale texts, log, customers, carts, totals and
// orders, each kept in memory with the behaviour that the plugin relies on.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Nop.Core.Configuration;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Common;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Discounts;
using Nop.Core.Domain.Logging;
using Nop.Core.Domain.Orders;
using Nop.Core.Domain.Payments;
using Nop.Data;

namespace Nop.Services.Configuration
{
    public interface ISettingService
    {
        Task<T> LoadSettingAsync<T>() where T : ISettings, new();
        Task SaveSettingAsync<T>(T settings) where T : ISettings, new();
        Task DeleteSettingAsync<T>() where T : ISettings, new();
    }

    /// <summary>
    /// Stores each property as text under "class.property"; every load builds a fresh instance.
    /// </summary>
    public class SettingService : ISettingService
    {
        private readonly ConcurrentDictionary<string, string> _settings = new(StringComparer.OrdinalIgnoreCase);

        public Task<T> LoadSettingAsync<T>() where T : ISettings, new()
        {
            var settings = new T();
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite))
            {
                if (_settings.TryGetValue(typeof(T).Name + "." + property.Name, out var value))
                    property.SetValue(settings, value == null ? null : TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value));
            }
            return Task.FromResult(settings);
        }

        public Task SaveSettingAsync<T>(T settings) where T : ISettings, new()
        {
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanRead))
            {
                var value = property.GetValue(settings);
                _settings[typeof(T).Name + "." + property.Name] = value == null ? null : TypeDescriptor.GetConverter(property.PropertyType).ConvertToInvariantString(value);
            }
            return Task.CompletedTask;
        }

        public Task DeleteSettingAsync<T>() where T : ISettings, new()
        {
            foreach (var key in _settings.Keys.Where(k => k.StartsWith(typeof(T).Name + ".", StringComparison.OrdinalIgnoreCase)))
                _settings.TryRemove(key, out _);
            return Task.CompletedTask;
        }
    }
}

namespace Nop.Services.Localization
{
    public interface ILocalizationService
    {
        Task<string> GetResourceAsync(string resourceKey);
        Task AddOrUpdateLocaleResourceAsync(IDictionary<string, string> resources, int? languageId = null);
        Task DeleteLocaleResourcesAsync(string resourceNamePrefix, int? languageId = null);
    }

    /// <summary>
    /// One language; names are looked up case-insensitively, and a missing one answers with its key.
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        private readonly ConcurrentDictionary<string, string> _resources = new(StringComparer.OrdinalIgnoreCase);

        public Task<string> GetResourceAsync(string resourceKey)
        {
            return Task.FromResult(_resources.TryGetValue(resourceKey, out var value) ? value : resourceKey);
        }

        /// <summary>
        /// This stub ignores the languageId argument and writes every text into one shared table.
        /// nopCommerce's service applies the texts to the given language, or to every language when
        /// languageId is null.
        /// </summary>
        public Task AddOrUpdateLocaleResourceAsync(IDictionary<string, string> resources, int? languageId = null)
        {
            foreach (var resource in resources)
                _resources[resource.Key] = resource.Value;
            return Task.CompletedTask;
        }

        /// <summary>
        /// This stub also ignores languageId here and removes the prefixed names from its single
        /// table.
        /// </summary>
        public Task DeleteLocaleResourcesAsync(string resourceNamePrefix, int? languageId = null)
        {
            foreach (var key in _resources.Keys.Where(k => k.StartsWith(resourceNamePrefix, StringComparison.OrdinalIgnoreCase)))
                _resources.TryRemove(key, out _);
            return Task.CompletedTask;
        }
    }
}

namespace Nop.Services.Logging
{
    public interface ILogger
    {
        Task InsertLogAsync(LogLevel logLevel, string shortMessage, string fullMessage = "", Customer customer = null);
    }

    public record Log(LogLevel LogLevel, string ShortMessage, string FullMessage);

    /// <summary>
    /// Keeps every entry and prints it to the console.
    /// </summary>
    public class Logger : ILogger
    {
        public ConcurrentQueue<Log> Logs { get; } = new();

        /// <summary>
        /// This stub does not keep the customer argument, whereas nopCommerce's logger stores the
        /// customer's id with the entry.
        /// </summary>
        public Task InsertLogAsync(LogLevel logLevel, string shortMessage, string fullMessage = "", Customer customer = null)
        {
            Logs.Enqueue(new Log(logLevel, shortMessage, fullMessage));
            Console.WriteLine($"{logLevel}: {shortMessage} {fullMessage}");
            return Task.CompletedTask;
        }
    }
}

namespace Nop.Services.Customers
{
    public interface ICustomerService
    {
        Task<Customer> GetCustomerByIdAsync(int customerId);
        Task<Address> GetCustomerBillingAddressAsync(Customer customer);
    }

    public class CustomerService : ICustomerService
    {
        private readonly Repository<Customer> _customerRepository;
        private readonly Repository<Address> _addressRepository;

        public CustomerService(Repository<Customer> customerRepository, Repository<Address> addressRepository)
        {
            _customerRepository = customerRepository;
            _addressRepository = addressRepository;
        }

        public Task<Customer> GetCustomerByIdAsync(int customerId)
        {
            return Task.FromResult(_customerRepository.GetById(customerId));
        }

        public Task<Address> GetCustomerBillingAddressAsync(Customer customer)
        {
            return Task.FromResult(customer.BillingAddressId is int id ? _addressRepository.GetById(id) : null);
        }
    }
}

namespace Nop.Services.Orders
{
    public class AppliedGiftCard
    {
    }

    public interface IShoppingCartService
    {
        Task<IList<ShoppingCartItem>> GetShoppingCartAsync(Customer customer, ShoppingCartType? shoppingCartType = null);
    }

    public interface IOrderTotalCalculationService
    {
        Task<(decimal? shoppingCartTotal, decimal discountAmount, List<Discount> appliedDiscounts, List<AppliedGiftCard> appliedGiftCards, int redeemedRewardPoints, decimal redeemedRewardPointsAmount)> GetShoppingCartTotalAsync(IList<ShoppingCartItem> cart);
        Task<decimal> CalculatePaymentAdditionalFeeAsync(IList<ShoppingCartItem> cart, decimal fee, bool usePercentage);
    }

    public interface IOrderService
    {
        Task<Order> GetOrderByIdAsync(int orderId);
        Task InsertOrderAsync(Order order);
        Task UpdateOrderAsync(Order order);
    }

    public interface IOrderProcessingService
    {
        bool CanMarkOrderAsAuthorized(Order order);
        Task MarkAsAuthorizedAsync(Order order);
        bool CanMarkOrderAsPaid(Order order);
        Task MarkOrderAsPaidAsync(Order order);
    }

    public class ShoppingCartService : IShoppingCartService
    {
        private readonly Repository<ShoppingCartItem> _cartRepository;

        public ShoppingCartService(Repository<ShoppingCartItem> cartRepository)
        {
            _cartRepository = cartRepository;
        }

        public Task<IList<ShoppingCartItem>> GetShoppingCartAsync(Customer customer, ShoppingCartType? shoppingCartType = null)
        {
            IList<ShoppingCartItem> cart = _cartRepository.Table
                .Where(item => item.CustomerId == customer.Id && (shoppingCartType == null || item.ShoppingCartType == shoppingCartType))
                .ToList();
            return Task.FromResult(cart);
        }
    }

    /// <summary>
    /// The total is the sum of price times quantity; there are no discounts, gift cards or points.
    /// </summary>
    public class OrderTotalCalculationService : IOrderTotalCalculationService
    {
        private readonly Repository<Product> _productRepository;

        public OrderTotalCalculationService(Repository<Product> productRepository)
        {
            _productRepository = productRepository;
        }

        private decimal SubTotal(IList<ShoppingCartItem> cart)
        {
            return cart.Sum(item => _productRepository.GetById(item.ProductId).Price * item.Quantity);
        }

        public Task<(decimal? shoppingCartTotal, decimal discountAmount, List<Discount> appliedDiscounts, List<AppliedGiftCard> appliedGiftCards, int redeemedRewardPoints, decimal redeemedRewardPointsAmount)> GetShoppingCartTotalAsync(IList<ShoppingCartItem> cart)
        {
            return Task.FromResult<(decimal?, decimal, List<Discount>, List<AppliedGiftCard>, int, decimal)>(
                (SubTotal(cart), 0, new List<Discount>(), new List<AppliedGiftCard>(), 0, 0));
        }

        public Task<decimal> CalculatePaymentAdditionalFeeAsync(IList<ShoppingCartItem> cart, decimal fee, bool usePercentage)
        {
            return Task.FromResult(usePercentage ? SubTotal(cart) * fee / 100 : fee);
        }
    }

    public class OrderService : IOrderService
    {
        private readonly Repository<Order> _orderRepository;

        public OrderService(Repository<Order> orderRepository)
        {
            _orderRepository = orderRepository;
        }

        public Task<Order> GetOrderByIdAsync(int orderId)
        {
            return Task.FromResult(_orderRepository.GetById(orderId));
        }

        public Task InsertOrderAsync(Order order)
        {
            _orderRepository.Insert(order);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Orders are held by reference, so an update has nothing left to write.
        /// </summary>
        public Task UpdateOrderAsync(Order order)
        {
            return Task.CompletedTask;
        }
    }

    public class OrderProcessingService : IOrderProcessingService
    {
        /// <summary>
        /// This stub looks only at the payment status; nopCommerce's version also answers false for
        /// a cancelled order.
        /// </summary>
        public bool CanMarkOrderAsAuthorized(Order order)
        {
            return order.PaymentStatus == PaymentStatus.Pending;
        }

        public Task MarkAsAuthorizedAsync(Order order)
        {
            order.PaymentStatus = PaymentStatus.Authorized;
            return Task.CompletedTask;
        }

        /// <summary>
        /// This stub refuses only an order that is already paid. nopCommerce's version also refuses
        /// cancelled orders and orders whose payment was refunded or voided, so the stub lets those
        /// through.
        /// </summary>
        public bool CanMarkOrderAsPaid(Order order)
        {
            return order.PaymentStatus != PaymentStatus.Paid;
        }

        /// <summary>
        /// This stub only sets the status. nopCommerce first checks the order can be marked paid
        /// and throws when it cannot, and it also sets the paid date, adds an order note and saves
        /// the order.
        /// </summary>
        public Task MarkOrderAsPaidAsync(Order order)
        {
            order.PaymentStatus = PaymentStatus.Paid;
            return Task.CompletedTask;
        }
    }
}
