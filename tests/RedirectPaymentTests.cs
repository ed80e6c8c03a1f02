/*
 * Follows an order through the redirect flow. Placing the order asks the bank service for a
 * ticket, and the browser is sent to a page whose form posts to the bank. The bank's post back to
 * Success, NComplete or Cancel then decides the order's payment status. Each test reads the order
 * and log back from its own host.
 */
using Nop.Core.Domain.Payments;
using Nop.Plugin.Payments.PayCenter;
using Nop.Services.Logging;
using Nop.Services.Orders;
using Xunit;

namespace Tests;

public class RedirectPaymentTests
{
    /// <summary>
    /// Saves the merchant settings, posts /Confirm and returns the redirect target. The host comes
    /// back undisposed, so each caller must dispose it.
    /// </summary>
    private static async Task<(ExampleHost host, HttpClient browser, string location)> PlaceOrder(string username = "shop", TransactMode mode = TransactMode.Pending)
    {
        var host = new ExampleHost();
        await host.Settings(settings => (settings.MerchantID, settings.AcquirerId, settings.PosId, settings.Username, settings.Password, settings.BankURL, settings.TransactMode, settings.AdditionalFee)
            = (123, 14, 456, username, "secret", "https://bank.test/redirection/pay.aspx", mode, 1.5m));
        var browser = host.Browser();
        var response = await browser.PostAsync("/Confirm", null);
        return (host, browser, response.Headers.Location?.OriginalString);
    }

    /// <summary>
    /// Builds the bank's post back: a Success flag pairs with response code 00 and Approved, any
    /// other flag with 12 and a decline; MerchantReference 1 matches order 1.
    /// </summary>
    private static FormUrlEncodedContent BankPost(string statusFlag) => new(new Dictionary<string, string>
    {
        ["ResultCode"] = "0", ["StatusFlag"] = statusFlag, ["ResponseCode"] = statusFlag == "Success" ? "00" : "12",
        ["ResponseDescription"] = statusFlag == "Success" ? "Approved" : "Declined by issuer", ["MerchantReference"] = "1",
        ["ApprovalCode"] = "A1B2C3", ["TransactionId"] = "777"
    });

    [Fact]
    public async Task IssuedTicketIsLoggedAndLeadsToThePayForm()
    {
        var (host, browser, location) = await PlaceOrder();
        using var _ = host;
        Assert.Equal("/Plugins/PaymentPayCenter/Pay?orderid=1", location);
        // ToDictionary throws on a repeated key, so each of these short messages must be logged
        // only once; they are trimmed before being used as keys.
        var logs = ((Logger)host.Get<ILogger>()).Logs.ToDictionary(log => log.ShortMessage.Trim(), log => log.FullMessage);
        // The logged ticket request masks the password and carries the amount, 251.5 here.
        Assert.Contains("\"Password\":\"***\"", logs["PayCenter Ticket json"]);
        Assert.Contains("\"Amount\":251.5,", logs["PayCenter Ticket json"]);
        Assert.DoesNotContain("secret", logs["PayCenter Ticket json"]);
        Assert.Equal("0", logs["PayCenter Ticket result code"]);
        Assert.Equal("Ticket issued", logs["PayCenter Ticket result description"]);
        Assert.Matches("^[0-9a-f]{32}$", logs["PayCenter TRANS Ticket ID"]);

        var form = await browser.GetStringAsync(location);
        Assert.Contains("action=\"https://bank.test/redirection/pay.aspx\"", form);
        // Each pair checks a field's name and value as they run together in the markup, for
        // example name="AcquirerId" value="14".
        foreach (var field in new[] { "AcquirerId\" value=\"14", "MerchantId\" value=\"123", "PosId\" value=\"456", "User\" value=\"shop", "LanguageCode\" value=\"el-GR", "MerchantReference\" value=\"1" })
            Assert.Contains("name=\"" + field + "\"", form);
        // The form posts to the bank's address and carries no antiforgery token.
        Assert.DoesNotContain("__RequestVerificationToken", form);
    }

    [Fact]
    public async Task RefusedTicketLeadsToTheErrorPage()
    {
        var (host, browser, location) = await PlaceOrder(username: "");
        using var _ = host;
        // The bank's refusal text travels in the res query, with spaces encoded as %20, and the
        // error page shows it.
        Assert.Equal("/Plugins/PaymentPayCenter/Error?res=Invalid%20merchant%20credentials", location);
        Assert.Contains("Invalid merchant credentials", await browser.GetStringAsync(location));
    }

    [Theory]
    [InlineData(TransactMode.Pending, PaymentStatus.Pending)]
    [InlineData(TransactMode.Authorize, PaymentStatus.Authorized)]
    [InlineData(TransactMode.AuthorizeAndCapture, PaymentStatus.Paid)]
    public async Task ApprovedPaymentMarksTheOrderByTransactMode(TransactMode mode, PaymentStatus status)
    {
        var (host, browser, _) = await PlaceOrder(mode: mode);
        using var __ = host;
        // An approved post redirects to the confirmation page. The status follows the mode:
        // Pending stays Pending, Authorize gives Authorized and AuthorizeAndCapture gives Paid,
        // and the approval code is stored each time.
        var response = await browser.PostAsync("/Plugins/PaymentPayCenter/Success", BankPost("Success"));
        Assert.Equal("/Plugins/PaymentPayCenter/Confirmation?orderid=1", response.Headers.Location?.OriginalString);
        var order = await host.Get<IOrderService>().GetOrderByIdAsync(1);
        Assert.Equal((status, "A1B2C3"), (order.PaymentStatus, order.AuthorizationTransactionCode));
        Assert.Contains("<span id=\"authcode\">A1B2C3</span>", await browser.GetStringAsync("/Plugins/PaymentPayCenter/Confirmation?orderid=1"));
    }

    [Fact]
    public async Task DeclinedOrCancelledPaymentLeavesTheOrderUnpaid()
    {
        var (host, browser, _) = await PlaceOrder(mode: TransactMode.AuthorizeAndCapture);
        using var __ = host;
        // Even in AuthorizeAndCapture mode, a failed post to any of the three endpoints shows the
        // decline text and leaves the order Pending with no approval code.
        foreach (var action in new[] { "Success", "NComplete", "Cancel" })
        {
            var page = await (await browser.PostAsync("/Plugins/PaymentPayCenter/" + action, BankPost("Failure"))).Content.ReadAsStringAsync();
            Assert.Contains("<span id=\"error\">Declined by issuer</span>", page);
        }
        var order = await host.Get<IOrderService>().GetOrderByIdAsync(1);
        Assert.Equal((PaymentStatus.Pending, null), (order.PaymentStatus, order.AuthorizationTransactionCode));
    }
}
