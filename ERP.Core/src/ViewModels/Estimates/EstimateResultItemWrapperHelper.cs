/*
 * Opens the estimate result item selector as a dialog and returns, asynchronously, the items the
 * user chose. The window is built on the UI dispatcher, and a semaphore released from its Closed
 * handler lets the caller await the window closing without blocking the UI thread.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Estimates;
using ERP.Domain.Estimates;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using EstimateHub = ERP.Domain.Estimates.EstimateHub;

namespace ERP.Core.ViewModels.Estimates
{
    public class EstimateResultItemWrapperHelper
    {
        public static async Task<List<EstimateResultItemWrapper>> SelectItems(ObservableCollection<EstimateResultItemWrapper> estimateResultItemWrappers, DynaWindow dynaWindow, bool shouldValidate = true, EstimateHub estimateHub = null)
        {
            // Starts at zero with a maximum of one, so the WaitAsync below waits until the Closed
            // handler releases it.
            SemaphoreSlim signal = new SemaphoreSlim(0, 1);
            List<EstimateResultItemWrapper> selectedItems = new List<EstimateResultItemWrapper>();

            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                Child child = new Child(new EstimateResultItemWrapperSelector(estimateResultItemWrappers, shouldValidate, estimateHub));
                child.SetStaticDimensions(450,450);
                child.ShowMaxRestoreButton = false;
                var viewModel = child.DataContext as EstimateResultItemWrapperSelectorViewModel;
                child.Closed += (o, e) =>
                {
                    // If the window closes without the confirm command, selectedItems stays the
                    // empty list created above, so cancelling returns no items rather than null.
                    if(viewModel.HasConfirmed)
                        selectedItems = viewModel.EstimateResultItemWrappers.Where(x => x.IsSelected).Select(x => x.EstimateResultItemWrapper).ToList();
                    signal.Release();
                };
                WindowsManager.OpenWindowDialog(child, dynaWindow, string.Empty);
            });

            await signal.WaitAsync();

            return selectedItems;
        }
    }
}
