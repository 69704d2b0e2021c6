/*
 * View model for an inner editable list of tool components, built on a parent collection of
 * ToolComponent entities and a database context that both go to the base class. Adding and editing
 * open modal dialogs that receive this view model. ModelBuilder wraps each entity in a
 * ToolComponentModel.
 */
using System.Collections.ObjectModel;

using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.ToolComponents
{
    public class ToolComponentsInnerEditableListViewModel : BaseInnerEditableListViewModel<ToolComponentModel, ToolComponent>
    {
        #region Constructors

        public ToolComponentsInnerEditableListViewModel(ObservableCollection<ToolComponent> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens a modal add dialog for a ToolComponentModel wrapping a new, empty ToolComponent
        /// and hands it this view model.
        /// </summary>
        public override void Add(object param)
        {
            // Criar tela de adição
            WindowsManager.OpenWindowDialog(new AddWindow(new ToolComponentAdd(this, new ToolComponentModel(new ToolComponent())), false), Window, "ToolComponents.ToolComponentAdd.Title.Label");
        }
        public override void Delete(ToolComponentModel model)
        {
        }

        /// <summary>
        /// Opens a modal edit dialog on the given model rather than a copy, and hands it this view
        /// model.
        /// </summary>
        public override void Edit(ToolComponentModel model)
        {
            // Criar tela de edição
            WindowsManager.OpenWindowDialog(new EditWindow(new ToolComponentEdit(this, model), false), Window, "ToolComponents.ToolComponentEdit.Title.Label");
        }

        /// <summary>
        /// Creates a new wrapper on each call, so two calls on one entity give two distinct models.
        /// </summary>
        public override ToolComponentModel ModelBuilder(ToolComponent entity)
        {
            return new ToolComponentModel(entity);
        }

        #endregion
    }
}
