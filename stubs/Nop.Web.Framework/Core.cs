// Stand-in for nopCommerce's Nop.Core: the entities, settings marker and request context that the
// plugin and the example host use, kept in memory.
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Nop.Core.Domain.Customers;
using Nop.Data;

namespace Nop.Core
{
    public abstract class BaseEntity
    {
        public int Id { get; set; }
    }

    public interface IWebHelper
    {
        string GetStoreLocation(bool? useSsl = null);
    }

    public interface IWorkContext
    {
        Task<Customer> GetCurrentCustomerAsync();
    }

    /// <summary>
    /// The store location comes from the current request: scheme, host and path base, ending in "/".
    /// </summary>
    public class WebHelper : IWebHelper
    {
        private readonly IHttpContextAccessor _httpContextAccessor;

        public WebHelper(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }

        public string GetStoreLocation(bool? useSsl = null)
        {
            var request = _httpContextAccessor.HttpContext?.Request;
            if (request == null)
                return "/";
            var scheme = useSsl.HasValue ? (useSsl.Value ? "https" : "http") : request.Scheme;
            return $"{scheme}://{request.Host}{request.PathBase}/";
        }
    }

    /// <summary>
    /// The stand-in has no sign-in: the current customer is the first one registered.
    /// </summary>
    public class WorkContext : IWorkContext
    {
        private readonly Repository<Customer> _customerRepository;

        public WorkContext(Repository<Customer> customerRepository)
        {
            _customerRepository = customerRepository;
        }

        public Task<Customer> GetCurrentCustomerAsync()
        {
            return Task.FromResult(_customerRepository.Table.FirstOrDefault());
        }
    }
}

namespace Nop.Core.Configuration
{
    public interface ISettings
    {
    }
}

namespace Nop.Core.Domain.Customers
{
    public class Customer : BaseEntity
    {
        public string Email { get; set; }
        public int? BillingAddressId { get; set; }
    }
}

namespace Nop.Core.Domain.Common
{
    public class Address : BaseEntity
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string City { get; set; }
        public string Address1 { get; set; }
        public string ZipPostalCode { get; set; }
        public string PhoneNumber { get; set; }
    }
}

namespace Nop.Core.Domain.Catalog
{
    public class Product : BaseEntity
    {
        public string Name { get; set; }
        public decimal Price { get; set; }
    }
}

namespace Nop.Core.Domain.Discounts
{
    public class Discount : BaseEntity
    {
    }
}

namespace Nop.Core.Domain.Logging
{
    public enum LogLevel
    {
        Debug = 10,
        Information = 20,
        Warning = 30,
        Error = 40,
        Fatal = 50
    }
}

namespace Nop.Core.Domain.Payments
{
    public enum PaymentStatus
    {
        Pending = 10,
        Authorized = 20,
        Paid = 30
    }
}

namespace Nop.Core.Domain.Orders
{
    public enum ShoppingCartType
    {
        ShoppingCart = 1,
        Wishlist = 2
    }

    public class ShoppingCartItem : BaseEntity
    {
        public int CustomerId { get; set; }
        public int ProductId { get; set; }
        public int Quantity { get; set; }
        public ShoppingCartType ShoppingCartType { get; set; }
    }

    public class Order : BaseEntity
    {
        public int CustomerId { get; set; }
        public decimal OrderTotal { get; set; }
        public Payments.PaymentStatus PaymentStatus { get; set; }
        public string AuthorizationTransactionCode { get; set; }
        public DateTime CreatedOnUtc { get; set; }
    }
}

namespace Nop.Data
{
    /// <summary>
    /// An in-memory table of one entity type; inserting gives the entity the next id.
    /// </summary>
    public class Repository<TEntity> where TEntity : Nop.Core.BaseEntity
    {
        private readonly System.Collections.Generic.List<TEntity> _table = new();

        public System.Collections.Generic.IList<TEntity> Table
        {
            // Entities are held by reference, so an entity taken from the table and changed is
            // changed in storage at once, unlike nopCommerce's database repository, where a change
            // takes an update call.
            get { lock (_table) return _table.ToList(); }
        }

        public TEntity GetById(int id)
        {
            return Table.FirstOrDefault(entity => entity.Id == id);
        }

        public void Insert(TEntity entity)
        {
            lock (_table)
            {
                // The next id is the highest present plus one, so deleting the last entity lets
                // its id be given again; in nopCommerce the database issues ids and does not reuse
                // them.
                entity.Id = _table.Count == 0 ? 1 : _table.Max(e => e.Id) + 1;
                _table.Add(entity);
            }
        }

        public void Delete(TEntity entity)
        {
            lock (_table) _table.Remove(entity);
        }
    }
}
