/*
 * Collects customer-risk filters (customer, sales agent, block state and three credit flags). It
 * turns them into a WHERE clause appended to the report's base SQL and hands the same values to a
 * Crystal Reports viewer window. The block and sales-agent combo lists are loaded from the
 * database on first read and cached for the life of the view model. The Crystal export is offered
 * only while its template file exists, and that is re-checked on each validation tick.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.DynaReports.CustomerRiskReport;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using ZetaLongPaths;

namespace ERP.Core.ViewModels.DynaReports.CustomerRisksReport
{
    class CustomerRisksReportViewModel : BaseDynaReportViewModel
    {
        #region Attributes
        private CustomersSearchListViewModel _customersSearchListViewModel;
        #endregion
        #region Init
        #endregion
        #region Properties
        /// <summary>
        /// Created on first read with the owning Window and kept afterwards.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
        }

        private Dictionary<int, string> _customerBlockComboItems;
        /// <summary>
        /// Loaded once from non-deleted combo box items whose parent ComboBox description is
        /// CustomerBlocks, asking for the ComboBox relation to be loaded too. Each label is looked
        /// up in the application resources by its NameResourceKey, and the dictionary is keyed by
        /// Id, which ToDictionary requires to be unique. The model is disposed when the getter
        /// returns, and later reads reuse the cached dictionary.
        /// </summary>
        public Dictionary<int, string> CustomerBlockComboItems
        {
            get
            {
                if (_customerBlockComboItems == null)
                {
                    using var comboBoxItemModel = new ComboBoxItemModel();
                    _customerBlockComboItems = comboBoxItemModel
                        .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CustomerBlocks", new List<string> { "ComboBox" }) //Bloqueo
                        .Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) })
                        .ToDictionary(x => x.Id, x => x.Description);
                }

                return _customerBlockComboItems;
            }
        }

        private Dictionary<int, string> _salesAgentsComboItems;
        /// <summary>
        /// Loaded once from non-deleted sales agents, keyed by Id and shown as Code - Description;
        /// for example, code 7 with description North gives 7 - North.
        /// </summary>
        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                if (_salesAgentsComboItems == null)
                {
                    using var salesAgentModel = new SalesAgentModel();
                    _salesAgentsComboItems = salesAgentModel
                        .GetEntities(x => !x.IsDeleted)
                        .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                }

                return _salesAgentsComboItems;
            }
        }

        private int? _customerId;
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        private int? _blockId;
        public int? BlockId
        {
            get
            {
                return _blockId;
            }
            set
            {
                _blockId = value;
                NotifyPropertyChanged(nameof(BlockId));
            }
        }

        private int? _salesAgentId;
        public int? SalesAgentId
        {
            get
            {
                return _salesAgentId;
            }
            set
            {
                _salesAgentId = value;
                NotifyPropertyChanged(nameof(SalesAgentId));
            }
        }

        private bool _shouldSeeOnlyCustomersWithoutCredit;
        /// <summary>
        /// The three flags are independent. Each one that is true adds its own AND clause, so
        /// turning on several narrows the result to customers meeting all of them.
        /// </summary>
        public bool ShouldSeeOnlyCustomersWithoutCredit
        {
            get
            {
                return _shouldSeeOnlyCustomersWithoutCredit;
            }
            set
            {
                _shouldSeeOnlyCustomersWithoutCredit = value;
                NotifyPropertyChanged(nameof(ShouldSeeOnlyCustomersWithoutCredit));
            }
        }

        private bool _shouldSeeOnlyCustomersWithCreditLimit;
        public bool ShouldSeeOnlyCustomersWithCreditLimit
        {
            get
            {
                return _shouldSeeOnlyCustomersWithCreditLimit;
            }
            set
            {
                _shouldSeeOnlyCustomersWithCreditLimit = value;
                NotifyPropertyChanged(nameof(ShouldSeeOnlyCustomersWithCreditLimit));
            }
        }

        private bool _shouldSeeOnlyCustomersWithBankCreditLimit;
        public bool ShouldSeeOnlyCustomersWithBankCreditLimit
        {
            get
            {
                return _shouldSeeOnlyCustomersWithBankCreditLimit;
            }
            set
            {
                _shouldSeeOnlyCustomersWithBankCreditLimit = value;
                NotifyPropertyChanged(nameof(ShouldSeeOnlyCustomersWithBankCreditLimit));
            }
        }

        #endregion
        #region PublicMethods
        #endregion
        #region PrivateMethods
        #endregion
        #region ... Constructor
        public CustomerRisksReportViewModel(string dynaReportName)
            : base(dynaReportName) { }


        public override string GetCustomQuery(string query)
        {
            var queryStringBuilder = new StringBuilder();

            queryStringBuilder.AppendLine(query);

            // An always-true condition, so each optional clause can begin with AND. The base query
            // must end where a WHERE can follow.
            queryStringBuilder.AppendLine("WHERE 1 = 1");

            if (!CustomerId.IsNullOrZero())
            {
                // The customer filter is written against the Id column, not CustomerId. It is
                // skipped when IsNullOrZero is true.
                queryStringBuilder.AppendLine($"AND Id = {CustomerId}");
            }

            if (!SalesAgentId.IsNullOrZero())
            {
                // A row matches when the agent appears in either agent column; for example,
                // SalesAgentId 3 gives AND (SalesAgentId = 3 OR SalesAgent2Id = 3).
                queryStringBuilder.AppendLine($"AND (SalesAgentId = {SalesAgentId} OR SalesAgent2Id = {SalesAgentId})");
            }

            if (!BlockId.IsNullOrZero())
            {
                queryStringBuilder.AppendLine($"AND BlockId = {BlockId}");
            }

            if (ShouldSeeOnlyCustomersWithoutCredit)
            {
                // Keeps rows whose Risk exceeds TotalCreditLimit; rows where the two values are
                // equal are excluded.
                queryStringBuilder.AppendLine($"AND TotalCreditLimit < Risk");
            }

            if (ShouldSeeOnlyCustomersWithCreditLimit)
            {
                // Nonzero includes negative limits as well as positive ones.
                queryStringBuilder.AppendLine($"AND CreditLimit <> 0");
            }

            if (ShouldSeeOnlyCustomersWithBankCreditLimit)
            {
                queryStringBuilder.AppendLine($"AND BankCreditLimit <> 0");
            }

            return queryStringBuilder.ToString();
        }

        public override Task OnValidationTickElapsed()
        {
            // Lets the export command re-query CanExportCrystal on every tick, so its enabled
            // state follows the template file.
            ExportCrystalCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// True only when CustomerRisksCrystal.rpt exists in the CustomerRiskReport folder under
        /// the client Crystal templates path.
        /// </summary>
        public override bool CanExportCrystal()
        {
            if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + $"\\CustomerRiskReport\\CustomerRisksCrystal.rpt"))
            {
                return false;
            }

            return true;
        }

        public override async void ExportCrystal()
        {
            // The viewer receives the six filter values GetCustomQuery reads, in its constructor's
            // order.
            var customerRisksReportCrystalViewerViewModel = new CustomerRiskReportCrystalViewerViewModel(CustomerId, SalesAgentId, BlockId, ShouldSeeOnlyCustomersWithoutCredit, ShouldSeeOnlyCustomersWithCreditLimit, ShouldSeeOnlyCustomersWithBankCreditLimit);
            var crystalViewerWindow = new CrystalViewerWindow(customerRisksReportCrystalViewerViewModel)
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized
            };

            WindowsManager.OpenWindow(crystalViewerWindow, "Views.MainWindow.Menu.Items.CustomerRisksReport.Text");
        }

        /// <summary>
        /// Every filter combination is accepted, including an empty one.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
        #endregion
    }
}
