using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaTransformationProductTransactionRows
{
    /// <summary>
    /// View model for editing a stored row of a transformation movement: it loads the row with its
    /// movement and pallets in the screen's context and saves it as the add screen does.
    /// </summary>
    public class DynaTransformationProductTransactionRowEditViewModel : BaseEditViewModel<DynaTransformationProductTransactionRowModel, ProductTransactionRow>
    {
        #region Constructors

        public DynaTransformationProductTransactionRowEditViewModel(BaseInnerEditableListViewModel<DynaTransformationProductTransactionRowModel, ProductTransactionRow> innerEditableListViewModel,
            int transformationProductTransactionRowId)
            : base(innerEditableListViewModel, transformationProductTransactionRowId)
        {
            Model = new DynaTransformationProductTransactionRowModel(transformationProductTransactionRowId, DbContext, new List<string> { "ProductTransaction", "ProductTransaction.ProductTransactionRows", "ProductTransactionRowPallets", "ProductTransactionRowPallets.Pallet" });

            InitializeViewModel();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saves the row; a result of -1 from the context is a failed save. The list that opened
        /// the screen reloads the row when the window closes.
        /// </summary>
        public override Task<bool> SaveAsync()
        {
            Model.Save(DbContext);
            return Task.FromResult(DbContext.SaveChanges() != -1);
        }

        #endregion
    }
}
