/*
 * Backs the form for editing an existing purchase limit. It offers the same cached period and user
 * combo lookups as the add form. The constructor loads the limit by id into Model through this
 * view model's DbContext, then calls InitializeViewModel. SaveAsync calls Model.Save and returns
 * true for a non-null result and false for null. In either case it queues a localized success or
 * error message on the window, marshalled through the window's dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using Infralution.Localization.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class PurchaseLimitEditViewModel : BaseEditViewModel<PurchaseLimitModel, Database.PurchaseLimit>
    {
        #region Private Properties

        private Dictionary<PurchaseLimitType, string> _purchaseLimitTypesComboItems;
        /// <summary>
        /// Null until UserComboItems is first read, then reused.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        #endregion Private Properties

        #region Public Properties

        public Dictionary<PurchaseLimitType, string> PurchaseLimitTypesComboItems
        {
            get
            {
                // Built only once; later reads return the cached dictionary with the same three
                // entries.
                if (_purchaseLimitTypesComboItems == null)
                {
                    _purchaseLimitTypesComboItems = new Dictionary<PurchaseLimitType, string>();
                    _purchaseLimitTypesComboItems.Add(PurchaseLimitType.Daily, Resources.PurchaseLimitType_Daily);
                    _purchaseLimitTypesComboItems.Add(PurchaseLimitType.Monthly, Resources.PurchaseLimitType_Monthly);
                    _purchaseLimitTypesComboItems.Add(PurchaseLimitType.Yearly, Resources.PurchaseLimitType_Yearly);
                }
                return _purchaseLimitTypesComboItems;
            }
        }

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    // The user query is materialized by ToDictionary before the UserModel is
                    // disposed.
                    using (var model = new UserModel())
                    {
                        // Deleted users are skipped, and null usernames become empty strings. Keys
                        // are user Ids, so a duplicate Id would make ToDictionary throw.
                        _userComboItems = model.GetEntities(x => !x.isDeleted, new List<string>() { "Role" })
                    .Select(x => new { Key = x.Id, Value = x.Username ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _userComboItems;
            }
        }
        #endregion Public Properties

        #region Constructors

        //-----------------------  Constructors   

        public PurchaseLimitEditViewModel(IEditableListViewModel<PurchaseLimitModel, Database.PurchaseLimit> editableListViewModel, int PurchaseLimitId) : base(editableListViewModel, PurchaseLimitId)
        {
            // Model is loaded before InitializeViewModel runs, so initialization sees the stored
            // purchase limit rather than an empty model.
            Model = new PurchaseLimitModel(PurchaseLimitId, DbContext);
            InitializeViewModel();
        }

        #endregion Constructors

        #region Public - Event Handlers

        //-----------------------  Public - Event Handlers
        public async override Task<bool> SaveAsync()
        {
            var purchaseLimit = Model.Save(DbContext);
            if (purchaseLimit != null)
            {
                // Dispatcher.Invoke runs Enqueue on the window's UI thread and waits for it to
                // finish before SaveAsync returns true.
                Window.Dispatcher.Invoke(new Action(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                }));
                return true;
            }
            Window.Dispatcher.Invoke(new Action(() =>
            {
                // Reached only when Save returned null. The error text key is looked up with an
                // empty string as the second argument.
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            }));
            return false;
        }

        public async override Task CancelAsync()
        {
        }

        #endregion Public - Event Handlers
    }

}
