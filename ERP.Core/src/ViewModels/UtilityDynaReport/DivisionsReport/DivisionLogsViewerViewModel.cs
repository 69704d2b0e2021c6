/*
 * Loads the division log documents from MongoDB once, in the constructor, and exposes the one the
 * user selects with change notification. When no MongoDB is available, the list is simply empty.
 */
using ERP.Core.Helpers;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components;
using MongoDB.Driver;
using System.Collections.Generic;
using System.Configuration;

namespace ERP.Core.ViewModels.UtilityDynaReport.DivisionsReport
{
    /// <summary>
    /// The logs that clearing divisions wrote to the document database, newest first.
    /// </summary>
    public class DivisionLogsViewerViewModel : BaseViewModel
    {
        private DeckerDocument _selectedLog;

        public List<DeckerDocument> Logs { get; }

        public DeckerDocument SelectedLog
        {
            get => _selectedLog;
            set
            {
                _selectedLog = value;
                NotifyPropertyChanged(nameof(SelectedLog));
            }
        }

        public DivisionLogsViewerViewModel()
        {
            // The query runs synchronously here, so building this view model waits for the
            // database. Logs has no setter and is never refreshed afterwards.
            Logs = MongoManager.IsThereAnyMongo() ? _getLogs() : new List<DeckerDocument>();
        }

        private static List<DeckerDocument> _getLogs()
        {
            var client = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
            var collection = client.GetDatabase(DivisionHelper.databaseName).GetCollection<DeckerDocument>(DivisionHelper.collectionName);

            // The empty filter matches every document, and ToList pulls them all into memory.
            return collection.Find(FilterDefinition<DeckerDocument>.Empty).SortByDescending(x => x.DateTime).ToList();
        }
    }
}
