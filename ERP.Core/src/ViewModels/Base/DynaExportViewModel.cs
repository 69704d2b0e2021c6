using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Utilities;
using MongoDB.Driver;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Export of a list of entities: the columns (<see cref="ExportableFields"/>) each screen
    /// declares in <see cref="LoadExportableFields"/> are read on the model of each row, shown,
    /// hidden and ordered per user (kept in MongoDB), and written to a spreadsheet that is then
    /// opened. The rows come from a paginator (every page, with its filters unless told
    /// otherwise), a query, or models already built.
    /// </summary>
    public class DynaExportViewModel<EntityModel, Entity> : BaseViewModel
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        private ObservableCollection<DynaExportableField<Entity, EntityModel>> _exportableFields;

        public Paginator<Entity> Paginator { get; private set; }
        public IQueryable<Entity> Query { get; private set; }
        public IEnumerable<EntityModel> Models { get; private set; }

        /// <summary>
        /// With a paginator: whether its filters limit the rows exported.
        /// </summary>
        public bool ApplyFilters { get; set; }

        /// <summary>
        /// The rows are read and written away from the calling thread.
        /// </summary>
        public bool UseLongRunningOperation { get; set; }

        /// <summary>
        /// The file written is opened.
        /// </summary>
        public bool ForceShow { get; set; }

        /// <summary>
        /// The page size of the list the export was opened from (0 for every row).
        /// </summary>
        public int PageLimit { get; set; }

        public ObservableCollection<DynaExportableField<Entity, EntityModel>> ExportableFields
        {
            get { return _exportableFields ?? (_exportableFields = new ObservableCollection<DynaExportableField<Entity, EntityModel>>()); }
            set
            {
                _exportableFields = value;
                NotifyPropertyChanged(nameof(ExportableFields));
            }
        }

        private DelegateCommand _exportCommand;
        public DelegateCommand ExportCommand => _exportCommand ?? (_exportCommand = new DelegateCommand(param => Export(), param => CanExport()));

        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(param => Cancel()));

        private DelegateCommand _saveExportableFieldsCommand;
        public DelegateCommand SaveExportableFieldsCommand => _saveExportableFieldsCommand ?? (_saveExportableFieldsCommand = new DelegateCommand(param => SaveUserDynaExportableFields()));

        private DynaExportViewModel(bool useLongRunningOperation, bool applyFilters, bool forceShow) : base(true)
        {
            ApplicationFunctionalityString = "Export";
            UseLongRunningOperation = useLongRunningOperation;
            ApplyFilters = applyFilters;
            ForceShow = forceShow;
        }

        public DynaExportViewModel(Paginator<Entity> paginator, bool useLongRunningOperation = true, bool applyFilters = true, bool forceShow = true)
            : this(useLongRunningOperation, applyFilters, forceShow)
        {
            Paginator = paginator;
        }

        public DynaExportViewModel(IQueryable<Entity> query, bool useLongRunningOperation = true, bool applyFilters = true, bool forceShow = true)
            : this(useLongRunningOperation, applyFilters, forceShow)
        {
            Query = query;
        }

        public DynaExportViewModel(IEnumerable<EntityModel> models, bool useLongRunningOperation = true, bool applyFilters = true, bool forceShow = true)
            : this(useLongRunningOperation, applyFilters, forceShow)
        {
            Models = models;
        }

        /// <summary>
        /// The model a row is exported through.
        /// </summary>
        public virtual EntityModel ModelBuilder(Entity entity = null)
        {
            return (EntityModel)Activator.CreateInstance(typeof(EntityModel), entity);
        }

        /// <summary>
        /// Declares the columns; the base starts from an empty list.
        /// </summary>
        public virtual void LoadExportableFields()
        {
            ExportableFields = new ObservableCollection<DynaExportableField<Entity, EntityModel>>();
        }

        private string _documentName => GetType().ToString().Split('.').Last();

        /// <summary>
        /// Declares the columns, then applies the user's newest saved choice: fields are matched by
        /// their selector, take the saved visibility and position, and are put in that order.
        /// </summary>
        public void LoadUserDynaExportableFields()
        {
            LoadExportableFields();
            if (!MongoManager.IsThereAnyMongo() || SessionHandler.CurrentSession == null)
                return;

            var userId = SessionHandler.CurrentSession.UserId;
            var name = _documentName;
            var saved = _getCollection().Find(x => x.UserId == userId && x.DynaExportableFieldsName == name).SortByDescending(x => x.DateTime).FirstOrDefault();
            if (saved == null)
                return;

            foreach (var field in ExportableFields)
            {
                var savedField = saved.dynaExportableFields.FirstOrDefault(x => x.Name == field.Name);
                if (savedField != null)
                {
                    field.IsVisible = savedField.IsVisible;
                    field.Sequence = savedField.Sequence;
                }
            }
            ExportableFields = new ObservableCollection<DynaExportableField<Entity, EntityModel>>(ExportableFields.OrderBy(x => x.Sequence));
        }

        public void SaveUserDynaExportableFields()
        {
            if (!MongoManager.IsThereAnyMongo() || SessionHandler.CurrentSession == null)
                return;

            var document = new DynaExportableFieldsDocument
            {
                UserId = SessionHandler.CurrentSession.UserId,
                DynaExportableFieldsName = _documentName
            };
            foreach (var field in ExportableFields)
            {
                document.dynaExportableFields.Add(new DynaExportableFieldDocument
                {
                    Name = field.Name,
                    Translated = field.Translated,
                    Sequence = field.Sequence,
                    IsVisible = field.IsVisible
                });
            }
            var collection = _getCollection();
            collection.DeleteOne(x => x.UserId == document.UserId && x.DynaExportableFieldsName == document.DynaExportableFieldsName);
            collection.InsertOne(document);
        }

        private static IMongoCollection<DynaExportableFieldsDocument> _getCollection()
        {
            var client = new MongoClient(System.Configuration.ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
            return client.GetDatabase("Jalvovik_Data").GetCollection<DynaExportableFieldsDocument>("DynaExportableFields");
        }

        /// <summary>
        /// The models of the rows exported: those given, or one per row of the query or of every
        /// page of the paginator.
        /// </summary>
        public virtual IEnumerable<EntityModel> GetExportedModels()
        {
            if (Models != null)
                return Models;

            IQueryable<Entity> query = Query;
            if (query == null && Paginator != null)
                query = ApplyFilters ? Paginator.QueryBuilder.Query : Paginator.QueryBuilder.BuildQuery();
            if (query == null)
                return Enumerable.Empty<EntityModel>();
            return query.ToList().Select(entity => ModelBuilder(entity)).ToList();
        }

        public virtual bool CanExport()
        {
            return ExportableFields.Any(x => x.IsVisible);
        }

        /// <summary>
        /// Writes the visible columns, in their order, for every exported row.
        /// </summary>
        public virtual void Export()
        {
            if (UseLongRunningOperation)
                Task.Run(() => _export());
            else
                _export();
        }

        private void _export()
        {
            try
            {
                var columns = ExportableFields.Where(x => x.IsVisible).OrderBy(x => x.Sequence)
                    .Select(field => new KeyValuePair<string, Func<object, object>>(field.Translated, record => field.GetValue(record as EntityModel)))
                    .ToList();
                var exporter = ExportColumns.BuildExporter<EntityModel>(GetExportedModels().Cast<object>(), columns);
                var fileName = $"{typeof(Entity).Name}_{DateTime.Now:yyyyMMdd}_{DateTime.Now:HHmmss}";
                ERP.Domain.Components.Exporter.Exporter.Export(exporter, null, fileName: fileName, callback: path =>
                {
                    if (path != null && ForceShow)
                        new[] { path }.StartAll();
                });
            }
            catch (Exception e)
            {
                App.LogException(e);
            }
        }

        public virtual void Cancel()
        {
            Window?.Close();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                _exportCommand = null;
                _cancelCommand = null;
                _saveExportableFieldsCommand = null;
            }
        }
    }
}
