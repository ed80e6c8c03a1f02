/*
 * Drives the plugin's admin configuration page and licence check through an HTTP client, each test
 * on a fresh ExampleHost. Stored settings are read back through the host rather than the page, so
 * the tests check both what the form shows again and what was actually saved.
 */
using Nop.Plugin.Payments.PayCenter;
using Xunit;

namespace Tests;

public class AdminTests
{
    /// <summary>
    /// Builds a configure post that carries every setting field; only the merchant and POS ids
    /// vary, so one of them can be made invalid while the rest stay valid.
    /// </summary>
    private static FormUrlEncodedContent Form(string merchantId, string posId) => new(new Dictionary<string, string>
    {
        ["MerchantID"] = merchantId, ["AcquirerId"] = "14", ["PosId"] = posId, ["Username"] = "shop", ["Password"] = "secret",
        ["TransactModeId"] = "2", ["RequestTypeId"] = "1", ["ExpirePreauth"] = "30", ["AdditionalFee"] = "1.5",
        ["InstallmentsSteps"] = "300-3|1000-6", ["ActivationCode"] = "ABCD-EF01-2345"
    });

    [Fact]
    public async Task ConfigureShowsAndSavesEverySetting()
    {
        using var host = new ExampleHost();
        var browser = host.Browser();
        var page = await browser.GetStringAsync("/Admin/PaymentPayCenter/Configure");
        // Before any save, the label takes its title from the field's hint text and the activation
        // code shows its default.
        Assert.Contains("<label for=\"ActivationCode\" title=\"Παρακαλώ εισάγετε", page);
        Assert.Contains("value=\"0000-0000-0000\"", page);

        var response = await browser.PostAsync("/Admin/PaymentPayCenter/Configure", Form("123", "456"));
        page = await response.Content.ReadAsStringAsync();
        Assert.Contains("value=\"300-3|1000-6\"", page);
        Assert.Contains("<option selected=\"selected\" value=\"2\">AuthorizeAndCapture</option>", page);
        var settings = await host.Settings();
        // The posted strings come back typed: "2" and "1" as AuthorizeAndCapture and PreAuthorize,
        // and "1.5" as the decimal 1.5m.
        Assert.Equal((123, 14, 456, "secret", TransactMode.AuthorizeAndCapture, RequestType.PreAuthorize, 30, 1.5m, "300-3|1000-6", "ABCD-EF01-2345"),
            (settings.MerchantID, settings.AcquirerId, settings.PosId, settings.Password, settings.TransactMode, settings.RequestType,
             settings.ExpirePreauth, settings.AdditionalFee, settings.InstallmentsSteps, settings.ActivationCode));
        // TicketingServiceUrl is not on the form; it keeps the local bank address that ExampleHost
        // configures.
        Assert.StartsWith("https://127.0.0.1:", settings.TicketingServiceUrl);
    }

    [Fact]
    public async Task ConfigureRefusesBlankMerchantAndNonNumericPosWithoutSaving()
    {
        using var host = new ExampleHost();
        var browser = host.Browser();
        var page = await (await browser.PostAsync("/Admin/PaymentPayCenter/Configure", Form("", "456"))).Content.ReadAsStringAsync();
        Assert.Contains("validation-summary-errors", page);
        page = await (await browser.PostAsync("/Admin/PaymentPayCenter/Configure", Form("123", "4x"))).Content.ReadAsStringAsync();
        // A non-numeric PosId gets its own message, and the form shown again keeps the posted
        // transaction mode selected.
        Assert.Contains("PosId must be a whole number", page);
        Assert.Contains("<option selected=\"selected\" value=\"2\">AuthorizeAndCapture</option>", page);
        var settings = await host.Settings();
        // Neither refused post was saved: MerchantID is still 0 and the activation code is still
        // the default.
        Assert.Equal((0, "0000-0000-0000"), (settings.MerchantID, settings.ActivationCode));
    }

    [Fact]
    public async Task LicenceIsErrorAndCheckoutHidesTheMethod()
    {
        using var host = new ExampleHost();
        var browser = host.Browser();
        // With the installed defaults the licence check answers Error, and checkout then lists no
        // payment method, not even this plugin's.
        Assert.Equal("{\"licence\":\"Error\"}", await browser.GetStringAsync("/Admin/PaymentPayCenter/GetLicence"));
        var checkout = await browser.GetStringAsync("/Checkout");
        Assert.Contains("No payment method is available.", checkout);
        Assert.DoesNotContain("Πληρωμή με χρεωστική ή πιστωτική κάρτα", checkout);
    }
}
