/*
 * Builds the rebates report: it reads rebates matching the date, customer and active-span filters,
 * splits each recurring rebate into one row per week, month or year up to today, and maps every
 * row to a RebateGroupItem with its rebate rows sorted. After loading, OnCompleted loads each
 * item's documents and refreshes the export commands, whose availability depends on that loaded
 * data. Excel export passes the positive, active Excel items to an export dialog. Crystal export
 * either opens a viewer built from the filter values or writes the loaded items to a temporary XML
 * file and binds it to a report template.
 */
using CrystalDecisions.CrystalReports.Engine;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.UtilityDynaReport.RebatesReport;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.UtilityDynaReport.RebatesReport;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Report view model whose result rows are RebateGroupItem, one per rebate or per recurring
    /// period of a rebate.
    /// </summary>
    public class RebatesReportViewModel : BaseUtilityDynaReportViewModel<RebateGroupItem>
    {
        #region Attributes

        private CustomersSearchListViewModel _customersSearchListViewModel;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _customerId;
        /// <summary>
        /// Starts as true, so a date-filtered query first keeps only rebates whose whole
        /// effective-to-expiration span lies inside the chosen range.
        /// </summary>
        private bool? _onlyActive = true;
        #endregion

        #region Config Properties
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // Created once, on first read, from the CustomerId in effect at that moment (0
                // when null); later changes to CustomerId do not rebuild it.
                if (_customersSearchListViewModel == null)
                {
                    
                    _customersSearchListViewModel =
                        new CustomersSearchListViewModel(CustomerId.GetValueOrDefault(), Window);
                }
                return _customersSearchListViewModel;
            }
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start after the current end is stored as null rather than rejected: with
                // EndDate on the 10th, setting StartDate to the 15th leaves StartDate null. A null
                // value also ends up null whenever EndDate is set, because the lifted comparison
                // with null is false.
                _startDate = (EndDate == null || (value <= EndDate)) ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirror of the StartDate rule: an end before the current start is stored as null,
                // so the two dates never form an inverted range.
                _endDate = (StartDate == null || value >= StartDate) ? value : null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public bool? OnlyActive
        {
            get => _onlyActive;
            set
            {
                _onlyActive = value;
                NotifyPropertyChanged(nameof(OnlyActive));
            }
        }
        #endregion

        #region Constructors

        public RebatesReportViewModel() : base()
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Supplies the list control the base class uses to show the loaded items.
        /// </summary>
        public override UserControl GetDynamicList()
        {
            return new RebatesList();
        }

        /// <summary>
        /// Filters and projects rebates in one database query, expands recurring rebates in memory
        /// into dated periods, then maps every entry to a RebateGroupItem.
        /// </summary>
        public override async Task<List<RebateGroupItem>> GetQueryResults(CancellationToken cancellationToken)
        {
            // A new context is opened per call and disposed when the method returns, so nothing
            // from it is shared between runs.
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Starts from an always-true predicate so each filter below can be ANDed on only
                // when it applies.
                Expression<Func<Rebate, bool>> predicate = x => true;
                if (StartDate.HasValue || EndDate.HasValue)
                {
                    // Only date parts are compared, and a missing bound becomes DateTime.MinValue
                    // or MaxValue. With OnlyActive true, both the effective and expiration dates
                    // must fall in the range. Otherwise a rebate matches when either its effective
                    // date or its expiration date falls in the range.
                    predicate = predicate.And(x => OnlyActive.Value
                        ? DbFunctions.TruncateTime(x.EffectiveDate) >= DbFunctions.TruncateTime(StartDate ?? DateTime.MinValue) && DbFunctions.TruncateTime(x.ExpirationDate) <= DbFunctions.TruncateTime(EndDate ?? DateTime.MaxValue)
                        : (DbFunctions.TruncateTime(x.EffectiveDate) >= DbFunctions.TruncateTime(StartDate ?? DateTime.MinValue) && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(EndDate ?? DateTime.MaxValue))
                          || (DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(StartDate ?? DateTime.MinValue) && DbFunctions.TruncateTime(x.ExpirationDate) <= DbFunctions.TruncateTime(EndDate ?? DateTime.MaxValue)));
                }
                // The customer condition is added only when IsNullOrZero is false for CustomerId.
                if (!this.CustomerId.IsNullOrZero())
                {
                    predicate = predicate.And(x => x.CustomerId == this.CustomerId);
                }
                // Deleted rebates and deleted child links or rows are dropped here. The
                // projection's member names, types and order must be matched exactly by every
                // object added to source below, so that they share its anonymous type.
                var source = await context.Rebates.Where(predicate)
                                            .Where(x => x.IsDeleted == false)
                                            .Select(x => new
                                            {
                                                x.Id,
                                                x.Type,
                                                x.Customer,
                                                x.EffectiveDate,
                                                x.ExpirationDate,
                                                x.RebateRecurringEffectivenessType,
                                                TransactionTypeIds = x.RebateTransactionTypes.Where(y => y.IsDeleted == false).Select(y => y.TransactionTypeId),
                                                ProductGroupIds = x.RebateProductGroups.Where(y => y.IsDeleted == false).Select(y => y.ProductGroupId),
                                                ProductCategoriesIds = x.RebateProductCategories.Where(y => y.IsDeleted == false).Select(y => y.ProductCategoryId),
                                                RebateRows = x.RebateRows.Where(y => y.IsDeleted == false).Select(y => new
                                                {
                                                    y.Id,
                                                    y.Amount,
                                                    y.M2Quantity,
                                                    y.Quantity,
                                                    y.Percentage
                                                })
                                            }).ToListAsync(cancellationToken);
                // Iterates a copy because the loop body adds to and removes from source. Rows with
                // no recurrence type, or an unhandled one, stay as loaded.
                foreach (var item in source.ToList().Where(x => x.RebateRecurringEffectivenessType != null))
                {
                    switch (item.RebateRecurringEffectivenessType)
                    {
                        case RebateRecurringEffectivenessEnum.Weekly:
                            {
                                // Fractional weeks since the effective date: 10 days gives about
                                // 1.43 and 14 days gives 2.
                                decimal weeks = (decimal)(DateTime.Today - item.EffectiveDate).Days / new decimal(7);
                                // A rebate that begins after today keeps its original row.
                                if (weeks < 0)
                                {
                                    break;
                                }
                                // True when the day count is not a multiple of 7, as with 10 days.
                                bool hasPartialWeek = weeks - Math.Floor(weeks) != decimal.Zero;
                                DateTime firstDay = item.EffectiveDate;
                                DateTime lastDay = firstDay;
                                // Emits 7-day periods from the effective date through the week
                                // containing today. At 10 days, w = 0 and 1 give days 0–6 and
                                // 7–13. At 14 days, w = 0, 1 and 2 give three weeks, the last
                                // starting today.
                                for (int w = 0; (decimal)w <= weeks; w++)
                                {
                                    lastDay = firstDay.AddDays(7 * (w + 1) - 1);
                                    source.Add(new
                                    {
                                        item.Id,
                                        item.Type,
                                        item.Customer,
                                        EffectiveDate = firstDay.AddDays(7 * w),
                                        ExpirationDate = lastDay,
                                        item.RebateRecurringEffectivenessType,
                                        item.TransactionTypeIds,
                                        item.ProductGroupIds,
                                        item.ProductCategoriesIds,
                                        item.RebateRows
                                    });
                                }
                                // At 10 days, lastDay is the effective date plus 13, which is not
                                // before today, so no extra row is added.
                                if (hasPartialWeek && lastDay < DateTime.Today)
                                {
                                    int offsetDays = 7 * (int)Math.Floor(weeks);
                                    source.Add(new
                                    {
                                        item.Id,
                                        item.Type,
                                        item.Customer,
                                        EffectiveDate = item.EffectiveDate.AddDays(offsetDays),
                                        ExpirationDate = item.EffectiveDate.AddDays(offsetDays + 7),
                                        item.RebateRecurringEffectivenessType,
                                        item.TransactionTypeIds,
                                        item.ProductGroupIds,
                                        item.ProductCategoriesIds,
                                        item.RebateRows
                                    });
                                }
                                // The original row is dropped only after its weekly periods were
                                // added, so the rebate is not listed twice.
                                source.Remove(item);
                                break;
                            }
                        case RebateRecurringEffectivenessEnum.Monthly:
                            {
                                // Month count between the first of the effective month and today's
                                // month, across years. An effective date on the 20th of March with
                                // today in June of the same year gives 3.
                                int nmonths = DateTime.Today.Month - new DateTime(item.EffectiveDate.Year, item.EffectiveDate.Month, 1).Month + 12 * (DateTime.Today.Year - new DateTime(item.EffectiveDate.Year, item.EffectiveDate.Month, 1).Year);
                                // When the rebate began in the current month or begins in a later
                                // one, the original row is kept unsplit and keeps its stored dates.
                                if (nmonths <= 0)
                                {
                                    break;
                                }
                                // Periods are aligned to calendar months, so the first one begins
                                // on the 1st even when the rebate took effect mid-month.
                                DateTime startDate = new DateTime(item.EffectiveDate.Year, item.EffectiveDate.Month, 1);
                                // For the March example, i = 0..2 emits March 1–31, April 1–30 and
                                // May 1–31.
                                for (int i = 0; i < nmonths; i++)
                                {
                                    source.Add(new
                                    {
                                        item.Id,
                                        item.Type,
                                        item.Customer,
                                        EffectiveDate = startDate.AddMonths(i),
                                        ExpirationDate = startDate.AddMonths(i + 1).AddDays(-1.0),
                                        item.RebateRecurringEffectivenessType,
                                        item.TransactionTypeIds,
                                        item.ProductGroupIds,
                                        item.ProductCategoriesIds,
                                        item.RebateRows
                                    });
                                }
                                // The condition compares full dates, years included. The last
                                // emitted month ends in the month before today's, so this adds the
                                // current month as a final period.
                                if (DateTime.Today > startDate.AddMonths(nmonths).AddDays(-1.0))
                                {
                                    // First day of the current month; the added period runs to
                                    // that month's last day, June 1–30 in the example.
                                    DateTime startDate2 = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                                    source.Add(new
                                    {
                                        item.Id,
                                        item.Type,
                                        item.Customer,
                                        EffectiveDate = startDate2,
                                        ExpirationDate = startDate2.AddMonths(1).AddDays(-1.0),
                                        item.RebateRecurringEffectivenessType,
                                        item.TransactionTypeIds,
                                        item.ProductGroupIds,
                                        item.ProductCategoriesIds,
                                        item.RebateRows
                                    });
                                }
                                // Removed only on the splitting path; a future or current-month
                                // rebate broke out earlier and remains as stored.
                                source.Remove(item);
                                break;
                            }
                        case RebateRecurringEffectivenessEnum.Yearly:
                            {
                                // Calendar-year difference; a rebate whose effective year is two
                                // before today's gives 2.
                                int nyears = DateTime.Today.Year - item.EffectiveDate.Year;
                                if (nyears > 0)
                                {
                                    DateTime startDate = new DateTime(item.EffectiveDate.Year, 1, 1);
                                    // Emits whole calendar years from January 1 of the effective
                                    // year; with nyears 2 these are the two years before the
                                    // current one.
                                    for (int i = 0; i < nyears; i++)
                                    {
                                        source.Add(new
                                        {
                                            item.Id,
                                            item.Type,
                                            item.Customer,
                                            EffectiveDate = startDate.AddYears(i),
                                            ExpirationDate = startDate.AddYears(i + 1).AddDays(-1.0),
                                            item.RebateRecurringEffectivenessType,
                                            item.TransactionTypeIds,
                                            item.ProductGroupIds,
                                            item.ProductCategoriesIds,
                                            item.RebateRows
                                        });
                                    }
                                    // The last emitted period ends on December 31 of the previous
                                    // year, so this adds the current calendar year as the final
                                    // period.
                                    if (DateTime.Today.Year > startDate.AddYears(nyears).AddDays(-1.0).Year)
                                    {
                                        source.Add(new
                                        {
                                            item.Id,
                                            item.Type,
                                            item.Customer,
                                            EffectiveDate = new DateTime(DateTime.Today.Year, 1, 1),
                                            ExpirationDate = new DateTime(DateTime.Today.Year, 12, 31),
                                            item.RebateRecurringEffectivenessType,
                                            item.TransactionTypeIds,
                                            item.ProductGroupIds,
                                            item.ProductCategoriesIds,
                                            item.RebateRows
                                        });
                                    }
                                    source.Remove(item);
                                }
                                // When nyears is zero or negative, the original row is kept with
                                // its stored dates.
                                break;
                            }
                    }
                }
                // Split periods share the source rebate's Id and child sequences. Rebate rows are
                // ordered by Amount, then M2Quantity, then Quantity, all ascending.
                return source.Select(x => new RebateGroupItem
                {
                    Id = x.Id,
                    Type = x.Type,
                    Customer = x.Customer,
                    EffectiveDate = x.EffectiveDate,
                    ExpirationDate = x.ExpirationDate,
                    Rebates = (from a in x.RebateRows.ToList().Select(y => new RebateItem
                    {
                        Id = y.Id,
                        Amount = y.Amount,
                        M2Quantity = y.M2Quantity,
                        Quantity = y.Quantity,
                        Percentage = y.Percentage
                    })
                                orderby a.Amount, a.M2Quantity, a.Quantity
                                select a).ToList(),
                    TransactionTypeIds = x.TransactionTypeIds.ToList(),
                    ProductGroupIds = x.ProductGroupIds.ToList(),
                    ProductCategoriesIds = x.ProductCategoriesIds.ToList()
                }).ToList();
            }
        }
        #endregion

        #region ViewModel
        
        public override async Task InitializeViewModel()
        {
            var now = DateTime.Now;
            // StartDate must be set before EndDate, because EndDate is derived from
            // StartDate.Value. A day in a 30-day month gives the 1st to the 30th of that month.
            this.StartDate = new DateTime(now.Year, now.Month, 1);
            this.EndDate = this.StartDate.Value.AddMonths(1).AddDays(-1);
        }
        public override async Task OnCompleted()
        {
            // Documents are loaded one item at a time, each awaited before the next.
            foreach (var rebate in this.Items)
            {
                await rebate.LoadDocuments();
            }
            // Raising CanExecuteChanged makes the export buttons re-read CanExportExcel and
            // CanExportCrystal, which depend on the loading flags and the items' loaded data.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                this.ExportExcelCommand.RaiseCanExecuteChanged();
                this.ExportCrystalCommand.RaiseCanExecuteChanged();
            });
        }

        public override bool ValidateFilter()
        {
            // Every filter combination is accepted, including one with no dates or customer.
            return true;
        }
        #endregion

        #region Excel

        public override bool CanExportExcel()
        {
            // Needs the report idle, at least one item with Excel rows, and no item still loading
            // its own data.
            return !this.IsLoading && this.Items.Any(x => x.RebateExcelItems.Any()) && !this.Items.Any(x => x.IsLoading);
        }
        public override async Task ExportExcel()
        {
            // Only Excel rows with a RebateAmount above zero and IsActive set are exported. The
            // export view model is disposed when the using block ends, after OpenWindowDialog
            // returns.
            using (var viewModel =
                new RebatesExportViewModel(new ObservableCollection<RebateExcelItem>(this.Items.SelectMany(x => x.RebateExcelItems).Where(x => x.RebateAmount > decimal.Zero && x.IsActive))))
            {
                var view =
                    new BaseViewExportWindow(viewModel);
                WindowsManager.OpenWindowDialog(view, this.Window, "EXPORT EXCEL");
            }
        }

        #endregion

        #region Crystal
        public override bool CanExportCrystal()
        {
            // With this template, export needs loaded Crystal rows and no loading in progress.
            // When both templates exist, this rule decides availability, while ExportCrystal takes
            // the RebatesCrystal.rpt branch.
            if (File.Exists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\RebatesReport\RebatesReport.rpt"))
            {
                return (!this.IsLoading && this.Items.Any(x => x.RebateCrystalItems.Any())) &&
                       !this.Items.Any(x => x.IsLoading);
            }
            // This template only needs the file to exist, because its viewer receives the filter
            // values rather than the loaded items.
            if (File.Exists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\RebatesReport\RebatesCrystal.rpt"))
            {
                return true;
            }
            return false;
        }
        public override void ExportCrystal()
        {
            if (File.Exists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\RebatesReport\RebatesCrystal.rpt"))
            {
                // Passes StartDate, EndDate and CustomerId only; OnlyActive and the in-memory
                // period splitting are not handed to this viewer.
                var viewModel = new RebatesReportCrystalViewerViewModel(this.StartDate, this.EndDate, this.CustomerId);

                WindowsManager.OpenWindow(
                    new CrystalViewerWindow(viewModel)
                    { SizeToContent = SizeToContent.Manual, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowState = WindowState.Maximized },
                    "Views.MainWindow.Menu.Items.RebatesReport.Text");
                return;
            }
            // Any exception while writing, loading or binding the report is caught and ignored, so
            // a failure ends without opening a window.
            try
            {
                // The root element name sets the XML root that DataSet.ReadXml reads back before
                // the data is handed to the report.
                var serializer = new XmlSerializer(typeof(List<RebateCrystalItem>), new XmlRootAttribute("RebateCrystalItems"));
                // Path.GetTempPath ends with a directory separator, so the timestamped file name
                // can be appended directly; the stamp has one-second resolution.
                var path = $"{Path.GetTempPath()}{string.Format("RebatesReport_{0:ddMMyyyyHHmmss}.xml", DateTime.Now)}";

                using (var sw = new StreamWriter(path))
                {
                    serializer.Serialize(sw, this.Items.SelectMany(x => x.RebateCrystalItems).ToList());
                    // Closing flushes the buffered XML to disk before ReadXml opens the same path
                    // below.
                    sw.Close();

                    ReportDocument crystalReportSummary = new ReportDocument();
                    crystalReportSummary.Load($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\RebatesReport\\RebatesReport.rpt");
                    DataSet crystalDataset = new DataSet();
                    // ReadXml infers the tables from the written XML, and SetDataSource binds them
                    // to the loaded RebatesReport.rpt template.
                    crystalDataset.ReadXml(path);
                    crystalReportSummary.SetDataSource(crystalDataset);

                    WindowsManager.OpenWindow(
                        new CrystalViewerWindow(crystalReportSummary)
                        { SizeToContent = SizeToContent.Manual, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowState = WindowState.Maximized },
                        "Views.MainWindow.Menu.Items.RebatesReport.Text");
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
