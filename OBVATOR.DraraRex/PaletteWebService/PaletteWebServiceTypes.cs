/*
 * Holds the data types exchanged with the Palette web service, serialized by XmlSerializer in the
 * service's XML namespace. Insert items carry one record each to the service and invoice items
 * come back from the queue listing. Receipts and payment-date items go back about one invoice.
 * Many numbers and flags travel as text even where the adapter interface uses int, double or bool,
 * so conversions sit between the two. A value-typed member paired with an XmlIgnore'd ...Specified
 * property follows the XmlSerializer convention: it is written only when that flag is true, and
 * left false its element is omitted. Date and decimal members without such a flag are always
 * written, as DateTime.MinValue or 0 if never set.
 */
namespace OBVATOR.DraraRex.PaletteWebService {
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// The service's answer to a call that changes data. Success false carries the reason in Message.
    /// </summary>
    [Serializable] [XmlType(Namespace="http://palette.se/")]
    public partial class Result {
        /// <summary>
        /// Success defaults to false, so a Result whose Success element is missing reads as a
        /// failure.
        /// </summary>
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    [Serializable] [XmlType(Namespace="http://palette.se/")]
    public partial class AccountItem {
        public string Company { get; set; }
        public string Account { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// These are text here although the adapter interface takes useObject1 and useObject2 as
        /// ints.
        /// </summary>
        public string UseObject1 { get; set; }
        public string UseObject2 { get; set; }
        /// <summary>
        /// Leaving ValidToSpecified false omits ValidTo, which pairs with the nullable validTo the
        /// adapter interface takes.
        /// </summary>
        public DateTime ValidTo { get; set; }
        [XmlIgnore] public bool ValidToSpecified { get; set; }
        public string KeyType { get; set; }
    }

    [Serializable] [XmlType(Namespace="http://palette.se/")]
    public partial class ObjectItem {
        public string Company { get; set; }
        /// <summary>
        /// Object type number as text; the writers use 1 for projects and 2 for cost pools.
        /// </summary>
        public string ObjectTypeNo { get; set; }
        public string Object { get; set; }
        public string Name { get; set; }
        public DateTime ValidTo { get; set; }
        [XmlIgnore] public bool ValidToSpecified { get; set; }
        public string KeyType { get; set; }
    }

    [Serializable] [XmlType(Namespace="http://palette.se/")]
    public partial class CurrencyItem {
        public string Company { get; set; }
        public string BaseCurrency { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// BuyingRate has no Specified flag, so a rate is always sent, 0 if none was set, while the
        /// adapter interface takes it as a double?.
        /// </summary>
        public decimal BuyingRate { get; set; }
        public DateTime FromAccountCodingDate { get; set; }
        /// <summary>
        /// FromAccountCodingDate is left out unless FromAccountCodingDateSpecified is true.
        /// </summary>
        [XmlIgnore] public bool FromAccountCodingDateSpecified { get; set; }
        public string KeyType { get; set; }
    }

    [Serializable] [XmlType(Namespace="http://palette.se/")]
    public partial class PeriodItem {
        public string Company { get; set; }
        /// <summary>
        /// Year, Period and Closed are text here, while the adapter interface passes them as ints
        /// and a bool.
        /// </summary>
        public string Year { get; set; }
        public string Period { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// StartDate and EndDate have no Specified flag and are always sent.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Closed { get; set; }
        public string KeyType { get; set; }
    }

    [Serializable] [XmlType(Namespace="http://palette.se/")]
    public partial class VatCodeItem {
        public string Company { get; set; }
        public string VatCode { get; set; }
        public string Name { get; set; }
        public string Account { get; set; }
        public decimal Percentage { get; set; }
        /// <summary>
        /// Percentage is left out unless PercentageSpecified is true, while the adapter interface
        /// always supplies a percentage.
        /// </summary>
        [XmlIgnore] public bool PercentageSpecified { get; set; }
        public string KeyType { get; set; }
    }

    [Serializable] [XmlType(Namespace="http://palette.se/")]
    public partial class SupplierItem {
        public string Company { get; set; }
        public string Supplier { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// The item has VatNo, CorporateIdentityNo and a list of bank accounts, whereas the adapter
        /// interface takes orgNr, bgNr and pgNr as separate strings.
        /// </summary>
        public string VatNo { get; set; }
        public string CorporateIdentityNo { get; set; }
        public string GraceDays { get; set; }
        public string Currency { get; set; }
        public string DebtAccount { get; set; }
        public string CostAccount { get; set; }
        public string VatCode { get; set; }
        public string Blocked { get; set; }
        /// <summary>
        /// A null array leaves the bank accounts out of the message; Default marks an entry as
        /// text.
        /// </summary>
        public SupplierBankAccount[] SupplierBankAccount { get; set; }
        public string KeyType { get; set; }
    }

    [Serializable] [XmlType(Namespace="http://palette.se/")]
    public partial class SupplierBankAccount {
        public string BankAccount { get; set; }
        public string Name { get; set; }
        public string Default { get; set; }
    }

