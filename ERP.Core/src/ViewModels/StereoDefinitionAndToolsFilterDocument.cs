using MongoDB.Bson.Serialization.Attributes;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// A user's saved status filter of one grid of the stereo definitions and tools management.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class StereoDefinitionAndToolsFilterDocument
    {
        public int UserId { get; set; }
        public string DynaGridName { get; set; }
        public List<StereoDefinitionAndToolsFilterableFieldDocument> FilterableFields { get; set; }

        public StereoDefinitionAndToolsFilterDocument()
        {
            FilterableFields = new List<StereoDefinitionAndToolsFilterableFieldDocument>();
        }
    }

    public class StereoDefinitionAndToolsFilterableFieldDocument
    {
        /// <summary>
        /// Which status list the ids belong to (a StereoDefinitionsAndToolsTypeEnum value).
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// The selected ids joined with ";".
        /// </summary>
        public string TableRecordIds { get; set; }
    }
}
