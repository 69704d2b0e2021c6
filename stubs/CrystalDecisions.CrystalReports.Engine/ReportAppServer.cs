// Stand-in for the Crystal Reports report application server model (not on NuGet): the SQL command tables a report reads, and the controller that swaps them.
using System;
using System.Collections.Generic;
using CrystalDecisions.ReportAppServer.Controllers;
using CrystalDecisions.ReportAppServer.DataDefModel;

namespace CrystalDecisions.ReportAppServer.DataDefModel
{
    /// <summary>Connection attributes, by name; a value may be another bag.</summary>
    public class PropertyBag : Dictionary<string, object>
    {
    }

    public class Table
    {
        public string Name { get; set; }

        public PropertyBag Attributes { get; set; } = new PropertyBag();

        /// <summary>A copy of the table; a deep copy also copies its attributes.</summary>
        public virtual object Clone(bool deepClone)
        {
            var copy = (Table)MemberwiseClone();
            if (deepClone)
            {
                copy.Attributes = new PropertyBag();
                foreach (var pair in Attributes)
                    copy.Attributes.Add(pair.Key, pair.Value);
            }
            return copy;
        }
    }

    /// <summary>A table whose rows come from an SQL command.</summary>
    public class CommandTable : Table
    {
        public string CommandText { get; set; } = string.Empty;
    }

    public class Tables : List<Table>
    {
    }

    public class Database
    {
        public Tables Tables { get; } = new Tables();
    }
}

namespace CrystalDecisions.ReportAppServer.Controllers
{
    public class DatabaseController
    {
        public DataDefModel.Database Database { get; } = new DataDefModel.Database();

        /// <summary>Puts <paramref name="newTable"/> in the place of <paramref name="oldTable"/>.</summary>
        public void SetTableLocationEx(object oldTable, object newTable)
        {
            var index = Database.Tables.IndexOf(oldTable as Table);
            if (index < 0)
                throw new ArgumentException("The table is not in the report.", nameof(oldTable));
            Database.Tables[index] = newTable as Table ?? throw new ArgumentException("Not a report table.", nameof(newTable));
        }
    }
}

namespace CrystalDecisions.ReportAppServer.ClientDoc
{
    public class ISCDReportClientDocument
    {
        public DatabaseController DatabaseController { get; } = new DatabaseController();
    }
}
