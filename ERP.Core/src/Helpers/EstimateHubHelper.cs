/*
 * Builds estimates by opening a parameters window on the WPF dispatcher thread, waiting on a
 * semaphore until the user closes it, then adding a lot through each estimate hub and saving the
 * result. SetEstimateIds handles a batch of sales and production order rows and writes the saved
 * estimate id, plus cutter and stereo per-unit costs, back onto those rows. GetEstimateId handles
 * one product: it loads its bom, prepares default parameters and reuses PromptEstimateParams for
 * the dialog. Each semaphore starts at zero with a maximum of one, so the caller resumes only
 * after the window's Closed handler releases it.
 */
namespace ERP.Core.Helpers
{
    using System;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using ERP.Database;
    using static ERP.Domain.DatabaseContextManager;
    using ERP.Domain.Estimates;
    using ERP.Domain.Estimates.Classes;
    using ERP.Domain.Utilities.MathExtensions;
    using UserControls.ApplicationFunctionalities;
    using UserControls.Estimates;
    using ViewModels.Estimates;
    using System.Collections.Generic;
    using System.Windows;
    using EstimateParams = ERP.Domain.Estimates.Classes.EstimateParams;
    using EstimateHub = ERP.Domain.Estimates.EstimateHub;

    public class EstimateHubHelper
    {
        /// <summary>
        /// Results come back by mutating the passed-in rows, not as a return value. Only the
        /// entries left in the bulk view model's Estimates collection after the window closes are
        /// processed.
        /// </summary>
        public static async Task SetEstimateIds(
            DateTime date,
            int customerId,
            int costId,
            int? seriesId,
            List<(int? ProductId, SalesOrderRow SalesOrderRow, ProductionOrderRow ProductionOrderRow)> estimates)
        {
            var signal = new SemaphoreSlim(0, 1);
            System.Collections.ObjectModel.ObservableCollection<BulkEstimateParamsInfo> overridedEstimates = null;
            ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child paramsWindow = null;

            // The window is built on the UI thread so the method can be awaited from any thread.
            // Awaiting InvokeAsync only waits until the window is opened; the wait for it to close
            // is the semaphore below.
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var user = new BulkEstimateParams(date, customerId, costId, seriesId, estimates);
                paramsWindow = new ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child(user)
                {
                    SizeToContent = System.Windows.SizeToContent.Manual,
                    WindowState = System.Windows.WindowState.Maximized
                };
                paramsWindow.Closed += (o, e) =>
                {
                    // The edited collection is read from the view model at close time, so any
                    // change the user made in the window is what gets saved. Closing the window by
                    // any means counts as confirmation, because there is no cancel path.
                    overridedEstimates = (paramsWindow.DataContext as BulkEstimateParamsViewModel).Estimates;
                    signal.Release();
                };
                WindowsManager.OpenWindowNoDispose(paramsWindow, ERP.Core.Properties.Resources.Views_MainWindow_Menu_Items_EstimateDetails_Text);
            });


            await signal.WaitAsync();

