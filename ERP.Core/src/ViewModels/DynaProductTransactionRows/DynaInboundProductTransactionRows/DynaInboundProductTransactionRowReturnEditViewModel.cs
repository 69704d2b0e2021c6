using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    /// <summary>
    /// View model for editing a stored row of a return movement: it loads the row with its movement
    /// and pallets, and on save writes it and reloads the rows of the list that opened it, as the
    /// return add screen does.
    /// </summary>
    public class DynaInboundProductTransactionRowReturnEditViewModel : BaseEditViewModel<DynaInboundProductTransactionRowReturnModel, ProductTransactionRow>
    {
        public DynaInboundProductTransactionRowsInnerEditableListViewModel SourceInnerEditableListViewModel
        {
            get;
            set;
        }

        #region Constructors

        public DynaInboundProductTransactionRowReturnEditViewModel(DynaInboundProductTransactionRowsInnerEditableListViewModel innerEditableListViewModel, int inboundProductTransactionRowId)
            : base(inboundProductTransactionRowId)
        {
            SourceInnerEditableListViewModel = innerEditableListViewModel;
            Model = new DynaInboundProductTransactionRowReturnModel(inboundProductTransactionRowId, DbContext, new List<string> { "ProductTransaction", "ProductTransaction.ProductTransactionRows", "ProductTransactionRowPallets", "ProductTransactionRowPallets.Pallet" });
            Model.InitializeProperties();

            InitializeViewModel();
        }

        #endregion

        #region Methods

        public override Task<bool> SaveAsync()
        {
            Model.Save(DbContext);
            // A result of -1 is a failed save: the list is then left as it is.
            if (DbContext.SaveChanges() == -1)
            {
                return Task.FromResult(false);
            }

            SourceInnerEditableListViewModel.DbContext.Entry(SourceInnerEditableListViewModel.InboundProductTransactionModel.Entity).Collection(x => x.ProductTransactionRows).Load();
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return Task.FromResult(true);
        }

        #endregion
    }
}
