using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using MongoDB.Driver;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Export of a view list: the columns (<see cref="ExportableFields"/>) each screen declares in
    /// <see cref="LoadExportableFields"/>, shown, hidden and ordered per user (kept in MongoDB), and
    /// written for the list's rows to a spreadsheet that is then opened.
    /// </summary>
    public class BaseViewExportViewModel<ViewItem> : BaseViewModel
        where ViewItem : class
    {
        private ObservableCollection<BaseViewExportableField<ViewItem>> _exportableFields;

        public IEnumerable<ViewItem> ItemsCollection { get; protected set; }

        /// <summary>
        /// The page size of the list the export was opened from (0 for every row).
        /// </summary>
        public int PageLimit { get; set; }

        public ObservableCollection<BaseViewExportableField<ViewItem>> ExportableFields
        {
            get { return _exportableFields ?? (_exportableFields = new ObservableCollection<BaseViewExportableField<ViewItem>>()); }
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
        public DelegateCommand SaveExportableFieldsCommand => _saveExportableFieldsCommand ?? (_saveExportableFieldsCommand = new DelegateCommand(param => SaveUserBaseViewExportableFields()));

        /// <summary>
        /// For the exports that declare their columns before they are given the items.
        /// </summary>
        public BaseViewExportViewModel() : this(null)
        {
        }

        public BaseViewExportViewModel(IEnumerable<ViewItem> itemsCollection) : base(true)
        {
            ApplicationFunctionalityString = "Export";
            ItemsCollection = itemsCollection;
        }

        /// <summary>
        /// The filter of the list the export was opened from.
        /// </summary>
        public BaseViewModel FilterViewModel { get; set; }

        /// <summary>
        /// Declares the columns; the base starts from an empty list.
        /// </summary>
        public virtual void LoadExportableFields()
        {
            ExportableFields = new ObservableCollection<BaseViewExportableField<ViewItem>>();
        }

        private string _documentName => GetType().ToString().Split('.').Last();

        /// <summary>
        /// Declares the columns, then applies the user's newest saved choice: fields are matched by
        /// their selector, take the saved visibility and position, and are put in that order.
        /// </summary>
        public void LoadUserBaseViewExportableFields()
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
            ExportableFields = new ObservableCollection<BaseViewExportableField<ViewItem>>(ExportableFields.OrderBy(x => x.Sequence));
        }

        public void SaveUserBaseViewExportableFields()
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

        public virtual bool CanExport()
        {
            return ExportableFields.Any(x => x.IsVisible);
        }

        /// <summary>
        /// Writes the visible columns, in their order, for every row of the list and opens the file.
        /// </summary>
        public virtual void Export()
        {
            try
            {
                var columns = ExportableFields.Where(x => x.IsVisible).OrderBy(x => x.Sequence)
                    .Select(field => new KeyValuePair<string, Func<object, object>>(field.Translated, record => field.GetValue(record as ViewItem)));
                var exporter = ExportColumns.BuildExporter<ViewItem>((ItemsCollection ?? Enumerable.Empty<ViewItem>()).Cast<object>(), columns);
                var fileName = $"{typeof(ViewItem).Name}_{DateTime.Now:yyyyMMdd}_{DateTime.Now:HHmmss}";
                ERP.Domain.Components.Exporter.Exporter.Export(exporter, null, fileName: fileName, callback: path =>
                {
                    if (path != null)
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
