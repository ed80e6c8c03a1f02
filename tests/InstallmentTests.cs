/*
 * Checks the instalment offers shown at checkout and on product pages for a given
 * InstallmentsSteps setting, and that a malformed setting is logged rather than shown.
 */
using Nop.Services.Logging;
using Xunit;

namespace Tests;

public class InstallmentTests
{
    [Fact]
    public async Task CheckoutOffersInstalmentsByCartTotal()
    {
        using var host = new ExampleHost();
        await host.Settings(settings => settings.InstallmentsSteps = "300-3|1000-6");
        var browser = host.Browser();

        var info = await browser.GetStringAsync("/Plugins/PaymentPayCenter/PaymentInfo");
        Assert.Contains("Τώρα θα σας μεταφέρουμε στο PayCenter", info);
        Assert.Contains("Επιλέξτε δόσεις", info);
        // 3 payments of 83.33 a month put the amount being split at about 250, and no option goes
        // above 3.
        Assert.Contains("<option value=\"3\">με 83.33 / μήνα σε 3 άτοκες δόσεις</option>", info);
        Assert.DoesNotContain("value=\"4\"", info);

        await browser.PostAsync("/AddToCart/1", null);
        info = await browser.GetStringAsync("/Plugins/PaymentPayCenter/PaymentInfo");
        // After the first product, 6 payments of 83.33 put the amount at about 500, and no option
        // goes above 6.
        Assert.Contains("<option value=\"6\">με 83.33 / μήνα σε 6 άτοκες δόσεις</option>", info);
        Assert.DoesNotContain("value=\"7\"", info);

        await browser.PostAsync("/AddToCart/2", null);
        info = await browser.GetStringAsync("/Plugins/PaymentPayCenter/PaymentInfo");
        Assert.Contains("Τώρα θα σας μεταφέρουμε στο PayCenter", info);
        // After the second product the page keeps the redirect notice but offers no instalment
        // select.
        Assert.DoesNotContain("<select", info);
    }

    [Fact]
    public async Task MalformedFormulaOffersNoChoiceAndLogsTheError()
    {
        using var host = new ExampleHost();
        // Unlike "300-3", "300" has no second number; the page then shows no select and the error
        // goes to the log.
        await host.Settings(settings => settings.InstallmentsSteps = "300");
        var info = await host.Browser().GetStringAsync("/Plugins/PaymentPayCenter/PaymentInfo");
        Assert.DoesNotContain("<select", info);
        Assert.Contains(((Logger)host.Get<ILogger>()).Logs, log => log.ShortMessage == "Could not calculate the number of installments");
    }

    [Fact]
    public async Task ProductPagesShowTheMostInstalments()
    {
        using var host = new ExampleHost();
        await host.Settings(settings => settings.InstallmentsSteps = "300-3|1000-6");
        var browser = host.Browser();

        var list = await browser.GetStringAsync("/");
        Assert.Contains("Μέχρι και 3 άτοκες δόσεις", list);
        Assert.Contains("Μέχρι και 6 άτοκες δόσεις", list);
        Assert.Contains("Μέχρι και 12 άτοκες δόσεις", list);
        // Splitting on the marker gives one more piece than there are occurrences, so exactly
        // three products carry an instalment note.
        Assert.Equal(3, list.Split("paycenter-installments").Length - 1);
        Assert.Contains("Μέχρι και 12 άτοκες δόσεις", await browser.GetStringAsync("/Product/4"));
        // Product 4's page repeats the 12 seen on the list, while product 3's page carries no
        // note.
        Assert.DoesNotContain("paycenter-installments", await browser.GetStringAsync("/Product/3"));
    }
}
