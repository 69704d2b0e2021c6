/*
 * Wraps a PalletModel as one item of a collection view and adds an IsChecked flag that raises a
 * change notification on every set, so a bound list can show which pallets are selected and read
 * them back.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class PalletCollectionItemViewModel : BaseCollectionItemViewModel<PalletModel, Pallet>
    {
        #region Base properties

        public bool IsChecked
        {
            get { return _isChecked; }

            set
            {
                _isChecked = value;

                NotifyPropertyChanged(nameof(IsChecked));
            }
        }
        private bool _isChecked;

        #endregion Base properties

        #region Constructor

        public PalletCollectionItemViewModel(PalletModel model, DynaWindow window, ErpDatabaseContainer dbContext) : base(model, window, dbContext)
        {
        }

        #endregion Constructor
    }
}
