/*
 * Holds the filter for a charges report and passes it as parameters to the report's SQL command.
 * It takes two separate periods, one for the charges and one for the product transaction rows
 * linked to them, along with a customer, a product and a linked product. Three flags pick which
 * kinds of charge appear. ValidateFilter is checked before ManageQueryParams sends every value,
 * empty ones included.
 */
using ERP.Database.Helpers;
using System;
using System.Data.SqlClient;

namespace ERP.Core.ViewModels.DynaReports.ChargesReport
{
    /// <summary>
    /// Charges report: the customers' charges of a period, with the product transaction rows they
    /// are linked to; pending, closed and advance charges are each shown on request.
    /// </summary>
    public class ChargesReportViewModel : BaseDynaReportViewModel
    {
        /// <summary>
        /// Customer search list, created lazily and bound to the report window.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// The product and the linked product each get their own search list instance, so choosing
        /// one never changes the other.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductsSearchListViewModel _linkedProductsSearchListViewModel;
        /// <summary>
        /// Period of the charges; either end may be left open.
        /// </summary>
        private DateTime? _startDate;
        private DateTime? _endDate;
        /// <summary>
        /// Separate period for the linked product transaction rows, validated on its own.
        /// </summary>
        private DateTime? _productTransactionRowStartDate;
        private DateTime? _productTransactionRowEndDate;
        private int? _customerId;
        private int? _productId;
        private int? _linkedProductId;
        /// <summary>
        /// Pending charges start checked, so a new filter already passes the rule that at least one
        /// kind of charge is asked for.
        /// </summary>
        private bool _showPendingCharges = true;
        /// <summary>
        /// Closed charges and advances start unchecked and must be turned on by the user.
        /// </summary>
        private bool _showClosedCharges;
        private bool _showAdvance;

        public CustomersSearchListViewModel CustomersSearchListViewModel =>
            _customersSearchListViewModel ?? (_customersSearchListViewModel = new CustomersSearchListViewModel(Window));

        public ProductsSearchListViewModel ProductsSearchListViewModel =>
            _productsSearchListViewModel ?? (_productsSearchListViewModel = new ProductsSearchListViewModel(Window));

        public ProductsSearchListViewModel LinkedProductsSearchListViewModel =>
            _linkedProductsSearchListViewModel ?? (_linkedProductsSearchListViewModel = new ProductsSearchListViewModel(Window));

        /// <summary>
        /// Every filter property raises a change notification so the bound controls stay in step.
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

        public DateTime? ProductTransactionRowStartDate
        {
            get => _productTransactionRowStartDate;
            set
            {
                _productTransactionRowStartDate = value;
                NotifyPropertyChanged(nameof(ProductTransactionRowStartDate));
            }
        }

        public DateTime? ProductTransactionRowEndDate
        {
            get => _productTransactionRowEndDate;
            set
            {
                _productTransactionRowEndDate = value;
                NotifyPropertyChanged(nameof(ProductTransactionRowEndDate));
            }
        }

        /// <summary>
        /// Null means no customer has been chosen; the parameter is still sent.
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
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

        /// <summary>
        /// Bound to LinkedProductsSearchListViewModel, apart from ProductId.
        /// </summary>
        public int? LinkedProductId
        {
            get => _linkedProductId;
            set
            {
                _linkedProductId = value;
                NotifyPropertyChanged(nameof(LinkedProductId));
            }
        }

        /// <summary>
        /// Unchecking all three flags makes ValidateFilter return false.
        /// </summary>
        public bool ShowPendingCharges
        {
            get => _showPendingCharges;
            set
            {
                _showPendingCharges = value;
                NotifyPropertyChanged(nameof(ShowPendingCharges));
            }
        }

        public bool ShowClosedCharges
        {
            get => _showClosedCharges;
            set
            {
                _showClosedCharges = value;
                NotifyPropertyChanged(nameof(ShowClosedCharges));
            }
        }

        public bool ShowAdvance
        {
            get => _showAdvance;
            set
            {
                _showAdvance = value;
                NotifyPropertyChanged(nameof(ShowAdvance));
            }
        }

        /// <summary>
        /// The report name goes to the base class unchanged.
        /// </summary>
        public ChargesReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        /// <summary>
        /// Each period, where given, does not end before it starts, and some kind of charge is
        /// asked for.
        /// </summary>
        public override bool ValidateFilter() =>
            (!StartDate.HasValue || !EndDate.HasValue || StartDate <= EndDate)
            && (!ProductTransactionRowStartDate.HasValue || !ProductTransactionRowEndDate.HasValue || ProductTransactionRowStartDate <= ProductTransactionRowEndDate)
            && (ShowPendingCharges || ShowClosedCharges || ShowAdvance);

        /// <summary>
        /// Dates and ids may be null, but the three flags always go out as true or false values.
        /// Each name must match a parameter the report's SQL declares.
        /// </summary>
        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            sqlCommand.Parameters.AddWithNullableValue("@StartDate", StartDate);
            sqlCommand.Parameters.AddWithNullableValue("@EndDate", EndDate);
            sqlCommand.Parameters.AddWithNullableValue("@ProductTransactionRowStartDate", ProductTransactionRowStartDate);
            sqlCommand.Parameters.AddWithNullableValue("@ProductTransactionRowEndDate", ProductTransactionRowEndDate);
            sqlCommand.Parameters.AddWithNullableValue("@CustomerId", CustomerId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductId", ProductId);
            sqlCommand.Parameters.AddWithNullableValue("@LinkedProductId", LinkedProductId);
            // The flags are sent through the same nullable helper as the ids, although they are
            // never null.
            sqlCommand.Parameters.AddWithNullableValue("@ShowPendingCharges", ShowPendingCharges);
            sqlCommand.Parameters.AddWithNullableValue("@ShowClosedCharges", ShowClosedCharges);
            sqlCommand.Parameters.AddWithNullableValue("@ShowAdvance", ShowAdvance);
        }
    }
}
