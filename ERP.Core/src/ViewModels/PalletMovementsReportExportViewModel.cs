/*
 * Defines the columns offered when exporting pallet movement records. Entities are wrapped in
 * PalletMovementModel instances through ModelBuilder, and each exportable field pairs a resource
 * label with a value selector and a numeric position. Both constructors pass their source, either
 * a paginator or an already built model list, to the DynaExportViewModel base with false and then
 * call LoadUserDynaExportableFields. LoadExportableFields runs the base version, replaces
 * ExportableFields with a new collection, and then appends four balance columns whose selectors
 * depend on an application setting that controls sign inversion.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;
using System.Collections.Generic;

// Disable SA1402: Require one class per file
#pragma warning disable SA1402

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Represents the PalletMovementsReportExport view model.
    /// </summary>
    public class PalletMovementsReportExportViewModel : DynaExportViewModel<PalletMovementModel, PalletMovement>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PalletMovementsReportExportViewModel"/> class.
        /// </summary>
        /// <param name="paginator">The paginator instance to load the view model's models list from.</param>
        public PalletMovementsReportExportViewModel(Paginator<PalletMovement> paginator)
            : base(paginator, false)
        {
            // Runs only after the base constructor has taken the paginator, so the base state is
            // set up before the user field loading starts.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PalletMovementsReportExportViewModel"/> class.
        /// </summary>
        /// <param name="modelsList">The models list.</param>
        public PalletMovementsReportExportViewModel(IEnumerable<PalletMovementModel> modelsList)
            : base(modelsList, false)
        {
            // Same sequence as the paginator constructor, but the base receives models that are
            // already built rather than a paginator to load them from.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Returns a new instance of <see cref="PalletMovementModel"/>.
        /// </summary>
        /// <param name="entity">An optional entity instance to pass to the
        /// <see cref="PalletMovementModel"/> constructor.</param>
        /// <returns>A new <see cref="PalletMovementModel"/> instance.</returns>
        public override PalletMovementModel ModelBuilder(PalletMovement entity = null)
        {
            // The optional entity goes straight to the PalletMovementModel constructor, so a call
            // with no argument passes null through unchanged.
            return new PalletMovementModel(entity);
        }

        /// <summary>
        /// Loads the exportable fields of the view model.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base logic runs first, but the ExportableFields collection is replaced further
            // down with a freshly built list.
            base.LoadExportableFields();

            // The third argument of each field is its position. Positions 11 to 14 are skipped
            // here and filled by the balance columns below, so positions 0 to 20 are all used
            // exactly once.
            ObservableCollection<DynaExportableField<PalletMovement, PalletMovementModel>> exportableFields = new ObservableCollection<DynaExportableField<PalletMovement, PalletMovementModel>>();

            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.DocumentDate, 0));
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_Order_Properties_DocumentNumber_Label, x => x.DocumentNumber, 1));
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_ProductStock_Properties_HolderName_Label, x => x.HolderName, 2));
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_Default_Properties_City_Label, x => x.HolderCity, 3));
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Destinations_DestinationCode_Title_Label, x => x.FullNameCode, 4));
            // This selector and the next read through the nested SubjectModel instead of a flat
            // property on the model.
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_Subjects_SubjectName_Label, x => x.SubjectModel.SubjectFullName, 5));
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_ProductStock_Properties_HolderAddress_Label, x => x.SubjectModel.SubjectAddress, 6));
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_Default_Properties_Deposit_Label, x => x.DepositName, 7));
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_Default_Properties_PalletService_Label, x => x.SubjectPalletService, 8));
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_Product_Properties_Code_Label, x => x.ProductCode, 9));
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_Default_Properties_Description_Label, x => x.ProductDescription1, 10));
            // Waste takes position 15, which places it after the balance block at 11 to 14.
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_Machine_Properties_Waste_Label, x => x.TotalWastedQuantity, 15));
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_Customer_Properties_StatisticalGroup_Label, x => x.HolderStatisticalGroupDescription, 16));
            // The three agent and commercial columns each read the Description of a nested holder
            // object.
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_Customer_Properties_SalesAgent_Label, x => x.HolderSalesAgent.Description, 17));
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_Customer_Properties_SalesAgent2_Label, x => x.HolderSalesAgent2.Description, 18));
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_Customer_Properties_Commercial_Label, x => x.HolderCommercial.Description, 19));
            // Only this selector reaches the underlying entity, following Entity through
            // ProductTransaction to TransactionType.
            exportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_ProductsReport_Properties_TransactionType_Label, x => x.Entity.ProductTransaction.TransactionType.Description, 20));

            // The assignment happens before the balance columns are created, so those four are
            // appended to ExportableFields itself. In collection order they come after position
            // 20, although their position numbers are 11 to 14.
            ExportableFields = exportableFields;

            // When the setting is true, the balances come from the Inverse properties and the two
            // quantity selectors swap labels: the unloaded label shows TotalLoadedQuantity and the
            // loaded label shows TotalUnloadedQuantity.
            if (AppSettings.GetValue<bool>("PalletMovements.ShouldInvertSign"))
            {
                ExportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_ProductStock_Properties_InitialStock_Label, x => x.InverseInitialBalance, 11));
                ExportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_ProductStock_Properties_UnloadedQuantity_Label, x => x.TotalLoadedQuantity, 12));
                ExportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_ProductStock_Properties_LoadedQuantity_Label, x => x.TotalUnloadedQuantity, 13));
                ExportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_ProductStock_Properties_FinalStock_Label, x => x.InverseBalance, 14));
            }
            else
            {
                // Without inversion, each label reads the property of the same meaning, and the
                // initial and final stock come from InitialBalance and Balance.
                ExportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_ProductStock_Properties_InitialStock_Label, x => x.InitialBalance, 11));
                ExportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_ProductStock_Properties_LoadedQuantity_Label, x => x.TotalLoadedQuantity, 12));
                ExportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_ProductStock_Properties_UnloadedQuantity_Label, x => x.TotalUnloadedQuantity, 13));
                ExportableFields.Add(new DynaExportableField<PalletMovement, PalletMovementModel>(Resources.Entities_ProductStock_Properties_FinalStock_Label, x => x.Balance, 14));
            }
        }
    }
}
