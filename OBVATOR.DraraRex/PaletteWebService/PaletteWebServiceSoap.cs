namespace OBVATOR.DraraRex.PaletteWebService {
    using System;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://palette.se/", ConfigurationName="PaletteWebService.PaletteWebServiceSoap")]
    public interface PaletteWebServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertAccount", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertAccount(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.AccountItem Account, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertAsset", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertAsset(string Environment, string LoginName, string Password, OBVATOR.DraraRex.PaletteWebService.AssetItem Asset, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertAssetType", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertAssetType(string Environment, string LoginName, string Password, OBVATOR.DraraRex.PaletteWebService.AssetTypeItem AssetType, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertCodeRelation", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertCodeRelation(string Environment, string LoginName, string Password, OBVATOR.DraraRex.PaletteWebService.CodeRelationItem CodeRelation, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertCommodity", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertCommodity(string Environment, string LoginName, string Password, OBVATOR.DraraRex.PaletteWebService.CommodityItem Commodity, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListCommodity", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.CommodityItem[] ListCommodity(string Environment, string UserID, string Password, string Commodity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListCommodities", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.CommodityItem[] ListCommodities(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.CommoditySelectParams CommoditySelectParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertCompany", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertCompany(string Environment, string LoginName, string Password, OBVATOR.DraraRex.PaletteWebService.CompanyItem Company, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListCompanyData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.CompanyItem[] ListCompanyData(string Environment, string UserID, string Password, string Company);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertCurrency", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertCurrency(string Environment, string LoginName, string Password, OBVATOR.DraraRex.PaletteWebService.CurrencyItem Currency, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListCustomSetting", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.ListCustomSettingResponse ListCustomSetting(OBVATOR.DraraRex.PaletteWebService.ListCustomSettingRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/UpdateCustomSetting", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result UpdateCustomSetting(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.UpdateCustomSettingCustomSettingsItem CustomSettingsItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertCustomSetting", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertCustomSetting(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.InsertCustomSettingCustomSettingsItem CustomSettingsItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/AuthenticateUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool AuthenticateUser(string Environment, string UserID, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListEnvironments", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string[] ListEnvironments();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListCompanies", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string[] ListCompanies(string Environment, string UserID, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListERP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.ListERPResponse ListERP(OBVATOR.DraraRex.PaletteWebService.ListERPRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertEventlog", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertEventlog(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.EventLogItem EventLogItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/GetVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListEnvironmentData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.EnvironmentItem[] ListEnvironmentData(string Environment, string UserID, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/SendEmail", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result SendEmail(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.MessageItem MessageItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertHoliday", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertHoliday(string Environment, string LoginName, string Password, OBVATOR.DraraRex.PaletteWebService.HolidayItem Holiday, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListInvoicesReadyForPreliminaryRecording", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.InvoiceItem[] ListInvoicesReadyForPreliminaryRecording(string Environment, string UserID, string Password, bool UpdateQueueStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListInvoicesForUpdateInERP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.InvoiceItem[] ListInvoicesForUpdateInERP(string Environment, string UserID, string Password, bool UpdateQueueStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListInvoicesReadyForPreliminaryRecordingERP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.InvoiceItem[] ListInvoicesReadyForPreliminaryRecordingERP(string Environment, string UserID, string Password, string Erp, bool UpdateQueueStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListInvoicesReadyForFinalRecording", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.InvoiceItem[] ListInvoicesReadyForFinalRecording(string Environment, string UserID, string Password, bool UpdateQueueStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListInvoicesReadyForFinalRecordingERP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.InvoiceItem[] ListInvoicesReadyForFinalRecordingERP(string Environment, string UserID, string Password, string Erp, bool UpdateQueueStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListInvoicesReadyForDeletion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.InvoiceItem[] ListInvoicesReadyForDeletion(string Environment, string UserID, string Password, bool UpdateQueueStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListInvoicesReadyForDeletionERP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.InvoiceItem[] ListInvoicesReadyForDeletionERP(string Environment, string UserID, string Password, string Erp, bool UpdateQueueStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListInvoicesERP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.InvoiceItem[] ListInvoicesERP(string Environment, string UserID, string Password, string Erp, bool UpdateQueueStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListInvoices", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.InvoiceItem[] ListInvoices(string Environment, string UserID, string Password, bool UpdateQueueStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListInvoicesMissingPaymentDate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.InvoiceItem[] ListInvoicesMissingPaymentDate(string Environment, string UserID, string Password, string Company, string FromAccountCodingDate, string ERP);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InvoiceReply", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InvoiceReply(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.InvoiceReceiptItem InvoiceReceipt, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InvoicePaymentDate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InvoicePaymentDate(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.InvoicePaymentDateItem oInvoicePaymentDateItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InvoicePaymentDateByUQ", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InvoicePaymentDateByUQ(string Environment, string UserID, string Password, string Company, string Supplier, string SupplierInvoiceNo, System.DateTime PaymentDate, string Note);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InvoiceCountAccountCoded", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int InvoiceCountAccountCoded(string Environment, string UserID, string Password, string InvoiceSeries, int InvoiceNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertInvoice", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertInvoice(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.InvoiceItem Invoice, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertInvoiceReceiptByUQ", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertInvoiceReceiptByUQ(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.InvoiceReceiptItem InvoiceReceipt, string Company, string Supplier, string SupplierInvoiceNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListItems", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.ItemItem[] ListItems(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.ItemSelectParams ItemSelectParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListItemQueues", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.ItemItem[] ListItemQueues(string Environment, string UserID, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertItem", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertItem(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.ItemItem Item, OBVATOR.DraraRex.PaletteWebService.Image ItemImage, OBVATOR.DraraRex.PaletteWebService.Image ItemAttachment, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ProcessItemQueue", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result ProcessItemQueue(string Environment, string UserID, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertObject", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertObject(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.ObjectItem Object, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertObjectType", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertObjectType(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.ObjectTypeItem ObjectType, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertPeriod", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertPeriod(string Environment, string LoginName, string Password, OBVATOR.DraraRex.PaletteWebService.PeriodItem Period, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertPurchaseOrder", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertPurchaseOrder(string Environment, string LoginName, string Password, OBVATOR.DraraRex.PaletteWebService.PurchaseOrderItem PurchaseOrder, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListPurchaseOrder", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.PurchaseOrderItem[] ListPurchaseOrder(string Environment, string LoginName, string Password, int PurchaseOrderStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/ListPurchaseOrderERP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.PurchaseOrderItem[] ListPurchaseOrderERP(string Environment, string LoginName, string Password, int PurchaseOrderStatus, string Erp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertPurchaseOrderReceipt", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertPurchaseOrderReceipt(string Environment, string LoginName, string Password, OBVATOR.DraraRex.PaletteWebService.PurchaseOrderReceiptItem PurchaseOrderReceipt);

        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertPurchaseOrderDelivery", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertPurchaseOrderDelivery(string Environment, string LoginName, string Password, OBVATOR.DraraRex.PaletteWebService.PurchaseOrderDeliveryItem PurchaseOrderDelivery, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertSupplier", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertSupplier(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.SupplierItem Supplier, bool TransferFromQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertUserProfileRole", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.InsertUserProfileRoleResponse InsertUserProfileRole(OBVATOR.DraraRex.PaletteWebService.InsertUserProfileRoleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://palette.se/InsertVatCode", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OBVATOR.DraraRex.PaletteWebService.Result InsertVatCode(string Environment, string UserID, string Password, OBVATOR.DraraRex.PaletteWebService.VatCodeItem VatCode, bool TransferFromQueue);
    }
}
