/*
 * Builds LINQ filter predicates for a list view model and remembers, per user, which filterable
 * fields are switched on. A derived class fills FilterableFields in InitializeViewModel, which the
 * constructor calls before LoadUserFilterableFields overlays the newest saved on/off flags from
 * MongoDB by list position. GetWhereExpressions turns the active fields into a list of predicates,
 * and the Filter and ClearFilter commands both end by invoking the FilterAction callback given at
 * construction. SaveFilterableFields writes the current flags back as one document keyed by user
 * id and view model type name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ZetaLongPaths;
using LinqKit;
using System.ComponentModel;
using Newtonsoft.Json;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;
using MongoDB.Driver;
using System.Configuration;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// BsonIgnoreExtraElements lets stored documents carry elements not declared here, such as the
    /// MongoDB _id, and still deserialize.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class FilterableFieldsDocument
    {
        public int UserId { get; set; }
        public List<FilterableFieldDocument> FilterableFields { get; set; }
        /// <summary>
        /// Holds the last dot-separated segment of the view model's type name, so
        /// "ERP.Core.ViewModels.OrderFilterViewModel" is stored as "OrderFilterViewModel"; together
        /// with UserId it identifies whose settings and which screen.
        /// </summary>
        public string DynaFilterableFieldsName { get; set; }
        /// <summary>
        /// Stamped with local time at construction; loading sorts descending on it to pick the
        /// newest snapshot.
        /// </summary>
        public DateTime DateTime { get; set; }

        public FilterableFieldsDocument()
        {
            FilterableFields = new List<FilterableFieldDocument>();
            DateTime = DateTime.Now;
        }
    }

    /// <summary>
    /// Index is the field's position in FilterableFields, not a field identifier, so changing the
    /// order in which a derived class adds fields makes saved flags land on different fields.
    /// </summary>
    public class FilterableFieldDocument
    {
        public int Index { get; set; }
        public bool IsActive { get; set; }

        public FilterableFieldDocument()
        {
        }
    }

    public abstract class BaseFilterViewModel<EntityModel, Entity> : BaseViewModel
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        private bool disposedValue;

        /// <summary>
        /// Called from the base constructor, so in a derived class it runs before that class's
        /// constructor body and cannot rely on state set there.
        /// </summary>
        public abstract void InitializeViewModel(bool shouldLoadAdvancedFilters = true);

        private DelegateCommand _clearFilterCommand;

        public DelegateCommand ClearFilterCommand
        {
            get
            {
                if (_clearFilterCommand == null)
                {
                    _clearFilterCommand = new DelegateCommand(
                        param => ClearFilter());
                }

                return _clearFilterCommand;
            }
        }

        private DelegateCommand _filterCommand;

        public DelegateCommand FilterCommand
        {
            get
            {
                if (_filterCommand == null)
                {
                    _filterCommand = new DelegateCommand(
                        param => Filter());
                }

                return _filterCommand;
            }
        }

        private DelegateCommand? _saveFilterableFieldsCommand;

        public DelegateCommand? SaveFilterableFieldsCommand
        {
            get
            {
                // The command is created lazily only while CanDispose is false; otherwise the
                // getter returns whatever the setter last stored, which may be null.
                if (_saveFilterableFieldsCommand == null && !CanDispose)
                {
                    _saveFilterableFieldsCommand = new DelegateCommand(
                        param => SaveFilterableFields(),
                        param => CanSaveFilterableFields());
                }

                return _saveFilterableFieldsCommand;
            }
            set
            {
                _saveFilterableFieldsCommand = value;
                NotifyPropertyChanged(nameof(SaveFilterableFieldsCommand));
            }
        }

        private BaseFilterModel<Entity, IGenericTable<ITableField>> _filterModel;
        public virtual BaseFilterModel<Entity, IGenericTable<ITableField>> FilterModel
        {
            get { return _filterModel; }
            set
            {
                _filterModel = value;
                NotifyPropertyChanged(nameof(FilterModel));
            }
        }

        public virtual UserControl AdvancedFilter { get; set; }

        public string MixedFilterString { get; set; }

        private bool _hasCustomFilterableExpression;
        public bool HasCustomFilterableExpression
        {
            get { return _hasCustomFilterableExpression; }
            set
            {
                _hasCustomFilterableExpression = value;
                NotifyPropertyChanged(nameof(HasCustomFilterableExpression));
            }
        }

        private List<FilterableField<Entity>> _filterableFields;
        public virtual List<FilterableField<Entity>> FilterableFields
        {
            // The getter recreates an empty list whenever the backing field is null, so reads
            // never return null even after a null assignment.
            get { if(_filterableFields == null) { _filterableFields = new List<FilterableField<Entity>>(); } return _filterableFields; }
            set
            {
                _filterableFields = value;
                NotifyPropertyChanged(nameof(FilterableFields));
            }
        }

        private Action _filterAction;

        public Action FilterAction
        {
            get { return _filterAction; }
            set
            {
                _filterAction = value;
                NotifyPropertyChanged(nameof(FilterAction));
            }
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        public string MixedFilterDescription
        {
            get
            {
                // With active simple fields "Name" and "Code" this yields the resource text plus "
                // Name, Code"; with none, DefaultIfEmpty supplies one empty string so Aggregate
                // does not throw on an empty sequence and only the text and a trailing space
                // remain.
                return App.Resources.GetByKey("Default.Messages.Filter.Filter") + " " +
                      FilterableFields.Where(x => x.IsActive && !x.IsAdvanced).Select(x => x.FieldDisplayName).DefaultIfEmpty(string.Empty).Aggregate((current, next) => current + ", " + next);
            }
        }

        public BaseFilterViewModel(Action filterAction, bool shouldLoadAdvancedFilters = true) : base(true)
        {
            // FilterAction is assigned first, fields are built next, and saved flags are applied
            // last; loading before InitializeViewModel would find an empty list and restore
            // nothing.
            FilterAction = filterAction;
            InitializeViewModel(shouldLoadAdvancedFilters);

            LoadUserFilterableFields();
        }

        public List<Expression<Func<Entity, bool>>> GetWhereExpressions()
        {
            // Gives derived classes a hook to rebuild field predicates before they are read.
            if (HasCustomFilterableExpression)
            {
                UpdateFilterableFields();
            }

            var expressions = new List<Expression<Func<Entity, bool>>>();

            // Ungrouped simple fields only count when search text is present; they are OR-ed into
            // a single entry, so with A and B active the result gains one predicate A.Or(B) using
            // LinqKit's Or.
            if (!MixedFilterString.IsNullOrEmpty())
            {
                Expression<Func<Entity, bool>> computedPredicate = null;
                foreach (var filterableField in FilterableFields.Where(x => x.IsActive && !x.IsAdvanced && x.Group == null))
                {
                    computedPredicate = computedPredicate == null ? computedPredicate = filterableField.Predicate : computedPredicate.Or(filterableField.Predicate);
                }
                if (computedPredicate != null)
                {
                    expressions.Add(computedPredicate);
                }
            }

            // Each distinct Group value yields one OR-combined predicate over its active fields;
            // advanced fields are not excluded here.
            foreach (var filterableFieldGroup in FilterableFields.Where(x => x.IsActive && x.Group != null).GroupBy(x => x.Group))
            {
                Expression<Func<Entity, bool>> computedPredicate = null;
                foreach (var filterableField in filterableFieldGroup)
                {
                    computedPredicate = computedPredicate == null ? computedPredicate = filterableField.Predicate : computedPredicate.Or(filterableField.Predicate);
                }
                expressions.Add(computedPredicate);
            }

            // Every active advanced field becomes its own entry, whether or not it also has a
            // group.
            foreach (var filterableField in FilterableFields.Where(x => x.IsActive && x.IsAdvanced))
            {
                expressions.Add(filterableField.Predicate);
            }

            return expressions;
        }

        public virtual void UpdateFilterableFields()
        {
        }

        public virtual void ClearFilter()
        {
            MixedFilterString = string.Empty;
            // MixedFilterString is an auto-property that raises no notification itself, so the
            // change is announced here.
            NotifyPropertyChanged(nameof(MixedFilterString));

            // Rebuilds the fields with advanced filters loaded; saved user flags are not reapplied
            // because LoadUserFilterableFields is not called again.
            InitializeViewModel();
            FilterAction();
        }

        private void Filter()
        {
            FilterAction();
        }

        private void SaveFilterableFields()
        {
            // Nothing is saved when MongoManager reports no MongoDB available, leaving the
            // in-memory flags as the only state.
            if(MongoManager.IsThereAnyMongo() == false)
            {
                return;
            }

            int userId = SessionHandler.CurrentSession.UserId;
            var filterableFieldsDocument = new FilterableFieldsDocument();
            filterableFieldsDocument.UserId = userId;
            filterableFieldsDocument.DynaFilterableFieldsName = this.GetType().ToString().Split('.').Last();

            foreach (var filterableField in FilterableFields)
            {
                var filterableFieldDocument = new FilterableFieldDocument();
                // IndexOf returns the first position of the reference, matching the lookup
                // LoadUserFilterableFields performs.
                filterableFieldDocument.Index = FilterableFields.IndexOf(filterableField);
                filterableFieldDocument.IsActive = filterableField.IsActive;
                filterableFieldsDocument.FilterableFields.Add(filterableFieldDocument);
            }

            var client = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
            var database = client.GetDatabase("Jalvovik_Data");
            var collection = database.GetCollection<FilterableFieldsDocument>("DynaFilterableFields");

            // Removing the user's previous document for this screen before inserting keeps one
            // snapshot in normal use; DeleteOne removes at most one match.
            collection.DeleteOne(x => x.UserId == userId && x.DynaFilterableFieldsName == filterableFieldsDocument.DynaFilterableFieldsName);

            collection.InsertOne(filterableFieldsDocument);
        }

        private bool CanSaveFilterableFields()
        {
            return true;
        }

        public void LoadUserFilterableFields()
        {
            if (MongoManager.IsThereAnyMongo() == false)
            {
                return;
            }

            var client = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
            var database = client.GetDatabase("Jalvovik_Data");
            var collection = database.GetCollection<FilterableFieldsDocument>("DynaFilterableFields");

            // Selects the newest snapshot for the current user and this view model's type name; a
            // null result leaves every field as InitializeViewModel set it.
            var filterableFieldsDocument = collection.Find(x => x.UserId == SessionHandler.CurrentSession.UserId && x.DynaFilterableFieldsName == this.GetType().ToString().Split(new[] { '.' }).Last()).Sort(Builders<FilterableFieldsDocument>.Sort.Descending(x => x.DateTime)).FirstOrDefault();

            if (filterableFieldsDocument != null)
            {
                foreach (var filterableField in FilterableFields)
                {
                    // Saved entries are matched by position; stored indexes with no field at that
                    // position are never looked up, and fields without an entry keep their current
                    // state.
                    var filterableFieldDocument = filterableFieldsDocument.FilterableFields.Where(x => x.Index == FilterableFields.IndexOf(filterableField)).FirstOrDefault();
                    if (filterableFieldDocument != null)
                    {
                        FilterableFields[filterableFieldDocument.Index].IsActive = filterableFieldDocument.IsActive;
                    }
                }
            }
        }

        /// <summary>
        /// The base class is disposed first; disposedValue then makes repeated calls release
        /// nothing twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (FilterModel != null)
                    {
                        FilterModel.Dispose();
                        // Clearing through the property setter raises PropertyChanged so bindings
                        // drop the disposed model.
                        FilterModel = null;
                    }
                    if (AdvancedFilter != null)
                    {
                        (AdvancedFilter.DataContext as IDisposable).Dispose();
                    }
                }

                disposedValue = true;
            }
        }
    }
}
