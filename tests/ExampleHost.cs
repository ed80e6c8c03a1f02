/*
 * Starts the bank ticketing service once for the whole run and gives each test its own site
 * pointed at it, with helpers to resolve services, browse without following redirects, and read or
 * change the plugin's stored settings.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Nop.Plugin.Payments.PayCenter;
using Nop.Services.Configuration;

namespace Tests;

/// <summary>
/// A fresh example host for one test, its ticketing address pointed at the bank stand-in.
/// </summary>
public class ExampleHost : WebApplicationFactory<Program>
{
    /// <summary>
    /// Lazy builds and starts the bank service only once and shares it across every host; port 0
    /// lets the system choose a free port.
    /// </summary>
    private static readonly Lazy<string> TicketingServiceUrl = new(() =>
    {
        var bank = Bank.TicketingService.Build(["--urls", "https://127.0.0.1:0"]);
        bank.StartAsync().Wait();
        return bank.Urls.First() + "/services/tickets/issuer.asmx";
    });

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseSetting("TicketingServiceUrl", TicketingServiceUrl.Value);
    }

    public T Get<T>() => Services.GetRequiredService<T>();

    /// <summary>
    /// Redirects are not followed, so tests can read the Location header.
    /// </summary>
    public HttpClient Browser() => CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

    /// <summary>
    /// With a change, this edits the loaded instance, saves it, and returns that same instance.
    /// </summary>
    public async Task<PayCenterPaymentSettings> Settings(Action<PayCenterPaymentSettings> change = null)
    {
        var settings = await Get<ISettingService>().LoadSettingAsync<PayCenterPaymentSettings>();
        if (change != null)
        {
            change(settings);
            await Get<ISettingService>().SaveSettingAsync(settings);
        }
        return settings;
    }
}
