/*
 * Plain data holders for the rows of three price lists: earlier order rows, sheets catalog entries
 * and quote rows. Each one carries a price, a quantity and two decimal counts, one for the
 * quantity and one for the price. The constructors only copy their arguments into public settable
 * properties, with no checks or conversions. The partial view model class is declared here with no
 * members.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System;
using System.Windows;
using MahApps.Metro.Controls.Dialogs;
using System.Data.Entity;
using MaterialDesignThemes.Wpf;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.ViewModels.SheetsOrderRows
{
  public partial class SheetsPriceSelectionViewModel : Base.BaseViewModel
  {
  }

  /// <summary>
  /// Holds one earlier order row for a document and customer, with its price and quantity in one
  /// measure unit.
  /// </summary>
  public class OrderRowItem
  {
    public string DocumentNumber { get; set; }
    public DateTime DocumentDate { get; set; }
    public string CustomerReference { get; set; }
    public string CustomerCode { get; set; }
    public string CustomerName1 { get; set; }
    public decimal Price { get; set; }
    public decimal Quantity { get; set; }
    public string MeasureUnitCode { get; set; }
    /// <summary>
    /// Both decimal counts are stored as given; nothing here checks their range or applies
    /// rounding.
    /// </summary>
    public int DecimalsNumber { get; set; }
    public int PriceDecimalsNumber { get; set; }
    /// <summary>
    /// In this signature measureUnitCode comes before quantity, unlike the property order, so
    /// positional callers must follow the parameter list.
    /// </summary>
    public OrderRowItem(string documentNumber,
      DateTime documentDate,
      string customerReference,
      string customerCode,
      string customerName1,
      decimal price,
      string measureUnitCode,
      decimal quantity,
      int decimalsNumber,
      int priceDecimalsNumber)
    {
      DocumentNumber = documentNumber;
      DocumentDate = documentDate;
      CustomerReference = customerReference;
      CustomerCode = customerCode;
      CustomerName1 = customerName1;
      Price = price;
      MeasureUnitCode = measureUnitCode;
      Quantity = quantity;
      DecimalsNumber = decimalsNumber;
      PriceDecimalsNumber = priceDecimalsNumber;
    }
  }
  /// <summary>
  /// Holds one sheets catalog entry: its validity period, quality, sheet size in two integer
  /// dimensions, quantity and price, each with its own measure unit.
  /// </summary>
  public class SheetsCatalogRowItem
  {
    public string QuantityMeasureUnitCode { get; set; }
    public string PriceMeasureUnitCode { get; set; }
    /// <summary>
    /// No constructor parameter sets this property, so it stays null unless it is assigned
    /// afterwards.
    /// </summary>
    public string SheetsCatalogCode { get; set; }
    public string SheetsCatalogDescription { get; set; }
    public DateTime EffectiveDate { get; set; }
    /// <summary>
    /// The two dates are not compared, so an effective date later than the expiration date is
    /// accepted.
    /// </summary>
    public DateTime ExpirationDate { get; set; }
    public string QualityCode { get; set; }
    public string QualityDescription { get;  set; }
    public decimal Quantity { get; set; }
    public int SheetWidth { get; set; }
    public int SheetLength { get; set; }
    public decimal Price { get; set; }
    public int DecimalsNumber { get; set; }
    public int PriceDecimalsNumber { get; set; }
    /// <summary>
    /// The price unit comes first and the quantity unit second, which is the reverse of the
    /// property order. Both are strings, so swapped arguments still compile and mix up the units.
    /// </summary>
    public SheetsCatalogRowItem(string priceMeasureUnitCode,
                    string quantityMeasureUnitCode,
                    string sheetsCatalogDescription,
                    DateTime effectiveDate,
                    DateTime expirationDate,
                    string qualityCode,
                    string qualityDescription,
                    decimal quantity,
                    int sheetWidth,
                    int sheetLength,
                    decimal price,
                    int decimalsNumber,
                    int priceDecimalsNumber)
    {
      PriceMeasureUnitCode = priceMeasureUnitCode;
      QuantityMeasureUnitCode = quantityMeasureUnitCode;
      SheetsCatalogDescription = sheetsCatalogDescription;
      EffectiveDate = effectiveDate;
      ExpirationDate = expirationDate;
      QualityCode = qualityCode;
      QualityDescription = qualityDescription;
      Quantity = quantity;
      SheetWidth = sheetWidth;
      SheetLength = sheetLength;
      Price = price;
      DecimalsNumber = decimalsNumber;
      PriceDecimalsNumber = priceDecimalsNumber;
    }
  }



  /// <summary>
  /// Holds one quote row. Its expiration date may be absent, unlike the catalog entry's.
  /// </summary>
  public class QuoteRowItem
  {
    public string DocumentNumber { get; set; }
    public DateTime DocumentDate { get; set; }
    public DateTime? ExpirationDate { get; set; }
    public string CustomerCode { get; set; }
    public string CustomerName1 { get; set; }
    public decimal Price { get; set; }
    public string CustomerReference { get; set; }
    public decimal Quantity { get; set; }
    public int DecimalsNumber { get; set; }
    public int PriceDecimalsNumber { get; set; }
    /// <summary>
    /// Here customerReference comes after price, while OrderRowItem takes it third. Both are
    /// strings, so a misplaced argument still compiles.
    /// </summary>
    public QuoteRowItem(string documentNumber,
      DateTime documentDate,
      DateTime? expirationDate,
      string customerCode,
      string customerName1,
      decimal price,
      string customerReference,
      decimal quantity,
      int decimalsNumber,
      int priceDecimalsNumber)
    {
      DocumentNumber = documentNumber;
      DocumentDate = documentDate;
      ExpirationDate = expirationDate;
      CustomerCode = customerCode;
      CustomerName1 = customerName1;
      Price = price;
      CustomerReference = customerReference;
      Quantity = quantity;
      DecimalsNumber = decimalsNumber;
      PriceDecimalsNumber = priceDecimalsNumber;
    }
  }
}
