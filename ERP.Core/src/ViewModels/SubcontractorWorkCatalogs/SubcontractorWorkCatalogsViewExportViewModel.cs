/*
 * Sets up export of subcontractor work catalog adjustment rows. The only column it offers is the
 * adjustment Value.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;
using ERP.Database.Views;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels.SubcontractorWorkCatalogs
{
    public class SubcontractorWorkCatalogsViewExportViewModel : BaseViewExportViewModel<SubcontractorWorkCatalogAdjustmentItem>
    {

        #region Constructors

        /// <summary>
        /// The user's stored export field settings are loaded once the base has received the items
        /// collection.
        /// </summary>
        public SubcontractorWorkCatalogsViewExportViewModel(ObservableCollection<SubcontractorWorkCatalogAdjustmentItem> itemsCollection) : base(itemsCollection)
        {
            this.LoadUserBaseViewExportableFields();
        }

        #endregion Constructors

        #region Methods

        #region Public Methods
        /// <summary>
        /// The base fields are loaded first but then replaced as a whole, so the export offers only
        /// the Value column, passed with 1 as its last argument.
        /// </summary>
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            ObservableCollection<BaseViewExportableField<SubcontractorWorkCatalogAdjustmentItem>> templateExportableFields = new ObservableCollection<BaseViewExportableField<SubcontractorWorkCatalogAdjustmentItem>>
            {
                new BaseViewExportableField<SubcontractorWorkCatalogAdjustmentItem>(Resources.Entities_Default_Properties_Value_Label, x => x.Value, 1),
            };

            ExportableFields = templateExportableFields;
        }
        #endregion Public Methods

        #endregion Methods

    }
}
