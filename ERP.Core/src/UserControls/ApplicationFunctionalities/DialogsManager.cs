/*
 * Shows modal prompts and returns the user's choice, using one of two mechanisms. Most methods
 * build a MahApps Metro dialog, show it inside the given MetroWindow, wait until it unloads, and
 * then read the answer from the dialog's view model in its DataContext. The date and colour
 * prompts instead use MaterialDesign's DialogHost.Show with a named host and convert the returned
 * object into a value. The methods keep no shared state: each call builds a new dialog and reads
 * only that dialog's result.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Dialogs;
using ERP.Database;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using static MahApps.Metro.Controls.Dialogs.DialogManager;
using MaterialDesignThemes.Wpf;
using System.Windows.Documents;

namespace ERP.Core.UserControls.ApplicationFunctionalities
{
    public static class DialogsManager
    {
        /// <summary>
        /// The yes/no prompt passes title, message and button style to the dialog. With the default
        /// AffirmativeAndNegative style, the dialog gets two buttons, and the view model's Result
        /// carries which one was pressed.
        /// </summary>
        public static async Task<bool> PromptYesNoDialog(MetroWindow window, string title, string message, MessageDialogStyle messageDialogStyle = MessageDialogStyle.AffirmativeAndNegative)
        {
            var yesNoDialog = new YesNoDialog(window, title, message, messageDialogStyle);
            // ShowMetroDialogAsync completes once the dialog is on screen, not when it closes. The
            // next await is what holds the caller until the user dismisses it.
            await window.ShowMetroDialogAsync(yesNoDialog);
            // The result must be read only after unload; reading it earlier would return the view
            // model's value before any button was pressed.
            await yesNoDialog.WaitUntilUnloadedAsync();

            // The `as` cast gives null if the DataContext is some other type, and the next line
            // would then throw a NullReferenceException instead of returning a value.
            var viewModel = yesNoDialog.DataContext as YesNoDialogViewModel;

            return viewModel.Result;
        }

        /// <summary>
        /// The printing mode comes back as a plain int whose meaning is set by
        /// PrintingModeDialogViewModel.
        /// </summary>
        public static async Task<int> PromptPrintingModeDialog(MetroWindow window)
        {
            var printingModeDialog = new PrintingModeDialog(window);
            await window.ShowMetroDialogAsync(printingModeDialog);
            await printingModeDialog.WaitUntilUnloadedAsync();

            var viewModel = printingModeDialog.DataContext as PrintingModeDialogViewModel;

            return viewModel.PrintingMode;
        }

        /// <summary>
        /// The validation choice is returned as the int ValidationId held by the dialog's view
        /// model.
        /// </summary>
        public static async Task<int> PromptPrototypeValidationDialog(MetroWindow window)
        {
            var prototypeValidationDialog = new PrototypeValidationDialog(window);
            await window.ShowMetroDialogAsync(prototypeValidationDialog);
            await prototypeValidationDialog.WaitUntilUnloadedAsync();

            var viewModel = prototypeValidationDialog.DataContext as PrototypeValidationDialogViewModel;

            return viewModel.ValidationId;
        }

        /// <summary>
        /// The return is true only if the view model's ShouldDelete flag is set when the dialog
        /// unloads.
        /// </summary>
        public static async Task<bool> PromptDeletionDialog(MetroWindow window)
        {
            var deleteDialog = new DeleteDialog(window);
            await window.ShowMetroDialogAsync(deleteDialog);
            await deleteDialog.WaitUntilUnloadedAsync();

            var viewModel = deleteDialog.DataContext as DeleteDialogViewModel;

            return viewModel.ShouldDelete;
        }

        public static async Task<bool> PromptDuplicateDialog(MetroWindow window)
        {
            var confirmDuplicateDialog = new ConfirmDuplicateDialog(window);
            await window.ShowMetroDialogAsync(confirmDuplicateDialog);
            await confirmDuplicateDialog.WaitUntilUnloadedAsync();

            var viewModel = confirmDuplicateDialog.DataContext as ConfirmDuplicateDialogViewModel;

            return viewModel.ShouldDuplicate;
        }

        /// <summary>
        /// The result is the enum value the view model holds at unload, so closing without a choice
        /// returns whatever that property was initialised to.
        /// </summary>
        public static async Task<DuplicateResultType> PromptDuplicateOrReviewDialog(MetroWindow window)
        {
            var confirmDuplicateOrReviewDialog = new ConfirmDuplicateOrReviewDialog(window);
            await window.ShowMetroDialogAsync(confirmDuplicateOrReviewDialog);
            await confirmDuplicateOrReviewDialog.WaitUntilUnloadedAsync();

            var viewModel = confirmDuplicateOrReviewDialog.DataContext as ConfirmDuplicateOrReviewDialogViewModel;

            return viewModel.ResultType;
        }

        public static async Task<VersionResultType> PromptDuplicateOrVersionDialog(MetroWindow window)
        {
            var confirmDuplicateOrVersionDialog = new ConfirmDuplicateOrVersionDialog(window);
            await window.ShowMetroDialogAsync(confirmDuplicateOrVersionDialog);
            await confirmDuplicateOrVersionDialog.WaitUntilUnloadedAsync();

            var viewModel = confirmDuplicateOrVersionDialog.DataContext as ConfirmDuplicateOrVersionDialogViewModel;

            return viewModel.ResultType;
        }

        public static async Task<PrintResultType> PromptPrintOrderConfirmationOrOrderProForma(MetroWindow window)
        {       
            var confirmPrintOrderConfirmationOrProFormaDialog = new ConfirmPrintOrderConfirmationOrProFormaDialog(window);
            await window.ShowMetroDialogAsync(confirmPrintOrderConfirmationOrProFormaDialog);
            await confirmPrintOrderConfirmationOrProFormaDialog.WaitUntilUnloadedAsync();

            var viewModel = confirmPrintOrderConfirmationOrProFormaDialog.DataContext as ConfirmPrintOrderConfirmationOrProFormaDialogViewModel;

            return viewModel.ResultType;
        }

        public static async Task<TripPDFPrintResultType> PromptSelectTripPdf(MetroWindow window)
        {
            var selectTripPdfDialog = new SelectTripPdfDialog(window);
            await window.ShowMetroDialogAsync(selectTripPdfDialog);
            await selectTripPdfDialog.WaitUntilUnloadedAsync();

            var viewModel = selectTripPdfDialog.DataContext as SelectTripPdfDialogViewModel;

            return viewModel.ResultType;
        }

        /// <summary>
        /// The return is the EditOption chosen in the dialog, which separates a single-record edit
        /// from a mass edit.
        /// </summary>
        public static async Task<EditOption> SingleOrMassiveEdit(MetroWindow window)
        {
            var singleOrMassiveEditDialog = new SingleOrMassiveEditDialog(window);
            await window.ShowMetroDialogAsync(singleOrMassiveEditDialog);
            await singleOrMassiveEditDialog.WaitUntilUnloadedAsync();

            var viewModel = singleOrMassiveEditDialog.DataContext as SingleOrMassiveEditDialogViewModel;

            return viewModel.EditOption;
        }

        public static async Task<bool> PromptConfirmRedoValues(MetroWindow window)
        {
            var confirmRedoValuesDialog = new ConfirmRedoValuesDialog(window);
            await window.ShowMetroDialogAsync(confirmRedoValuesDialog);
            await confirmRedoValuesDialog.WaitUntilUnloadedAsync();

            var viewModel = confirmRedoValuesDialog.DataContext as ConfirmRedoValuesDialogViewModel;

            return viewModel.ShouldRedoValues;
        }

        public static async Task<bool> FENLELIOModifiedDocumentDialog(MetroWindow window)
        {
            var dialog = new FENLELIOModifiedDocumentDialog(window);
            await window.ShowMetroDialogAsync(dialog);
            await dialog.WaitUntilUnloadedAsync();

            var viewModel = dialog.DataContext as FENLELIOModifiedDocumentDialogViewModel;

            return viewModel.ShouldModify;
        }

        /// <summary>
        /// ExportType is returned as a bool, so this prompt offers exactly two export choices.
        /// </summary>
        public static async Task<bool> ProductValueExportDialog(MetroWindow window)
        {
            var dialog = new ProductValueExportDialog(window);
            await window.ShowMetroDialogAsync(dialog);
            await dialog.WaitUntilUnloadedAsync();

            var viewModel = dialog.DataContext as ProductValueExportDialogViewModel;

            return viewModel.ExportType;
        }

        public static async Task<bool> PromptConfirmPrintLabels(MetroWindow window)
        {
            var confirmPrintLabelsDialog = new ConfirmPrintLabelsDialog(window);
            await window.ShowMetroDialogAsync(confirmPrintLabelsDialog);
            await confirmPrintLabelsDialog.WaitUntilUnloadedAsync();

            var viewModel = confirmPrintLabelsDialog.DataContext as ConfirmPrintLabelsDialogViewModel;

            return viewModel.ShouldPrintLabels;
        }

        /// <summary>
        /// The caller's pallets go into the dialog, which wraps them in checkable items; only the
        /// checked ones come back.
        /// </summary>
        public static async Task<List<Pallet>> PromptConfirmPrintLabelsWithSelect(MetroWindow window, List<Pallet> pallets)
        {
            var confirmPrintLabelsWithSelectDialog = new ConfirmPrintLabelsWithSelectDialog(window, pallets);
            await window.ShowMetroDialogAsync(confirmPrintLabelsWithSelectDialog);
            await confirmPrintLabelsWithSelectDialog.WaitUntilUnloadedAsync();

            var viewModel = confirmPrintLabelsWithSelectDialog.DataContext as ConfirmPrintLabelsWithSelectDialogViewModel;

            // Each checked item is unwrapped to its Model.Entity. For example, three pallets with
            // two ticked return a two-element list, and nothing ticked returns an empty list,
            // never null.
            return viewModel.PalletCollectionItems.Where(x => x.IsChecked).Select(x => x.Model.Entity).ToList();
        }

        /// <summary>
        /// The database context is passed straight to the dialog along with the groups. The return
        /// holds the checked TransferInheritPriceItem objects themselves rather than copies or
        /// entities.
        /// </summary>
        public static async Task<List<ConfirmTransferInheritPriceDialogViewModel.TransferInheritPriceItem>> PromptConfirmTransferInheritPrice(List<ConfirmTransferInheritPriceDialogViewModel.TransferInheritPriceItem> groups, ErpDatabaseContainer dbContext, MetroWindow window)
        {
            var dialog = new ConfirmTransferInheritPriceDialog(groups, dbContext, window);
            await window.ShowMetroDialogAsync(dialog);
            await dialog.WaitUntilUnloadedAsync();

            var viewModel = dialog.DataContext as ConfirmTransferInheritPriceDialogViewModel;

            return viewModel.GroupItems.Where(x => x.IsChecked).Select(x => x).ToList();
        }

        /// <summary>
        /// Carries the two date options into SelectDateDialog as its DataContext. The lowercase
        /// property names are what the dialog sees.
        /// </summary>
        public class PromptSelectDateItems
        {
            public bool shouldShowTimePicker { get; set; }
            public DateTime? minimumDate { get; set; }
        }
        public static async Task<DateTime?> PromptSelectDate(bool shouldShowTimePicker = false, DateTime? minimumDate = null)
        {
            var item = new PromptSelectDateItems { shouldShowTimePicker = shouldShowTimePicker, minimumDate = minimumDate };
            var dialog = new SelectDateDialog
            {
                DataContext = item
            };

            // DialogHost.Show needs a loaded DialogHost whose identifier is
            // "SelectDateDialogHost"; if none exists, MaterialDesign throws here.
            var result = await DialogHost.Show(dialog, "SelectDateDialogHost");

            // The host result is turned into text and parsed with the current culture. A dialog
            // closed with no parameter gives null, TryParse fails, and the method returns null.
            if (DateTime.TryParse(result?.ToString(), out var selectedDate))
            {
                // DateTime.MinValue is treated as "no date". For example, a default(DateTime)
                // result prints as year 0001, parses back to MinValue, and returns null.
                if (selectedDate == DateTime.MinValue)
                {
                    return null;
                }

                return selectedDate;
            }

            return null;
        }

        /// <summary>
        /// Here the DataContext is just the bool for showing the time picker, and the message goes
        /// through the constructor. Unlike PromptSelectDate, there is no minimum date and no
        /// MinValue filter.
        /// </summary>
        public static async Task<DateTime?> PromptSelectDateWithMessage(string dialogMessage, bool shouldShowTimePicker = false)
        {
            var dialog = new SelectDateWithMessageDialog(dialogMessage)
            {
                DataContext = shouldShowTimePicker
            };

            // This host's identifier is "SelectDateWithMessageDialog", which differs from the
            // pattern used by the other two hosts.
            var result = await DialogHost.Show(dialog, "SelectDateWithMessageDialog");

            if (DateTime.TryParse(result?.ToString(), out var selectedDate))
            {
                return selectedDate;
            }

            return null;
        }

        /// <summary>
        /// Any exception while showing the colour dialog, including a missing host, returns null.
        /// The caller then sees the same value as a cancelled pick.
        /// </summary>
        public static async Task<string> PromptColorPicker()
        {
            try
            {
                var dialog = new SelectColorDialog();

                var result = await DialogHost.Show(dialog, "SelectColorDialogHost");

                // The colour is returned as whatever text the dialog's result object produces; a
                // null result stays null.
                return result?.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The answer is the nullable Result on the item held by the view model, so null is passed
        /// back unchanged.
        /// </summary>
        public static async Task<TripRowAdaptQuantityToProductionDialogOptions?> PromptTripRowAdaptQuantityToProductionDialog(TripRowAdaptQuantityToProductionItemViewModel item, MetroWindow window)
        {
            var dialog = new TripRowAdaptQuantityToProductionDialog(item, window);
            await window.ShowMetroDialogAsync(dialog);
            await dialog.WaitUntilUnloadedAsync();

            var viewModel = dialog.DataContext as TripRowAdaptQuantityToProductionDialogViewModel;

            return viewModel.TripRowAdaptQuantityToProductionItem.Result;
        }

        /// <summary>
        /// The bulk overload shows a different dialog but expects its DataContext to be the same
        /// TripRowAdaptQuantityToProductionDialogViewModel. It returns one Result per item in that
        /// collection's order, with nulls kept.
        /// </summary>
        public static async Task<List<TripRowAdaptQuantityToProductionDialogOptions?>> PromptTripRowAdaptQuantityToProductionDialog(ObservableCollection<TripRowAdaptQuantityToProductionItemViewModel> items, MetroWindow window)
        {
            var dialog = new TripRowBulkAdaptQuantityToProductionDialog(items, window);
            await window.ShowMetroDialogAsync(dialog);
            await dialog.WaitUntilUnloadedAsync();

            var viewModel = dialog.DataContext as TripRowAdaptQuantityToProductionDialogViewModel;

            return viewModel.TripRowAdaptQuantityToProductionItems.Select(x => x.Result).ToList();
        }

        /// <summary>
        /// The returned PurchaseOrderPrintType is the view model's ResultType at unload.
        /// </summary>
        public static async Task<PurchaseOrderPrintType> PrintInternalOrExternalPurchaseOrderSelector(MetroWindow window)
        {
            var printInternalOrExternalPurchaseOrderSelectorDialog = new PrintInternalOrExternalPurchaseOrderSelectorDialog(window);
            await window.ShowMetroDialogAsync(printInternalOrExternalPurchaseOrderSelectorDialog);
            await printInternalOrExternalPurchaseOrderSelectorDialog.WaitUntilUnloadedAsync();

            var viewModel = printInternalOrExternalPurchaseOrderSelectorDialog.DataContext as PrintInternalOrExternalPurchaseOrderSelectorDialogViewModel;

            return viewModel.ResultType;
        }

        /// <summary>
        /// hasProductionOrderRowId is passed to the dialog and defaults to true. The result is
        /// nullable, and a null comes back as is.
        /// </summary>
        public static async Task<CreateProductionOrderTypeEnum?> PromptCreateProductionOrderTypeSelector(MetroWindow window, bool hasProductionOrderRowId = true)
        {
            var promptCreateProductionOrderTypeSelectorDialog = new PromptCreateProductionOrderTypeSelectorDialog(window, hasProductionOrderRowId);
            await window.ShowMetroDialogAsync(promptCreateProductionOrderTypeSelectorDialog);
            await promptCreateProductionOrderTypeSelectorDialog.WaitUntilUnloadedAsync();

            var viewModel = promptCreateProductionOrderTypeSelectorDialog.DataContext as PromptCreateProductionOrderTypeSelectorDialogViewModel;

            return viewModel.ResultType;
        }
    }
}
