/*
 * Gathers one change record's table name, time, user, operation, key values and old and new
 * property values, then flattens them into a logaudit entity. ToAudit copies the scalar fields and
 * serializes the three dictionaries to JSON. PropertyEntry objects kept in TemporaryProperties are
 * not written by ToAudit, and HasTemporaryProperties reports whether that list holds any.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Fennetix.Common.Serialization;

namespace ERP.DAL.Core.Audit;
public class AuditEntry
{
    public string TableName { get; set; }

    public DateTime DateTime { get; set; }

    public string? UserName { get; set; }

    public string OperationName { get; set; }

    public Dictionary<string, object> KeyValues { get; } = new Dictionary<string, object>();

    public Dictionary<string, object?> OldValues { get; } = new Dictionary<string, object?>();

    public Dictionary<string, object?> NewValues { get; } = new Dictionary<string, object?>();

    public List<PropertyEntry> TemporaryProperties { get; } = new List<PropertyEntry>();

    /// <summary>
    /// ToAudit copies these three unchanged into idi, idb and idsk, and any of them may be null.
    /// </summary>
    public int? Idi { get; set; }
    public long? Idb { get; set; }
    public string? Idsk { get; set; }

    public bool HasTemporaryProperties => TemporaryProperties.Any();

    public logaudit ToAudit()
    {
        var audit = new logaudit();
        audit.tablename = TableName;
        audit.datetime = DateTime;
        audit.username = UserName;
        audit.operation = OperationName;
        // KeyValues is always serialized, even when it holds no entries.
        audit.keyvalues = JsonSerialization.Serialize(KeyValues);
        // An empty OldValues or NewValues is stored as a null column instead of being serialized.
        audit.oldvalues = OldValues.Count == 0 ? null : JsonSerialization.Serialize(OldValues);
        audit.newvalues = NewValues.Count == 0 ? null : JsonSerialization.Serialize(NewValues);
        audit.idi = Idi;
        audit.idb = Idb;
        audit.idsk = Idsk;
        return audit;
    }
}
