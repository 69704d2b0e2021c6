/*
 * Wraps an authentication entity, a row that ties a user to one record in some table, and loads
 * that record for display. The record lives in the authentication database when DatabaseId is
 * null, or otherwise in an ERP database whose connection string is built from the matching
 * Databases row. PersonalInformationsEntity finds the record through table metadata and
 * reflection. PersonalInformationsString, Name, Surname, Email and WelcomeMessage all read from
 * it, so each read of them opens new contexts and queries again. GetEntity and GetEntities give
 * the base model untracked entities from the authentication database.
 */
using System.Data.SqlTypes;
using System;
using System.Linq;
using System.Windows;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Data.Entity;
using System.Windows.Media.Media3D;
using System.Windows.Interop;
using System.Collections;
using Image = System.Drawing.Image;
using ERP.Domain.Utilities.Images;

namespace ERP.Core.Models
{
    public class AuthenticationEntityModel : ERP.Domain.BaseModel<ERP.Database.Authentication.AuthenticationEntity, ERP.Database.IGenericTable<ERP.Database.ITableField>>
    {
        #region Properties
        /// <summary>
        /// Finds the metadata row for the entity's table by matching its class name against
        /// EntityName; First throws when no table row has that name.
        /// </summary>
        public AuthenticationTable Table
        {
            get
            {
                var type = Entity.GetType();
                // Entity classes are taken to derive directly from BaseEntity, so any deeper
                // runtime type, such as a proxy subclass, is matched by its base type's name
                // instead.
                if (type.BaseType != typeof(BaseEntity))
                {
                    return new AuthenticationDatabaseContainer().AuthenticationTables.Where(x => x.EntityName == type.BaseType.Name).First();
                }
                return new AuthenticationDatabaseContainer().AuthenticationTables.Where(x => x.EntityName == type.Name).First();

            }

        }
        /// <summary>
        /// Builds a display string from the fields flagged isDisplayValue for the entity's table,
        /// taken in DisplayValueIndex order, with their values joined by single spaces; for
        /// example, two display fields holding A and B give "A B".
        /// </summary>
        public string PersonalInformationsString
        {
            get
            {
                IEnumerable<ERP.Database.ITableField> tableFields = Enumerable.Empty<ERP.Database.ITableField>();
                string result;

                Nullable<Int32> databaseId;
                using (var authDb = new AuthenticationDatabaseContainer())
                {
                    databaseId = Entity.DatabaseId;
                    // Without a DatabaseId, the field metadata comes from the authentication
                    // database's own field table.
                    if (!databaseId.HasValue)
                    {
                        tableFields = authDb.AuthenticationTableFields.Where(x => x.TableId == Entity.TableId && x.isDisplayValue == true).OrderBy(x => x.DisplayValueIndex);
                        // Each field name is read by reflection as a property of the loaded
                        // record, and PersonalInformationsEntity is evaluated again for every
                        // field.
                        IEnumerable<String> stringFields = tableFields.Select(tableField => ERP.Domain.Utilities.Reflection.CachedLoader.LoadPropertyValue<object>(PersonalInformationsEntity, tableField.Name).ToString());
                        // String.Join enumerates the deferred query here, inside the using block,
                        // while authDb is still open.
                        result = String.Join(" ", stringFields);
                    }
                    else
                    {
                        // The Databases row supplies the connection details of the ERP database
                        // that holds the table; First throws if no row has that id.
                        Database.Authentication.Database database = authDb.Databases.First(x => x.Id == Entity.DatabaseId);
                        using (var erpDb = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(database)))
                        {
                            // Uses the same field selection as above, but reads the ERP database's
                            // TableFields, and the join runs before erpDb is disposed.
                            tableFields = erpDb.TableFields.Where(x => x.TableId == Entity.TableId && x.isDisplayValue == true).OrderBy(x => x.DisplayValueIndex);
                            IEnumerable<String> stringFields = tableFields.Select(tableField => ERP.Domain.Utilities.Reflection.CachedLoader.LoadPropertyValue<object>(PersonalInformationsEntity, tableField.Name).ToString());
                            result = String.Join(" ", stringFields);

                        }
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// Loads the record the entity points to: TableId selects the table metadata, its
        /// EntityName becomes a CLR type name, and TableRecordId is the primary key passed to Find.
        /// </summary>
        public BaseEntity PersonalInformationsEntity
        {
            get
            {
                IEnumerable<ITableField> tableFields = Enumerable.Empty<ITableField>();
                BaseEntity result = null;
                using (var authDb = new AuthenticationDatabaseContainer())
                {
                    if (!Entity.DatabaseId.HasValue)
                    {
                        var authDbContext = new AuthenticationDatabaseContainer();
                        ERP.Database.IGenericTable<ITableField> table = authDbContext.AuthenticationTables.Find(Entity.TableId);
                        // Authentication tables map to types in the ERP.Database.Authentication
                        // namespace of the ERP.Database assembly.
                        var type = Type.GetType("ERP.Database.Authentication." + table.EntityName + ", ERP.Database");
                        // The as cast yields null when Find returns nothing or returns an object
                        // that is not a BaseEntity.
                        result = authDbContext.Set(type).Find(Entity.TableRecordId) as BaseEntity;
                    }
                    else
                    {
                        Database.Authentication.Database database = authDb.Databases.First(x => x.Id == Entity.DatabaseId);
                        using (var erpDb = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(database)))
                        {
                            ERP.Database.Table table = erpDb.Tables.Find(Entity.TableId);
                            // ERP tables map to types directly in the ERP.Database namespace of
                            // the same assembly.
                            var type = Type.GetType("ERP.Database." + table.EntityName + ", ERP.Database");
                            result = erpDb.Set(type).Find(Entity.TableRecordId) as BaseEntity;
                        }
                    }
                    return result;
                }
            }
        }
        /// <summary>
        /// Picks the name-like property of whichever record type was loaded: Employee.Name,
        /// Customer.Name1 or SalesAgent.Description. Any other type, including a null record, gives
        /// an empty string.
        /// </summary>
        public string Name
        {
            get
            {
                if (PersonalInformationsEntity is ERP.Database.Authentication.Employee)
                {
                    return (PersonalInformationsEntity as ERP.Database.Authentication.Employee).Name;
                }
                else if (PersonalInformationsEntity is ERP.Database.Customer)
                {
                    return (PersonalInformationsEntity as ERP.Database.Customer).Name1;
                }
                else if (PersonalInformationsEntity is ERP.Database.SalesAgent)
                {
                    return (PersonalInformationsEntity as ERP.Database.SalesAgent).Description;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Only employees carry a surname; every other record type gives an empty string.
        /// </summary>
        public string Surname
        {
            get
            {
                if (PersonalInformationsEntity is ERP.Database.Authentication.Employee)
                {
                    return (PersonalInformationsEntity as ERP.Database.Authentication.Employee).Surname;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Email comes from the same three record types as Name, and anything else gives an empty
        /// string.
        /// </summary>
        public string Email
        {
            get
            {
                if (PersonalInformationsEntity is ERP.Database.Authentication.Employee)
                {
                    return (PersonalInformationsEntity as ERP.Database.Authentication.Employee).Email;
                }
                else if (PersonalInformationsEntity is ERP.Database.Customer)
                {
                    return (PersonalInformationsEntity as ERP.Database.Customer).Email;
                }
                else if (PersonalInformationsEntity is ERP.Database.SalesAgent)
                {
                    return (PersonalInformationsEntity as ERP.Database.SalesAgent).Email;
                }
                else { return string.Empty; }
            }
        }
        
        /// <summary>
        /// Chooses a greeting by the local hour: before 6 it is night, before 12 morning, before 18
        /// afternoon, and otherwise evening. So 05:59 gives night, 06:00 morning and 18:00 evening.
        /// The localized text then serves as a format string, with PersonalInformationsString as
        /// its first argument.
        /// </summary>
        public string WelcomeMessage
        {
            get
            {
                string greeting;
                if (DateTime.Now.Hour < 6)
                {
                    greeting = App.Resources.GetByKey("Dialogs.GoodNight.Message.Text");
                }
                else if (DateTime.Now.Hour < 12)
                {
                    greeting = App.Resources.GetByKey("Dialogs.GoodMorning.Message.Text");
                }
                else if (DateTime.Now.Hour < 18)
                {
                    greeting = App.Resources.GetByKey("Dialogs.GoodAfternoon.Message.Text");
                }
                else
                {
                    greeting = App.Resources.GetByKey("Dialogs.GoodEvening.Message.Text");
                }
                return string.Format(greeting, PersonalInformationsString);

            }
        }

        #endregion
        #region Constructors
        public AuthenticationEntityModel() { }

        /// <summary>
        /// A null argument is replaced by a fresh AuthenticationEntity before it reaches the base
        /// model.
        /// </summary>
        public AuthenticationEntityModel(AuthenticationEntity entity = null) : base(entity ?? new AuthenticationEntity())
        {

        }

        #endregion

        #region Methods
        /// <summary>
        /// Applies each include path to the query, then returns the matching row untracked, or null
        /// when no row has that id. AsNoTracking keeps the result detached from the context, which
        /// is disposed on return.
        /// </summary>
        public override AuthenticationEntity GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using var dbContext = new AuthenticationDatabaseContainer();
            IQueryable<AuthenticationEntity> collection = dbContext.AuthenticationEntities;
            if (defaultIncludes is not null)
            {
                foreach (var include in defaultIncludes)
                {
                    collection = collection.Include(include);
                }
            }
            return collection.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
        }
        public override IEnumerable<AuthenticationEntity> GetEntities(System.Linq.Expressions.Expression<Func<AuthenticationEntity, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using var dbContext = new AuthenticationDatabaseContainer();
            IQueryable<AuthenticationEntity> collection = dbContext.AuthenticationEntities;
            if (defaultIncludes is not null)
            {
                foreach (var include in defaultIncludes)
                {
                    collection = collection.Include(include);
                }
            }
            // ToList runs the query before the using declaration disposes the context; returning
            // the bare query would defer its execution past that point.
            return collection.Where(predicate).AsNoTracking().ToList().AsEnumerable();

        }

        #endregion

        
    }

}