    [Serializable] [XmlType(Namespace="http://palette.se/")]
    public partial class InvoiceItem {
        public string Company { get; set; }
        public string InvoiceSeries { get; set; }
        /// <summary>
        /// InvoiceNo is text here, while the adapter's receipt and payment-date calls take the
        /// invoice number as an int.
        /// </summary>
        public string InvoiceNo { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string Supplier { get; set; }
        public string SupplierInvoiceNo { get; set; }
        /// <summary>
        /// Of this item's dates only PaymentDate has a Specified flag; InvoiceDate, DueDate and the
        /// two coding dates are always written.
        /// </summary>
        public DateTime InvoiceDate { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime AccountCodingDate { get; set; }
        public DateTime ArrivalAccountCodingDate { get; set; }
        public string ArrivalAccountCoded { get; set; }
        public DateTime PaymentDate { get; set; }
        /// <summary>
        /// This PaymentDate is written only when PaymentDateSpecified is true, unlike the nullable
        /// date on InvoicePaymentDateItem.
        /// </summary>
        [XmlIgnore] public bool PaymentDateSpecified { get; set; }
        public string Currency { get; set; }
        public decimal Amount { get; set; }
        public decimal BaseAmount { get; set; }
        public decimal VatAmount { get; set; }
        public decimal BaseVatAmount { get; set; }
        public decimal PaymentAmount { get; set; }
        public decimal ExtraAmount { get; set; }
        /// <summary>
        /// ExtraAmount alone among the amounts can be left out; the others are always written, 0 by
        /// default.
        /// </summary>
        [XmlIgnore] public bool ExtraAmountSpecified { get; set; }
        public decimal FeeAmount1 { get; set; }
        public decimal FeeAmount2 { get; set; }
        public decimal FeeAmount3 { get; set; }
        public string PayReference { get; set; }
        public string Account { get; set; }
        public string DebtAccount { get; set; }
        public string Blocked { get; set; }
        public string Credit { get; set; }
        public string Classified { get; set; }
        public string Asset { get; set; }
        public string AuthorizationRole { get; set; }
        public string AuthorizationUser { get; set; }
        public string AlternativeID { get; set; }
        public string ExtraID { get; set; }
        public string ContractNo { get; set; }
        public string DeliveryNote { get; set; }
        public string PurchaseOrderNo { get; set; }
        public string PurchaseOrderMatch { get; set; }
        public string LinkedInvoiceSeries { get; set; }
        public string LinkedInvoiceNo { get; set; }
        public string VoucherSeries { get; set; }
        public string VoucherNo { get; set; }
        public string Reference1 { get; set; }
        public string Reference2 { get; set; }
        public string Note { get; set; }
        public string Group1 { get; set; }
        public string Group2 { get; set; }
        public string Group3 { get; set; }
        public string Group4 { get; set; }
        public string Group5 { get; set; }
        public string Group6 { get; set; }
        /// <summary>
        /// By the object type numbers the writers use, Object1 holds a project and Object2 a cost
        /// pool.
        /// </summary>
        public string Object1 { get; set; }
        public string Object2 { get; set; }
        public string Object3 { get; set; }
        public string Object4 { get; set; }
        public string Object5 { get; set; }
        public string Object6 { get; set; }
        public string Object7 { get; set; }
        public string Object8 { get; set; }
        /// <summary>
        /// The invoice's coding rows, each with its own account, amounts and Object1 and Object2.
        /// </summary>
        public AccountCoding[] AccountCoding { get; set; }
    }

    [Serializable] [XmlType(Namespace="http://palette.se/")]
    public partial class AccountCoding {
        public string Account { get; set; }
        public string Currency { get; set; }
        public decimal Amount { get; set; }
        public decimal BaseAmount { get; set; }
        public string Object1 { get; set; }
        public string Object2 { get; set; }
        public DateTime AllocateFromDate { get; set; }
        /// <summary>
        /// Each allocation date is written only when its own Specified flag is true, so a row with
        /// no allocation period leaves both out.
        /// </summary>
        [XmlIgnore] public bool AllocateFromDateSpecified { get; set; }
        public DateTime AllocateToDate { get; set; }
        [XmlIgnore] public bool AllocateToDateSpecified { get; set; }
        public string Note { get; set; }
    }

    [Serializable] [XmlType(Namespace="http://palette.se/")]
    public partial class InvoiceReceiptItem {
        public string InvoiceSeries { get; set; }
        /// <summary>
        /// Invoice and voucher numbers are text here, while the adapter's receipt call takes the
        /// invoice and booking numbers as ints.
        /// </summary>
        public string InvoiceNo { get; set; }
        public string VoucherSeries { get; set; }
        public string VoucherNo { get; set; }
        public string Status { get; set; }
        public string QueueStatus { get; set; }
        public string ErrorText { get; set; }
    }

    /// <summary>
    /// PaymentDate is nillable: an item without a date is sent with an empty (nil) payment date.
    /// </summary>
    [Serializable] [XmlType(Namespace="http://palette.se/")]
    public partial class InvoicePaymentDateItem {
        public string InvoiceSeries { get; set; }
        public string InvoiceNo { get; set; }
        /// <summary>
        /// Being a nullable DateTime, it needs no Specified flag, and IsNullable makes a null date
        /// appear as a nil element instead of disappearing.
        /// </summary>
        [XmlElement(IsNullable=true)] public DateTime? PaymentDate { get; set; }
    }

    // Types the contract names that the project never fills or reads.
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class AssetItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class AssetTypeItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class CodeRelationItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class CommodityItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class CommoditySelectParams { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class CompanyItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class EnvironmentItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class EventLogItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class HolidayItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class Image { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class InsertCustomSettingCustomSettingsItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class UpdateCustomSettingCustomSettingsItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class ItemItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class ItemSelectParams { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class MessageItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class ObjectTypeItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class PurchaseOrderItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class PurchaseOrderReceiptItem { }
    [Serializable] [XmlType(Namespace="http://palette.se/")] public partial class PurchaseOrderDeliveryItem { }
    public partial class ListCustomSettingRequest { }
    public partial class ListCustomSettingResponse { }
    public partial class ListERPRequest { }
    public partial class ListERPResponse { }
    public partial class InsertUserProfileRoleRequest { }
    public partial class InsertUserProfileRoleResponse { }
}
