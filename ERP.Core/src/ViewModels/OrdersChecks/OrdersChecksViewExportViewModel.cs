/*
 * Defines the columns offered when exporting order-check rows. Each column pairs a header with a
 * selector on the wrapper and a position number. The constructor passes the rows to the base class
 * and then loads the user's export fields. LoadExportableFields runs the base version, builds the
 * full column list and replaces ExportableFields with it.
 */
using ERP.Core.Components;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.OrdersCheck;
using System.Collections.ObjectModel;
using System.Windows;

namespace ERP.Core.ViewModels.OrdersChecks
{
    /// <summary>
    /// ViewModel de la page d'export des contrôles sur commandes <see cref="OrdersChecksViewExportViewModel"/>.
    /// </summary>
    public class OrdersChecksViewExportViewModel : BaseViewExportViewModel<OrderCheckItemWrapper>
    {
        #region Constructors
        /// <summary>
        /// Initialise une nouvelle instance de <see cref="OrdersChecksViewExportViewModel"/>
        /// </summary>
        public OrdersChecksViewExportViewModel(ObservableCollection<OrderCheckItemWrapper> itemsCollection) : base(itemsCollection)
        {
            // Runs once base(itemsCollection) has finished, so the base already holds the rows to
            // export when the user's fields are loaded.
            this.LoadUserBaseViewExportableFields();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Chargement des champs exportables
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base version runs first, but whatever it sets in ExportableFields is replaced by
            // the assignment at the end of this method.
            base.LoadExportableFields();

            // The list is filled in a local collection and assigned in one step, so
            // ExportableFields never exposes a partly built list.
            ObservableCollection<BaseViewExportableField<OrderCheckItemWrapper>> exportableFields = new ObservableCollection<BaseViewExportableField<OrderCheckItemWrapper>>();

            // The third argument numbers the fields 0 to 15 in the order they are added, and a new
            // field should take the next free number. The customer column reads FullName from the
            // wrapper itself, not from OrderCheckItem.
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>(
                App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"),
                x => x.FullName, 0));

            // Literal headers like this one are fixed French text, unlike the resource-keyed
            // headers for fields 0, 5 and 11.
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>("Date Ticket", x => x.OrderCheckItem.DocumentDate, 1));
            // The box and sheet columns read dimension properties computed on the wrapper rather
            // than raw fields of OrderCheckItem.
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>("Caisse", x => x.InternalBoxDimensions ,2));
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>("Plaque", x => x.SheetDimensions ,3));
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>("Pose", x => x.OrderCheckItem.NumberOut, 4));
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>(App.Resources.GetByKey("Entities.BomDetail.Properties.GrossM2Unit.Label"), x => x.OrderCheckItem.GrossM2Unit, 5));
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>("Commercial", x => x.OrderCheckItem.CommercialDescription, 6));
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>("N° OF", x => x.OrderCheckItem.FormattedDocumentNumber, 7));
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>("Produit", x => x.OrderCheckItem.ProductDescription1, 8));
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>("Prix", x => x.OrderCheckItem.Price, 9));
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>("Prix M2", x => x.OrderCheckItem.PriceM2, 10));
            // The total amount also comes from the wrapper, not from OrderCheckItem.
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.AmountValueSum.Label"), x => x.OrderTotalAmount, 11));
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>("Qualite", x => x.OrderCheckItem.ProductionQualityDescription, 12));
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>("Quantite", x => x.OrderCheckItem.OrderedQuantity, 13));
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>("Livraison", x => x.OrderCheckItem.DestinationCity, 14));
            exportableFields.Add(new BaseViewExportableField<OrderCheckItemWrapper>("Famille", x => x.OrderCheckItem.Family, 15));

            this.ExportableFields = exportableFields;
        }
        #endregion
    }
}
