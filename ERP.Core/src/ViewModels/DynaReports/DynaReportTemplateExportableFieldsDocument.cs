/*
 * Holds a stored record of one template's selected and available exportable fields, tagged with a
 * user id and a timestamp. Unknown extra elements in stored documents are ignored when they are
 * read. The constructor starts both lists empty, so they are never null on a new instance, and
 * stamps the local time.
 */
using MongoDB.Bson.Serialization.Attributes;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaReports
{
    [BsonIgnoreExtraElements]
    public class DynaReportTemplateExportableFieldsDocument
    {
        public int UserId { get; set; }
        public DateTime DateTime { get; set; }
        public string TemplateCode { get; set; }
        public List<DynaReportTemplateExportableFieldDocument> SelectedDynaReportTemplateExportableFields { get; set; }
        public List<DynaReportTemplateExportableFieldDocument> AvailableDynaReportTemplateExportableFields { get; set; }

        public DynaReportTemplateExportableFieldsDocument()
        {
            SelectedDynaReportTemplateExportableFields = new List<DynaReportTemplateExportableFieldDocument>();
            AvailableDynaReportTemplateExportableFields = new List<DynaReportTemplateExportableFieldDocument>();
            // Local time at construction; the serializer sets properties after the constructor
            // runs, so a stored value replaces it on read.
            DateTime = DateTime.Now;
        }
    }

    public class DynaReportTemplateExportableFieldDocument
    {
        private string _translated;

        public string Name { get; set; }
        public string Translated
        {
            get => _translated;
            set => _translated = value;
        }
    }
}
