/*
 * Represents one row of an alternative-tools inner list. It exposes a tool search list that is
 * created on first read, preselects the row's OtherToolId and does not allow adding new tools from
 * it. Disposal releases that search list and then the base.
 */
using ERP.Core.ViewModels.AlternativeTools;
using ERP.Core.ViewModels.Tools;
using ERP.Database;
using ERP.Core.Models;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class AlternativeToolsCollectionItemViewModel : BaseCollectionItemViewModel<AlternativeToolModel, AlternativeTool>
    {
        #region ViewModels

        private ToolsDynaSearchListViewModel _otherToolsSearchListViewModel;
        public ToolsDynaSearchListViewModel OtherToolsSearchListViewModel
        {
            get
            {
                if (_otherToolsSearchListViewModel == null)
                {
                    // GetValueOrDefault passes 0 when the row has no other tool selected yet.
                    _otherToolsSearchListViewModel = new ToolsDynaSearchListViewModel(Model.Entity.OtherToolId.GetValueOrDefault(), Window);
                    _otherToolsSearchListViewModel.CanAddPermission = false;
                }
                return _otherToolsSearchListViewModel;
            }
            set
            {
                _otherToolsSearchListViewModel = value;
            }
        }

        #endregion

        #region Constructors

        public AlternativeToolsCollectionItemViewModel(AlternativeToolModel model, UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow window, ErpDatabaseContainer dbContext, AlternativeToolsInnerEditableListViewModel alternativeToolsInnerEditableListViewModel) : base(model, window, dbContext, alternativeToolsInnerEditableListViewModel)
        { }

        #endregion

        #region Clear VMs 
        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // This goes through the getter, so if no search list existed yet, one is
                    // constructed here and then disposed.
                    OtherToolsSearchListViewModel.Dispose();
                }
                disposedValue = true;
                // The base disposal is inside the guard, so it runs only on the first call.
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
