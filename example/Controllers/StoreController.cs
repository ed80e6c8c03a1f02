// The example host's store pages: products, cart, checkout and the plugin list, as the host's theme has them.
using Microsoft.AspNetCore.Mvc;
using Nop.Core;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Common;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Orders;
using Nop.Data;
using Nop.Services.Orders;
using Nop.Services.Payments;
using Nop.Services.Plugins;
using Nop.Web.Models.Catalog;

namespace Example;

/// <summary>
/// Every cart action works on the cart of the customer that the work context returns, and all
/// payment steps go through the single IPaymentMethod it is given; Plugins, Install and Uninstall
/// cast that method to BasePlugin, so they need one that derives from it.
/// </summary>
public class StoreController(Repository<Product> products, Repository<ShoppingCartItem> cartItems, IWorkContext workContext,
    IShoppingCartService shoppingCartService, IOrderTotalCalculationService orderTotalCalculationService,
    IOrderService orderService, IPaymentMethod paymentMethod) : Controller
{
    // Product values that another part of a shop would fill into a model's custom properties.
    private static readonly Dictionary<string, string> NcMaxInstallments = new() { ["Tablet"] = "12" };

    /// <summary>
    /// Fills the in-memory repositories with one customer, its billing address, four products and a
    /// cart holding one of the first product. The address is inserted first because Insert sets the
    /// Id that the customer then points to, and the cart item's ProductId 1 relies on Headphones
    /// getting id 1, which holds only when the product table is empty before this runs.
    /// </summary>
    public static void Seed(IServiceProvider provider)
    {
        var address = new Address { FirstName = "Maria", LastName = "Papadopoulou", City = "Athens", Address1 = "Panepistimiou 1", ZipPostalCode = "10564", PhoneNumber = "2100000001" };
        provider.GetRequiredService<Repository<Address>>().Insert(address);
        var customer = new Customer { Email = "maria@example.com", BillingAddressId = address.Id };
        provider.GetRequiredService<Repository<Customer>>().Insert(customer);
        var products = provider.GetRequiredService<Repository<Product>>();
        foreach (var (name, price) in new[] { ("Headphones", 250m), ("Phone", 700m), ("Laptop", 1200m), ("Tablet", 1500m) })
            products.Insert(new Product { Name = name, Price = price });
        provider.GetRequiredService<Repository<ShoppingCartItem>>().Insert(new ShoppingCartItem
            { CustomerId = customer.Id, ProductId = 1, Quantity = 1, ShoppingCartType = ShoppingCartType.ShoppingCart });
    }

    /// <summary>
    /// Matches the product by name in NcMaxInstallments and copies the value into the model's
    /// CustomProperties under the same key, so Tablet gets "12" and any other product leaves
    /// CustomProperties as it was; the model is returned so the call can wrap an initializer.
    /// </summary>
    private static T WithCustomProperties<T>(T model, Product product) where T : Nop.Web.Framework.Models.BaseNopModel
    {
        if (NcMaxInstallments.TryGetValue(product.Name, out var maxInstallments))
            model.CustomProperties["NcMaxInstallments"] = maxInstallments;
        return model;
    }

    public IActionResult Index()
    {
        // One overview model per product, with only PriceValue set on its price.
        return View(products.Table.Select(p => WithCustomProperties(new ProductOverviewModel
            { Id = p.Id, Name = p.Name, ProductPrice = new() { PriceValue = p.Price } }, p)).ToList());
    }

    public IActionResult Product(int id)
    {
        var product = products.GetById(id);
        if (product == null)
            return NotFound();
        return View(WithCustomProperties(new ProductDetailsModel
            { Id = product.Id, Name = product.Name, ProductPrice = new() { PriceValue = product.Price } }, product));
    }

    [HttpPost]
    public async Task<IActionResult> AddToCart(int id)
    {
        var customer = await workContext.GetCurrentCustomerAsync();
        var cart = await shoppingCartService.GetShoppingCartAsync(customer, ShoppingCartType.ShoppingCart);
        // A product already in the cart has the quantity of its line raised by one, with no second
        // line; any other id becomes a new line with quantity 1.
        var item = cart.FirstOrDefault(i => i.ProductId == id);
        if (item != null)
            item.Quantity++;
        else
            cartItems.Insert(new ShoppingCartItem { CustomerId = customer.Id, ProductId = id, Quantity = 1, ShoppingCartType = ShoppingCartType.ShoppingCart });
        return RedirectToAction(nameof(Checkout));
    }

    public async Task<IActionResult> Checkout()
    {
        var customer = await workContext.GetCurrentCustomerAsync();
        var cart = await shoppingCartService.GetShoppingCartAsync(customer, ShoppingCartType.ShoppingCart);
        // Cart lines go to the view as (name, quantity) pairs, each product looked up by id.
        ViewData["Cart"] = cart.Select(i => (products.GetById(i.ProductId).Name, i.Quantity)).ToList();
        // Total is the cart total alone; the payment method's fee goes apart into Fee, and only
        // Confirm adds the two.
        ViewData["Total"] = (await orderTotalCalculationService.GetShoppingCartTotalAsync(cart)).shoppingCartTotal;
        // When the payment method hides itself for this cart, Description, Fee and Component stay
        // unset, so the view gets no payment method.
        if (!await paymentMethod.HidePaymentMethodAsync(cart))
        {
            ViewData["Description"] = await paymentMethod.GetPaymentMethodDescriptionAsync();
            ViewData["Fee"] = await paymentMethod.GetAdditionalHandlingFeeAsync(cart);
            ViewData["Component"] = paymentMethod.GetPublicViewComponent();
        }
        return View();
    }

    /// <summary>
    /// Places the order with the payment method, then hands over to it for the redirect.
    /// </summary>
    [HttpPost]
    public async Task<IActionResult> Confirm()
    {
        var customer = await workContext.GetCurrentCustomerAsync();
        var cart = await shoppingCartService.GetShoppingCartAsync(customer, ShoppingCartType.ShoppingCart);
        // The amount charged is the cart total, with a missing total counted as 0, plus the
        // payment method's fee; a cart of 250 with a fee of 5 gives 255.
        var total = ((await orderTotalCalculationService.GetShoppingCartTotalAsync(cart)).shoppingCartTotal ?? 0)
            + await paymentMethod.GetAdditionalHandlingFeeAsync(cart);
        // Payment is processed before any order exists; on failure the errors go back as plain
        // text joined by "; ", and the cart stays as it was.
        var result = await paymentMethod.ProcessPaymentAsync(new ProcessPaymentRequest { CustomerId = customer.Id, OrderTotal = total });
        if (!result.Success)
            return Content(string.Join("; ", result.Errors));

        // The order keeps the status that the payment method reported in its result.
        var order = new Order { CustomerId = customer.Id, OrderTotal = total, PaymentStatus = result.NewPaymentStatus, CreatedOnUtc = DateTime.UtcNow };
        await orderService.InsertOrderAsync(order);
        // The cart is emptied only after the order is stored, so a failure before this point
        // leaves it for another try.
        foreach (var item in cart)
            cartItems.Delete(item);
        // EmptyResult leaves the response to whatever PostProcessPaymentAsync wrote to it.
        await paymentMethod.PostProcessPaymentAsync(new PostProcessPaymentRequest { Order = order });
        return new EmptyResult();
    }

    public IActionResult Plugins()
    {
        // The URL, which may be null, is passed as object so that View takes it as the model and
        // not as a view name.
        return View(((BasePlugin)paymentMethod).GetConfigurationPageUrl() as object);
    }

    [HttpPost]
    public async Task<IActionResult> Install()
    {
        // Runs the plugin's install steps again on each post; Program.cs has already run them once
        // at start.
        await ((BasePlugin)paymentMethod).InstallAsync();
        return RedirectToAction(nameof(Plugins));
    }

    [HttpPost]
    public async Task<IActionResult> Uninstall()
    {
        // Runs the plugin's uninstall steps, then returns to the plugin list.
        await ((BasePlugin)paymentMethod).UninstallAsync();
        return RedirectToAction(nameof(Plugins));
    }
}
