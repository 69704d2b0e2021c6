/*
 * Creates a new supplier specification inside a parent's inner editable list. The constructor used
 * by the inner list pre-fills the current user and today's date, and a lazily loaded user lookup
 * feeds the form. Saving places the entity in the parent's FatherCollection and refreshes its
 * ModelsList without writing to the database here.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class QualitySupplierSpecificationAddViewModel : BaseAddViewModel<QualitySupplierSpecificationModel, QualitySupplierSpecification>
    {
        private Dictionary<int, string> _userComboItems;
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var model = new UserModel())
                    {
                        // Only users not marked deleted are listed. Role is included in the query,
                        // although the lookup keeps just Id and Username.
                        var items = model.GetEntities(x => !x.isDeleted, includes: new List<string>() { nameof(Database.Authentication.User.Role) });
                        // A null Username becomes an empty string, so the lookup text is never
                        // null.
                        _userComboItems = items.Select(x => new { x.Id, Username = x.Username ?? "" }).ToDictionary(x => x.Id, x => x.Username);
                    }
                }
                return _userComboItems;
            }
        }

        #region Constructors
        public QualitySupplierSpecificationAddViewModel(IEditableListViewModel<QualitySupplierSpecificationModel, QualitySupplierSpecification> editableListViewModel, QualitySupplierSpecificationModel entityModel) :
            base(editableListViewModel, entityModel)
        { }

        public QualitySupplierSpecificationAddViewModel(BaseInnerEditableListViewModel<QualitySupplierSpecificationModel, QualitySupplierSpecification> innerEditableListViewModel, QualitySupplierSpecificationModel entityModel) :
            base(innerEditableListViewModel, entityModel)
        {
            // Without a current session the user id becomes 0. DateTime.Today sets the date at
            // midnight. The other constructor leaves both fields as they come.
            Model.Entity.UserId = Domain.Components.SessionHandler.CurrentSession?.UserId ?? 0;
            Model.Entity.EffectiveDate = DateTime.Today;
        }
        #endregion

        #region Methods
        public override async Task CancelAsync() { }

        public override async Task<bool> SaveAsync()
        {
            // Contains stops repeated saves from adding the same entity twice; the result is
            // always true.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        #region IDisposable
        #region IDisposable Support
        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the cached lookup is dropped, because this view model holds no
                    // disposable child.
                    if (_userComboItems != null)
                    {
                        _userComboItems = null;
                    }
                }
                disposedValue = true;
            }
        }
        #endregion
        #endregion

        #endregion
    }
}
