/*
 * Lets the user split a fixed subcontractor waste quantity across several waste rows, each with a
 * reason picked from a lookup of non-deleted waste reasons. The row collection is built lazily and
 * starts with one row holding the whole quantity, and each row added later is prefilled with
 * whatever is still unassigned. Saving is allowed only while every row validates and the rows add
 * up exactly to the total, and each validation timer tick asks the UI to re-check that rule.
 * Saving sets SaveCloseWindow and closes the window, leaving the rows in WasteQuantityModels for
 * the code that opened it.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    #region Wastes

    public class ProductTransactionRowWasteQuantitiesViewModel : BaseViewModel
    {
        #region Properties

        #region Static properties

        private Dictionary<int, string> _wasteReasonComboItems;
        /// <summary>
        /// Built once, on first read, from the non-deleted waste reasons, keyed by Id with "Code -
        /// Description" text, then cached for the life of the view model, so reasons changed later
        /// do not appear until a new instance is made.
        /// </summary>
        public Dictionary<int, string> WasteReasonComboItems
        {
            get
            {
                if (_wasteReasonComboItems == null)
                {
                    using (var wasteReasonModel = new WasteReasonModel())
                    {
                        _wasteReasonComboItems = wasteReasonModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, $@"{x.Code} - {x.Description}")).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _wasteReasonComboItems;
            }
        }

        #endregion Static properties

        #region Commands

        private DelegateCommand _addWasteQuantityCommand;
        public DelegateCommand AddWasteQuantityCommand
        {
            get
            {
                if (_addWasteQuantityCommand == null)
                {
                    _addWasteQuantityCommand = new DelegateCommand(param =>
                    {
                        AddWasteQuantity();
                    });
                }
                return _addWasteQuantityCommand;
            }
        }

        private DelegateCommand _deleteWasteQuantityCommand;
        public DelegateCommand DeleteWasteQuantityCommand
        {
            get
            {
                if (_deleteWasteQuantityCommand == null)
                {
                    _deleteWasteQuantityCommand = new DelegateCommand(param =>
                    {
                        // The parameter is cast with as, so a parameter of another type arrives as
                        // null and Remove then finds nothing to delete.
                        DeleteWasteQuantity(param as WasteQuantityModel);
                    });
                }
                return _deleteWasteQuantityCommand;
            }
        }

        private DelegateCommand _saveWasteQuantityModelsCommand;
        public DelegateCommand SaveWasteQuantityModelsCommand
        {
            get
            {
                if (_saveWasteQuantityModelsCommand == null)
                {
                    _saveWasteQuantityModelsCommand = new DelegateCommand(param =>
                    {
                        SaveWasteQuantityModels();
                    },
                    param =>
                    {
                        // CanExecute is not re-evaluated on its own here; OnValidationTickElapsed
                        // calls RaiseCanExecuteChanged to refresh it.
                        return CanSaveWasteQuantityModels();
                    });
                }
                return _saveWasteQuantityModelsCommand;
            }
        }

        #endregion Commands

        #region Model collections

        private ObservableCollection<WasteQuantityModel> _wasteQuantityModels;
        public ObservableCollection<WasteQuantityModel> WasteQuantityModels
        {
            get
            {
                if (_wasteQuantityModels == null)
                {
                    // The field is assigned before AddWasteQuantity runs because that method reads
                    // WasteQuantityModels again, and with the field still null the getter would
                    // recurse without end. On this first call the sum is 0, so the starting row
                    // holds the whole SubcontractorWasteQuantity.
                    _wasteQuantityModels = new ObservableCollection<WasteQuantityModel>();
                    AddWasteQuantity();
                }
                return _wasteQuantityModels;
            }
        }

        #endregion Model collections

        #region Model properties

        private decimal _subcontractorWasteQuantity;
        public decimal SubcontractorWasteQuantity
        {
            get
            {
                return _subcontractorWasteQuantity;
            }
            set
            {
                _subcontractorWasteQuantity = value;
                NotifyPropertyChanged(nameof(SubcontractorWasteQuantity));
            }
        }

        #endregion Model properties

        #region Collection properties

        public bool SaveCloseWindow { get; set; }

        #endregion Collection properties

        #endregion Properties

        #region Constructor

        public ProductTransactionRowWasteQuantitiesViewModel(ErpDatabaseContainer dbContext, decimal subcontractorWasteQuantity) : base(true)
        {
            this.SubcontractorWasteQuantity = subcontractorWasteQuantity;
        }

        #endregion Constructor

        #region Methods

        #region Command methods

        public void AddWasteQuantity()
        {
            var wasteQuantityModel = new WasteQuantityModel(new WasteQuantity());
            // Prefills the row with the unassigned remainder. With a total of 10 and rows of 4 and
            // 3, the new row gets 3. Once the rows match the total it gets 0, and if they already
            // exceed it the value is negative.
            wasteQuantityModel.Entity.Quantity = this.SubcontractorWasteQuantity - this.WasteQuantityModels.Sum(x => x.Entity.Quantity);
            wasteQuantityModel.Entity.ProductTransactionRowId = -1;
            WasteQuantityModels.Add(wasteQuantityModel);
        }

        public void DeleteWasteQuantity(WasteQuantityModel wasteQuantityModel)
        {
            WasteQuantityModels.Remove(wasteQuantityModel);
        }

        public bool CanSaveWasteQuantityModels()
        {
            bool validate = true;

            foreach (var bag in WasteQuantityModels)
            {
                // Because && short-circuits, Validate is not called on any row after the first one
                // that fails.
                validate = validate && bag.Validate();
            }

            if (validate)
            {
                // The sum must equal the total exactly, so a total of 10 with rows 6 and 4 passes
                // and rows 6 and 3 do not. DefaultIfEmpty makes an empty list sum to 0, which
                // means deleting every row passes only when the total is 0.
                return WasteQuantityModels.Select(x => x.Entity.Quantity).DefaultIfEmpty().Sum() == this.SubcontractorWasteQuantity;
            }
            return false;
        }

        public void SaveWasteQuantityModels()
        {
            // The flag is set before closing so that code reading it after the window has closed
            // can tell a save from a plain close, which leaves it false.
            this.SaveCloseWindow = true;
            Window.Close();
        }

        #endregion Command methods

        #endregion Methods

        #region Overrided methods

        public override async Task OnValidationTickElapsed()
        {
            // Invoke blocks until the UI thread has raised CanExecuteChanged, so the save command
            // re-reads CanSaveWasteQuantityModels there whatever thread the tick came from.
            Application.Current.Dispatcher.Invoke(() =>
            {
                SaveWasteQuantityModelsCommand.RaiseCanExecuteChanged();
            });
        }

        #endregion Overrided methods    

        #region Dispose

        bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // disposedValue makes repeat calls harmless. The timer is stopped and cleared only on
            // the first call, and only if that call has disposing set to true.
            if (!disposedValue)
            {
                if (disposing)
                {
                    ValidatorTimer.Stop();
                    ValidatorTimer = null;
                }

                disposedValue = true;
            }
        }

        #endregion Dispose
    }

    #endregion  Wastes
}
