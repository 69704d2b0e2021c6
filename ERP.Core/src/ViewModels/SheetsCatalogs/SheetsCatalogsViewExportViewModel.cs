/*
 * Defines the columns offered when exporting sheets catalog records. The constructor hands the
 * item collection to the base view model and then loads the user's field selection.
 * LoadExportableFields defines 34 columns, each pairing a localized header with a selector over a
 * SheetsCatalogExportItem and a number from 1 to 34 in the order added. Price columns read the
 * export item's converted properties, while the descriptive columns read the underlying catalog,
 * row and format items directly.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.SheetsCatalogs
{
	public class SheetsCatalogsViewExportViewModel : BaseViewExportViewModel<SheetsCatalogExportItem>
	{
		/// <summary>
		/// The collection goes straight to the base class; this class keeps no field of its own.
		/// </summary>
		public SheetsCatalogsViewExportViewModel(ObservableCollection<SheetsCatalogExportItem> itemsCollection)
			: base(itemsCollection)
		{
			// Runs only after the base constructor has received the item collection.
			LoadUserBaseViewExportableFields();
		}

		/// <summary>
		/// Calls the base implementation first and then replaces ExportableFields with a new
		/// collection, so anything the base call left in that property is discarded rather than
		/// merged. To add a column, append a field here with the next free number, 35.
		/// </summary>
		public override void LoadExportableFields()
		{
			base.LoadExportableFields();
			// Filled as a local and assigned in one step at the end, so ExportableFields is never
			// seen half built by this method.
			ObservableCollection<BaseViewExportableField<SheetsCatalogExportItem>> exportableFields = new ObservableCollection<BaseViewExportableField<SheetsCatalogExportItem>>();

			// Each field takes a header from the localized resources, a lambda that reads its
			// value from one export item, and a number that here runs 1 to 34 in the same order as
			// the Add calls.
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_SalesCatalogRow_Properties_Renewed_Label, x => x.SheetsCatalogItem.HasRenewalToString, 1));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Default_Properties_CustomerCode_Label, x => x.SheetsCatalogItem.CustomerCode, 2));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Default_Properties_Customer_Label, x => x.SheetsCatalogItem.CustomerName1, 3));
			// Effective and expiration dates come from the row item, so each exported line shows
			// the dates of its own row rather than of the catalog.
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_SalesCatalog_Properties_EffectiveDate_Label, x => x.SheetsCatalogRowItem.EffectiveDate, 4));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_SalesCatalog_Properties_ExpirationDate_Label, x => x.SheetsCatalogRowItem.ExpirationDate, 5));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Default_Properties_Description_Label, x => x.SheetsCatalogItem.Description, 6));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_BomDetail_Properties_QualityCode_Label, x => x.SheetsCatalogRowItem.QualityCode, 7));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_GroupType_Properties_Quality_Label, x => x.SheetsCatalogRowItem.QualityDescription, 8));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Default_Properties_Quantity_Label, x => x.SheetsCatalogRowItem.Quantity, 9));
			// The quantity value comes from the row item, but its unit code comes from the catalog
			// item.
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Product_Properties_ShortMainMeasureUnit_Label, x => x.SheetsCatalogItem.QuantityMeasureUnitCode, 10));
			// Width and length read the format item directly, without the fallback to the row item
			// that the price properties have.
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_BomDetail_Properties_SheetWidth_Label, x => x.SheetsCatalogRowFormatItem.SheetWidth, 11));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_BomDetail_Properties_SheetLength_Label, x => x.SheetsCatalogRowFormatItem.SheetLength, 12));
			// From here to the amount column the selectors use the export item's computed
			// properties, so exported prices, discounts and amounts are already multiplied by the
			// conversion factor, and null old or future values stay null.
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_SheetsCatalogRow_Properties_OldPrice_Label, x => x.OldPrice, 13));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_SheetsCatalogRow_Properties_OldDiscount_Label, x => x.OldDiscount, 14));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_SheetsCatalogRow_Properties_OldNetPrice_Label, x => x.OldNetPrice, 15));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_SheetsCatalogRow_Properties_FuturePrice_Label, x => x.FuturePrice, 16));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_SheetsCatalogRow_Properties_FutureDiscount_Label, x => x.FutureDiscount, 17));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_SheetsCatalogRow_Properties_FutureNetPrice_Label, x => x.FutureNetPrice, 18));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Costs_Properties_REB_Label, x => x.RebateCost, 19));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_SheetsCatalogRow_Properties_Price_Label, x => x.Price, 20));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_SheetsCatalogRow_Properties_Discount_Label, x => x.Discount, 21));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_SheetsCatalogRow_Properties_NetPrice_Label, x => x.NetPrice, 22));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Widget_Properties_AmountVA_Label, x => x.AmountVa, 23));
			// The price unit code comes from the catalog item and is placed right after the price
			// columns.
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Product_Properties_ShortInvoiceMeasureUnit_Label, x => x.SheetsCatalogItem.PriceMeasureUnitCode, 24));
			// Agent and commercial columns come in code and description pairs, with headers built
			// as the person label followed by the code or description label in parentheses.
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Customer_Properties_SalesAgent_Label + " (" + Resources.Entities_Default_Properties_Code_Label + ")", x => x.SheetsCatalogItem.SalesAgentCode, 25));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Customer_Properties_SalesAgent_Label + " (" + Resources.Entities_Default_Properties_Description_Label + ")", x => x.SheetsCatalogItem.SalesAgentDescription, 26));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Customer_Properties_SalesAgent2_Label + " (" + Resources.Entities_Default_Properties_Code_Label + ")", x => x.SheetsCatalogItem.SalesAgent2Code, 27));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Customer_Properties_SalesAgent2_Label + " (" + Resources.Entities_Default_Properties_Description_Label + ")", x => x.SheetsCatalogItem.SalesAgent2Description, 28));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Customer_Properties_Commercial_Label + " (" + Resources.Entities_Default_Properties_Code_Label + ")", x => x.SheetsCatalogItem.Commercial1Code, 29));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Customer_Properties_Commercial_Label + " (" + Resources.Entities_Default_Properties_Description_Label + ")", x => x.SheetsCatalogItem.Commercial1Description, 30));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Customer_Properties_Commercial2_Label + " (" + Resources.Entities_Default_Properties_Code_Label + ")", x => x.SheetsCatalogItem.Commercial2Code, 31));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Customer_Properties_Commercial2_Label + " (" + Resources.Entities_Default_Properties_Description_Label + ")", x => x.SheetsCatalogItem.Commercial2Description, 32));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Customer_Properties_Commercial3_Label + " (" + Resources.Entities_Default_Properties_Code_Label + ")", x => x.SheetsCatalogItem.Commercial3Code, 33));
			exportableFields.Add(new BaseViewExportableField<SheetsCatalogExportItem>(Resources.Entities_Customer_Properties_Commercial3_Label + " (" + Resources.Entities_Default_Properties_Description_Label + ")", x => x.SheetsCatalogItem.Commercial3Description, 34));

			// Replaces the property's previous collection with the completed list.
			ExportableFields = exportableFields;
		}
	}
}
