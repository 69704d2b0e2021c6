/*
 * Drives the integrity-check screen. It loads the available checks once, groups them by type for
 * display, and lets the user switch them on or off singly, per type or all at once, then run or
 * export the enabled ones. Before either action, _getIntegrityChecks copies the filter ids picked
 * in the UI onto every enabled check, resets its error counters and sets its callback to
 * OutputCallBack, so any text a check sends back is appended to Output. Export gives the enabled
 * checks a fresh database context for its duration and then puts the old contexts back. Two
 * BaseIntegrityCheck subclasses follow: one hands the check and its log to supplied functions, the
 * other runs SQL text with the filter ids written into its SET lines.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.IntegrityChecks;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel design for the IntegrityChecksUtilities static class and his visualization
    /// in the IntegrityChecks User Control
    /// </summary>
    public class IntegrityChecksUtilityViewModel : BaseViewModel
    {
        #region  Filters section

        /// <summary>
        /// Created on first read and then reused, so the picker and this view model keep sharing
        /// the same id properties for the screen's lifetime.
        /// </summary>
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The getter and setter pairs tie the picker to ProductGroupId,
                    // ProductCategoryId and ProductId. The picker reads a null id as 0, and it
                    // writes its choices back through the setters, which raise the change
                    // notifications.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        (value) => ProductGroupId = value,
                        () => ProductGroupId ?? 0,
                        (value) => ProductCategoryId = value,
                        () => ProductCategoryId ?? 0,
                        (value) => ProductId = value,
                        () => ProductId ?? 0,
                        false,
                        true,
                        true,
                        true);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Created lazily with the base class Window. ProductionOrderRowId is not wired to it here.
        /// </summary>
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;

        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if(_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }

                return _productionOrderRowsSearchListViewModel;
            }
        }

        private int? _productGroupId;
        /// <summary>
        /// Need this property to implement the ProductGroup Picker in the UserInterface
        /// </summary>
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set 
            { 
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }

        private int? _productId;
        /// <summary>
        /// Need this property to implement the Product Picker in the UserInterface
        /// </summary>
        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        private int? _productCategoryId;
        /// <summary>
        /// Need this property to implement the Product Category Picker in the UserInterface
        /// </summary>
        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set 
            { 
                _productCategoryId = value;
                NotifyPropertyChanged("ProductCategoryId");
            }
        }

        private int? _productionOrderRowId;
        /// <summary>
        /// Need this property to implement the Production Order Row Picker in the UserInterface
        /// </summary>
        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }

        /// <summary>
        /// Starts as true and is passed straight to IntegrityChecks.Check on every Run.
        /// </summary>
        private bool _printErrors = true;
        /// <summary>
        /// Need this property to implement the Checkbox which decides whether there's to print errors or not
        /// </summary>
        public bool PrintErrors
        {
            get { return _printErrors; }
            set
            {
                _printErrors = value;
                NotifyPropertyChanged("PrintErrors");
            }
        }

        #endregion

        #region Output

        /// <summary>
        /// Filled once on first access and never rebuilt, so enabled states set by the user last as
        /// long as this view model.
        /// </summary>
        private List<IntegrityChecksUtilityItemGrouping> _checks;
        /// <summary>
        /// It's the list of integrity checks that furthermore will fill the ListBox in the
        /// Integrity Check User Control
        /// </summary>
        public List<IntegrityChecksUtilityItemGrouping> Checks
        {
            get
            {
                if (_checks == null)
                {
                    _checks = new List<IntegrityChecksUtilityItemGrouping>();

                    // The context lives only for this using block, which covers building the list
                    // of checks.
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Getting intergrity checks from the IntegrityChecks Utilities class
                        List<BaseIntegrityCheck> integrityChecks
                            = IntegrityChecks
                            .GetIntergrityChecks(dbContext)
                            .OrderBy(x => x.Type)
                            .ToList();

                        // The list was sorted by Type, and Distinct keeps first-seen order, so
                        // groups come out in type order. OrderBy is stable, so items within a
                        // group keep the order GetIntergrityChecks gave them.
                        foreach (var type in integrityChecks.Select(x => x.Type).Distinct())
                        {
                            _checks.Add(new IntegrityChecksUtilityItemGrouping(type, integrityChecks
                                .Where(x => x.Type == type)
                                .Select(x => new IntegrityChecksUtilityItem(x))
                                .ToList()));
                        }
                    }
                }

                return _checks;
            }
        }

        private string _output;
        /// <summary>
        /// Information that will be shown to the user after running selected checks
        /// </summary>
        public string Output
        {
            // A null backing field reads as an empty string, so the += in OutputCallBack and any
            // binding never see null.
            get 
            {
                if (_output == null)
                    _output = "";

                return _output; 
            }

            set 
            { 
                _output = value;
                NotifyPropertyChanged("Output");
            }
        }

        /// <summary>
        /// Toggled by BlockOutputOfCodesWithoutErrors and passed to IntegrityChecks.Check on each
        /// Run.
        /// </summary>
        private bool _shouldBlockOutputOfCodesWithoutErrors;
        public bool ShouldBlockOutputOfCodesWithoutErrors
        {
            get { return _shouldBlockOutputOfCodesWithoutErrors; }
            set
            {
                _shouldBlockOutputOfCodesWithoutErrors = value;
                NotifyPropertyChanged("ShouldBlockOutputOfCodesWithoutErrors");
            }
        }

        #endregion

        #region Executions commands

        #region CommandProperties

        private DelegateCommand _blockOutputOfCodesWithoutErrorsCommand;

        public DelegateCommand BlockOutputOfCodesWithoutErrorsCommand
        {
            get
            {
                if (_blockOutputOfCodesWithoutErrorsCommand == null)
                {
                    _blockOutputOfCodesWithoutErrorsCommand = new DelegateCommand(param => BlockOutputOfCodesWithoutErrors());
                }

                return _blockOutputOfCodesWithoutErrorsCommand;
            }
        }

        private DelegateCommand _enableIntegrityCheckCommand;

        public DelegateCommand EnableIntegrityCheckCommand
        {
            get
            {
                if (_enableIntegrityCheckCommand == null)
                {
                    // The command parameter must be an IntegrityChecksUtilityItem, because the
                    // cast here throws for any other type.
                    _enableIntegrityCheckCommand = new DelegateCommand(param => EnableIntegrityCheck((IntegrityChecksUtilityItem)param));
                }

                return _enableIntegrityCheckCommand;
            }
        }

        private DelegateCommand _enableAllIntegrityCheckCommand;

        public DelegateCommand EnableAllIntegrityCheckCommand
        {
            get
            {
                if (_enableAllIntegrityCheckCommand == null)
                {
                    // The parameter is passed on unchanged. Null means every check, and an
                    // IntegrityCheckTypes value means that group only.
                    _enableAllIntegrityCheckCommand = new DelegateCommand(param => EnableAllIntegrityCheck(param));
                }

                return _enableAllIntegrityCheckCommand;
            }
        }

        private DelegateCommand _runCommand;

        public DelegateCommand RunCommand
        {
            get
            {
                if(_runCommand == null)
                {
                    _runCommand = new DelegateCommand(param => Run());
                }

                return _runCommand;
            }
        }

        private DelegateCommand _exportCommand;

        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                {
                    _exportCommand = new DelegateCommand(param => Export());
                }

                return _exportCommand;
            }
        }

        private DelegateCommand _undockCommand;

        public DelegateCommand UndockCommand
        {
            get
            {
                if(_undockCommand == null)
                {
                    _undockCommand = new DelegateCommand(param => Undock());
                }

                return _undockCommand;
            }
        }

        #endregion

        #region Methods

        public IntegrityChecksUtilityViewModel()
                    :base(true)
        {

        }

        /// <summary>
        /// Flips the flag, so each command call alternates between blocking and allowing that
        /// output.
        /// </summary>
        public void BlockOutputOfCodesWithoutErrors()
        {
            ShouldBlockOutputOfCodesWithoutErrors = !ShouldBlockOutputOfCodesWithoutErrors;
        }

        // Called by the command
        /// <summary>
        /// Changes the state of the integrity Check in the param to Enable or Disable
        /// </summary>
        public void EnableIntegrityCheck(IntegrityChecksUtilityItem integrityCheck)
        {
            // Toggles a single item. Its setter raises IsEnabled so the bound checkbox updates.
            integrityCheck.IsEnabled = !integrityCheck.IsEnabled;
        }

        // Called by the command
        /// <summary>
        /// Change the state to enabled or disabled in the checks selected
        /// </summary>
        public void EnableAllIntegrityCheck(object param)
        {           
            // With no checks loaded there is no first item to read a state from, so the method
            // returns early.
            if (Checks.Any() == false) return;

            // If param is not an IntegrityCheckTypes, 
            // I have to change the enable state
            // to all IntegrityChecks
            if (param == null)
            {
                // The first item's state decides the direction for all of them. For example, items
                // enabled, disabled, enabled all become disabled, because the first was enabled. A
                // mixed set therefore always ends up uniform.
                bool isEnabled = Checks.SelectMany(x => x.Items).First().IsEnabled;

                // ToList takes a snapshot of the flattened items before the loop changes their
                // IsEnabled flags.
                foreach(IntegrityChecksUtilityItem check in Checks.SelectMany(x => x.Items).ToList())
                {
                    check.IsEnabled = !isEnabled;
                }
            }
            // Else, I have to change the enable state
            // to all IntegrityChecks of the selected IntegrityCheckType
            else
            {
                // The same rule as above, limited to the group whose Type matches the parameter.
                // The first item of that group sets the new state for the whole group.
                IntegrityCheckTypes type = (IntegrityCheckTypes)param;

                bool isEnabled = Checks
                    .Where(x => x.Type == type)
                    .SelectMany(x => x.Items).First().IsEnabled;

                foreach (IntegrityChecksUtilityItem check in Checks
                    .Where(x => x.Type == type)
                    .SelectMany(x => x.Items).ToList())
                {
                    check.IsEnabled = !isEnabled;
                }
            }
        }

        /// <summary>
        /// Retrieves the stored integrity checks and returns them, if the correspondent Checkbox is activated
        /// </summary>
        private List<BaseIntegrityCheck> _getIntegrityChecks(ErpDatabaseContainer dbContext = null)
        {
            // Clearing the field and raising the notification here wipes the text of the previous
            // run, for both Run and Export.
            _output = string.Empty;
            NotifyPropertyChanged("Output");

            foreach (BaseIntegrityCheck check in Checks
                .SelectMany(x => x.Items)
                .Where(x => x.IsEnabled)
                .Select(x => x.IntegrityCheck).ToList())
            {
                // Checks keep their current DbContext unless a context is passed in. Run passes
                // none, and Export passes a short-lived context and restores the previous contexts
                // when it ends.
                if (dbContext != null)
                    check.DbContext = dbContext;

                // Setting variables typed in the user interface
                check.ProductGroupId = ProductGroupId;
                // These ids are copied onto every enabled check, even when null, so a check never
                // keeps a filter from an earlier run.
                check.ProductId = ProductId;
                check.ProductCategoryId = ProductCategoryId;
                check.ProductionOrderRowId = ProductionOrderRowId;

                // Resetting the previous Errors Number
                check.LastRunErrorsNumber = (check.ErrorsNumber == 0) ? null : check.ErrorsNumber;
                check.ErrorsNumber = null;

                // Resetting hasErrors
                check.HasErrors = null;

                // Callback for showing the information in the output
                check.CallBack = OutputCallBack;
            }

            // Enumerates the enabled items again to return the same checks that were prepared
            // above. Disabled checks keep their old filters, counters and callback.
            return Checks
                .SelectMany(x => x.Items)
                .Where(x => x.IsEnabled)
                .Select(x => x.IntegrityCheck).ToList();
        }

        /// <summary>
        /// Runs the checks
        /// </summary>
        public async Task Run()
        {
            try
            {
                // The filter values go to Check directly as well as onto each check through
                // _getIntegrityChecks. That method runs while the argument list is evaluated, so
                // Output is cleared before Check starts.
                await IntegrityChecks.Check(ProductGroupId, ProductId, ProductCategoryId, ProductionOrderRowId, null,
                    PrintErrors, ShouldBlockOutputOfCodesWithoutErrors , _getIntegrityChecks());
            }
            catch(Exception ex)
            {
                // Any failure during the run is shown as an error notification with the exception
                // message, so it is not rethrown to the command.
                NotificationAlertManager.Send(Properties.Resources.Entities_Default_Properties_Error_Label,
                    ex.Message, NotificationType.Error);
            }
        }

        // Called by the command
        /// <summary>
        /// Shows the Integrity Check user control into a new window
        /// </summary>
        public void Undock()
        {
            // Opens a new window that hosts a freshly created IntegrityChecks user control,
            // maximized and with manual sizing, so the content does not set the window size.
            WindowsManager.OpenWindow(
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(
                    new ERP.Core.UserControls.IntegrityChecks.IntegrityChecks()))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                },
                "Views.MainWindow.Menu.Items.IntegrityChecks.Text");
        }

        /// <summary>
        /// Append the information to the actual output
        /// </summary>
        public void OutputCallBack(string output)
        {
            // Goes through the Output setter, so every appended piece raises a change notification
            // and the bound view updates as the text grows.
            Output += output;
        }

        /// <summary>
        /// Check if it is possible to export an output
        /// </summary>
        public bool CanExport()
        {
            return true;
        }

        /// <summary>
        /// Function to export checks output
        /// </summary>
        public async Task Export()
        {
            try
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The snapshot is taken before _getIntegrityChecks replaces any context. It
                    // covers every item, including disabled ones, whose contexts are simply
                    // written back unchanged.
                    var previousContexts = Checks
                        .SelectMany(x => x.Items)
                        .Select(x => new { Check = x.IntegrityCheck, Context = x.IntegrityCheck.DbContext })
                        .ToList();

                    try
                    {
                        // Exporting the information
                        string fileName = await IntegrityChecks.Export(_getIntegrityChecks(dbContext));

                        // Open the file if exist
                        Process.Start(fileName);
                    }
                    finally
                    {
                        // The finally block runs before the using block disposes dbContext, so
                        // every check has its earlier context back and holds no disposed one, even
                        // when the export or Process.Start throws.
                        foreach (var previous in previousContexts)
                            previous.Check.DbContext = previous.Context;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including one from Process.Start, becomes an error notification
                // with an empty message body.
                NotificationAlertManager.Send(Properties.Resources.Entities_Default_Properties_Error_Label,
                    "", NotificationType.Error);
            }
        }

        #endregion

        #endregion

        #region Custom classes
        /// <summary>
        /// Wrapper class for the utilities integrity class, which implements binding
        /// </summary>
        public class IntegrityChecksUtilityItem : BaseViewModel
        {
            /// <summary>
            /// The wrapped check whose counters, filters and callback _getIntegrityChecks
            /// overwrites.
            /// </summary>
            public BaseIntegrityCheck IntegrityCheck { get; set; }

            /// <summary>
            /// Defaults to true, so every loaded check starts enabled.
            /// </summary>
            private bool _isEnabled = true;
            public bool IsEnabled
            {
                get { return _isEnabled; }
                set
                {
                    _isEnabled = value;
                    NotifyPropertyChanged("IsEnabled");
                }
            }

            public IntegrityChecksUtilityItem(BaseIntegrityCheck integrityCheck) : base(false)
            {
                IntegrityCheck = integrityCheck;
            }


        }

        /// <summary>
        /// Grouping class for the utilities integrity class wrapper
        /// </summary>
        public class IntegrityChecksUtilityItemGrouping : BaseViewModel
        {
            public IntegrityCheckTypes Type { get; set; }

            private ObservableCollection<IntegrityChecksUtilityItem> _items;
            public ObservableCollection<IntegrityChecksUtilityItem> Items
            {
                get { return _items; }
                set 
                { 
                    _items = value;
                    NotifyPropertyChanged("Items");
                }
            }

            public IntegrityChecksUtilityItemGrouping(IntegrityCheckTypes type, List<IntegrityChecksUtilityItem> items)
                : base(false)
            {
                Type = type;
                // Copies the list into an ObservableCollection, so the ListBox sees later
                // additions or removals.
                Items = new ObservableCollection<IntegrityChecksUtilityItem>(items);
            }
        }
        
        #endregion
    }

    /// <summary>
    /// Integrity check implementing delegates, delegates must be asynchronous because of the write code
    /// </summary>
    public class FunctionIntegrityCheck : BaseIntegrityCheck
    {
        /// <summary>
        /// Takes the database context, the four filter ids and a start date, and returns the ids of
        /// the rows it finds.
        /// </summary>
        public Func<ErpDatabaseContainer, int?, int?, int?, int?, DateTime?, Task<List<int>>> Check { get; set; }
        /// <summary>
        /// Turns the error code and the ids found by the last run into log text.
        /// </summary>
        public Func<IntegrityCheckCodes, List<int>, Task<string>> Log { get; set; }

        private List<int> _wrongEntitiesId;
        /// <summary>
        /// Contain the Id of each wrong row returned by check
        /// </summary>
        public List<int> WrongEntitiesId
        {
            get 
            {
                // A null field, including a null assigned through the setter, reads as a new empty
                // list, so callers never receive null.
                if (_wrongEntitiesId == null)
                    _wrongEntitiesId = new List<int>();

                return _wrongEntitiesId; 
            }
            set 
            { 
                _wrongEntitiesId = value;
                NotifyPropertyChanged("WrongEntitiesId");
            }
        }

        public FunctionIntegrityCheck(
            IntegrityCheckTypes type,
            IntegrityCheckCodes error,
            string description,
            ErpDatabaseContainer dbContext,
            Func<ErpDatabaseContainer, int?, int?, int?, int?, DateTime?, Task<List<int>>> check,
            Func<IntegrityCheckCodes, List<int>, Task<string>> log,
            int? productGroupId, int? productId, int? productCategoryId, int? productionOrderRowId, DateTime? startDate
            ) : base(type, error, description, dbContext, productGroupId, productId, productCategoryId, productionOrderRowId, startDate)
        {
            Check = check;
            Log = log;
        }

        public override async Task RunCheck()
        {
            // Runs with the check's current DbContext and the filter values _getIntegrityChecks
            // put on it. If the delegate returns null, the getter replaces it with an empty list,
            // so the count below is 0.
            WrongEntitiesId = await Check.Invoke(DbContext, ProductGroupId, ProductId, ProductCategoryId, ProductionOrderRowId, StartDate);
            // The number of ids returned is the error count. For example, [12, 40] gives
            // ErrorsNumber 2 and HasErrors true, and an empty list gives 0 and false.
            ErrorsNumber = WrongEntitiesId.Count;
            HasErrors = WrongEntitiesId.Any();
        }

        public override async Task<string> GetLog()
        {
            // Uses the ids stored by the last RunCheck. Before any run, the list is empty.
            return await Log.Invoke(Error, WrongEntitiesId);
        }
    }

    /// <summary>
    /// Integrity check implenting queries, they are always asynchronous because of the write code
    /// </summary>
    public class QueryIntegrityCheck : BaseIntegrityCheck
    {
        public string Query { set; get; }
        /// <summary>
        /// When true, PerformQuery runs the SQL text exactly as stored and ignores the filter ids.
        /// </summary>
        public bool IgnoreFilters { set; get; }
        /// <summary>
        /// The width passed to IntegrityChecks.FormatLog for each column of the log. It defaults to
        /// 40 through the constructor.
        /// </summary>
        public int LogLength { set; get; }

        public QueryIntegrityCheck(
            IntegrityCheckTypes type,
            IntegrityCheckCodes error,
            string description,
            ErpDatabaseContainer dbContext,
            string query,
            bool ignoreFilters,
            int? productGroupId, int? productId, int? productCategoryId, int? productionOrderRowId, DateTime? startDate,
            int logLength = 40
            ):base(type, error, description, dbContext, productGroupId, productId, productCategoryId, productionOrderRowId, startDate)
        {
            Query = query;
            IgnoreFilters = ignoreFilters;
            LogLength = logLength;
        }

        public override async Task RunCheck()
        {
            // Every returned row counts as one error, and any row at all sets HasErrors.
            List<Dictionary<string, object>> rows = await PerformQuery(DbContext, Query, IgnoreFilters, ProductGroupId, ProductId, ProductCategoryId, ProductionOrderRowId);
            ErrorsNumber = rows.Count;
            HasErrors = rows.Any();
        }

        public static async Task<List<Dictionary<string, object>>> PerformQuery(ErpDatabaseContainer dbContext, string query, bool ignoreFilters, int? productGroupId, int? productId, int? productCategoryId, int? productionOrderRowId)
        {
            // Performing Query
            string q = query;

            // Each filter is applied by text replacement of a SET line whose value is exactly 0.
            // With productId 57, "SET @ProductId = 0" becomes "SET @ProductId = 57". A query that
            // lacks that exact text, spacing included, runs without that filter.
            if (!ignoreFilters)
            {
                // The replacement is skipped when IsNullOrZero holds for the id, which leaves the
                // query's own zero in place.
                if (!productGroupId.IsNullOrZero())
                {
                    q = q.Replace("SET @ProductGroupId = 0", string.Format("SET @ProductGroupId = {0}", productGroupId));
                }

                if (!productId.IsNullOrZero())
                {
                    q = q.Replace("SET @ProductId = 0", string.Format("SET @ProductId = {0}", productId));
                }

                if (!productCategoryId.IsNullOrZero())
                {
                    q = q.Replace("SET @ProductCategoryId = 0", string.Format("SET @ProductCategoryId = {0}", productCategoryId));
                }

                if (!productionOrderRowId.IsNullOrZero())
                {
                    q = q.Replace("SET @ProductionOrderRowId = 0", string.Format("SET @ProductionOrderRowId = {0}", productionOrderRowId));
                }
            }

            // ConfigureAwait(true) resumes on the captured context after the query.
            return await DatabaseOperations.QueryLauncher(dbContext, q, true).ConfigureAwait(true);
        }

        public override async Task<string> GetLog()
        {
            StringBuilder stringBuilder = new StringBuilder();
            int counter = 1;

            // The query runs again instead of reusing the rows from RunCheck, so the log shows the
            // database as it is now, and its row count can differ from ErrorsNumber.
            List<Dictionary<string, object>> rows = await PerformQuery(DbContext, Query, IgnoreFilters, ProductGroupId, ProductId, ProductCategoryId, ProductionOrderRowId);

            // The header line holds a fixed label followed by the column names, which are the keys
            // of the first row.
            stringBuilder.Append("Riga   ");
            // The string keys are cast to objects so they go through the same FormatLog call as
            // the row values.
            IntegrityChecks.FormatLog(stringBuilder, rows[0].Select(x => x.Key).ToList().Cast<object>().ToList(), LogLength);
            stringBuilder.Append(Environment.NewLine);

            foreach (Dictionary<string, object> row in rows)
            {
                List<object> rowObjects = row.Values.ToList();

                // The "0000   " format pads the row number to four digits and adds three spaces,
                // so 7 prints as "0007   ". This lines the numbers up under the header label.
                stringBuilder.Append(counter.ToString("0000   "));
                IntegrityChecks.FormatLog(stringBuilder, rowObjects, LogLength);
                stringBuilder.Append(Environment.NewLine);

                // The numbering starts at 1 and follows the order of the rows returned by the
                // query.
                counter++;
            }

            return stringBuilder.ToString();
        }
    }
}
