/*
 * Describes one audit entry: who acted and when, the table and its primary key, and dictionaries
 * of key, old and new values. OperationName has no setter and is computed from Operation on each
 * read, so it always follows the current Operation.
 */
using System;
using System.Collections.Generic;

namespace ERP.Entities.Results.General
{
    public class LogAuditResult
    {
        public long Id { get; set; }
        public string TableDescription { get; set; }
        public string OperationName
        {
            get
            {
                // The match is exact and case-sensitive: "update" gives "Modificación", but
                // "Update", any other text or null falls to the empty-string default.
                switch (Operation)
                {
                    case "insert":
                        return "Nuevo";
                    case "update":
                        return "Modificación";
                    case "delete":
                        return "Eliminación";
                    default:
                        return "";
                }
            }
        }
        public string OperationDescription { get; set; }
        public string Operation { get; set; }
        public DateTime DateTime { get; set; }
        public string UserName { get; set; }
        public string TableName { get; set; }
        public object PrimaryKey { get; set; }
        /// <summary>
        /// The three dictionaries start empty rather than null, so entries can be added without
        /// creating them first.
        /// </summary>
        public Dictionary<string, object> KeyValues { get; set; } = new Dictionary<string, object>();
        public Dictionary<string, object> OldValues { get; set; } = new Dictionary<string, object>();
        public Dictionary<string, object> NewValues { get; set; } = new Dictionary<string, object>();
    }
}
