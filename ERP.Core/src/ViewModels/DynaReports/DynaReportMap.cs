/*
 * Object model that XmlSerializer maps to and from a report map document. The root holds a list of
 * reports. Each report has a name and a list of templates. Each template carries view, query and
 * template paths, a code, a title, a description, exportable field definitions and per-culture
 * metadata. Template values are read as child elements, while exportable field and culture
 * metadata values are read as XML attributes. The only logic is the template Title getter, which
 * resolves its stored value through App.Resources.
 */
namespace ERP.Core.ViewModels.DynaReports
{
    /// <summary>
    /// The root element is matched with no namespace, and a null instance cannot be written as a
    /// nil root.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Serializable()]
    public class DynaReportMap
    {

        private DynaReportMapDynaReport[] dynaReportsField;

        /// <summary>
        /// Serialized as a DynaReports wrapper element with one DynaReport child per entry; an
        /// empty wrapper gives an empty array.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("DynaReport", IsNullable = false)]
        public DynaReportMapDynaReport[] DynaReports
        {
            get
            {
                return dynaReportsField;
            }
            set
            {
                dynaReportsField = value;
            }
        }
    }

    /// <summary>
    /// One report entry, read from a DynaReport element under the DynaReports wrapper.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Serializable()]
    public class DynaReportMapDynaReport
    {

        private string nameField;

        private DynaReportMapDynaReportTemplate[] templatesField;

        /// <summary>
        /// Carries no XML attribute marker, so it maps to a Name child element rather than an
        /// attribute.
        /// </summary>
        public string Name
        {
            get
            {
                return nameField;
            }
            set
            {
                nameField = value;
            }
        }

        /// <summary>
        /// Items come from Template elements under a Templates wrapper; the order in the document
        /// is kept in the array.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Template", IsNullable = false)]
        public DynaReportMapDynaReportTemplate[] Templates
        {
            get
            {
                return templatesField;
            }
            set
            {
                templatesField = value;
            }
        }
    }

    /// <summary>
    /// One template of a report. Every property here maps to a child element named after the
    /// property, not the private field. So the codeField value is read from UniqueCode, and
    /// templateRelativePathField is read from TemplateQueryRelativePath.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Serializable()]
    public class DynaReportMapDynaReportTemplate
    {

        private bool isBaseField;

        private string viewNameField;

        private string queryRelativePathField;

        private string templateRelativePathField;

        private string codeField;

        private string titleField;

        private string descriptionField;

        private DynaReportMapDynaReportTemplateExportableField[] exportableFieldsField;

        private DynaReportMapDynaReportTemplateCultureMetadata[] CultureMetadataField;

        /// <summary>
        /// An absent IsBase element leaves the default of false.
        /// </summary>
        public bool IsBase
        {
            get
            {
                return isBaseField;
            }
            set
            {
                isBaseField = value;
            }
        }

        public string ViewName
        {
            get
            {
                return viewNameField;
            }
            set
            {
                viewNameField = value;
            }
        }

        public string QueryRelativePath
        {
            get
            {
                return queryRelativePathField;
            }
            set
            {
                queryRelativePathField = value;
            }
        }

        /// <summary>
        /// The element name follows this property, so XML must use TemplateQueryRelativePath even
        /// though the backing field is named differently.
        /// </summary>
        public string TemplateQueryRelativePath
        {
            get
            {
                return templateRelativePathField;
            }
            set
            {
                templateRelativePathField = value;
            }
        }

        /// <summary>
        /// The getter treats the stored value as a resource key and returns the resource text when
        /// it is non-blank. Otherwise it returns the stored value itself. For example, with a
        /// stored key whose resource resolves to "Stock", the getter returns "Stock". If the lookup
        /// returns empty or whitespace, the key comes back unchanged. Because XmlSerializer reads
        /// this getter when writing, a serialized map holds the resolved text rather than the
        /// original key.
        /// </summary>
        public string Title
        {
            get
            {
                var resource = App.Resources.GetByKey(titleField);

                return string.IsNullOrWhiteSpace(resource) ? titleField : resource;
            }
            set
            {
                titleField = value;
            }
        }

        /// <summary>
        /// Reads and writes the UniqueCode element, backed by codeField.
        /// </summary>
        public string UniqueCode
        {
            get
            {
                return codeField;
            }
            set
            {
                codeField = value;
            }
        }

        public string Description
        {
            get
            {
                return descriptionField;
            }
            set
            {
                descriptionField = value;
            }
        }

