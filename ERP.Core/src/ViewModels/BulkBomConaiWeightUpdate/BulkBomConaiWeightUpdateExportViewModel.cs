/*
 * Defines the columns offered when exporting the CONAI weight update grid. There are eleven, each
 * with a localized header and a value selector over a row. The base field list is loaded first and
 * then replaced by this set.
 */
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.BulkBomConaiWeightUpdate
{
    public class BulkBomConaiWeightUpdateExportViewModel : BaseViewExportViewModel<BulkBomConaiWeightUpdateItem>
    {
        public BulkBomConaiWeightUpdateExportViewModel(ObservableCollection<BulkBomConaiWeightUpdateItem> itemsCollection) : base(itemsCollection)
        {
            // The loader runs in the constructor, so the export view model knows its columns as
            // soon as it is built.
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base list is called first, but ExportableFields is reassigned below, so only the
            // fields built here remain afterwards.
            base.LoadExportableFields();

            // The third argument is the column position, 0 to 10. Most selectors read the wrapped
            // database row (x.Item); the last reads the wrapper's localized Yes/No text. A new
            // column needs a unique index and a selector that matches.
            var exportableFields = new ObservableCollection<BaseViewExportableField<BulkBomConaiWeightUpdateItem>>
            {
                new BaseViewExportableField<BulkBomConaiWeightUpdateItem>(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), x => x.Item.Code, 0),
                new BaseViewExportableField<BulkBomConaiWeightUpdateItem>(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), x => x.Item.Description, 1),
                new BaseViewExportableField<BulkBomConaiWeightUpdateItem>(App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label"), x => x.Item.CustomerCode, 2),
                new BaseViewExportableField<BulkBomConaiWeightUpdateItem>(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), x => x.Item.CustomerName1, 3),
                new BaseViewExportableField<BulkBomConaiWeightUpdateItem>(App.Resources.GetByKey("Entities.Bom.Properties.BomStatusCode.Label"), x => x.Item.BomStatusCode, 4),
                new BaseViewExportableField<BulkBomConaiWeightUpdateItem>(App.Resources.GetByKey("EntityTypes.BomStatus.Label"), x => x.Item.BomStatusDescription, 5),
                new BaseViewExportableField<BulkBomConaiWeightUpdateItem>(App.Resources.GetByKey("Entities.BomDetail.Properties.ProductionQualityCode.Label"), x => x.Item.ProductionQualityCode, 6),
                new BaseViewExportableField<BulkBomConaiWeightUpdateItem>(App.Resources.GetByKey("Entities.Quality.Properties.IsProductionQuality.Label"), x => x.Item.ProductionQualityDescription, 7),
                new BaseViewExportableField<BulkBomConaiWeightUpdateItem>(App.Resources.GetByKey("ComboBoxes.FefcoBoxExpressionsProperties.Items.ConaiWeight"), x => x.Item.ConaiWeight, 8),
                new BaseViewExportableField<BulkBomConaiWeightUpdateItem>(App.Resources.GetByKey("Boms.Notification.ConaiWeightRecalculated.Label"), x => x.Item.CalculatedWeight, 9),
                new BaseViewExportableField<BulkBomConaiWeightUpdateItem>(App.Resources.GetByKey("Default.Tooltips.Diffrent.Text"), x => x.IsWeightDiffrentToString, 10),
            };

            // Assigning a new collection, rather than adding to the old one, drops any fields the
            // base call set up.
            ExportableFields = exportableFields;
        }
    }
}
