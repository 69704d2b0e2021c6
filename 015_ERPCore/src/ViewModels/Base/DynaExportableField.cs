using ERP.Database;
using ERP.Domain;
using ERP.Domain.Interfaces;
using MongoDB.Bson.Serialization.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.Base
{
    /// <summary>
    /// Column definition for a dynamic export: a translated header, a selector expression run
    /// against the entity model, a position and a visibility flag.
    /// </summary>
    public class DynaExportableField<Entity, EntityModel> : INotifyPropertyChangedExtension
        where Entity : BaseEntity
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
    {
        public string Translated { get; set; }
        public Expression<Func<EntityModel, object>> Value { get; set; }

        public int Sequence { get; set; }

        public bool IsVisible { get; set; }

        /// <summary>
        /// New fields always start visible; visibility and sequence are later changed per user.
        /// </summary>
        public DynaExportableField(string translatedString, Expression<Func<EntityModel, object>> value, int sequence)
        {
            Translated = translatedString;
            Value = value;

            Sequence = sequence;
            IsVisible = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Extra elements in stored documents are ignored, so fields removed from this class do not
    /// break deserialization of older saved documents.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class DynaExportableFieldsDocument
    {
        public int UserId { get; set; }
        public string DynaExportableFieldsName { get; set; }
        public DateTime DateTime { get; set; }
        public List<DynaExportableFieldDocument> dynaExportableFields { get; set; }

        public DynaExportableFieldsDocument()
        {
            dynaExportableFields = new List<DynaExportableFieldDocument>();

            // Local time of creation; the saved document keeps it unless it is overwritten before
            // storing.
            this.DateTime = DateTime.Now;
        }
    }

    /// <summary>
    /// Stored form of one column; the selector expression itself is not persisted, only a name to
    /// match it against.
    /// </summary>
    public class DynaExportableFieldDocument
    {
        public string Name { get; set; }
        public string Translated { get; set; }

        public int Sequence { get; set; }

        public bool IsVisible { get; set; }
    }
}
