// Stands in for the Palette web service (the invoice-handling system's SOAP 1.1 server): answers the
// calls of the project's Palette client on http://127.0.0.1:<port>/, keeping its state in an XML data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace PaletteService
{
    /// <summary>
    /// Serves SOAP calls one at a time on a loopback HttpListener, keeping all state in the XML
    /// data file named on the command line and saving it after each stored item. The first Body
    /// element of each request names the call, and _answer builds the content of its Result
    /// element; any exception becomes a SOAP Fault with status 500. Every call except GetVersion
    /// must match the environment, user and password attributes on the file's root. A storing call
    /// copies the call's fourth element without namespaces and keys it by its fields joined with
    /// "/". An invoice replaces any invoice with that key in its company and drops its receipts,
    /// while other kinds replace their match under Received, tagged with a key attribute. The
    /// invoice list gives a company's invoices that have no receipt whose QueueStatus differs from
    /// "0".
    /// </summary>
    internal static class Program
    {
        private static readonly XNamespace _soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace _palette = "http://palette.se/";

        /// <summary>
        /// Per call that stores an item: the item's kind (its element name in the data file) and the
        /// fields that make its key. The item is the call's fourth element, after the login.
        /// </summary>
        private static readonly Dictionary<string, Tuple<string, string[]>> _kinds = new Dictionary<string, Tuple<string, string[]>>
        {
            { "InsertAccount", Tuple.Create("AccountItem", new[] { "Company", "Account" }) },
            { "InsertObject", Tuple.Create("ObjectItem", new[] { "Company", "ObjectTypeNo", "Object" }) },
            { "InsertCurrency", Tuple.Create("CurrencyItem", new[] { "Company", "Currency", "FromAccountCodingDate" }) },
            { "InsertPeriod", Tuple.Create("PeriodItem", new[] { "Company", "Year", "Period" }) },
            { "InsertVatCode", Tuple.Create("VatCodeItem", new[] { "Company", "VatCode" }) },
            { "InsertSupplier", Tuple.Create("SupplierItem", new[] { "Company", "Supplier" }) },
            { "InsertInvoice", Tuple.Create("InvoiceItem", new[] { "InvoiceSeries", "InvoiceNo" }) },
            { "InvoicePaymentDate", Tuple.Create("InvoicePaymentDateItem", new[] { "InvoiceSeries", "InvoiceNo" }) },
            { "InvoiceReply", Tuple.Create("InvoiceReceiptItem", new[] { "InvoiceSeries", "InvoiceNo" }) },
        };

        private static string _path;
        private static XElement _data;

        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Användning: mono PaletteService.exe <port> <datafil>");
                return 1;
            }
            _path = args[1];
            _data = XDocument.Load(_path).Root;
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Palette-tjänsten lyssnar på http://127.0.0.1:" + args[0] + "/");
            while (true)
                _handle(listener.GetContext());
        }

        private static void _handle(HttpListenerContext context)
        {
            XElement body;
            try
            {
                var call = XDocument.Load(context.Request.InputStream).Root.Element(_soap + "Body").Elements().First();
                var name = call.Name.LocalName;
                Console.WriteLine(name);
                body = new XElement(_palette + (name + "Response"), new XElement(_palette + (name + "Result"), _answer(name, call)));
                context.Response.StatusCode = 200;
            }
            catch (Exception e)
            {
                Console.WriteLine("  fel: " + e.Message);
                body = new XElement(_soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", e.Message));
                context.Response.StatusCode = 500;
            }
            var envelope = new XElement(_soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", _soap), new XElement(_soap + "Body", body));
            var bytes = new UTF8Encoding(false).GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Returns the content of the call's Result element. A wrong login, an unknown call or an
        /// unknown company in a list call throws, which answers a SOAP fault.
        /// </summary>
        private static object _answer(string name, XElement call)
        {
            if (name == "GetVersion")
                return (string)_data.Attribute("version");
            var user = (string)call.Element(_palette + "UserID") ?? (string)call.Element(_palette + "LoginName");
            if ((string)call.Element(_palette + "Environment") != (string)_data.Attribute("environment")
                || user != (string)_data.Attribute("user") || (string)call.Element(_palette + "Password") != (string)_data.Attribute("password"))
                throw new InvalidOperationException("Felaktig miljö, användare eller lösenord.");
            if (name == "ListCompanies")
                return _data.Elements("Company").Select(c => new XElement(_palette + "string", (string)c.Attribute("id")));
            if (name == "ListInvoicesReadyForFinalRecordingERP")
            {
                var erp = (string)call.Element(_palette + "Erp");
                var company = _company(erp) ?? throw new InvalidOperationException("Företaget \"" + erp + "\" finns inte.");
                return company.Elements("InvoiceItem").Where(i => !_received("InvoiceReceiptItem", _key(i, _kinds["InvoiceReply"].Item2))
                    .Any(r => (string)r.Element("QueueStatus") != "0")).Select(_toSoap);
            }
            if (!_kinds.ContainsKey(name))
                throw new InvalidOperationException("Anropet " + name + " finns inte i denna tjänst.");
            var kind = _kinds[name];
            var item = _plain(call.Elements().ElementAt(3));
            item.Name = kind.Item1;
            var key = _key(item, kind.Item2);
            var companyId = (string)item.Element("Company");
            if (companyId != null && _company(companyId) == null)
                return _result("Företaget \"" + companyId + "\" finns inte.");
            if (name == "InvoiceReply" && !_data.Elements("Company").Elements("InvoiceItem").Any(i => _key(i, kind.Item2) == key))
                return _result("Fakturan " + key + " finns inte.");
            if (name == "InsertInvoice")
            {
                // A new (or resent) invoice waits in the company's ready queue, with no receipt.
                _company(companyId).Elements("InvoiceItem").Where(i => _key(i, kind.Item2) == key).Remove();
                _company(companyId).Add(item);
                _received("InvoiceReceiptItem", key).Remove();
            }
            else
            {
                var received = _data.Element("Received");
                if (received == null)
                    _data.Add(received = new XElement("Received"));
                _received(kind.Item1, key).Remove();
                item.SetAttributeValue("key", key);
                received.Add(item);
            }
            _data.Document.Save(_path);
            return _result(null);
        }

        private static XElement _company(string id)
        {
            return _data.Elements("Company").FirstOrDefault(c => (string)c.Attribute("id") == id);
        }

        private static IEnumerable<XElement> _received(string kind, string key)
        {
            return _data.Elements("Received").Elements(kind).Where(r => (string)r.Attribute("key") == key).ToList();
        }

        private static string _key(XElement item, string[] fields)
        {
            return string.Join("/", fields.Select(f => (string)item.Element(f)));
        }

        private static object[] _result(string error)
        {
            return new object[] { new XElement(_palette + "Success", error == null ? "true" : "false"), error == null ? null : new XElement(_palette + "Message", error) };
        }

        /// <summary>
        /// The data file keeps items without the service's namespace.
        /// </summary>
        private static XElement _plain(XElement e)
        {
            return new XElement(e.Name.LocalName, e.Attributes().Where(a => !a.IsNamespaceDeclaration),
                e.Nodes().Select(n => n is XElement x ? _plain(x) : n));
        }

        private static XElement _toSoap(XElement e)
        {
            return new XElement(_palette + e.Name.LocalName, e.Attributes().Where(a => a.Name.Namespace != XNamespace.None),
                e.Nodes().Select(n => n is XElement x ? _toSoap(x) : n));
        }
    }
}
