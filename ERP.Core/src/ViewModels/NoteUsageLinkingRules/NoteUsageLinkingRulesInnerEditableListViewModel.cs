/*
 * Backs an inline-edited list of note usage linking rules that live in a parent-owned collection.
 * Rows are added and removed directly on that collection. Removing a row the shared context
 * already tracks also queues it on the context's set, so saving deletes it. Two combo sources, the
 * entity type list and the notification types, are built on first read and cached for the life of
 * the view model.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;

namespace ERP.Core.ViewModels.NoteUsageLinkingRules
{
    public class NoteUsageLinkingRulesInnerEditableListViewModel : BaseInnerEditableListViewModel<NoteUsageLinkingRuleModel, NoteUsageLinkingRule>
    {
        private Dictionary<string, string> _tableComboItems;
        private Dictionary<int, string> _notificationTypesComboItems;

        public Dictionary<string, string> TableComboItems
        {
            get
            {
                if (_tableComboItems is null)
                {
                    // A separate short-lived context on the selected connection string is used for
                    // this lookup and disposed when the block ends, so the shared DbContext is not
                    // touched.
                    using var componentModel = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    _tableComboItems = EntityHelpers.GetEntityTypesComboItems(componentModel);
                }
                return _tableComboItems;
            }
        }

        public Dictionary<int, string> NotificationTypesComboItems
        {
            get
            {
                if (_notificationTypesComboItems is null)
                {
                    _notificationTypesComboItems = NotificationAlertManager.GetNotificationTypesComboItems();
                }
                return _notificationTypesComboItems;
            }
        }
        public NoteUsageLinkingRulesInnerEditableListViewModel(ObservableCollection<NoteUsageLinkingRule> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext) { }

        public override void Add(object param)
        {
            FatherCollection.Add(new NoteUsageLinkingRule());
            // Raised so bindings re-read ModelsList and show the appended empty rule.
            NotifyPropertyChanged("ModelsList");
        }

        public override void Delete(NoteUsageLinkingRuleModel model)
        {
            FatherCollection.Remove(model.Entity);
            // Only a tracked entity needs removal from the set; a Detached one exists just in the
            // collection.
            if (DbContext.Entry(model.Entity).State != EntityState.Detached)
            {
                DbContext.Set<NoteUsageLinkingRule>().Remove(model.Entity);
            }
            NotifyPropertyChanged("ModelsList");
        }

        public override void Edit(NoteUsageLinkingRuleModel model) { }

        public override NoteUsageLinkingRuleModel ModelBuilder(NoteUsageLinkingRule entity)
        {
            return new NoteUsageLinkingRuleModel(entity);
        }
    }
}
