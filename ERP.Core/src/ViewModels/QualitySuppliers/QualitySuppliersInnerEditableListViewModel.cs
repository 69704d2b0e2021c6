/*
 * Manages an editable list of QualitySupplier entities held in a parent's collection, showing each
 * entity through a QualitySupplierModel built by ModelBuilder. Add opens a dialog on a blank,
 * newly created entity. Edit opens a dialog on an existing model. Both pass this view model to the
 * control and use the same minimum size. Delete does nothing.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.QualitySuppliers;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.QualitySuppliers
{
    public class QualitySuppliersInnerEditableListViewModel : BaseInnerEditableListViewModel<QualitySupplierModel, QualitySupplier>
    {
        public QualitySuppliersInnerEditableListViewModel(ObservableCollection<QualitySupplier> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        public override void Add(object param)
        {
            // The new QualitySupplier is only wrapped in a model here; this method does not add it
            // to the parent collection or the database context.
            DynaWindow wnd = new AddWindow(new QualitySupplierAdd(this, new QualitySupplierModel(new QualitySupplier())), false)
            {
                MinHeight = 500,
                MinWidth = 650
            };
            // The dialog is opened with this view model's Window as its second argument.
            WindowsManager.OpenWindowDialog(wnd, Window, "QualitySuppliers.QualitySupplierAdd.Title.Label");
        }

        public override void Delete(QualitySupplierModel model)
        {
        }

        public override void Edit(QualitySupplierModel model)
        {
            DynaWindow wnd = new EditWindow(new QualitySupplierEdit(this, model), false)
            {
                MinHeight = 500,
                MinWidth = 650
            };
            WindowsManager.OpenWindowDialog(wnd, Window, "QualitySuppliers.QualitySupplierEdit.Title.Label");
        }

        #region DISPOSE

        private bool disposedValue;

        /// <summary>
        /// base.Dispose runs on every call; the flag only records that disposal happened once.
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

        /// <summary>
        /// Returns a new wrapper on every call, so calling this twice for the same entity gives two
        /// distinct models.
        /// </summary>
        public override QualitySupplierModel ModelBuilder(QualitySupplier entity)
        {
            return new QualitySupplierModel(entity);
        }
    }
}
