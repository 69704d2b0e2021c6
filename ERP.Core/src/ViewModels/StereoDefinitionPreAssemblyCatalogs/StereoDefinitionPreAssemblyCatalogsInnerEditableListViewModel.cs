/*
 * Editable inner list of StereoDefinitionPreAssemblyCatalog entities, working on a parent's
 * collection through a shared database context. Entities become
 * StereoDefinitionPreAssemblyCatalogModel instances, and the base class handles the list itself.
 * Adding opens an add window around a model for a new, empty entity; editing opens an edit window
 * around the chosen model; both open as dialogs over this view model's Window with a title taken
 * from a resource key.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System.Collections.ObjectModel;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.StereoDefinitionPreAssemblyCatalogs;
using Notification.Wpf;
using ERP.Core.UserControls.StereoDefinitionCatalogs;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels.StereoDefinitionPreAssemblyCatalogs
{
    public class StereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel : BaseInnerEditableListViewModel<StereoDefinitionPreAssemblyCatalogModel, StereoDefinitionPreAssemblyCatalog>
    {
        private bool disposedValue;

        public StereoDefinitionPreAssemblyCatalogsInnerEditableListViewModel(ObservableCollection<StereoDefinitionPreAssemblyCatalog> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext) { }

        public override StereoDefinitionPreAssemblyCatalogModel ModelBuilder(StereoDefinitionPreAssemblyCatalog entity)
        {
            return new StereoDefinitionPreAssemblyCatalogModel(entity);
        }

        public override void Add(object param)
        {
            // The add control gets this list view model and the model of a freshly created entity.
            DynaWindow window = new AddWindow(new StereoDefinitionPreAssemblyCatalogAdd(this, new StereoDefinitionPreAssemblyCatalogModel(new StereoDefinitionPreAssemblyCatalog())), false);
            WindowsManager.OpenWindowDialog(window, Window, "StereoDefinitionPreAssemblyCatalogs.StereoDefinitionPreAssemblyCatalogAdd.Title.Label");
        }

        public override void Delete(StereoDefinitionPreAssemblyCatalogModel model)
        {
        }

        public override void Edit(StereoDefinitionPreAssemblyCatalogModel model)
        {
            DynaWindow window = new EditWindow(new StereoDefinitionPreAssemblyCatalogEdit(this, model), false);
            WindowsManager.OpenWindowDialog(window, Window, "StereoDefinitionPreAssemblyCatalogs.StereoDefinitionPreAssemblyCatalogEdit.Title.Label");
        }

        /// <summary>
        /// The base class is disposed on each call, while disposedValue only marks that disposal
        /// has happened.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
    }
}
