/*
 * Defines which incident fields can be exported, with their column labels. The constructor loads
 * the user's saved export settings and then attaches the filter view model. LoadExportableFields
 * first lets the base class run and then replaces ExportableFields with a fixed list of eleven
 * fields. Each field pairs a resource label with a selector on IncidentItem.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.Incidents
{
    public class IncidentsViewExportViewModel : BaseViewExportViewModel<IncidentItem>
    {
        /// <summary>
        /// The user's export fields are loaded before FilterViewModel is assigned, so that load
        /// runs before this constructor has set the filter.
        /// </summary>
        public IncidentsViewExportViewModel(ObservableCollection<IncidentItem> itemsCollection, IncidentsViewFilterViewModel incidentsViewFilterViewModel) : base(itemsCollection)
        {
            this.LoadUserBaseViewExportableFields();

            this.FilterViewModel = incidentsViewFilterViewModel;
        }

        /// <summary>
        /// The base method runs first. ExportableFields is then overwritten with a new collection,
        /// so anything the base placed in it is replaced. The third argument runs from 0 to 10 in
        /// the same order the fields are added.
        /// </summary>
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();
            var tmp = new ObservableCollection<BaseViewExportableField<IncidentItem>>();
            tmp.Add(new BaseViewExportableField<IncidentItem>(Core.Properties.Resources.Entities_Order_Properties_DocumentNumber_Label, x => x.DocumentNumber, 0));
            tmp.Add(new BaseViewExportableField<IncidentItem>(Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.DocumentDate, 1));
            tmp.Add(new BaseViewExportableField<IncidentItem>(Core.Properties.Resources.ComboBoxes_ProductGroupTreatments_Items_ProductionOrder, x => x.OrderDocumentNumber, 2));
            tmp.Add(new BaseViewExportableField<IncidentItem>(Core.Properties.Resources.Entities_Default_Properties_Description_Label, x => x.Description, 3));
            tmp.Add(new BaseViewExportableField<IncidentItem>(Core.Properties.Resources.Entities_Customer_Properties_BusinessName_Label, x => x.CustomerName, 4));
            tmp.Add(new BaseViewExportableField<IncidentItem>(Core.Properties.Resources.Views_MainWindow_Menu_Items_IncidentReasons_Text, x => x.IncidentReasonDescription, 5));
            tmp.Add(new BaseViewExportableField<IncidentItem>(Core.Properties.Resources.Entities_Product_Properties_ProductDescription_Label, x => x.ProductDescription1, 6));
            tmp.Add(new BaseViewExportableField<IncidentItem>(Core.Properties.Resources.Entities_Order_Properties_ManufacturingRouting_Label, x => x.RoutingCycle,7));
            // The open/closed column reads IsClosed_Export rather than a raw flag, so the exported
            // value is whatever that property produces.
            tmp.Add(new BaseViewExportableField<IncidentItem>(Core.Properties.Resources.ComboBoxes_PurchaseOrderRowsEditableListFilters_Items_ClosedAndOpen, x => x.IsClosed_Export,8));
            tmp.Add(new BaseViewExportableField<IncidentItem>(Core.Properties.Resources.Entities_IncidentHiddenCost_Text, x => x.HiddenCostsDescriptions,9));
            // The total-cost column exports HiddenCostsSum, which pairs with the hidden-cost
            // descriptions in the previous column.
            tmp.Add(new BaseViewExportableField<IncidentItem>(Core.Properties.Resources.Entities_Trip_Properties_TotalCost_Label, x => x.HiddenCostsSum, 10));

            this.ExportableFields = tmp;
        }

    }
}
