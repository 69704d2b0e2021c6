/*
 * Lets users edit attachment-type linking rules as an inner list bound to a parent's rule
 * collection and a shared database context. Add and Delete change that collection directly and
 * then raise a ModelsList change notification. Delete also marks tracked rules for removal in the
 * context, so the deletion only reaches the database when that context is saved. The table and
 * notification-type lookups are each built on first read and then cached.
 */
using ERP.Core.Models;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Components.NotificationAlert;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using ERP.Core.Interfaces;

namespace ERP.Core.ViewModels.AttachmentTypeLinkingRules
{
    public class AttachmentTypeLinkingRulesInnerEditableListViewModel : BaseInnerEditableListViewModel<AttachmentTypeLinkingRuleModel, AttachmentTypeLinkingRule>
    {

        #region Properties

        private Dictionary<string, string> _tableComboItems;

        public Dictionary<string, string> TableComboItems
        {
            get
            {
                if (_tableComboItems == null)
                {
                    // A separate short-lived context is opened here instead of the shared
                    // DbContext. Because the result is cached, the query runs only once per
                    // instance.
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        _tableComboItems = EntityHelpers.GetEntityTypesComboItems(dbContext);
                    }
                }
                return _tableComboItems;
            }
        }

        private Dictionary<int, string> _notificationTypesComboItems;

        public Dictionary<int, string> NotificationTypesComboItems
        {
            get
            {
                if (_notificationTypesComboItems == null)
                {
                    // Built on first read; later reads return the same dictionary.
                    _notificationTypesComboItems = NotificationAlertManager.GetNotificationTypesComboItems();
                }
                return _notificationTypesComboItems;
            }
        }

        #endregion

        #region Constructors

        public AttachmentTypeLinkingRulesInnerEditableListViewModel(ObservableCollection<AttachmentTypeLinkingRule> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        #endregion

        public override void Add(object param)
        {
            // The new rule goes into the collection only, with no values set.
            FatherCollection.Add(new AttachmentTypeLinkingRule());

            NotifyPropertyChanged("ModelsList");
        }

        public override void Delete(AttachmentTypeLinkingRuleModel model)
        {
            FatherCollection.Remove(model.Entity);

            // Only a rule the context tracks is marked for deletion; a rule that exists only in
            // the collection is simply dropped from it.
            if (DbContext.Entry(model.Entity).State != EntityState.Detached)
            {
                DbContext.Set<AttachmentTypeLinkingRule>().Remove(model.Entity);
            }

            NotifyPropertyChanged("ModelsList");
        }

        public override void Edit(AttachmentTypeLinkingRuleModel model)
        {
        }

        public override AttachmentTypeLinkingRuleModel ModelBuilder(AttachmentTypeLinkingRule entity)
        {
            return new AttachmentTypeLinkingRuleModel(entity);
        }

    }
}
