using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a pallet on a transaction row as the row screens list it: ticked or not, and,
    /// while it is split, the row pallet it was split from.
    /// </summary>
    public class ProductTransactionRowPalletModel : BaseModel<ProductTransactionRowPallet, IGenericTable<ITableField>>
    {
        public ProductTransactionRowPalletModel() : base() { }

        public ProductTransactionRowPalletModel(ProductTransactionRowPallet entity) : base(entity ?? new ProductTransactionRowPallet()) { }

        public ProductTransactionRowPalletModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public ProductTransactionRowPalletModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        private bool _isChecked;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        /// <summary>
        /// Set on the pieces a pallet was just split into, until they are saved.
        /// </summary>
        public bool HasJustBeenSplitted { get; set; }

        /// <summary>
        /// Set while the pallet is being split.
        /// </summary>
        public bool IsPalletBeingSplitted { get; set; }

        /// <summary>
        /// The row pallet a split piece came from.
        /// </summary>
        public ProductTransactionRowPalletModel SplittedFather { get; set; }

        /// <summary>
        /// The pallet moved after this row took it: a later live row holds it, or a live pallet
        /// was split from it (the rows' later-movement rule). A row pallet not yet saved has none.
        /// </summary>
        public bool HasLaterMovements
        {
            get
            {
                if (Entity.Id == 0)
                {
                    return false;
                }

                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return dbContext.ProductTransactionRowPallets.Any(x => !x.IsDeleted && x.PalletId == Entity.PalletId && x.Id > Entity.Id)
                    || dbContext.Pallets.Any(x => !x.IsDeleted && x.FatherPalletId == Entity.PalletId);
            }
        }
    }
}
