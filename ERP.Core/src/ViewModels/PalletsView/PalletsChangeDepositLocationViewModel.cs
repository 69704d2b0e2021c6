/*
 * Moves a chosen set of pallets to another location inside one deposit. The constructor stores the
 * pallet ids and the deposit id, and that deposit id then limits the location combo, which is
 * loaded on first read. The change command is enabled only once a location is selected, and it is
 * re-checked on every validation tick from the base class. Running it loads each pallet and first
 * confirms suspended inbound finished-good pallets. It then changes each pallet's location, writes
 * everything with one save and closes the window, or shows the error and stays open.
 */
namespace ERP.Core.ViewModels.PalletsView
{
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.Base;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using ERP.Domain.Extensions;
    using ERP.Domain.Helpers;
    using ERP.Domain.Utilities.MathExtensions;
    using MahApps.Metro.Controls.Dialogs;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;

    public class PalletsChangeDepositLocationViewModel : BaseViewModel
    {
        #region Fields

        private List<int> _palletToChange;

        private Dictionary<int, string> _depositLocationComboItems;

        private int? _selectedLocationId;

        private DelegateCommand _changeLocationCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// Both values must be set here, because the combo query reads PalletDepositId the first
        /// time the view binds to DepositLocationComboItems.
        /// </summary>
        public PalletsChangeDepositLocationViewModel(List<int> palletToChange, int palletsDepositId)
            : base(true)
        {
            this.PalletToChange = palletToChange;
            this.PalletDepositId = palletsDepositId;
        }

        #endregion

        #region Properties

        public List<int> PalletToChange
        {
            get
            {
                // Never returns null, so the loop in ChangeLocationAsync can run over an empty
                // selection and save nothing.
                if (_palletToChange == null)
                {
                    _palletToChange = new List<int>();
                }

                return _palletToChange;
            }
            set
            {
                _palletToChange = value;
                NotifyPropertyChanged(nameof(PalletToChange));
            }
        }

        public int PalletDepositId { get; set; }

        public Dictionary<int, string> DepositLocationComboItems
        {
            get
            {
                // Loaded once and cached, so a later change to PalletDepositId does not reload the
                // list. Only non-deleted locations of that deposit are included, shown as "code -
                // description" and sorted by that text before going into the dictionary.
                if (_depositLocationComboItems == null)
                {
                    using (DepositLocationModel depositLocationModel = new DepositLocationModel())
                    {
                        _depositLocationComboItems = depositLocationModel
                                                        .GetEntities(gr=>!gr.IsDeleted && gr.DepositId == this.PalletDepositId)
                                                        .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                                                        .OrderBy(x => x.Value)
                                                        .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositLocationComboItems;
            }
        }

        public int? SelectedLocationId
        {
            get
            {
                return _selectedLocationId;
            }
            set
            {
                _selectedLocationId = value;
                NotifyPropertyChanged(nameof(SelectedLocationId));
            }
        }

        #endregion

        #region DelegateCommands

        public DelegateCommand ChangeLocationCommand
        {
            get
            {
                if (_changeLocationCommand == null)
                {
                    _changeLocationCommand = new DelegateCommand(
                        param =>
                        {
                            this.ChangeLocationAsync();
                        },
                        param =>
                        {
                            return this.CanChangeLocation();
                        }
                    );
                }

                return _changeLocationCommand;
            }
        }

        #endregion

        #region Validations

        /// <summary>
        /// The setters do not raise CanExecuteChanged themselves, so the button state follows
        /// SelectedLocationId only through this periodic refresh.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            this.ChangeLocationCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        #endregion

        #region Methods

        public bool CanChangeLocation()
        {
            // IsNullOrZero holding for the selection keeps the command disabled, so
            // ChangeLocationAsync can read SelectedLocationId.Value without a null check.
            if (this.SelectedLocationId.IsNullOrZero())
            {
                return false;
            }

            return true;
        }

        public async Task ChangeLocationAsync()
        {
            var loader = await DialogManager.ShowProgressAsync(this.Window, string.Empty, string.Empty, isCancelable: false);
            loader.SetIndeterminate();

            Exception error = null;
            try
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    foreach (int palletId in this.PalletToChange)
                    {
                        // Each pallet is fetched separately. The includes bring in the inbound
                        // row's transaction type and the product's material, which the check below
                        // reads.
                        Pallet pallet = await dbContext.Pallets
                                                       .Where(x => !x.IsDeleted && 
                                                                   x.Id == palletId)
                                                       .Include(x => x.InboundProductTransactionRow.ProductTransaction.TransactionType)
                                                       .Include(x => x.Product.ProductGroup.Material)
                                                       .FirstOrDefaultAsync();

                        // A pallet is confirmed before moving only if it has an inbound row, that
                        // row is suspended, and the product's material type is finished good.
                        // Pallets with no inbound row go straight to the location change.
                        if (pallet?.InboundProductTransactionRow != null &&
                            pallet.InboundProductTransactionRow.IsSuspended && 
                            pallet.Product.ProductGroup.Material.ProductTypeId == Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood)
                        {
                            await pallet.ConfirmPallet(dbContext);
                        }

                        // A pallet that is deleted or not found comes back null and is skipped
                        // without any message. When there is no session, the user id passed is 0.
                        pallet?.ChangeLocation(this.SelectedLocationId.Value, SessionHandler.CurrentSession?.UserId ?? 0);
                    }

                    // The location changes tracked in the loop are written by this single call. An
                    // exception anywhere in the loop skips it.
                    dbContext.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }

            // The progress dialog is closed before any error message is shown. On error the window
            // stays open, so the user can pick another location and try again.
            await loader.CloseAsync();

            if (error != null)
            {
                await DialogManager.ShowMessageAsync(this.Window, string.Empty, error.Message);
                return;
            }

            this.Window.Close();
        }

        #endregion
    }
}
