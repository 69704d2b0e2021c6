/*
 * Manages an editable list of rebate product groups nested inside a parent editor, working on the
 * parent's collection and sharing its database context through the base constructor. ModelBuilder
 * wraps each entity in a RebateProductGroupModel for the base list. Add and Edit each open a modal
 * window owned by this list's window, passing this list to the dialog's control along with the
 * model to fill or change.
 */
using System.Collections.ObjectModel;

using ERP.Database;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.RebateProductGroups;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.RebateProductGroups
{
    public class RebateProductGroupsInnerEditableListViewModel : BaseInnerEditableListViewModel<RebateProductGroupModel, RebateProductGroup>
    {
        private bool disposedValue;

        #region Constructors
        //---------------------------------------------------------------------------------------------------------------
        public RebateProductGroupsInnerEditableListViewModel(ObservableCollection<RebateProductGroup> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {

        }
        //---------------------------------------------------------------------------------------------------------------
        #endregion

        #region Methods
        //---------------------------------------------------------------------------------------------------------------
        public override RebateProductGroupModel ModelBuilder(RebateProductGroup entity)
        {
            // Called by the base list to turn each group entity into the model the list binds to.
            return new RebateProductGroupModel(entity);
        }

        public override void Add(object param)
        {
            // The add dialog starts from a model around a new, empty RebateProductGroup.
            DynaWindow window = new AddWindow(new RebateProductGroupAdd(this, new RebateProductGroupModel(new RebateProductGroup())));

            WindowsManager.OpenWindowDialog(window, this.Window, "ProductGroups.ProductGroupAdd.Title.Label");
        }

        public override void Delete(RebateProductGroupModel model)
        {
        }

        public override void Edit(RebateProductGroupModel model)
        {
            // The edit dialog works directly on the model passed in from the list.
            DynaWindow window = new EditWindow(new RebateProductGroupEdit(this, model));
            
            WindowsManager.OpenWindowDialog(window, this.Window, "ProductGroups.ProductGroupEdit.Title.Label");
        }
        //---------------------------------------------------------------------------------------------------------------
        #endregion
        
        #region Dispose code

        protected override void Dispose(bool disposing)
        {
            // Base cleanup runs first; this class then records only that disposal has happened.
            base.Dispose(disposing);
            
            if (!this.disposedValue)
            {
                this.disposedValue = true;
            }
        }

        #endregion
    }
}
