using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Model with variables related to a supplier subcontractor product transaction row report.
    /// </summary>
    public class SupplierSubcontractorProductTransactionRowReportModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        #region FIELDS

        private ObservableCollection<ProductTransactionRowModel> _modelsList;

        private DateTime? _startDate;
        private DateTime? _endDate;

        private ObservableCollection<SupplierModel> _supplierModelsList;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets and sets the existing entities collection.
        /// </summary>
        public ObservableCollection<ProductTransactionRowModel> ModelsList
        {
            get
            {
                return _modelsList;
            }
            set
            {
                _modelsList = value;
            }
        }

        /// <summary>
        /// Gets or sets the existing start date.
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                _startDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the existing end date.
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                _endDate = value;
            }
        }

        /// <summary>
        /// Gets and sets the existing supplier models collection.
        /// </summary>
        public ObservableCollection<SupplierModel> SupplierModelsList
        {
            get
            {
                if (_supplierModelsList == null)
                    _supplierModelsList = new ObservableCollection<SupplierModel>(ModelsList.Select(x => x.Entity.ProductTransaction.Supplier).Distinct().Select(x => new SupplierModel(x)));

                return _supplierModelsList;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Initializes a new instance of the SupplierSubcontractorProductTransactionRowReportModel class.
        /// </summary>
        public SupplierSubcontractorProductTransactionRowReportModel() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the SupplierSubcontractorProductTransactionRowReportModel class.
        /// </summary>
        public SupplierSubcontractorProductTransactionRowReportModel(ObservableCollection<ProductTransactionRowModel> modelsList, DateTime? startDate, DateTime? endDate) : base(new ProductTransactionRow())
        {
            // The collection is stored as given, not copied, so later changes to the caller's
            // collection show up in ModelsList.
            ModelsList = modelsList;
            // The dates are kept only for display in the exported report. They do not filter
            // ModelsList here.
            StartDate = startDate;
            EndDate = endDate;
        }

        #endregion
    }
}
