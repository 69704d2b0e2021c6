using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaProductTransactionRows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The pallet unloading panel of a transformation document: the pallets taken out of stock
    /// into the transformation, and the split of a pallet when only part of it is used.
    /// </summary>
    public class TransformationProductTransactionPalletUnloadViewModel : BaseViewModel
    {
        #region Properties

        public DynaTransformationProductTransactionModel Model { get; set; }

        /// <summary>
        /// Reloads the document's date pickers after a row (by id) is written.
        /// </summary>
        public Func<int, Task> LoadPickerDates { get; }

        /// <summary>
        /// Saves the document before a pallet is unloaded into it.
        /// </summary>
        public Action SaveDocument { get; }

        /// <summary>
        /// The pallets (UDC numbers) of the document's unloaded rows; 0 when there are none.
        /// </summary>
        public int CounterRowPallet =>
            Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted)
                 .Select(x => new DynaTransformationProductTransactionRowModel(x))
                 .Where(x => x.IsModeLoad == false)
                 .Select(x => x.Entity.UdcNumber)
                 .DefaultIfEmpty(0)
                 .Sum();

        #endregion

        #region Constructor

        public TransformationProductTransactionPalletUnloadViewModel(DynaTransformationProductTransactionModel model, Func<int, Task> loadPickerDates, Action saveDocument) : base(true)
        {
            Model = model;
            LoadPickerDates = loadPickerDates;
            SaveDocument = saveDocument;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Asks how the pallet's quantity is split in two: the two quantities, or an empty list
        /// when the user closes the dialog without splitting.
        /// </summary>
        public static Task<List<decimal>> GetSplitQuantitiesFromPallet(int palletId, DynaWindow window)
        {
            var control = new TransformationProductTransactionPalletUnloadSplit(palletId);
            var child = new Child(control) { WindowStartupLocation = WindowStartupLocation.CenterScreen };
            child.SetStaticDimensions(450, 300);
            WindowsManager.OpenWindowDialog(child, window, "Entities.ProductTransactionRowPallet.Properties.SplitInTwo.Label");

            var splitViewModel = control.DataContext as TransformationProductTransactionPalletUnloadSplitViewModel;
            var quantities = new List<decimal>();
            if (splitViewModel != null && splitViewModel.ShouldSplit)
            {
                quantities.Add(splitViewModel.FirstPalletQuantity);
                quantities.Add(splitViewModel.SecondPalletQuantity);
            }
            return Task.FromResult(quantities);
        }

        #endregion
    }
}
