/*
 * Builds the column list for exporting FefcoBoxItem rows. Each column pairs a localized header,
 * looked up by resource key, with a property selector and a zero-based position.
 * LoadExportableFields replaces whatever the base class sets up with its own five columns.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.FefcoBoxesView
{
    /// <summary>
    /// Defines which columns a box-style export offers and in what order.
    /// </summary>
    public class FefcoBoxesViewExportViewModel : BaseViewExportViewModel<FefcoBoxItem>
    {
        public FefcoBoxesViewExportViewModel(ObservableCollection<FefcoBoxItem> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// The field list is replaced here whole; the trailing number on each field sets its column
        /// position, starting at 0.
        /// </summary>
        public override void LoadExportableFields()
        {
            // Runs the base loading first; anything it leaves in ExportableFields is replaced at
            // the end of this method.
            base.LoadExportableFields();

            var exportableFields = new ObservableCollection<BaseViewExportableField<FefcoBoxItem>>();
            exportableFields.Add(new BaseViewExportableField<FefcoBoxItem>(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), x => x.Code, 0));
            exportableFields.Add(new BaseViewExportableField<FefcoBoxItem>(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"), x => x.ExternalCode, 1));
            exportableFields.Add(new BaseViewExportableField<FefcoBoxItem>(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), x => x.Description, 2));
            // This header comes from a combo-box resource key instead of an entity-property label.
            exportableFields.Add(new BaseViewExportableField<FefcoBoxItem>(App.Resources.GetByKey("ComboBoxes.FefcoBoxExpressionsProperties.Items.Flap"), x => x.Flap, 3));
            exportableFields.Add(new BaseViewExportableField<FefcoBoxItem>(App.Resources.GetByKey("Entities.FefcoBox.Properties.FormatChangeOption.Label"), x => x.FormatChangeOption, 4));

            // Assigned once, after all five fields are added, so the property never holds a partly
            // built list.
            ExportableFields = exportableFields;
        }
    }
}
