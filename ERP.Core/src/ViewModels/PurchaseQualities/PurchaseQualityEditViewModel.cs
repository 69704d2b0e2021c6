/*
 * Edits one existing purchase quality. The constructor loads the model by Id through the view
 * model's DbContext, and the supplier search list and the two colour lookups are created only on
 * first read, then cached in their fields. SaveAsync writes through the model, refreshes the
 * originating list on success and shows a save or error message. CancelAsync closes the dialog
 * and, for an entity already stored, reloads it so its pending edits are discarded.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels.PurchaseQualities
{
    public class PurchaseQualityEditViewModel : BaseEditViewModel<PurchaseQualityModel, PurchaseQuality>
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private Dictionary<int, string> _innerlinerColorsComboItems;
        private Dictionary<int, string> _outerlinerColorsComboItems;


        #region Properties

        /// <summary>
        /// Created on first access with the current supplier, or 0 when none is set, and reused
        /// after that.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel => _suppliersSearchListViewModel ??= new SuppliersSearchListViewModel(Model.Entity.SupplierId ?? 0, Window);

        public Dictionary<int, string> InnerlinerColorsComboItems
        {
            get
            {
                if (_innerlinerColorsComboItems == null)
                {
                    // Reads the non-deleted items of the "PaperTypeColors" combo box, keyed by
                    // item Id, with each label resolved through App.Resources.GetByKey from the
                    // item's resource key and name. The outerliner lookup runs the same query but
                    // keeps its own cache.
                    _innerlinerColorsComboItems = DbContext.ComboBoxItems.Include("ComboBox")
                                                                                       .Where(x => !x.IsDeleted && x.ComboBox.Description == "PaperTypeColors")
                                                                                       .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }


                return _innerlinerColorsComboItems;
            }
        }
        public Dictionary<int, string> OuterlinerColorsComboItems
        {
            get
            {
                if (_outerlinerColorsComboItems == null)
                {
                    _outerlinerColorsComboItems = DbContext.ComboBoxItems.Include("ComboBox")
                                                                                        .Where(x => !x.IsDeleted && x.ComboBox.Description == "PaperTypeColors")
                                                                                        .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }

                return _outerlinerColorsComboItems;
            }
        }

        #endregion


        #region  Constructors

        public PurchaseQualityEditViewModel(IEditableListViewModel<PurchaseQualityModel, PurchaseQuality> editableListViewModel, int purchaseQualityId) : base(editableListViewModel, purchaseQualityId, null)
        {
            // Replaces the model with one loaded for this Id before InitializeViewModel runs, so
            // initialization sees the stored entity.
            Model = new PurchaseQualityModel(purchaseQualityId, DbContext);

            InitializeViewModel();
        }

        #endregion


        #region Methods

        public override async Task<bool> SaveAsync()
        {
            // A null result means the save failed, which leads to the error branch and a false
            // return.
            PurchaseQuality savedEntity = Model.Save(DbContext);


            if (savedEntity != null)
            {
                if (SourceEditableListViewModel != null)
                {
                    // Re-running the source list's filter makes it pick up the saved values.
                    SourceEditableListViewModel.Filter();
                }

                // The message is queued through the window's dispatcher so it runs on that
                // window's UI thread.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }


        public override async Task CancelAsync()
        {
            // The dialog closes first; the reload below runs after it.
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });

            // New entities have no stored row to reload, so only existing ones are restored to
            // their database values.
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }


        #endregion
    }
}
