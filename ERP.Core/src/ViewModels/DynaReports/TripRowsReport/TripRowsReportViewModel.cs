/*
 * Holds the filter for a trip rows report and passes it to the report's SQL command. Trips,
 * suppliers, carriers, products and orders are each picked through a search list created on first
 * use and bound to the report window. Vehicle types come from a combo that is loaded from the
 * database once and then cached. Only the period is checked by ValidateFilter, and
 * ManageQueryParams then sends every filter as a named parameter, including those left empty.
 */
using ERP.Core.Models;
using ERP.Database.Helpers;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ERP.Core.ViewModels.DynaReports.TripRowsReport
{
    /// <summary>
    /// Trip rows report: the rows of the trips in a period, by trip, supplier, carrier, product,
    /// order and vehicle type.
    /// </summary>
    public class TripRowsReportViewModel : BaseDynaReportViewModel
    {
        /// <summary>
        /// The five search list fields stay null until their property is first read.
        /// </summary>
        private TripsSearchListViewModel _tripsSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private CarriersSearchListViewModel _carriersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private OrdersSearchListViewModel _ordersSearchListViewModel;
        private Dictionary<int, string> _vehicleTypeComboItems;
        /// <summary>
        /// Either end of the period may be left open.
        /// </summary>
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _tripId;
        private int? _supplierId;
        private int? _carrierId;
        private int? _productId;
        private int? _orderId;
        private int? _vehicleTypeId;

        /// <summary>
        /// Each search list is created once, with the report window, and reused afterwards.
        /// </summary>
        public TripsSearchListViewModel TripsSearchListViewModel =>
            _tripsSearchListViewModel ?? (_tripsSearchListViewModel = new TripsSearchListViewModel(Window));

        public SuppliersSearchListViewModel SuppliersSearchListViewModel =>
            _suppliersSearchListViewModel ?? (_suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window));

        public CarriersSearchListViewModel CarriersSearchListViewModel =>
            _carriersSearchListViewModel ?? (_carriersSearchListViewModel = new CarriersSearchListViewModel(Window));

        public ProductsSearchListViewModel ProductsSearchListViewModel =>
            _productsSearchListViewModel ?? (_productsSearchListViewModel = new ProductsSearchListViewModel(Window));

        public OrdersSearchListViewModel OrdersSearchListViewModel =>
            _ordersSearchListViewModel ?? (_ordersSearchListViewModel = new OrdersSearchListViewModel(Window));

        public Dictionary<int, string> VehicleTypeComboItems
        {
            get
            {
                // The null check makes the database read happen only on the first access.
                if (_vehicleTypeComboItems == null)
                {
                    using (VehicleTypeModel vehicleTypeModel = new VehicleTypeModel())
                    {
                        // Only non-deleted vehicle types are listed, labelled by Description
                        // alone; the model is disposed right after the read.
                        _vehicleTypeComboItems = vehicleTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _vehicleTypeComboItems;
            }
        }

        /// <summary>
        /// Checked against EndDate only when both dates are set.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        /// <summary>
        /// Every id filter is null until chosen and raises a change notification when set.
        /// </summary>
        public int? TripId
        {
            get => _tripId;
            set
            {
                _tripId = value;
                NotifyPropertyChanged(nameof(TripId));
            }
        }

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? CarrierId
        {
            get => _carrierId;
            set
            {
                _carrierId = value;
                NotifyPropertyChanged(nameof(CarrierId));
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? OrderId
        {
            get => _orderId;
            set
            {
                _orderId = value;
                NotifyPropertyChanged(nameof(OrderId));
            }
        }

        /// <summary>
        /// Holds the id picked from VehicleTypeComboItems.
        /// </summary>
        public int? VehicleTypeId
        {
            get => _vehicleTypeId;
            set
            {
                _vehicleTypeId = value;
                NotifyPropertyChanged(nameof(VehicleTypeId));
            }
        }

        /// <summary>
        /// The report name is passed to the base class unchanged.
        /// </summary>
        public TripRowsReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        /// <summary>
        /// A period, where given, does not end before it starts.
        /// </summary>
        public override bool ValidateFilter() => !StartDate.HasValue || !EndDate.HasValue || StartDate <= EndDate;

        /// <summary>
        /// Each parameter name must match the report's SQL; all eight are sent even when null.
        /// </summary>
        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            sqlCommand.Parameters.AddWithNullableValue("@StartDate", StartDate);
            sqlCommand.Parameters.AddWithNullableValue("@EndDate", EndDate);
            sqlCommand.Parameters.AddWithNullableValue("@TripId", TripId);
            sqlCommand.Parameters.AddWithNullableValue("@SupplierId", SupplierId);
            sqlCommand.Parameters.AddWithNullableValue("@CarrierId", CarrierId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductId", ProductId);
            sqlCommand.Parameters.AddWithNullableValue("@OrderId", OrderId);
            sqlCommand.Parameters.AddWithNullableValue("@VehicleTypeId", VehicleTypeId);
        }
    }
}
