/*
 * View model for one prototype validation rule in an editable collection. On top of its base class
 * it adds an expand flag for the view and a users search list, created on first use from the
 * rule's UserId and the owning window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using ERP.Database.Authentication;
using MongoDB.Driver;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    public class PrototypeValidationRuleCollectionItemViewModel : BaseCollectionItemViewModel<PrototypeValidationRuleModel, Database.PrototypeValidationRule>
    {
        #region Parameters
        private UsersDynaSearchListViewModel _usersDynaSearchListViewModel;
        private bool _isExpanded;
        #endregion

        #region Properties
        public UsersDynaSearchListViewModel UsersDynaSearchListViewModel
        {
            get
            {
                // Built on first read, so it takes the UserId at that moment; later changes to
                // Model.Entity.UserId do not recreate it.
                if (_usersDynaSearchListViewModel == null)
                    _usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Model.Entity.UserId, Window);
                return _usersDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Raises a change so the bound view expands or collapses the item.
        /// </summary>
        public bool IsExpanded { get => _isExpanded; set { _isExpanded = value; NotifyPropertyChanged("IsExpanded"); } }

        #endregion
        #region Constructor(s)
        public PrototypeValidationRuleCollectionItemViewModel(PrototypeValidationRuleModel model, DynaWindow window, ErpDatabaseContainer dbContext) : base(model, window, dbContext)
        {
        }
        #endregion
    }
}
