using System.Collections.Concurrent;
using System.Linq;
using ERP.Database;

namespace ERP.Domain.ComboBoxItems
{
    /// <summary>
    /// The ids of combo box items, found by their resource key
    /// ("ComboBoxes.{combo box}.Items.{item}") and read once per database; 0 where the database
    /// has no such item.
    /// </summary>
    public static class ComboBoxItemIds
    {
        private static readonly ConcurrentDictionary<string, int> _ids = new ConcurrentDictionary<string, int>();

        public static string ResourceKey(string comboBox, string item) => $"ComboBoxes.{comboBox}.Items.{item}";

        public static int Get(string comboBox, string item)
        {
            string connectionString = DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;
            string key = ResourceKey(comboBox, item);
            return _ids.GetOrAdd(connectionString + "|" + key, _ =>
            {
                using (var dbContext = new ErpDatabaseContainer(connectionString))
                {
                    return dbContext.ComboBoxItems
                        .Where(x => x.NameResourceKey == key && !x.IsDeleted)
                        .Select(x => (int?)x.Id)
                        .FirstOrDefault() ?? 0;
                }
            });
        }

        /// <summary>
        /// Forgets the ids read.
        /// </summary>
        public static void ClearCache() => _ids.Clear();
    }
}