        /// <summary>
        /// Items come from ExportableField elements under an ExportableFields wrapper, one array
        /// entry per element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("ExportableField", IsNullable = false)]
        public DynaReportMapDynaReportTemplateExportableField[] ExportableFields
        {
            get
            {
                return exportableFieldsField;
            }
            set
            {
                exportableFieldsField = value;
            }
        }

        /// <summary>
        /// Items come from CultureMetadata elements inside a CultureMetadatas wrapper. This array
        /// holds the culture-specific title and description values as given in the document.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("CultureMetadata", IsNullable = false)]
        public DynaReportMapDynaReportTemplateCultureMetadata[] CultureMetadatas
        {
            get
            {
                return CultureMetadataField;
            }
            set
            {
                CultureMetadataField = value;
            }
        }
    }

    /// <summary>
    /// One culture entry. All three values are XML attributes on a CultureMetadata element, and
    /// each is left null when its attribute is missing.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Serializable()]
    public class DynaReportMapDynaReportTemplateCultureMetadata
    {

        private string cultureField;

        private string titleField;

        private string descriptionField;

        /// <summary>
        /// Stored exactly as written in the document, with no parsing or checking against known
        /// cultures.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Culture
        {
            get
            {
                return cultureField;
            }
            set
            {
                cultureField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Title
        {
            get
            {
                return titleField;
            }
            set
            {
                titleField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description
        {
            get
            {
                return descriptionField;
            }
            set
            {
                descriptionField = value;
            }
        }
    }

    /// <summary>
    /// One exportable field of a template. Every property is an XML attribute on an ExportableField
    /// element and takes its attribute name from the property name. Missing string attributes stay
    /// null, missing bool attributes stay false, and a missing GroupIndex stays 0.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Serializable()]
    public class DynaReportMapDynaReportTemplateExportableField
    {

        private string nameField;

        private string formatField;

        private string nameResourceKeyField;

        private string databaseNameField;

        private bool isResourceKey;

        private bool forceStringConvertion;

        private string checkUserSecureField;

        private bool isKeyValue;

        private bool isPivotColumn;

        private bool isPivotValue;

        private int groupIndex;

        private string groupOp;

        private string groupOpParam1ColumnName;

        private string groupOpParam2ColumnName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return nameField;
            }
            set
            {
                nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Format
        {
            get
            {
                return formatField;
            }
            set
            {
                formatField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NameResourceKey
        {
            get
            {
                return nameResourceKeyField;
            }
            set
            {
                nameResourceKeyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DatabaseName
        {
            get
            {
                return databaseNameField;
            }
            set
            {
                databaseNameField = value;
            }
        }

        /// <summary>
        /// The attribute name keeps the property's spelling, so documents must write
        /// ForceStringConvertion exactly.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ForceStringConvertion
        {
            get
            {
                return forceStringConvertion;
            }
            set
            {
                forceStringConvertion = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsResourceKey
        {
            get
            {
                return isResourceKey;
            }
            set
            {
                isResourceKey = value;
            }
        }

        /// <summary>
        /// A plain string attribute, stored as written; the getter does no checking or resolution.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CheckUserSecureField
        {
            get
            {
                return checkUserSecureField;
            }
            set
            {
                checkUserSecureField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsKeyValue
        {
            get
            {
                return isKeyValue;
            }
            set
            {
                isKeyValue = value;
            }
        }

        /// <summary>
        /// Bool attributes must hold XML boolean text such as true, false, 1 or 0, or
        /// deserialization fails.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public bool IsPivotColumn
        {
            get
            {
                return isPivotColumn;
            }
            set
            {
                isPivotColumn = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public bool IsPivotValue
        {
            get
            {
                return isPivotValue;
            }
            set
            {
                isPivotValue = value;
            }
        }

        /// <summary>
        /// Must parse as an int; a non-numeric value makes deserialization fail, and leaving the
        /// attribute out gives 0.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public int GroupIndex
        {
            get
            {
                return groupIndex;
            }
            set
            {
                groupIndex = value;
            }
        }

        /// <summary>
        /// Kept as raw text; this class does not check it against any fixed set of values.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public string GroupOp
        {
            get
            {
                return groupOp;
            }
            set
            {
                groupOp = value;
            }
        }

        /// <summary>
        /// Like the other group parameters, this is stored as given and may be null when the
        /// attribute is absent.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public string GroupOpParam1ColumnName
        {
            get
            {
                return groupOpParam1ColumnName;
            }
            set
            {
                groupOpParam1ColumnName = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public string GroupOpParam2ColumnName
        {
            get
            {
                return groupOpParam2ColumnName;
            }
            set
            {
                groupOpParam2ColumnName = value;
            }
        }
    }
}
