/*
 * Holds the data for a purchase order report: the purchase order model, its supplier and a
 * collection of row models. The constructor starts with an empty row collection and stores the
 * given model, leaving Supplier unset until assigned. Every property is a plain get and set over
 * its field, with no change notification.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Interfaces.Paginator;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrderReportModel : BaseModel<PurchaseOrder, IGenericTable<ITableField>>
    {
        private ObservableCollection<PurchaseOrderRowModel> _purchaseOrderRowModels;
        private Supplier _supplier;
        private PurchaseOrderModel _purchaseOrderModel;

        public ObservableCollection<PurchaseOrderRowModel> PurchaseOrderRowModels
        {
            get => _purchaseOrderRowModels;
            set => _purchaseOrderRowModels = value;
        }

        public Supplier Supplier
        {
            get => _supplier;
            set => _supplier = value;
        }
        public PurchaseOrderModel PurchaseOrderModel
        {
            get => _purchaseOrderModel;
            set => _purchaseOrderModel = value; 
        
        }
        public PurchaseOrderReportModel(PurchaseOrderModel model)
        {
            // Starts empty so callers can add rows without a null check.
            PurchaseOrderRowModels = new ObservableCollection<PurchaseOrderRowModel>();
            PurchaseOrderModel = model;
        }
    }

}
