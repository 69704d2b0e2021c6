/*
 * Result row for one product transaction row, with joined deposit, customer, product group and
 * product descriptions. It also holds an observable collection of links that a view can bind to
 * and replace; ObservableCollection is what the using directive brings in.
 */
using System.Collections.ObjectModel;
// ReSharper disable once CheckNamespace
namespace ERP.Database
{
  public class GetTrayAssemblySelfConsumptionProductTransactionsResult : ERP.Database.Views.BaseViewItem
  {
    public int ProductTransactionId { get; set; }
    public int? CustomerId { get; set; }
    public int? SupplierId { get; set; }
    public int? HolderDepositId { get; set; }
    public int DepositId { get; set; }
    public int TransactionTypeId { get; set; }
    public int StateId { get; set; }
    public int? OriginalInvoiceCustomerId { get; set; }
    /// <summary>
    /// Id is a separate column from ProductTransactionId, and this class does not derive one from
    /// the other.
    /// </summary>
    public int Id { get; set; }
    public int ProductGroupId { get; set; }
    public int ProductId { get; set; }
    public int? ProductCategoryId { get; set; }
    public int? ProductionOrderRowId { get; set; }
    public int? SalesOrderRowId { get; set; }
    public int? SalesProductionOrderRowId { get; set; }
    public int? OriginalProductionOrderRowId { get; set; }
    public string TransactionTypeDescription { get; set; }
    public string DocumentNumber { get; set; }
    public int RowNumber { get; set; }
    public System.DateTime DocumentDate { get; set; }
    public string DepositCode { get; set; }
    public string DepositDescription { get; set; }
    public string CustomerCode { get; set; }
    public string CustomerName1 { get; set; }
    public string DocumentNumberFullName { get; set; }
    public string OrderNumber { get; set; }
    public string ProductGroupDescription { get; set; }
    public string ProductCode { get; set; }
    public string Description1 { get; set; }
    public string Description2 { get; set; }
    public decimal MainQuantity { get; set; }
    /// <summary>
    /// ProductGroupDecimalsNumber and ProductGroupPriceDecimalsNumber are plain ints, and this
    /// class applies no rounding to MainQuantity.
    /// </summary>
    public int ProductGroupDecimalsNumber { get; set; }
    public int ProductGroupPriceDecimalsNumber { get; set; }
    public string MainMeasureUnitCode { get; set; }
    public string OriginalInvoiceCustomerCode { get; set; }
    public string OriginalInvoiceCustomerName1 { get; set; }
    public bool IsLinked { get; set; }
    /// <summary>
    /// Links starts as null because nothing here creates the collection, so readers must handle
    /// null until it is assigned.
    /// </summary>
    private ObservableCollection<ProductTransactionRowLink> _links;
    public ObservableCollection<ProductTransactionRowLink> Links
    {
      get { return  _links;}
      // The setter raises the Links change notification on every assignment, even when the same
      // collection is assigned again. The name string passed to NotifyPropertyChanged must stay
      // equal to the property name.
      set
      {
        _links = value;
        NotifyPropertyChanged("Links");
      }
    }
  }
}
