/*
 * Declares the WCF client for the bank's ticketing service: the TicketingServiceSoap contract with
 * its one IssueNewTicket operation, the request and response types it exchanges, and
 * TicketingServiceSoapClient, which forwards each call through a channel built from the binding
 * and endpoint it is given. The Namespace constant is shared by the contract, the two types and
 * the SOAP action, so all of them carry the same XML namespace.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Serialization;

namespace ServiceReference
{
    /// <summary>
    /// The bank's ticketing service: IssueNewTicket, document/literal SOAP 1.1.
    /// </summary>
    [ServiceContract(Namespace = TicketingServiceSoapClient.Namespace, ConfigurationName = "ServiceReference.TicketingServiceSoap")]
    public interface TicketingServiceSoap
    {
        /// <summary>
        /// The SOAP action is the namespace plus "/IssueNewTicket", and ReplyAction "*" accepts a
        /// reply with any action; XmlSerializerFormat sends the request and response through
        /// XmlSerializer, so the classes below map to elements by their public property names.
        /// </summary>
        [OperationContract(Action = TicketingServiceSoapClient.Namespace + "/IssueNewTicket", ReplyAction = "*")]
        [XmlSerializerFormat]
        TicketResponse IssueNewTicket(TicketRequest Request);
    }

    /// <summary>
    /// Each property is written as an element of the same name in the bank's namespace, in the
    /// order declared.
    /// </summary>
    [XmlType(Namespace = TicketingServiceSoapClient.Namespace)]
    public class TicketRequest
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public int MerchantId { get; set; }
        public int PosId { get; set; }
        public int AcquirerId { get; set; }
        public string MerchantReference { get; set; }
        public string RequestType { get; set; }
        /// <summary>
        /// ExpirePreauth and Installments are bytes, so only values from 0 to 255 can be sent.
        /// </summary>
        public byte ExpirePreauth { get; set; }
        /// <summary>
        /// Amount is written in XML's culture-independent form, with a point as decimal separator,
        /// such as 250.5.
        /// </summary>
        public decimal Amount { get; set; }
        public int CurrencyCode { get; set; }
        public byte Installments { get; set; }
        public byte Bnpl { get; set; }
        public string Parameters { get; set; }
        public string BillAddrCity { get; set; }
        public string BillAddrCountry { get; set; }
        public string BillAddrLine1 { get; set; }
        public string BillAddrPostCode { get; set; }
        public string BillAddrState { get; set; }
        public string ShipAddrCity { get; set; }
        public string ShipAddrCountry { get; set; }
        public string ShipAddrLine1 { get; set; }
        public string ShipAddrPostCode { get; set; }
        public string ShipAddrState { get; set; }
        public string CardholderName { get; set; }
        public string Email { get; set; }
        public string HomePhone { get; set; }
        public string MobilePhone { get; set; }
        public string WorkPhone { get; set; }
    }

    [XmlType(Namespace = TicketingServiceSoapClient.Namespace)]
    public class TicketResponse
    {
        /// <summary>
        /// ResultCode arrives as text, so callers compare it with strings.
        /// </summary>
        public string ResultCode { get; set; }
        public string ResultDescription { get; set; }
        public string TranTicket { get; set; }
    }

    public class TicketingServiceSoapClient : ClientBase<TicketingServiceSoap>, TicketingServiceSoap
    {
        public const string Namespace = "http://piraeusbank.gr/paycenter/redirection";

        public TicketingServiceSoapClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// The call is synchronous and blocks until the bank replies or the binding's timeout runs
        /// out.
        /// </summary>
        public TicketResponse IssueNewTicket(TicketRequest Request)
        {
            return Channel.IssueNewTicket(Request);
        }
    }
}
