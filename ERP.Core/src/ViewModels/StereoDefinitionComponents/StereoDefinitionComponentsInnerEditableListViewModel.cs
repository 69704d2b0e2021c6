/*
 * Inner list of stereo definition components over a collection owned by a parent entity, sharing
 * that parent's DbContext. Add opens a modal add window around a model wrapping a new, empty
 * component, and Edit opens a modal edit window around the chosen model. Both pass this list to
 * the dialog, which then changes FatherCollection and refreshes ModelsList itself.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.StereoDefinitionComponents;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.StereoDefinitionComponents
{
    public class StereoDefinitionComponentsInnerEditableListViewModel : BaseInnerEditableListViewModel<StereoDefinitionComponentModel, StereoDefinitionComponent>
    {
        private bool disposedValue;

        public StereoDefinitionComponentsInnerEditableListViewModel(ObservableCollection<StereoDefinitionComponent> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        public override void Add(object param)
        {
            WindowsManager.OpenWindowDialog(new AddWindow(new StereoDefinitionComponentAdd(this, new StereoDefinitionComponentModel(new StereoDefinitionComponent())), false), this.Window, "StereoDefinition.StereoDefinitionComponentAdd.Label");
        }

        /// <summary>
        /// Nothing happens here; components are removed through the edit dialog's Delete.
        /// </summary>
        public override void Delete(StereoDefinitionComponentModel model)
        {
        }

        public override void Edit(StereoDefinitionComponentModel model)
        {
            WindowsManager.OpenWindowDialog(new EditWindow(new StereoDefinitionComponentEdit(this, model), false), this.Window, "StereoDefinition.StereoDefinitionComponentEdit.Label");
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

        public override StereoDefinitionComponentModel ModelBuilder(StereoDefinitionComponent entity)
        {
            return new StereoDefinitionComponentModel(entity);
        }
        #endregion
    }
}
