/*
 * Builds a grid header for one user's link to a table field, including the list of table fields
 * that share its group and two display names. GroupTableFields loads from the database the first
 * time it is read and keeps the result. DefaultTableFieldName and CustomizedTableFieldName turn a
 * resource key into text through the application resource "ResourceKeyToStringConverter". When
 * that conversion gives null or gives back the key itself, they fall back to the raw field name.
 * Each value is worked out once and kept in its backing field.
 * UserTableFieldApplicationFunctionality must be set before any getter runs; the constructor sets
 * it.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.String;

namespace ERP.Core.UserControls.Styles.Components
{
    public class GridHeaderGroup
    {
        /// <summary>
        /// Backing cache for GroupTableFields; null until the first read, after which the same
        /// collection instance is returned.
        /// </summary>
        private ObservableCollection<IGenericTableField<IGenericTable<ITableField>>> _groupTableFields;

        /// <summary>
        /// Predicate applied to each candidate table field. Changing it after GroupTableFields has
        /// been read has no effect, because the cached collection is not rebuilt.
        /// </summary>
        public Func<IGenericTableField<IGenericTable<ITableField>>, bool> GroupTableFieldsFilter { get; set; }

        public ObservableCollection<IGenericTableField<IGenericTable<ITableField>>> GroupTableFields
        {
            get
            {
                // Only the first read touches the database; later reads return the cached
                // collection.
                if (this._groupTableFields == null)
                {
                    TableFieldApplicationFunctionality tableFieldApplicationFunctionality;

                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        try
                        {
                            // Change detection is switched off for this read-only query, and the
                            // finally block turns it back on even when the query throws.
                            databaseContext.Configuration.AutoDetectChangesEnabled = false;

                            // Loads the linked record by the id held on
                            // UserTableFieldApplicationFunctionality, eagerly including its table
                            // field, table, foreign key table and that table's fields, with no
                            // tracking. First throws if no row has that id.
                            tableFieldApplicationFunctionality = databaseContext.TableFieldsApplicationFunctionalities.Include(tableFieldApplicationFunctionalityRemote => tableFieldApplicationFunctionalityRemote.TableField)
                                                                                                                      .Include(tableFieldApplicationFunctionalityRemote => tableFieldApplicationFunctionalityRemote.TableField.Table)
                                                                                                                      .Include(foreignKeyTableRemote => foreignKeyTableRemote.TableField.ForeignKeyTable)
                                                                                                                      .Include(tableFieldsRemote => tableFieldsRemote.TableField.ForeignKeyTable.TableFields)
                                                                                                                      .AsNoTracking()
                                                                                                                      .First(tableFieldApplicationFunctionalityRemote => tableFieldApplicationFunctionalityRemote.Id == this.UserTableFieldApplicationFunctionality.TableFieldApplicationFunctionalityId);
                        }
                        finally
                        {
                            databaseContext.Configuration.AutoDetectChangesEnabled = true;
                        }
                    }

                    // A grouped field shows every field of the same functionality, table and group
                    // under one header; an ungrouped field stands alone.
                    if (tableFieldApplicationFunctionality.Group.HasValue())
                    {
                        // The Where and Select run as a database query. Passing a Func rather than
                        // an expression binds the last Where to Enumerable.Where, so
                        // GroupTableFieldsFilter runs in memory on the fetched fields. Example:
                        // functionality 4, table 9, group "Address" matches three rows; a filter
                        // rejecting one of them leaves two fields.
                        this._groupTableFields = new ObservableCollection<IGenericTableField<IGenericTable<ITableField>>>(ErpDatabaseContainer.Create(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString).TableFieldsApplicationFunctionalities
                                                                                                                                                             .Where(x => x.ApplicationFunctionalityId == tableFieldApplicationFunctionality.ApplicationFunctionalityId
                                                                                                                                                                      && x.TableField.TableId == tableFieldApplicationFunctionality.TableField.TableId
                                                                                                                                                                      && x.Group == tableFieldApplicationFunctionality.Group)
                                                                                                                                                             .Select(x => x.TableField)
                                                                                                                                                             .Where(this.GroupTableFieldsFilter));
                    }
                    else if (this.GroupTableFieldsFilter(tableFieldApplicationFunctionality.TableField))
                    {
                        // An ungrouped field that passes the filter becomes a one-item collection.
                        this._groupTableFields = new ObservableCollection<IGenericTableField<IGenericTable<ITableField>>>()
                        {
                            tableFieldApplicationFunctionality.TableField
                        };
                    }
                    else
                    {
                        // An ungrouped field rejected by the filter yields an empty collection,
                        // which stays cached as empty.
                        this._groupTableFields = new ObservableCollection<IGenericTableField<IGenericTable<ITableField>>>();
                    }
                }

                return this._groupTableFields;
            }
        }

        /// <summary>
        /// Source record for every lazy value; the getters read its nested
        /// TableFieldApplicationFunctionality navigation directly.
        /// </summary>
        public UserTableFieldApplicationFunctionality UserTableFieldApplicationFunctionality { get; set; }

        private string _defaultTableFieldName;

        public string DefaultTableFieldName
        {
            get
            {
                // Computed once; after that the cached string is returned even if the source
                // record changes.
                if (this._defaultTableFieldName == null)
                {
                    UserTableFieldApplicationFunctionality userTableFieldApplicationFunctionality = this.UserTableFieldApplicationFunctionality;

                    // The group check here uses the navigation on the user record, not the record
                    // GroupTableFields loads.
                    if (userTableFieldApplicationFunctionality.TableFieldApplicationFunctionality.Group.HasValue())
                    {
                        object tableFieldName = (Application.Current.FindResource("ResourceKeyToStringConverter") as IValueConverter).Convert(userTableFieldApplicationFunctionality.TableFieldApplicationFunctionality.Group,
                                                                                                                                              null,
                                                                                                                                              null,
                                                                                                                                              System.Globalization.CultureInfo.CurrentCulture);

                        // A null result, or a result equal to the group key itself, counts as
                        // having no translation. Example: the converter returns "Address" for key
                        // "Address", so the table field's own Name is used instead.
                        if (tableFieldName == null || (tableFieldName != null
                               && tableFieldName.ToString() == userTableFieldApplicationFunctionality.TableFieldApplicationFunctionality.Group))
                        {
                            tableFieldName = userTableFieldApplicationFunctionality.TableFieldApplicationFunctionality.TableField.Name; ;
                        }

                        this._defaultTableFieldName = tableFieldName.ToString();
                    }
                    else
                    {
                        // Without a group, the name comes from the first field of
                        // GroupTableFields. Reading it can trigger the database load, and First
                        // needs the filtered collection to hold at least one field.
                        object tableFieldName = (Application.Current.FindResource("ResourceKeyToStringConverter") as IValueConverter).Convert(this.GroupTableFields.First().NameResourceKey,
                                                                                                                                              null,
                                                                                                                                              null,
                                                                                                                                              System.Globalization.CultureInfo.CurrentCulture);

                        if (tableFieldName == null || (tableFieldName != null
                               && tableFieldName.ToString() == this.GroupTableFields.First().NameResourceKey))
                        {
                            tableFieldName = this.GroupTableFields.First().Name; ;
                        }

                        this._defaultTableFieldName = tableFieldName.ToString();
                    }
                }

                return this._defaultTableFieldName;
            }
        }

        private string _customizedTableFieldName;

        public string CustomizedTableFieldName
        {
            get
            {
                if (this._customizedTableFieldName == null)
                {
                    UserTableFieldApplicationFunctionality userTableFieldApplicationFunctionality = this.UserTableFieldApplicationFunctionality;

                    // A name the user saved on the record wins over any resource text.
                    if (userTableFieldApplicationFunctionality.TableFieldName.HasValue())
                    {
                        this._customizedTableFieldName = userTableFieldApplicationFunctionality.TableFieldName;
                    }
                    else if (userTableFieldApplicationFunctionality.TableFieldApplicationFunctionality.Group.HasValue())
                    {
                        // Otherwise this follows the same resolution as DefaultTableFieldName,
                        // with the group key tried first.
                        object tableFieldName = (Application.Current.FindResource("ResourceKeyToStringConverter") as IValueConverter).Convert(userTableFieldApplicationFunctionality.TableFieldApplicationFunctionality.Group,
                                                                                                                                              null,
                                                                                                                                              null,
                                                                                                                                              System.Globalization.CultureInfo.CurrentCulture);

                        if (tableFieldName == null || (tableFieldName != null
                               && tableFieldName.ToString() == userTableFieldApplicationFunctionality.TableFieldApplicationFunctionality.Group))
                        {
                            tableFieldName = userTableFieldApplicationFunctionality.TableFieldApplicationFunctionality.TableField.Name; ;
                        }

                        this._customizedTableFieldName = tableFieldName.ToString();
                    }
                    else
                    {
                        // Reads the first grouped field's resource key, as DefaultTableFieldName
                        // does.
                        object tableFieldName = (Application.Current.FindResource("ResourceKeyToStringConverter") as IValueConverter).Convert(this.GroupTableFields.First().NameResourceKey,
                                                                                                                                              null,
                                                                                                                                              null,
                                                                                                                                              System.Globalization.CultureInfo.CurrentCulture);

                        if (tableFieldName == null || (tableFieldName != null
                               && tableFieldName.ToString() == this.GroupTableFields.First().NameResourceKey))
                        {
                            tableFieldName = this.GroupTableFields.First().Name; ;
                        }

                        this._customizedTableFieldName = tableFieldName.ToString();
                    }
                }

                return this._customizedTableFieldName;
            }
        }

        public GridHeaderGroup(UserTableFieldApplicationFunctionality userTableFieldApplicationFunctionality,
                               string customizedTableFieldName = null,
                               Func<IGenericTableField<IGenericTable<ITableField>>, bool> groupTableFieldsFilter = null)
        {
            this.UserTableFieldApplicationFunctionality = userTableFieldApplicationFunctionality;
            // A non-null name given here pre-fills the cache, so the CustomizedTableFieldName
            // getter returns it without computing anything. Passing null leaves the getter to
            // resolve the name itself.
            this._customizedTableFieldName = customizedTableFieldName;

            // A missing filter is replaced by one that accepts every field, so GroupTableFields
            // can always invoke the predicate.
            if (groupTableFieldsFilter == null)
            {
                this.GroupTableFieldsFilter = t =>
                {
                    return true;
                };
            }
            else
            {
                this.GroupTableFieldsFilter = groupTableFieldsFilter;
            }
        }
    }
}
