/*
 * Inner list of supplier extra costs over a collection owned by a parent entity, sharing that
 * parent's DbContext. Add and Edit each wrap the matching dialog in a modal window and open it
 * over this list's Window with a label key. The dialogs receive this list, so they change
 * FatherCollection and refresh ModelsList themselves.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SupplierExtraCosts;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.SupplierExtraCosts
{
    public class SupplierExtraCostsInnerEditableListViewModel : BaseInnerEditableListViewModel<SupplierExtraCostModel, SupplierExtraCost>
    {
        private bool disposedValue;

        public SupplierExtraCostsInnerEditableListViewModel(ObservableCollection<SupplierExtraCost> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        public override void Add(object param)
        {
            DynaWindow dynaWindow = new AddWindow(new SupplierExtraCostAdd(this, new SupplierExtraCostModel(new SupplierExtraCost())), false);
            // Equal minimum and maximum widths fix the window at 600 wide, while its height may
            // range from 180 to 600.
            dynaWindow.MinWidth = 600;
            dynaWindow.MaxWidth = 600;
            dynaWindow.MinHeight = 180;
            dynaWindow.MaxHeight = 600;
            WindowsManager.OpenWindowDialog(dynaWindow, this.Window, "Entities.Supplier.AddExtraCosts.Label");
        }

        /// <summary>
        /// Nothing happens here; extra costs are removed through the edit dialog's Delete.
        /// </summary>
        public override void Delete(SupplierExtraCostModel model)
        {
        }

        public override void Edit(SupplierExtraCostModel model)
        {
            DynaWindow dynaWindow = new EditWindow(new SupplierExtraCostEdit(this, model), false);
            // The same size limits as the add window, so both dialogs open with the same fixed
            // width.
            dynaWindow.MinWidth = 600;
            dynaWindow.MaxWidth = 600;
            dynaWindow.MinHeight = 180;
            dynaWindow.MaxHeight = 600;
            WindowsManager.OpenWindowDialog(dynaWindow, this.Window, "Entities.Supplier.EditExtraCosts.Label");
        }

        #region Metodos

        #region Disposable

        /// <summary>
        /// Base disposal runs on every call; the flag only records that this level is disposed,
        /// since it holds nothing of its own to release.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion

        public override SupplierExtraCostModel ModelBuilder(SupplierExtraCost entity)
        {
            return new SupplierExtraCostModel(entity);
        }
        #endregion
    }
}
