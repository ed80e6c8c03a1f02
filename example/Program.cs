// The example host: does nopCommerce's part for the PayCenter plugin on the host stand-in.
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.WebEncoders;
using Nop.Core;
using Nop.Data;
using Nop.Data.Migrations;
using Nop.Plugin.Payments.PayCenter;
using Nop.Services.Configuration;
using Nop.Services.Customers;
using Nop.Services.Localization;
using Nop.Services.Orders;
using Nop.Services.Payments;
using Nop.Web.Framework.Mvc.Routing;

var builder = WebApplication.CreateBuilder(args);
var services = builder.Services;
services.AddHttpContextAccessor();
// The open generic registration gives one in-memory table per entity type for the whole run,
// shared by every request.
services.AddSingleton(typeof(Repository<>));
services.AddSingleton<ISettingService, SettingService>();
services.AddSingleton<ILocalizationService, LocalizationService>();
services.AddSingleton<Nop.Services.Logging.ILogger, Nop.Services.Logging.Logger>();
services.AddSingleton<IWebHelper, WebHelper>();
services.AddSingleton<IWorkContext, WorkContext>();
services.AddSingleton<ICustomerService, CustomerService>();
services.AddSingleton<IShoppingCartService, ShoppingCartService>();
services.AddSingleton<IOrderTotalCalculationService, OrderTotalCalculationService>();
services.AddSingleton<IOrderService, OrderService>();
services.AddSingleton<IOrderProcessingService, OrderProcessingService>();
services.AddSingleton<IPaymentService, PaymentService>();
// The host loads each ISettings class anew for a request, and the plugin with it.
services.AddScoped(provider => provider.GetRequiredService<ISettingService>().LoadSettingAsync<PayCenterPaymentSettings>().Result);
services.AddScoped<PayCenterPaymentProcessor>();
// IPaymentMethod resolves to the same scoped processor, so within one request the store controller
// and the plugin's controller share one instance.
services.AddScoped<IPaymentMethod>(provider => provider.GetRequiredService<PayCenterPaymentProcessor>());
// Razor's HTML encoder is allowed all Unicode ranges, so non-Latin text is written as is instead
// of as numeric character references.
services.Configure<WebEncoderOptions>(options => options.TextEncoderSettings = new TextEncoderSettings(UnicodeRanges.All));
// The plugin's views lie under Plugins/Payments.PayCenter/ beside the program and compile at run time.
services.AddControllersWithViews()
    .AddApplicationPart(typeof(PayCenterPaymentProcessor).Assembly)
    .AddRazorRuntimeCompilation(options => options.FileProviders.Add(new PhysicalFileProvider(AppContext.BaseDirectory)));

var app = builder.Build();
// Area routes are mapped first, so actions marked with an area, such as the plugin's Configure,
// are reached through them before the plugin's and the store's routes.
app.MapControllerRoute("areaRoute", "{area:exists}/{controller=Home}/{action=Index}/{id?}");
// Every concrete IRouteProvider in the plugin's assembly is created through its parameterless
// constructor and registers its routes, highest Priority first.
var routeProviders = typeof(PayCenterPaymentProcessor).Assembly.GetTypes()
    .Where(type => typeof(IRouteProvider).IsAssignableFrom(type) && !type.IsAbstract)
    .Select(type => (IRouteProvider)Activator.CreateInstance(type));
foreach (var routeProvider in routeProviders.OrderByDescending(provider => provider.Priority))
    routeProvider.RegisterRoutes(app);
// The catch-all store route comes last and has no controller segment, so any action name not
// matched above goes to StoreController.
app.MapControllerRoute("default", "{action=Index}/{id?}", new { controller = "Store" });

using (var scope = app.Services.CreateScope())
{
    var provider = scope.ServiceProvider;
    // Installing runs before the update migrations, which run in ascending Version order, each
    // built with this scope's services and only Up called.
    await provider.GetRequiredService<PayCenterPaymentProcessor>().InstallAsync();
    // Types without the migration attribute give null and drop out, as do migrations of any other
    // process type.
    var updates = typeof(PayCenterPaymentProcessor).Assembly.GetTypes()
        .Select(type => (type, migration: type.GetCustomAttribute<NopMigrationAttribute>()))
        .Where(m => m.migration?.TargetMigrationProcess == MigrationProcessType.Update)
        .OrderBy(m => m.migration.Version);
    foreach (var (type, _) in updates)
        ((FluentMigrator.MigrationBase)ActivatorUtilities.CreateInstance(provider, type)).Up();

    var settingService = provider.GetRequiredService<ISettingService>();
    var settings = await settingService.LoadSettingAsync<PayCenterPaymentSettings>();
    // The ticketing service URL from the host's configuration overwrites whatever install stored;
    // a missing key stores null.
    settings.TicketingServiceUrl = app.Configuration["TicketingServiceUrl"];
    await settingService.SaveSettingAsync(settings);
    // Seeding runs last, in the same scope, after the plugin setup.
    Example.StoreController.Seed(provider);
}

app.Run();
