/*
 * Defines which columns a pallet-movements report exports, in one of two layouts chosen when the
 * view model is built. The advanced layout has twenty columns: it adds the document date and
 * number, the deposit and the transaction type to the sixteen columns of the standard layout. The
 * constructor stores the mode and reloads the column list when the mode is advanced. It then hands
 * over to the base class's user field loading, so the mode flag must be set before either load
 * runs.
 */
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.UtilityDynaReport;

public class PalletMovementsUtilityExportViewModel : BaseViewExportViewModel<GetPalletMovementsReportResult>
{
    /// <summary>
    /// Chosen once in the constructor and read by LoadExportableFields to pick between the two
    /// column lists; because it is readonly, a view model cannot switch layout later.
    /// </summary>
    private readonly bool _isAdvanced;
    
    /// <summary>
    /// isAdvanced defaults to false, so callers that pass only the collection get the
    /// sixteen-column standard export.
    /// </summary>
    public PalletMovementsUtilityExportViewModel(ObservableCollection<GetPalletMovementsReportResult> itemsCollection, bool isAdvanced = false)
        : base(itemsCollection)
    {
        PageLimit = 0;

        _isAdvanced = isAdvanced;
        
        // Until the assignment above runs, _isAdvanced holds its default false, so any column list
        // built before it is the standard one; this call rebuilds it as the advanced list. In
        // standard mode no extra call is made here.
        if (_isAdvanced) LoadExportableFields();
        
        // Runs last, so ExportableFields already holds the list that matches the mode when it
        // runs.
        LoadUserBaseViewExportableFields();
    }
    
    /// <summary>
    /// Builds the column list from scratch on each call. Each entry pairs a resource-string label
    /// with an expression that reads one value from a report row, plus an explicit order.
    /// </summary>
    public override void LoadExportableFields()
    {
        // Any ExportableFields value set by the base call is overwritten by the assignment below,
        // so a new column must be added to one or both lists here.
        base.LoadExportableFields();

        // The flag alone picks the list. Both branches assign a new collection, so no column from
        // an earlier call survives.
        if (_isAdvanced)
        {
            // Orders run 0 to 19 and follow list position. The two leading document columns shift
            // every shared column by two, and the deposit column adds one more shift after it. For
            // example, OwnerName1 is order 2 here against 0 in the standard list, and
            // ParsedPalletService is 7 against 4. Inserting a column means renumbering every
            // column after it. Labels are shared resource strings: Balance uses the final-stock
            // label and BrokenPallets the machine waste label, so editing such a string changes
            // every heading that uses it.
            ExportableFields =
            [
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_ProductTransaction_Properties_DocumentDate_Label,
                    expression: x => x.DocumentDate,
                    order: 0),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Order_Properties_DocumentNumber_Label,
                    expression: x => x.DocumentNumber,
                    order: 1),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_ProductStock_Properties_HolderName_Label,
                    expression: x => x.OwnerName1,
                    order: 2),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Default_Properties_City_Label,
                    expression: x => x.OwnerLocation,
                    order: 3),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Destinations_DestinationCode_Title_Label,
                    expression: x => x.SubjectCode,
                    order: 4),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Subjects_SubjectName_Label,
                    expression: x => x.SubjectName1,
                    order: 5),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Default_Properties_Deposit_Label,
                    expression: x => x.DepositName,
                    order: 6),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Default_Properties_PalletService_Label,
                    expression: x => x.ParsedPalletService,
                    order: 7),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Product_Properties_Code_Label,
                    expression: x => x.ProductCode,
                    order: 8),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Default_Properties_Description_Label,
                    expression: x => x.ProductDescription1,
                    order: 9),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_ProductStock_Properties_InitialStock_Label,
                    expression: x => x.InitialQuantity,
                    order: 10),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_ProductStock_Properties_LoadedQuantity_Label,
                    expression: x => x.LoadedQuantity,
                    order: 11),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_ProductStock_Properties_UnloadedQuantity_Label,
                    expression: x => x.UnloadedQuantity,
                    order: 12),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_ProductStock_Properties_FinalStock_Label,
                    expression: x => x.Balance,
                    order: 13),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Machine_Properties_Waste_Label,
                    expression: x => x.BrokenPallets,
                    order: 14),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Customer_Properties_StatisticalGroup_Label,
                    expression: x => x.OwnerStatisticalGroup,
                    order: 15),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Customer_Properties_SalesAgent_Label,
                    expression: x => x.OwnerSalesAgent,
                    order: 16),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Customer_Properties_SalesAgent2_Label,
                    expression: x => x.OwnerSalesAgent2,
                    order: 17),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Customer_Properties_Commercial_Label,
                    expression: x => x.OwnerCommercial,
                    order: 18),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_ProductsReport_Properties_TransactionType_Label,
                    expression: x => x.TransactionTypeDescription,
                    order: 19)
            ];
        }
        else
        {
            // The standard list keeps orders 0 to 15 with no gaps. It omits DocumentDate,
            // DocumentNumber, DepositName and TransactionTypeDescription, and keeps the remaining
            // columns in the same relative sequence as the advanced list.
            ExportableFields =
            [
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_ProductStock_Properties_HolderName_Label,
                    expression: x => x.OwnerName1,
                    order: 0),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Default_Properties_City_Label,
                    expression: x => x.OwnerLocation,
                    order: 1),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Destinations_DestinationCode_Title_Label,
                    expression: x => x.SubjectCode,
                    order: 2),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Subjects_SubjectName_Label,
                    expression: x => x.SubjectName1,
                    order: 3),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Default_Properties_PalletService_Label,
                    expression: x => x.ParsedPalletService,
                    order: 4),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Product_Properties_Code_Label,
                    expression: x => x.ProductCode,
                    order: 5),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Default_Properties_Description_Label,
                    expression: x => x.ProductDescription1,
                    order: 6),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_ProductStock_Properties_InitialStock_Label,
                    expression: x => x.InitialQuantity,
                    order: 7),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_ProductStock_Properties_LoadedQuantity_Label,
                    expression: x => x.LoadedQuantity,
                    order: 8),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_ProductStock_Properties_UnloadedQuantity_Label,
                    expression: x => x.UnloadedQuantity,
                    order: 9),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_ProductStock_Properties_FinalStock_Label,
                    expression: x => x.Balance,
                    order: 10),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Machine_Properties_Waste_Label,
                    expression: x => x.BrokenPallets,
                    order: 11),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Customer_Properties_StatisticalGroup_Label,
                    expression: x => x.OwnerStatisticalGroup,
                    order: 12),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Customer_Properties_SalesAgent_Label,
                    expression: x => x.OwnerSalesAgent,
                    order: 13),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Customer_Properties_SalesAgent2_Label,
                    expression: x => x.OwnerSalesAgent2,
                    order: 14),
                new BaseViewExportableField<GetPalletMovementsReportResult>(
                    label: Resources.Entities_Customer_Properties_Commercial_Label,
                    expression: x => x.OwnerCommercial,
                    order: 15)
            ];
        }
    }
}
