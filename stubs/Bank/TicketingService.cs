// Stand-in for the bank's PayCenter ticketing service: answers IssueNewTicket (document/literal
// SOAP 1.1) over HTTPS with the certificate that SSL_CERT_FILE names (its key beside it, .key).
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;

namespace Bank;

public static class TicketingService
{
    private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    private static readonly XNamespace Ns = "http://piraeusbank.gr/paycenter/redirection";

    public static void Main(string[] args)
    {
        Build(args).Run();
    }

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        var certificate = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.ConfigureHttpsDefaults(https =>
            https.ServerCertificate = X509Certificate2.CreateFromPemFile(certificate, Path.ChangeExtension(certificate, ".key"))));
        var app = builder.Build();
        app.MapPost("/services/tickets/issuer.asmx", async (HttpRequest request) =>
        {
            var ticket = (await XDocument.LoadAsync(request.Body, LoadOptions.None, default)).Descendants(Ns + "Request").Single();
            string Field(string name) => (string)ticket.Element(Ns + name);
            var (code, description) =
                new[] { "MerchantId", "AcquirerId", "PosId" }.Any(name => !int.TryParse(Field(name), out var id) || id <= 0)
                    || string.IsNullOrEmpty(Field("Username")) || string.IsNullOrEmpty(Field("Password"))
                    ? ("1", "Invalid merchant credentials")
                : !decimal.TryParse(Field("Amount"), System.Globalization.CultureInfo.InvariantCulture, out var amount) || amount <= 0
                    ? ("2", "Invalid amount")
                : ("0", "Ticket issued");
            var result = new XElement(Ns + "IssueNewTicketResult",
                new XElement(Ns + "ResultCode", code),
                new XElement(Ns + "ResultDescription", description),
                new XElement(Ns + "TranTicket", code == "0" ? Guid.NewGuid().ToString("N") : ""));
            var envelope = new XElement(Soap + "Envelope", new XElement(Soap + "Body", new XElement(Ns + "IssueNewTicketResponse", result)));
            return Results.Text(envelope.ToString(), "text/xml; charset=utf-8");
        });
        return app;
    }
}
