/*
 * Models one field of an authentication table and adds UI state on top of the field metadata: a
 * bound value, an export flag, visibility, enabled state and a display label. Translated looks up
 * the field's resource key and falls back to the raw field name. GetEntity and GetEntities load
 * untracked fields from the authentication database.
 */
using ERP.Database.Authentication;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using ERP.Database;
using ERP.Domain.Utilities;
namespace ERP.Core.Models
{
    public class AuthenticationTableFieldModel : ERP.Domain.BaseModel<ERP.Database.Authentication.AuthenticationTableField, ERP.Database.IGenericTable<ERP.Database.ITableField>>
    {
        private object _value;
        private bool _isExportable;
        #region Properties



        /// <summary>
        /// Setting Value raises a change notification for bindings; the value is held only in this
        /// model, not in the entity.
        /// </summary>
        public object Value { get => _value; set { _value = value; NotifyPropertyChanged(); } }
        public string Translated
        {
            get
            {
                // A null key skips the lookup. A lookup that returns the key itself counts as no
                // translation, so the field name is shown instead.
                if (Entity.NameResourceKey is not null)
                {
                    var translated = App.Resources.GetByKey(Entity.NameResourceKey);
                    if (translated == Entity.NameResourceKey)
                    {
                        return Entity.Name;
                    }
                    else
                    {
                        return translated;
                    }
                }
                return Entity.Name;
            }

        }

        /// <summary>
        /// Raises a change notification like Value does; Visibility and IsEnabled are plain
        /// auto-properties and raise none.
        /// </summary>
        public bool isExportable { get => _isExportable; set { _isExportable = value; NotifyPropertyChanged(); } }

        public Visibility Visibility { get; set; }

        public bool IsEnabled { get; set; } = true;

        #endregion
        #region Constructors
        public AuthenticationTableFieldModel() { }

        /// <summary>
        /// A null argument is replaced by a new AuthenticationTableField.
        /// </summary>
        public AuthenticationTableFieldModel(AuthenticationTableField entity = null) : base(entity??new AuthenticationTableField()) { }
        #endregion
        #region Methods

        public override AuthenticationTableField GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using var dbContext = new AuthenticationDatabaseContainer();
            IQueryable<AuthenticationTableField> collection = dbContext.AuthenticationTableFields;
            if (defaultIncludes is not null)
            {
                foreach (var include in defaultIncludes)
                {
                    collection = collection.Include(include);
                }
            }
            // The row is untracked, so it outlives the disposed context; the result is null when
            // no field has the id.
            return collection.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
        }

        public override IEnumerable<AuthenticationTableField> GetEntities(System.Linq.Expressions.Expression<Func<AuthenticationTableField, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using var dbContext = new AuthenticationDatabaseContainer();
            IQueryable<AuthenticationTableField> collection = dbContext.AuthenticationTableFields;
            if (defaultIncludes is not null)
            {
                foreach (var include in defaultIncludes)
                {
                    collection = collection.Include(include);
                }
            }
            // ToList executes the query while the context is still open.
            return collection.Where(predicate).AsNoTracking().ToList().AsEnumerable();
        }
        #endregion
    }
}
