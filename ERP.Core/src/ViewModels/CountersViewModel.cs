using System.Collections.Generic;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using User = ERP.Database.Authentication.User;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Finds the counter that numbers the documents of a table: by table and series, by the value
    /// of a condition field (the counter's ';'-separated list of values), or for a user (a counter
    /// assigned to users is theirs alone; one with no assignment is open to everyone). Null when
    /// no counter applies.
    /// </summary>
    public static class CountersViewModel
    {
        public static CounterModel GetCounter(int tableId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return GetCounter(tableId, dbContext);
            }
        }

        /// <summary>
        /// The table's counter of the series (without series when none is given) that has no
        /// condition field.
        /// </summary>
        public static CounterModel GetCounter(int tableId, ErpDatabaseContainer dbContext, int? seriesId = null)
        {
            var counter = dbContext.Counters
                .Where(x => !x.IsDeleted && x.TableId == tableId && x.ConditionTableFieldId == null && x.SeriesId == seriesId)
                .OrderBy(x => x.Id)
                .FirstOrDefault();
            return counter == null ? null : new CounterModel(counter);
        }

        /// <summary>
        /// Like <see cref="GetCounter(int, ErpDatabaseContainer, int?)"/>, the table named by its
        /// name in <c>Tables</c>.
        /// </summary>
        public static CounterModel GetCounter(string tableName, ErpDatabaseContainer dbContext)
        {
            var table = dbContext.Tables.FirstOrDefault(x => x.Name == tableName);
            return table == null ? null : GetCounter(table.Id, dbContext);
        }

        /// <summary>
        /// The table's counter without condition field that the user may use: one assigned to the
        /// user first, else one assigned to nobody.
        /// </summary>
        public static CounterModel GetCounter(int tableId, User user, ErpDatabaseContainer dbContext)
        {
            int userId = user?.Id ?? 0;
            var counters = dbContext.Counters
                .Where(x => !x.IsDeleted && x.TableId == tableId && x.ConditionTableFieldId == null)
                .OrderBy(x => x.Id)
                .ToList();
            var counterIds = counters.Select(x => x.Id).ToList();
            var assignments = dbContext.UsersCounters
                .Where(x => !x.IsDeleted && counterIds.Contains(x.CounterId))
                .ToList();

            var counter = counters.FirstOrDefault(c => assignments.Any(a => a.CounterId == c.Id && a.UserId == userId))
                ?? counters.FirstOrDefault(c => !assignments.Any(a => a.CounterId == c.Id));
            return counter == null ? null : new CounterModel(counter);
        }

        /// <summary>
        /// The table's counter on the condition field whose values hold <paramref name="value"/>
        /// (exact match), of the series; with no value, the counter on that field without values.
        /// </summary>
        public static CounterModel GetCounter(int tableId, int tableFieldId, string value, ErpDatabaseContainer dbContext, int? seriesId = null)
        {
            var counters = dbContext.Counters
                .Where(x => !x.IsDeleted && x.TableId == tableId && x.ConditionTableFieldId == tableFieldId && x.SeriesId == seriesId)
                .OrderBy(x => x.Id)
                .ToList();

            var counter = counters.FirstOrDefault(x => MatchesCondition(x, value));
            return counter == null ? null : new CounterModel(counter);
        }

        private static bool MatchesCondition(Counter counter, string value)
        {
            List<string> values = (counter.TableFieldValueConditions ?? string.Empty).Split(';').Where(x => x != string.Empty).ToList();
            return string.IsNullOrEmpty(value) ? !values.Any() : values.Any(x => x == value);
        }
    }
}
