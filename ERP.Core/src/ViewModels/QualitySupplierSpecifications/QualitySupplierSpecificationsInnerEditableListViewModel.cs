/*
 * Backs an editable list of quality supplier specifications that live in a collection owned by a
 * parent view model. Editing happens through modal dialogs, not inline. Add opens an add dialog
 * over a model wrapping a new QualitySupplierSpecification. Edit opens an edit dialog over the
 * chosen model. Each dialog receives this view model so it can act on the list. ModelBuilder wraps
 * each entity in a fresh model.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Windows;

namespace ERP.Core.ViewModels.QualitySupplierSpecifications
{
    public class QualitySupplierSpecificationsInnerEditableListViewModel : BaseInnerEditableListViewModel<QualitySupplierSpecificationModel, QualitySupplierSpecification>
    {
        #region Protected/Private members.

        bool disposedValue;

        #endregion Protected/Private members.

        public QualitySupplierSpecificationsInnerEditableListViewModel(ObservableCollection<QualitySupplierSpecification> fatherCollection, ErpDatabaseContainer dbContext) : base(
            fatherCollection, dbContext)
        {
        }

        public override void Add(object param) 
        {
            // The add dialog gets this list view model and a model over an unsaved entity, and is
            // kept at least 650 wide by 250 high.
            var window = new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(
                    new UserControls.QualitySupplierSpecifications.QualitySupplierSpecificationAdd(this, new QualitySupplierSpecificationModel(new QualitySupplierSpecification())),
                    false)
                {
                    MinHeight = 250,
                    MinWidth = 650
                };
            
            // Opens modally over this view model's window; the string is the resource key for the
            // title.
            WindowsManager.OpenWindowDialog(window, Window, "QualitySupplierSpecifications.QualitySupplierSpecificationAdd.Title.Label");
        }

        public override void Delete(QualitySupplierSpecificationModel model) { }

        public override void Edit(QualitySupplierSpecificationModel model) 
        {
            // The edit dialog works on the model already in the list, with the same minimum size
            // as the add dialog.
            var window = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(
                    new UserControls.QualitySupplierSpecifications.QualitySupplierSpecificationEdit(this, model),
                    false)
                {
                   MinHeight = 250,
                   MinWidth = 650
                };
            
            WindowsManager.OpenWindowDialog(window, Window, "QualitySupplierSpecifications.QualitySupplierSpecificationEdit.Title.Label");
        }

        /// <summary>
        /// Base disposal always runs first; the flag only records that this override has been
        /// reached once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// Returns a new model for the given entity on every call.
        /// </summary>
        public override QualitySupplierSpecificationModel ModelBuilder(QualitySupplierSpecification entity)
        {
            return new QualitySupplierSpecificationModel(entity);
        }
    }
}
