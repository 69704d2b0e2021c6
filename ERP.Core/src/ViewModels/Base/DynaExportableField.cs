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
        /// The position is the order given, or the index in the field's group where a screen
        /// numbers its columns that way.
        /// </summary>
        public DynaExportableField(string header, Expression<Func<EntityModel, object>> value, int order = 0, int? groupIndex = null)
        {
            Translated = header;
            Value = value;

            Sequence = groupIndex ?? order;
            IsVisible = true;
        }

        /// <summary>
        /// The name a user's saved choice is matched by: the selector's text.
        /// </summary>
        public string Name => Value?.Body.ToString();

        private Func<EntityModel, object> _compiledValue;

        /// <summary>
        /// The column's value for one model; a selector that fails on it (a missing related row)
        /// gives an empty cell.
        /// </summary>
        public object GetValue(EntityModel model)
        {
            if (model == null || Value == null)
                return null;
            if (_compiledValue == null)
                _compiledValue = Value.Compile();
            try
            {
                return _compiledValue(model);
            }
            catch (NullReferenceException)
            {
                return null;
            }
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
