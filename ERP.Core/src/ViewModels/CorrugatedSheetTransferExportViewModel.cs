/*
 * Builds the export definition for corrugated sheet transfers, turning each transfer view model
 * into a row with a fixed set of labelled columns. CorrugatedSheetTransferExportModel wraps one
 * transfer and adds a formatted order reference. The export view model can be fed either by a
 * paginator or by a ready list of models, and both constructors end with the same user field
 * loading. ModelBuilder wraps each entity, and LoadExportableFields declares the columns, each
 * with a resource label, a value selector and an index.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels {
    public class CorrugatedSheetTransferExportModel : BaseModel<CorrugatedSheetTransferViewModel, IGenericTable<ITableField>> {
        /// <summary>
        /// Joins the order's document number with the row number plus one, padded to at least two
        /// digits: document "A123" with RowNumber 0 gives "A123.01", RowNumber 9 gives "A123.10",
        /// and RowNumber 99 gives "A123.100".
        /// </summary>
        public string Order => Entity.ProductionOrderRow.Order.DocumentNumber + "." + (Entity.ProductionOrderRow.RowNumber + 1).ToString("00");
        public CorrugatedSheetTransferExportModel(CorrugatedSheetTransferViewModel tripExport) : base(tripExport) { }
    }

    public class CorrugatedSheetTransferExportViewModel : DynaExportViewModel<CorrugatedSheetTransferExportModel, CorrugatedSheetTransferViewModel> {
        public CorrugatedSheetTransferExportViewModel(Paginator<CorrugatedSheetTransferViewModel> paginator) : base(paginator, false) {
            // Both constructors make this call after the base has its data source, so a paginated
            // export and a list-based export start from the same user field setup.
            LoadUserDynaExportableFields();
        }

        public CorrugatedSheetTransferExportViewModel(IEnumerable<CorrugatedSheetTransferExportModel> modelsList) : base(modelsList, false) {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Wraps the entity as it is; the default null argument is passed straight into the model.
        /// </summary>
        public override CorrugatedSheetTransferExportModel ModelBuilder(CorrugatedSheetTransferViewModel entity = null) {
            return new CorrugatedSheetTransferExportModel(entity);
        }

        public override void LoadExportableFields() {
            // The third argument numbers the columns 1 to 9 after Customer, which is given no
            // number. Selectors reach through nested navigation, such as
            // ProductionOrderRow.Order.Customer and Product.Certification, so every link in those
            // paths must be loaded on the entity.
            var exportableFields = new System.Collections.ObjectModel.ObservableCollection<DynaExportableField<CorrugatedSheetTransferViewModel, CorrugatedSheetTransferExportModel>> {
                new DynaExportableField<CorrugatedSheetTransferViewModel, CorrugatedSheetTransferExportModel>(
                    Properties.Resources.Entities_Default_Properties_Customer_Label,
                    x => x.Entity.ProductionOrderRow.Order.Customer.Name1),
                new DynaExportableField<CorrugatedSheetTransferViewModel, CorrugatedSheetTransferExportModel>(
                    Properties.Resources.Entities_Default_Properties_Order_Label,
                    x => x.Order,
                    1),
                new DynaExportableField<CorrugatedSheetTransferViewModel, CorrugatedSheetTransferExportModel>(
                    Properties.Resources.Entities_Default_Properties_Date_Label,
                    x => x.Entity.ProductionOrderRow.Order.Date,
                    2),
                new DynaExportableField<CorrugatedSheetTransferViewModel, CorrugatedSheetTransferExportModel>(
                    Properties.Resources.Entities_Quality_Properties_Product_Label,
                    x => x.Entity.Product.Code,
                    3),
                new DynaExportableField<CorrugatedSheetTransferViewModel, CorrugatedSheetTransferExportModel>(
                    Properties.Resources.Entities_Product_Properties_Quality_Label,
                    x => x.Entity.Quality.Description,
                    4),
                new DynaExportableField<CorrugatedSheetTransferViewModel, CorrugatedSheetTransferExportModel>(
                    Properties.Resources.Entities_BomDetail_Properties_SheetWidth_Label,
                    x => x.Entity.Product.Dimension1,
                    5),
                new DynaExportableField<CorrugatedSheetTransferViewModel, CorrugatedSheetTransferExportModel>(
                    Properties.Resources.Entities_BomDetail_Properties_SheetLength_Label,
                    x => x.Entity.Product.Dimension2,
                    6),
                new DynaExportableField<CorrugatedSheetTransferViewModel, CorrugatedSheetTransferExportModel>(
                    Properties.Resources.Entities_FefcoBoxFluteDefinitionAdjustment_Properties_CorrugatorScores_Label,
                    x => x.Entity.Scores,
                    7),
                new DynaExportableField<CorrugatedSheetTransferViewModel, CorrugatedSheetTransferExportModel>(
                    Properties.Resources.Entities_Product_Properties_Certification_Label,
                    x => x.Entity.Product.Certification.Description,
                    8),
                new DynaExportableField<CorrugatedSheetTransferViewModel, CorrugatedSheetTransferExportModel>(
                    Properties.Resources.Entities_ProductValues_Properties_Stock_Label,
                    x => x.Entity.Balance,
                    9)


            };

            // Replaces the whole field collection in one assignment rather than adding to it.
            ExportableFields = exportableFields;
        }
    }
}
