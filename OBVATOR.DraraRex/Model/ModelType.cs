namespace Edison.Model
{
    /// <summary>
    /// The kinds of record a job result counts.
    /// </summary>
    public enum ModelType
    {
        Account,
        FiscalYear,
        VatCode,
        CostCenter,
        Supplier,
        Currency,
        Project,
        Invoice,
        Payment,
        Customer,
        Period,
        VatInformation
    }
}
