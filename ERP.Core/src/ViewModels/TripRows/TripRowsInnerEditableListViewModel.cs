/*
 * Manages the rows of one trip as an editable list that the user can reorder, add to, edit and
 * retarget to a deposit in bulk. ModelsList is built on demand from the parent collection,
 * filtered by Predicate and sorted by Sequence. Setting it to null makes the next read rebuild it,
 * which ReloadModelsList uses after an add. Moving a row renumbers every Sequence and then swaps
 * two neighbours. Selecting a row drops the nested pallet list view model; the next read rebuilds
 * it for that row, wired to PalletSelectionChanged so that pallet totals refresh when pallets are
 * checked. IsEditable gates the move commands, adding and the bulk deposit change, and edit falls
 * back to a read-only window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.TripRows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.TripRowPallets;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.TripRows
{
    public class TripRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<TripRowModel, TripRow>
    {

        public TripModel FatherModel { get; set; }
        /// <summary>
        /// Soft-deleted rows are left out; DefaultIfEmpty makes an empty list sum to 0.
        /// </summary>
        public decimal TotalM3 { get { return ModelsList.Where(x => !x.Entity.IsDeleted).Select(x => x.Entity.TruckloadM3).DefaultIfEmpty().Sum(); } }
        /// <summary>
        /// The rows are materialized before DeliveryModel is read; a row with no delivery counts as
        /// 0.
        /// </summary>
        public int TotalUdc { get { return ModelsList.Where(x => !x.Entity.IsDeleted).ToList().Select(x => x.DeliveryModel?.UdcNumber ?? 0).DefaultIfEmpty(0).Sum(); } }

        /// <summary>
        /// Summary text: the left side sums CurrentUdcNumber over every model in ModelsList and the
        /// right side is TotalUdc, e.g. "7 / 10".
        /// </summary>
        public string TotalUdcMatch { get { return ModelsList.Sum(x => x.CurrentUdcNumber).ToString() + " / " + TotalUdc.ToString(); } }

        /// <summary>
        /// Counts distinct destinations plus distinct plants, ignoring null or 0 ids. Example: live
        /// rows with destination 4, destination 4 and plant 9 give 1 + 1 = 2.
        /// </summary>
        public int TotalDestinations { get { return ModelsList.Where(x => !x.Entity.IsDeleted && x.Entity.DestinationId != null && x.Entity.DestinationId != 0).Select(x => x.Entity.DestinationId).Distinct().Count() + ModelsList.Where(x => !x.Entity.IsDeleted && x.Entity.PlantId != null && x.Entity.PlantId != 0).Select(x => x.Entity.PlantId).Distinct().Count(); } }
        public int TotalDeposits { get { return ModelsList.Where(x => !x.Entity.IsDeleted && x.Entity.DepositId != 0).Select(x => x.Entity.DepositId).Distinct().Count(); } }

        /// <summary>
        /// Needs a selected row.
        /// </summary>
        public int ShippingQuantity
        {
            get { return SelectedModel.ShippingQuantity; }
        }
        private bool _isEditable = true;
        public bool IsEditable
        {
            get
            {
                return _isEditable;
            }
            set
            {
                _isEditable = value;
                NotifyPropertyChanged("IsEditable");
            }
        }

        private TripRowModel _selectedModel;
        public TripRowModel SelectedModel
        {
            get
            {
                return _selectedModel;
            }
            // Clearing the nested pallet view model makes the next read of
            // TripRowPalletsInnerEditableListViewModel rebuild it for the newly selected row. The
            // notification tells bindings to read it again.
            set
            {
                _selectedModel = value;
                IsEditing = true;
                _tripRowPalletsInnerEditableListViewModel = null;
                NotifyPropertyChanged("SelectedModel");
                NotifyPropertyChanged("IsEditing");
                NotifyPropertyChanged("TripRowPalletsInnerEditableListViewModel");
                
            }
        }

        /// <summary>
        /// Sums only checked, non-deleted pallets, e.g. checked pallets of 40 and 60 give 100.
        /// Needs a selected row, since the nested list is built only then.
        /// </summary>
        public decimal TotalPalletQuantity
        {
            get
            {
                return TripRowPalletsInnerEditableListViewModel.TripRowPalletCollectionItemViewModels.Where(
                    x => !x.Model.Entity.IsDeleted && x.IsChecked
                    ).Sum(x => x.Model.Entity.Quantity);
            }
        }

        public int CurrentUdcNumber
        {
            get
            {
                return TripRowPalletsInnerEditableListViewModel.TripRowPalletCollectionItemViewModels.Where(
                    x => !x.Model.Entity.IsDeleted && x.IsChecked
                    ).Count();
            }
        }
        public bool AreThereRelatedPallets
        {
            get
            {
                return SelectedModel.Entity.TripRowPallets.Any();
            }
        }

        private DelegateCommand _moveUpCommand;

        public DelegateCommand MoveUpCommand
        {
            get
            {
                if (_moveUpCommand == null)
                {
                    _moveUpCommand = new DelegateCommand(param => MoveUp(),
                                                    param => CanMoveUp());
                }
                return _moveUpCommand;
            }
        }

        /// <summary>
        /// False on the first row. It is also false when the selection is not in the list, because
        /// IndexOf returns -1.
        /// </summary>
        private bool CanMoveUp()
        {
            if (SelectedModel == null || ModelsList == null || !IsEditable)
            {
                return false;
            }
            return ModelsList.IndexOf(SelectedModel) > 0;
        }

        /// <summary>
        /// Sequences are renumbered 0..n-1 in display order first, so the swap works even when
        /// stored values have gaps or duplicates. Example: 5, 5, 9 become 0, 1, 2; moving the third
        /// row up gives 0, 2, 1.
        /// </summary>
        private void MoveUp()
        {
            var count = 0;
            foreach (var component in ModelsList)
            {
                component.Entity.Sequence = count;
                count++;

            }
            var index = ModelsList.IndexOf(SelectedModel);

            var sequence = ModelsList[index].Entity.Sequence;
            ModelsList[index].Entity.Sequence = ModelsList[index - 1].Entity.Sequence;
            ModelsList[index - 1].Entity.Sequence = sequence;
            // Moving the item keeps the collection order matching Sequence, so the view updates
            // without a rebuild.
            ModelsList.Move(index, index - 1);
            // The selection's index changed, so whether it can still move up or down must be asked
            // again.
            ReloadCommands();
        }


        private DelegateCommand _moveDownCommand;

        public DelegateCommand MoveDownCommand
        {
            get
            {
                if (_moveDownCommand == null)
                {
                    _moveDownCommand = new DelegateCommand(param => MoveDown(),
                                                    param => CanMoveDown());
                }
                return _moveDownCommand;
            }
        }

        private bool CanMoveDown()
        {
            if (SelectedModel == null || ModelsList == null || !IsEditable)
            {
                return false;
            }
            // False on the last row.
            return ModelsList.IndexOf(SelectedModel) < ModelsList.Count - 1;
        }

        /// <summary>
        /// Mirror of MoveUp: renumbers, then swaps the selected row's Sequence with the next row's.
        /// </summary>
        private void MoveDown()
        {
            var count = 0;
            foreach (var component in ModelsList)
            {
                component.Entity.Sequence = count;
                count++;
            }
            var index = ModelsList.IndexOf(SelectedModel);

            var sequence = ModelsList.ElementAt(index).Entity.Sequence;
            ModelsList[index].Entity.Sequence = ModelsList[index + 1].Entity.Sequence;
            ModelsList[index + 1].Entity.Sequence = sequence;
            ModelsList.Move(index, index + 1);
            ReloadCommands();
        }


        private ObservableCollection<TripRowModel> _modelsList;
        public ObservableCollection<TripRowModel> ModelsList
        {
            get
            {
                if (_modelsList == null)
                {
                    // Only entities that pass Predicate are wrapped by ModelBuilder and shown, in
                    // ascending Sequence order.
                    _modelsList = new ObservableCollection<TripRowModel>(FatherCollection.Where(Predicate).Select(child =>
                    {
                        return ModelBuilder(child);
                    }).OrderBy(x => x.Entity.Sequence).ToList());
                }
                return _modelsList;
            }
            set
            {
                _modelsList = value;
                NotifyPropertyChanged("ModelsList");
            }
        }

        public void ReloadCommands()
        {
            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Command availability depends on SelectedModel and IsEditable, and neither setter calls
        /// ReloadCommands, so it is refreshed on each validation tick.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            ReloadCommands();
            return base.OnValidationTickElapsed();
        }

        private DelegateCommand _depositBulkChangeCommand;

        public DelegateCommand DepositBulkChangeCommand
        {
            get
            {
                if (_depositBulkChangeCommand == null)
                {
                    _depositBulkChangeCommand = new DelegateCommand(param => DepositBulkChange(),
                                                    param => IsEditable);
                }
                return _depositBulkChangeCommand;
            }
        }

        private ObservableCollection<TripRowModel> _tripRowModels;
        public ObservableCollection<TripRowModel> TripRowModels
        {
            get
            {
                return _tripRowModels;
            }
            set
            {
                _tripRowModels = value;
                NotifyPropertyChanged("TripRowModels");
            }
        }


        public TripRowsInnerEditableListViewModel(TripModel fatherModel, ObservableCollection<TripRow> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
            FatherModel = fatherModel;

            // Wraps every row of the parent collection, unfiltered and unsorted, in model
            // instances separate from those in ModelsList.
            TripRowModels = new ObservableCollection<TripRowModel>(fatherCollection.Select(x => new TripRowModel(x)).ToList());
        }

        public override bool CanAdd(object param)
        {
            if (!IsEditable)
            {
                return false;
            }
            return base.CanAdd(param);
        }

        public override void Add(object param)
        {
            TripRowModel tripRowModel = new TripRowModel(new TripRow());

            DynaWindow window = new AddWindow(new TripRowAdd(this, tripRowModel), false);
            window.SetStaticDimensions(1000, 500);
            // ReloadModelsList is the callback passed to OpenWindowDialog, so the list is rebuilt
            // from the parent collection around the dialog.
            WindowsManager.OpenWindowDialog(window, Window, "TripRows.TripRowAdd.Title.Label", () => ReloadModelsList(tripRowModel.Entity));
        }
        public void ReloadModelsList(TripRow tripRow)
        {
            // The old models are disposed before being dropped. Setting null and notifying makes
            // bindings read a list rebuilt from FatherCollection.
            foreach (var model in ModelsList)
            {
                model.Dispose();
            }
            ModelsList = null;

            NotifyPropertyChanged("ModelsList");

            try
            {
                // Reading ModelsList here performs the rebuild.
                foreach (var model in ModelsList)
                {
                    // A detached entity is not tracked by the context, so it is added to TripRows
                    // before its Delivery reference is loaded through the context.
                    if (DbContext.Entry(model.Entity).State == EntityState.Detached)
                    {
                        DbContext.TripRows.Add(model.Entity);
                    }

                    DbContext.Entry(model.Entity).Reference(x => x.Delivery).Load();
                }
            }
            catch (Exception)
            {
            }
        }
        public override void Delete(TripRowModel model)
        {
        }

        /// <summary>
        /// When the list is not editable, the same TripRowEdit content opens in a ViewWindow under
        /// the view title instead of an EditWindow.
        /// </summary>
        public override void Edit(TripRowModel model)
        {
            DynaWindow window = null;
            string windowTitle = "TripRows.TripRowEdit.Title.Label";

            if (!this.IsEditable)
            {
                windowTitle = "TripRows.TripRowView.Title.Label";
                window = new ViewWindow(new TripRowEdit(this, model), false);
            }
            else
            {
                window = new EditWindow(new TripRowEdit(this, model), false);
            }
            window.SetStaticDimensions(1000, 500);
            WindowsManager.OpenWindowDialog(window, Window, windowTitle);
        }

        public override TripRowModel ModelBuilder(TripRow entity)
        {
            return new TripRowModel(entity);
        }

        /// <summary>
        /// Waits for a deposit picked in the search window. A null or zero result, checked by
        /// IsNullOrZero, leaves every row unchanged. Otherwise every row in ModelsList gets the new
        /// DepositId, and "Deposit" is notified on each model so its bindings refresh.
        /// </summary>
        public async void DepositBulkChange()
        {
            DynaDeposits.DepositsDynaSearchListViewModel viewModel = new DynaDeposits.DepositsDynaSearchListViewModel(Window);
            var result = await viewModel.SelectItem();

            int? depositId = result;

            if (!depositId.IsNullOrZero())
            {
                foreach (var model in ModelsList)
                {
                    model.Entity.DepositId = (int)depositId;
                    model.NotifyPropertyChanged("Deposit");
                }
            }
        }

        public bool IsEditing { get; set; }
        private TripRowPalletsInnerEditableListViewModel _tripRowPalletsInnerEditableListViewModel;
        public TripRowPalletsInnerEditableListViewModel TripRowPalletsInnerEditableListViewModel
        {
            get
            {
                // Built only when a row is selected; with no selection the getter returns null.
                if (_tripRowPalletsInnerEditableListViewModel == null && SelectedModel != null)
                {
                    SetTripRowPalletsEditableListViewModel();
                    TripRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
                }


                return _tripRowPalletsInnerEditableListViewModel;
            }
        }

        public void SetTripRowPalletsEditableListViewModel()
        {
            if (SelectedModel != null)
            {
                // PalletSelectionChanged is passed in as the callback, so checking pallets in the
                // nested list refreshes this view model's pallet totals.
                _tripRowPalletsInnerEditableListViewModel = new TripRowPalletsInnerEditableListViewModel(SelectedModel.Entity.TripRowPallets, DbContext, SelectedModel.Entity, PalletSelectionChanged);
                // The first pallet is preselected when the row has any.
                if (_tripRowPalletsInnerEditableListViewModel.ModelsList.Any()) 
                {
                    _tripRowPalletsInnerEditableListViewModel.SelectedModel = _tripRowPalletsInnerEditableListViewModel.ModelsList.First();
                }
                
                NotifyPropertyChanged("TripRowPalletsInnerEditableListViewModel");
            }
        }

        /// <summary>
        /// TotalPalletQuantity, CurrentUdcNumber and AreThereRelatedPallets are computed getters,
        /// so they only update in the view when notified here.
        /// </summary>
        public void PalletSelectionChanged()
        {
            NotifyPropertyChanged("TotalPalletQuantity");
            NotifyPropertyChanged("CurrentUdcNumber");
            NotifyPropertyChanged("AreThereRelatedPallets");
            TripRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
        }



    }


    }
