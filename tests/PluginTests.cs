/*
 * Checks the plugin's install and uninstall, the locale texts from its update migrations, and the
 * answers its payment method gives when called directly rather than through pages.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Domain.Orders;
using Nop.Plugin.Payments.PayCenter;
using Nop.Services.Localization;
using Nop.Services.Payments;
using Xunit;

namespace Tests;

public class PluginTests
{
    /// <summary>
    /// A missing text looks up as its own key, and the uninstall test relies on that.
    /// </summary>
    private const string Description = "Plugins.Payments.PayCenter.Fields.PaymentDescription";
    private const string OneTime = "Plugins.Payments.PayCenter.Fields.OneTime";

    [Fact]
    public async Task UninstallRemovesAndInstallSavesSettingsAndTexts()
    {
        using var host = new ExampleHost();
        var browser = host.Browser();
        var localization = host.Get<ILocalizationService>();

        await browser.PostAsync("/Uninstall", null);
        // After uninstall nothing is stored, so loading builds a fresh settings object whose
        // ActivationCode stays null.
        Assert.Null((await host.Settings()).ActivationCode);
        Assert.Equal(Description, await localization.GetResourceAsync(Description));
        Assert.Equal(OneTime, await localization.GetResourceAsync(OneTime));

        await browser.PostAsync("/Install", null);
        var settings = await host.Settings();
        // Install puts back the defaults: the activation code 0000-0000-0000, transact mode
        // Pending and the Greek description.
        Assert.Equal("0000-0000-0000", settings.ActivationCode);
        Assert.Equal(TransactMode.Pending, settings.TransactMode);
        Assert.Equal("Πληρωμή με χρεωστική ή πιστωτική κάρτα", await localization.GetResourceAsync(Description));
    }

    [Fact]
    public async Task UpdateMigrationsAddTheirTexts()
    {
        using var host = new ExampleHost();
        var localization = host.Get<ILocalizationService>();
        // A fresh host already holds these texts without the test calling install.
        Assert.Equal("Εφάπαξ", await localization.GetResourceAsync(OneTime));
        Assert.Equal("Επιλέξτε δόσεις", await localization.GetResourceAsync("Plugins.Payments.PayCenter.Fields.SelectInstallments"));
    }

    [Fact]
    public async Task PaymentMethodAnswers()
    {
        using var host = new ExampleHost();
        await host.Settings(settings => settings.AdditionalFee = 2.5m);
        // The payment method is resolved inside a scope, as it would be during a request.
        using var scope = host.Services.CreateScope();
        var method = scope.ServiceProvider.GetRequiredService<IPaymentMethod>();

        Assert.Equal("Πληρωμή με χρεωστική ή πιστωτική κάρτα", await method.GetPaymentMethodDescriptionAsync());
        // The cart is empty yet the full 2.5 comes back, so the fee is not taken as a percentage
        // of the cart.
        Assert.Equal(2.5m, await method.GetAdditionalHandlingFeeAsync([]));
        Assert.True((await method.ProcessPaymentAsync(new ProcessPaymentRequest())).Success);
        // Capture, refund, void and recurring payments each fail with one fixed message.
        Assert.Equal(["Capture method not supported"], (await method.CaptureAsync(new CapturePaymentRequest())).Errors);
        Assert.Equal(["Refund method not supported"], (await method.RefundAsync(new RefundPaymentRequest())).Errors);
        Assert.Equal(["Void method not supported"], (await method.VoidAsync(new VoidPaymentRequest())).Errors);
        Assert.Equal(["Recurring payment not supported"], (await method.ProcessRecurringPaymentAsync(new ProcessPaymentRequest())).Errors);
        Assert.Equal(["Recurring payment not supported"], (await method.CancelRecurringPaymentAsync(new CancelRecurringPaymentRequest())).Errors);
        // An order 3 seconds old may not be posted again but one 6 seconds old may, so the limit
        // lies between those ages; a null order throws.
        Assert.False(await method.CanRePostProcessPaymentAsync(new Order { CreatedOnUtc = DateTime.UtcNow.AddSeconds(-3) }));
        Assert.True(await method.CanRePostProcessPaymentAsync(new Order { CreatedOnUtc = DateTime.UtcNow.AddSeconds(-6) }));
        await Assert.ThrowsAsync<ArgumentNullException>(() => method.CanRePostProcessPaymentAsync(null));
        // An empty form gives no validation errors and still yields payment info.
        Assert.Empty(await method.ValidatePaymentFormAsync(new FormCollection(null)));
        Assert.NotNull(await method.GetPaymentInfoAsync(new FormCollection(null)));
        Assert.Equal(PaymentMethodType.Redirection, method.PaymentMethodType);
    }
}
