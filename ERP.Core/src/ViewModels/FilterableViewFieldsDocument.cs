/*
 * Holds a user's saved filter field state as a MongoDB document, keyed by user id and filter set
 * name. Extra stored elements are ignored on read. A new instance starts with an empty list and
 * DateTime.Now as local time.
 */
using MongoDB.Bson.Serialization.Attributes;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    [BsonIgnoreExtraElements]
    public class FilterableViewFieldsDocument
    {
        public int UserId { get; set; }
        public string DynaFilterableFieldsName { get; set; }
        public DateTime DateTime { get; set; }
        public List<FilterableFieldDocument> FilterableFields { get; set; }

        public FilterableViewFieldsDocument()
        {

            FilterableFields = new List<FilterableFieldDocument>();
            DateTime = DateTime.Now;
        }


    }

    /// <summary>
    /// Pairs a field's Index with whether that field is active.
    /// </summary>
    public class FilterableViewFieldDocument
    {
        public int Index { get; set; }
        public bool IsActive { get; set; }
    }
}
