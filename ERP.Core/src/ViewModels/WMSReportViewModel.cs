/*
 * Holds the WMS report filters (order, user, movement date and SSCC) and writes them into the
 * report query by replacing placeholder SET statements in its text. The same filter values are
 * passed to a Crystal viewer window for export.
 */
namespace ERP.Core.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    using ERP.Core.Properties;
    using ERP.Core.ViewModels.CustomersView;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Utilities.MathExtensions;

    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ZetaLongPaths;
    using ERP.Core.Models;
    using ERP.Core.SolmelioReports.WMSReport;

    public class WMSReportViewModel : BaseDynaReportViewModel
    {
        #region Backing fields

        private OrdersSearchListViewModel _ordersSearchListViewModel;

        private Dictionary<int, string> _userComboItems;

        private int? _orderId;

        private int? _userId;

        /// <summary>
        /// The movement date filter starts one month before construction time, so it is active
        /// unless the user clears it.
        /// </summary>
        private DateTime? _dateMovement = DateTime.Now.AddMonths(-1);

        private string _sscc;

        #endregion

        #region Properties

        public OrdersSearchListViewModel OrdersSearchListViewModel
        {
            // Created on first read with the current Window and reused afterwards.
            get { return this._ordersSearchListViewModel ?? (this._ordersSearchListViewModel = new OrdersSearchListViewModel(this.Window)); }
        }

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (this._userComboItems == null)
                {
                    // The user list is queried once on first read and then cached for this view
                    // model's lifetime. It leaves out deleted users and users whose role is
                    // SystemAgents, and maps each user Id to a username.
                    using (UserModel userModel = new UserModel())
                    {
                        this._userComboItems = userModel.GetEntities(x => !x.isDeleted && x.Role.Name != "SystemAgents").ToDictionary(x => x.Id, x => x.Username);
                    }
                }

                return this._userComboItems;
            }
        }

        public int? OrderId
        {
            get
            {
                return this._orderId;
            }

            set
            {
                this._orderId = value;
                this.NotifyPropertyChanged("OrderId");
            }
        }

        public int? UserId
        {
            get
            {
                return this._userId;
            }

            set
            {
                this._userId = value;
                this.NotifyPropertyChanged("UserId");
            }
        }

        public string Sscc
        {
            get
            {
                return this._sscc;
            }

            set
            {
                this._sscc = value;
                this.NotifyPropertyChanged("Sscc");
            }
        }

        public DateTime? DateMovement
        {
            get
            {
                return this._dateMovement;
            }

            set
            {
                this._dateMovement = value;
                this.NotifyPropertyChanged("DateMovement");
            }
        }

        #endregion

        #region Constructor

        public WMSReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        #endregion

        #region Methods

        public override string GetCustomQuery(string query)
        {
            var sb = new StringBuilder();

            sb.AppendLine(query);

            if (this.DateMovement.HasValue)
            {
                // The date is written day first as dd/MM/yyyy and converted in SQL with style 105,
                // which also reads day first.
                string q = "CONVERT(date, '" + (this.DateMovement?.ToString("dd/MM/yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)";
                sb.Replace("SET @DateMovement = NULL", "SET @DateMovement = " + q);
            }

            // A null or zero user Id counts as no filter, and a set Id is inserted as a bare
            // number. The order filter below follows the same rule.
            if (!this.UserId.IsNullOrZero())
            {
                sb.Replace("SET @UserId = NULL", "SET @UserId = " + this.UserId.ToString());
            }

            if (!this.OrderId.IsNullOrZero())
            {
                sb.Replace("SET @OrderId = NULL", "SET @OrderId = " + this.OrderId.ToString());
            }

            if (!string.IsNullOrWhiteSpace(this.Sscc))
            {
                // Single quotes are doubled to fit the SQL string literal, so A'1 is written as
                // 'A''1'. Blank or whitespace-only input leaves @Sscc empty.
                sb.Replace("SET @Sscc = ''", "SET @Sscc = '" + this.Sscc.Replace("'", "''") + "'");
            }

            return sb.ToString();
        }

        public override bool CanExportCrystal()
        {
            // Crystal export needs both the WMSReport template file and a passing ValidateFilter,
            // which always returns true here.
            if (!ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\WMSReport\WMSReportCrystal.rpt"))
                return false;
            else
                return this.ValidateFilter();
        }

        public override async void ExportCrystal()
        {
            // The viewer receives the filter values as they are at the moment of export and opens
            // maximized, with the menu resource key as its title key.
            WMSReportCrystalViewerViewModel viewModel = new WMSReportCrystalViewerViewModel(this.OrderId, this.UserId, this.DateMovement, this.Sscc);
            WindowsManager.OpenWindow(new UserControls.ApplicationFunctionalities.Templates.Windows.CrystalViewerWindow(viewModel)
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized,
            }, "Views.MainWindow.Menu.Items.WMSReport.Text");
        }

        /// <inheritdoc />
        public override bool ValidateFilter()
        {
            return true;
        }

        #endregion
    }
}
