using System.ComponentModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Pallets of one stock movement row (inbound, outbound or transformation). The row's model
    /// fills ModelsList with the row's linked pallets; nothing is queried here, and the row's save
    /// compares its entity's pallets with this list to find the removed ones.
    /// </summary>
    public class ProductTransactionRowPalletsEditableListViewModel : BaseEditableListViewModel<ProductTransactionRowPalletModel, ProductTransactionRowPallet>
    {
        #region Constructors

        public ProductTransactionRowPalletsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The pallet last picked in the add screen.
        /// </summary>
        public ProductTransactionRowPalletModel LastSelectedProductTransationRowPalletModel { get; set; }

        /// <summary>
        /// Only saved pallets (non-zero Id) not flagged as deleted count: a pallet of the list has
        /// later movements.
        /// </summary>
        public bool HasPalletsBeenUsed => ModelsList.Where(x => !x.Entity.IsDeleted && x.Entity.Id != 0).Any(x => x.HasLaterMovements);

        #endregion Properties

        #region Methods

        public override ProductTransactionRowPalletModel ModelBuilder(ProductTransactionRowPallet entity = null)
        {
            return new ProductTransactionRowPalletModel(entity);
        }

        /// <summary>
        /// The pallets come from the row (its model's LoadPallets) and the row screens' pallet
        /// pickers, not from this list.
        /// </summary>
        public override void Add(object param)
        {
        }

        public override void Edit(ProductTransactionRowPalletModel model)
        {
        }

        public override void Delete(ProductTransactionRowPalletModel model)
        {
            ModelsList.Remove(model);
        }

        /// <summary>
        /// Checks every pallet of the list.
        /// </summary>
        public void SelectAllPallets()
        {
            foreach (var model in ModelsList.Where(x => !x.IsChecked))
                model.IsChecked = true;
        }

        public void OnProductTransactionRowPalletsEditableListViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ModelsList))
                NotifyPropertyChanged(nameof(HasPalletsBeenUsed));
        }

        #endregion Methods
    }
}
