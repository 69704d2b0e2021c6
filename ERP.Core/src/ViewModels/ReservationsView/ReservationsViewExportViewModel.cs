/*
 * Defines which columns a reservation-row export offers, each with a localized header, a value
 * selector on ReservationRowItem and a position. The constructor receives the rows to export and
 * then loads the user's field setup through LoadUserBaseViewExportableFields. LoadExportableFields
 * first lets the base class do its own setup. It then replaces ExportableFields with the thirteen
 * reservation columns, positioned 0 to 12.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.ReservationsView
{
    public class ReservationsViewExportViewModel : BaseViewExportViewModel<ReservationRowItem>
    {
        public ReservationsViewExportViewModel(ObservableCollection<ReservationRowItem> itemsCollection) : base(itemsCollection)
        {
            // Runs after the base constructor has received itemsCollection, so the user field
            // setup is loaded for rows that are already in place.
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base setup runs first because the assignment at the end of this method
            // overwrites ExportableFields with the list built here.
            base.LoadExportableFields();
            // The third argument is the column position, 0 to 12 with no gaps, matching the order
            // written here. The first two columns read the parent reservation through
            // ReservationItem, so every row repeats its document's number and date. The other
            // columns read values held on the row itself.
            ObservableCollection<BaseViewExportableField<ReservationRowItem>> _exportableFields
                = new ObservableCollection<BaseViewExportableField<ReservationRowItem>>
            {
                new BaseViewExportableField<ReservationRowItem>
                (App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), x => x.ReservationItem.DocumentNumber, 0),
                new BaseViewExportableField<ReservationRowItem>
                (App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"), x => x.ReservationItem.DocumentDate, 1),
                new BaseViewExportableField<ReservationRowItem>
                (App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label"), x => x.ProductGroupDescription, 2),
                new BaseViewExportableField<ReservationRowItem>
                (App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), x => x.ProductCode, 3),
                new BaseViewExportableField<ReservationRowItem>
                (App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), x => x.Description1, 4),
                new BaseViewExportableField<ReservationRowItem>
                (App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"), x => x.Description2, 5),
                new BaseViewExportableField<ReservationRowItem>
                (App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"), x => x.Description3, 6),
                new BaseViewExportableField<ReservationRowItem>
                (App.Resources.GetByKey("Boms.TabControls.FinishedGood.Sizes.Label"), x => x.Dimensions, 7),
                new BaseViewExportableField<ReservationRowItem>
                (App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"), x => x.MainQuantity, 8),
                new BaseViewExportableField<ReservationRowItem>
                (App.Resources.GetByKey("Entities.Product.Properties.ShortMainMeasureUnit.Label"), x => x.MainMeasureUnitDescription, 9),
                new BaseViewExportableField<ReservationRowItem>
                (App.Resources.GetByKey("Entities.ProductTransaction.Properties.AlternativeQuantity.Label"), x => x.AlternativeQuantity, 10),
                new BaseViewExportableField<ReservationRowItem>
                (App.Resources.GetByKey("Entities.Product.Properties.ShortAlternativeMeasureUnit.Label"), x => x.AlternativeMeasureUnitDescription, 11),
                new BaseViewExportableField<ReservationRowItem>
                (App.Resources.GetByKey("Entities.Default.Properties.IsRowClosed.Label"), x => x.IsClosed, 12)            };
            // Replaces the whole collection rather than adding to it, so only these thirteen
            // fields remain after the call.
            ExportableFields = _exportableFields;
        }
    }
}
