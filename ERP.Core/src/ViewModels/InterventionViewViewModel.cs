/*
 * View model for displaying an existing intervention. Its supplier and checklist search lists are
 * created lazily and preselected with the intervention's SupplierId and InterventionCheckListId,
 * where a missing id is passed as 0. The constructor sets the source list and model again after
 * the base constructor has received the same arguments.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Utilities.MathExtensions;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class InterventionViewViewModel : BaseViewViewModel<InterventionModel, Intervention>
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // A missing SupplierId is passed as 0.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(this.Model.Entity.SupplierId ?? 0, this.Window);
                    return _suppliersSearchListViewModel;
                }
                else
                {
                    return _suppliersSearchListViewModel;
                }
            }
            set
            {
                // Replaces the cached list without raising a change notification.
                _suppliersSearchListViewModel = value;
            }
        }


        private CheckListsSearchListViewModel _checkListsSearchListViewModel;
        public CheckListsSearchListViewModel CheckListsSearchListViewModel
        {
            get
            {
                if (_checkListsSearchListViewModel == null)
                {
                    // Uses InterventionCheckListId, with 0 when the intervention has no checklist.
                    _checkListsSearchListViewModel = new CheckListsSearchListViewModel(this.Model.Entity.InterventionCheckListId ?? 0, this.Window);
                    return _checkListsSearchListViewModel;
                }
                else
                {
                    return _checkListsSearchListViewModel;
                }
            }
            set
            {
                _checkListsSearchListViewModel = value;
            }
        }



        /*** Constructors ***/
        public InterventionViewViewModel(IEditableListViewModel<InterventionModel, Intervention> editableListViewModel, 
            InterventionModel model) : base(editableListViewModel, model)
        {
            // Set after the base constructor ran, so these two values hold whatever the base did
            // with the same arguments.
            this.SourceEditableListViewModel = editableListViewModel;
            this.Model = model;
        }
    }
}