            foreach (var newEstimate in overridedEstimates)
            {
                // Entries whose parameters were never built while the window was open are
                // initialized here, before a lot is added.
                if (newEstimate.EstimateParams == null)
                {
                    await newEstimate.Inizialize();
                }

                // A null estimate means no lot could be built; that row keeps its current
                // EstimateId and the loop moves on.
                var estimate = await newEstimate.EstimateHub.AddLotAsync(newEstimate.EstimateParams);
                if (estimate == null)
                {
                    continue;
                }

                // The sales price is copied only when the sales row has a non-null, non-zero
                // price. For example, a price of 0 leaves the estimate's computed price in place.
                if (!MathExtensions.IsNullOrZero(newEstimate.SalesOrderRow?.Price))
                {
                    await EstimateHelper.SetSalesPricePerUnit(estimate, newEstimate.SalesOrderRow.Price);
                }

                // The save uses the entry's own hub context, the same context the estimate was
                // built in.
                var estimateDbResult = await EstimateManagementHelper.SaveAsync(newEstimate.EstimateHub.DbContext, estimate);
                if (estimateDbResult != null)
                {
                    if (newEstimate.SalesOrderRow != null)
                    {
                        // Die-cutter and plate costs are found by the detail's parsed description.
                        // When no detail matches, DefaultIfEmpty yields 0, and the zero checks
                        // below then leave the row's existing value unchanged.
                        var cutterCost = estimate.EstimateDetails.Where(x => x.EstimateStructureItem.ParsedDescription == "Costo Fustella").Select(x => x.PricePerUnit).DefaultIfEmpty(0).First();
                        var stereoCost = estimate.EstimateDetails.Where(x => x.EstimateStructureItem.ParsedDescription == "Costo Impianto").Select(x => x.PricePerUnit).DefaultIfEmpty(0).First();

                        if (!MathExtensions.IsNullOrZero(cutterCost))
                        {
                            newEstimate.SalesOrderRow.CutterCostPerUnit = cutterCost;
                        }
                        if (!MathExtensions.IsNullOrZero(stereoCost))
                        {
                            newEstimate.SalesOrderRow.StereoCostPerUnit = stereoCost;
                        }
                        newEstimate.SalesOrderRow.EstimateId = estimateDbResult.Id;
                    }
                    if (newEstimate.ProductionOrderRow != null)
                    {
                        newEstimate.ProductionOrderRow.EstimateId = estimateDbResult.Id;
                    }
                    // Cleanup happens only after a successful save. Each field is cleared after it
                    // is disposed, so the entry no longer refers to the disposed objects.
                    newEstimate.EstimateHub.Dispose();
                    newEstimate.EstimateHub = null;

                    newEstimate.EstimateParams.Dispose();
                    newEstimate.EstimateParams = null;

                    newEstimate.Dispose();
                }
            }
            (paramsWindow.DataContext as IDisposable).Dispose();
        }

        /// <summary>
        /// Returns the new estimate's id. It returns null when the product has no bom, when no lot
        /// could be added, or when the save produced nothing. The context stays open for the whole
        /// call, including the time the dialog is open.
        /// </summary>
        public static async Task<int?> GetEstimateId(DateTime date, int customerId, int? destinationId, int productId, decimal quantity, decimal price, int costId, int? seriesId)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // Each path in EstimateHelper.DefaultIncludes is applied, so the bom's related
                // data loads eagerly in the same query.
                IQueryable<Bom> includes = dbContext.Boms;
                if (EstimateHelper.DefaultIncludes != null)
                {
                    foreach (var include in EstimateHelper.DefaultIncludes)
                    {
                        includes = includes.Include(include);
                    }
                }

                // When several boms exist for the product, only the first one returned is used.
                var bom = await includes.Where(x => x.ProductId == productId).FirstOrDefaultAsync();
                if (bom == null)
                {
                    return null;
                }

                var estimateHub = new EstimateHub(bom);
                await estimateHub.Initialize();
                var estimateParams = new EstimateParams();
                // Init runs on a pool thread. Because of ConfigureAwait(false), the rest of the
                // method may continue off the UI thread, which is why the prompt dispatches to the
                // UI itself.
                await Task.Run(() =>
                {
                    EstimateParamsHelper.Init(
                        estimateParams,
                        dbContext,
                        bom,
                        quantity,
                        date,
                        customerId,
                        destinationId,
                        costId,
                        seriesId,
                        estimateHub.EstimateStructureItems);
                }).ConfigureAwait(false);

                // The dialog may hand back a different params object; the returned one is what the
                // lot is built from.
                estimateParams = await PromptEstimateParams(estimateHub, estimateParams);

                var estimate = await estimateHub.AddLotAsync(estimateParams).ConfigureAwait(false);
                if (estimate == null)
                {
                    return null;
                }
                if (!MathExtensions.IsNullOrZero(price))
                {
                    await EstimateHelper.SetSalesPricePerUnit(estimate, price);
                }

                var estimateDbResult = await EstimateManagementHelper.SaveAsync(dbContext, estimate);
                if (estimateDbResult == null)
                {
                    return null;
                }
                return estimateDbResult.Id;
            }
        }

        /// <summary>
        /// Opens the single-estimate parameters window and completes when the window closes. It
        /// returns the view model's EstimateParams as they are at that moment, and the captured
        /// local is reassigned inside the Closed handler before the semaphore is released.
        /// </summary>
        public static async Task<EstimateParams> PromptEstimateParams(EstimateHub estimateHub, EstimateParams estimateParams)
        {
            var signal = new SemaphoreSlim(0, 1);

            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var user = new UserControls.Estimates.EstimateParams(estimateHub, estimateParams);
                var paramsWindow = new ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child(user)
                {
                    SizeToContent = System.Windows.SizeToContent.Manual,
                    WindowState = System.Windows.WindowState.Maximized
                };
                paramsWindow.Closed += (o, e) =>
                {
                    estimateParams = (paramsWindow.DataContext as EstimateParamsViewModel).EstimateParams;
                    signal.Release();
                };
                WindowsManager.OpenWindow(paramsWindow, ERP.Core.Properties.Resources.Views_MainWindow_Menu_Items_EstimateDetails_Text);
            });

            await signal.WaitAsync();

            return estimateParams;
        }
    }
}
