/*
 * Backs a dialog where the user divides a pallet's quantity into two parts, and also provides a
 * static routine that undoes earlier splits for a product transaction row. The constructor loads
 * the pallet, sets the total and decimals, and proposes the rounded-up half as the first part. The
 * two part setters clamp to the range from zero to the total and rewrite each other's backing
 * field, so the parts always add up to the total. Split only records the choice in ShouldSplit and
 * closes the window, leaving the actual split to whoever reads these values afterwards.
 * UniteSplittedPallets finds eligible parent pallets and asks for confirmation. On yes, it
 * detaches each parent, soft-deletes its live children and their links for the row, and saves
 * once.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Extensions;
using MahApps.Metro.Controls.Dialogs;
namespace ERP.Core.ViewModels.DynaProductTransactionRows
{
    public class TransformationProductTransactionPalletUnloadSplitViewModel : BaseViewModel
    {
        private DelegateCommand _splitCommand;
        private decimal _totalQuantity;
        private decimal _firstPalletQuantity;
        private decimal _secondPalletQuantity;
        private int _decimalsNumber;
        private bool _shouldSplit;
        /// <summary>
        /// Created on first use. Both part setters call RaiseCanExecuteChanged so the button state
        /// follows CanSplit after every edit.
        /// </summary>
        public DelegateCommand SplitCommand => _splitCommand ?? (_splitCommand = new DelegateCommand(param => Split(), param => CanSplit()));
        public decimal TotalQuantity
        {
            get => _totalQuantity;
            set
            {
                _totalQuantity = value;
                NotifyPropertyChanged("TotalQuantity");
            }
        }

        public decimal FirstPalletQuantity
        {
            get => _firstPalletQuantity;
            set
            {
                _firstPalletQuantity = value;

                // Clamp to the total. For example, with a total of 10, entering 12 gives a first
                // part of 10 and a second of 0, and entering -3 gives 0 and 10.
                if (_firstPalletQuantity > TotalQuantity)
                {
                    _firstPalletQuantity = TotalQuantity;
                }

                if (_firstPalletQuantity < 0)
                {
                    _firstPalletQuantity = 0;
                }

                // Writes the backing field rather than the SecondPalletQuantity setter, so the two
                // setters do not call each other endlessly. Both change notifications are raised
                // below.
                _secondPalletQuantity = TotalQuantity - FirstPalletQuantity;

                NotifyPropertyChanged("FirstPalletQuantity");
                NotifyPropertyChanged("SecondPalletQuantity");
                SplitCommand.RaiseCanExecuteChanged();
            }
        }

        public decimal SecondPalletQuantity
        {
            get => _secondPalletQuantity;
            set
            {
                _secondPalletQuantity = value;

                if (_secondPalletQuantity > TotalQuantity)
                {
                    _secondPalletQuantity = TotalQuantity;
                }

                if (_secondPalletQuantity < 0)
                {
                    _secondPalletQuantity = 0;
                }

                // Mirror of the first setter: the backing field is written directly to avoid
                // recursion, and the sum is kept equal to the total.
                _firstPalletQuantity = TotalQuantity - SecondPalletQuantity;

                NotifyPropertyChanged("FirstPalletQuantity");
                NotifyPropertyChanged("SecondPalletQuantity");
                SplitCommand.RaiseCanExecuteChanged();
            }
        }

        public int DecimalsNumber
        {
            get => _decimalsNumber;
            set
            {
                _decimalsNumber = value;
                NotifyPropertyChanged("DecimalsNumber");
            }
        }

        public bool ShouldSplit
        {
            get => _shouldSplit;
            set
            {
                _shouldSplit = value;
                NotifyPropertyChanged("ShouldSplit");
            }
        }

        public TransformationProductTransactionPalletUnloadSplitViewModel(int palletId) : base(true)
        {
            // First throws if no pallet has this id. The product group is included because
            // DecimalsNumber is read from it.
            var pallet = DbContext.Pallets.Where(x => x.Id == palletId).Include(x => x.Product.ProductGroup).First();

            // TotalQuantity must be set before FirstPalletQuantity, because that setter clamps
            // against the total; in the reverse order the first part would be clamped to zero.
            TotalQuantity = pallet.Quantity;
            DecimalsNumber = pallet.Product.ProductGroup.DecimalsNumber;
            // Example: a total of 7 gives 4 and 3, and a total of 2.5 gives 2 and 0.5. A total of
            // 1 gives 1 and 0, so the split button stays disabled.
            FirstPalletQuantity = Math.Ceiling(TotalQuantity / 2);
        }

        public bool CanSplit()
        {
            // A split is only allowed when neither part would be empty.
            return FirstPalletQuantity != 0 && SecondPalletQuantity != 0;
        }

        public void Split()
        {
            // Set before closing so the value is already true when code waiting on the window
            // reads it.
            ShouldSplit = true;
            Window.Close();
        }


        /// <summary>
        /// Static, so it works on the caller's context and window rather than on an instance of
        /// this view model.
        /// </summary>
        public static async Task UniteSplittedPallets(int productTransactionRowId, ErpDatabaseContainer dbContext, DynaWindow window)
        {
            var dialogSettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
            };

            // The parent must have at least one live child, and every live child must be
            // unassigned with no live row-pallet link. The last child condition requires that the
            // child has no live grandchildren.
            Expression<Func<Pallet, bool>> where = pallet => !pallet.IsDeleted
                                        && pallet.OutboundProductTransactionRowId != null
                                        && pallet.OutboundProductTransactionRowId == productTransactionRowId
                                        && pallet.ChildrenPallets.Any(x => !x.IsDeleted)
                                        && pallet.ChildrenPallets.Where(x => !x.IsDeleted).All(child => child.OutboundProductTransactionRowId == null
                                                                                                        && !child.ProductTransactionRowPallets.Any(rowPallet => !rowPallet.IsDeleted)
                                                                                                        && !child.ChildrenPallets.Any(x => !x.IsDeleted)
                                                                                                        );

            var pallets = new List<Pallet>();

            // Collecting the results into a list ends the query before the message loop and the
            // later updates walk the loaded children.
            foreach (var pallet in dbContext.Pallets.Include(nameof(Pallet.ChildrenPallets)).Where(where))
            {
                pallets.Add(pallet);
            }

            // When no parent qualifies, no dialog is shown and nothing changes.
            if (pallets.Any())
            {
                string message = "";

                foreach (var pallet in pallets)
                {
                    foreach (var childrenPallet in pallet.ChildrenPallets.Where(x => !x.IsDeleted))
                    {
                        // The {0:0} format shows the quantity with no decimals, for example 12.4
                        // as 12.
                        message += childrenPallet.Sscc + " ( " + string.Format("{0:0}", childrenPallet.Quantity) + " ) ";

                        // A comma goes between live children but not after the last one. Children
                        // A (4) and B (3) of parent P (7) produce "A ( 4 ) , B ( 3 )  --> P ( 7 )"
                        // followed by a line break.
                        if (childrenPallet != pallet.ChildrenPallets.Where(x => !x.IsDeleted).Last())
                        {
                            message += ", ";
                        }
                    }
                    message += " --> " + pallet.Sscc + " ( " + string.Format("{0:0}", pallet.Quantity) + " )\n\r";
                }

                // A Yes/No dialog with localized button labels. Only the affirmative answer
                // changes any data.
                var dialogResult = await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.RevertSplittedPallets.Label"), message, MessageDialogStyle.AffirmativeAndNegative, dialogSettings);

                if (dialogResult == MessageDialogResult.Affirmative)
                {
                    foreach (var pallet in pallets)
                    {
                        // The parent is released from the outbound row and marked as not
                        // downloaded, which makes it available again as a whole pallet.
                        pallet.OutboundProductTransactionRowId = null;
                        pallet.HasBeenDownloaded = false;

                        foreach (var child in pallet.ChildrenPallets.Where(x => !x.IsDeleted))
                        {
                            // Children are soft-deleted through IsDeleted rather than removed from
                            // the context.
                            child.IsDeleted = true;

                            var transfer = dbContext.ProductTransactionRowPallets.FirstOrDefault(x => !x.IsDeleted && x.ProductTransactionRowId == productTransactionRowId && x.PalletId == child.Id);

                            if (transfer != null)
                            {
                                transfer.IsDeleted = true;
                            }
                        }
                    }

                    // A single SaveChanges writes every parent and child change together, after
                    // the whole loop has run.
                    dbContext.SaveChanges();
                }
            }
        }

    }
}
