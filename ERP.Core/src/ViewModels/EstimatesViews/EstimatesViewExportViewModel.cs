/*
 * Defines the export columns for the estimates list, as an export view model over an
 * ObservableCollection of EstimateItem. Each column pairs a localized resource label with a
 * property selector and a position index. LoadExportableFields builds the full set in one pass and
 * replaces ExportableFields with it. The constructor calls LoadUserBaseViewExportableFields, then
 * stores the filter view model passed in.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.EstimatesViews
{
  /// <summary>
  /// EstimateItem is the generic argument, so every selector below reads a property of one estimate
  /// row.
  /// </summary>
  public class EstimatesViewExportViewModel : BaseViewExportViewModel<EstimateItem>
    {
    #region Constructors
    /// <summary>
    /// User-specific export fields are loaded before the filter view model is attached.
    /// </summary>
    public EstimatesViewExportViewModel(ObservableCollection<EstimateItem> itemsCollection,EstimatesViewFilterViewModel EstimatesViewFilterViewModel) : base(itemsCollection)
    {
      // Cargamos los campos exportables del usuario
      LoadUserBaseViewExportableFields();
      FilterViewModel = EstimatesViewFilterViewModel;
    }
    #endregion
    #region Methods
    /// <summary>
    /// Each field gets a fixed position from 0 to 15, which sets the column order of the export.
    /// </summary>
    public override void LoadExportableFields()
    {
      // If the base call fills ExportableFields, that value is replaced by the final assignment
      // below, so only the base call's other effects remain.
      base.LoadExportableFields();
      // A fresh collection is built on every call, so calling the method twice never duplicates
      // columns.
      var fields = new ObservableCollection<BaseViewExportableField<EstimateItem>>();
      fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.Entities_Customer_Properties_CustomerCode_Label, x => x.CustomerCode, 0)); fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.Entities_Bom_Properties_CustomerFullName_Label, x => x.CustomerName1, 1));
      // Destination code and destination name share one label, so both columns carry the same
      // heading.
      fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.ComboBoxes_SubjectTypes_Items_Destination, x => x.DestinationCode, 2)); fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.ComboBoxes_SubjectTypes_Items_Destination, x => x.DestinationName1, 3));
      // The BOM code and the estimate's own Description1 follow the customer and destination
      // columns.
      fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.Entities_BomDetail_Properties_Code_Label, x => x.BomCode, 4)); fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.Entities_Default_Properties_Description_Label, x => x.Description1, 5));
      // The Date column reads the estimate's Date, which is separate from QuoteDate and OrderDate
      // further down.
      fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.Entities_Default_Properties_Date_Label, x => x.Date, 6)); fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.Entities_Estimate_Properties_CurrentCostId_Label, x => x.Cost, 7));
      // The price label is bound to TotalPrice, and the balance-per-unit label to UnitPrice.
      fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.Entities_Default_Properties_Quantity_Label, x => x.Quantity, 8)); fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.Entities_Default_Properties_Price_Label, x => x.TotalPrice, 9));
      fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.Entities_Default_Properties_BalancePerUnit_Label, x => x.UnitPrice, 10)); fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.Entities_Estimate_Properties_Quote_Label, x => x.QuoteDocumentNumber, 11));
      // Document numbers and dates come in pairs, first for the quote and then for the order.
      fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.Entities_Estimate_Properties_QuoteDate_Label, x => x.QuoteDate, 12)); fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.Entities_Default_Properties_Order_Label, x => x.OrderDocumentNumber, 13));
      // The creator column shows UserUsername. A new column would take the next free position, 16.
      fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.Entities_ProductStock_Properties_OrderDate_Label, x => x.OrderDate, 14)); fields.Add(new BaseViewExportableField<EstimateItem>(ERP.Core.Properties.Resources.Entities_Estimates_Properties_CreatorUser_Label, x => x.UserUsername, 15));

      // A new collection instance is assigned rather than the old one being changed, so the setter
      // sees a different object.
      ExportableFields = fields;
    }
    #endregion
  }
}
