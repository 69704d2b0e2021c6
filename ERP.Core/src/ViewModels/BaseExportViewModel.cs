/*
 * Drives an export dialog in which the user builds a list of table fields, picks a format exporter
 * (XLS or PDF) and runs the export. Selecting a format creates a fresh exporter of that type and a
 * matching user control loaded by name, binds them and places the control in DynamicContent. The
 * Exporter property reads that control's DataContext, attaches the export table for the entity,
 * the data source and the resources, and caches the result. Export adds the chosen fields to that
 * cached exporter, builds a file name and starts the export; its completion callback clears the
 * cache and opens the produced file. Cancel either asks to cancel the running operation group or
 * closes the dialog.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Commands;

using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

using ERP.Core.ViewModels.Base;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Database;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.String;
using ERP.Domain.Utilities.Reflection;
using ERP.Domain.Utilities.Threading;
using ERP.Core.Models;
using ERP.Core.UserControls.Exporter;
using System.Linq.Expressions;
using ERP.Core.ViewModels.Dialogs;
using ERP.Core.UserControls.Dialogs;

namespace ERP.Core.ViewModels
{
    public class BaseExportViewModel<EntityModel, Entity> : BaseViewModel, IExportViewModel<EntityModel, Entity>
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        #region Commands

        /// <summary>
        /// Each command is created on first read and then cached, so every binding gets the same
        /// instance. Execution and can-execute are routed to the overridable or private callbacks
        /// further down.
        /// </summary>
        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(
                        param =>
                        {
                            Cancel();
                        },
                        param => { return CanCancel(); }
                    );
                }

                return _cancelCommand;
            }
        }

        private DelegateCommand _exportCommand;
        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                {
                    _exportCommand = new DelegateCommand(
                        param =>
                        {
                            Export();
                        },
                        param => { return CanExport(); }
                    );
                }

                return _exportCommand;
            }
        }

        private DelegateCommand _addToExportListCommand;
        public DelegateCommand AddToExportListCommand
        {
            get
            {
                if (_addToExportListCommand == null)
                {
                    _addToExportListCommand = new DelegateCommand(
                        param =>
                        {
                            AddToExportList(param);
                        },
                        param => { return CanAddToExportList(param); }
                    );
                }

                return _addToExportListCommand;
            }
        }

        private DelegateCommand _removeFromExportListCommand;
        public DelegateCommand RemoveFromExportListCommand
        {
            get
            {
                if (_removeFromExportListCommand == null)
                {
                    _removeFromExportListCommand = new DelegateCommand(
                        param =>
                        {
                            RemoveFromExportList(param);
                        },
                        param => { return CanRemoveFromExportList(param); }
                    );
                }

                return _removeFromExportListCommand;
            }
        }

        #endregion

        #region Export

        /// <summary>
        /// Handed to the exporter unchanged at the start of Export; it stays null if nothing sets
        /// it.
        /// </summary>
        public List<string> ColumnDimensions { get; set; }

        private ObservableCollection<TableFieldModel> _exportableFields;
        /// <summary>
        /// Holds the fields the user has chosen, in the order they were added. Export appends them
        /// to the exporter's DynamicTableFields.
        /// </summary>
        public ObservableCollection<TableFieldModel> ExportableFields
        {
            get
            {
                if (_exportableFields == null)
                {
                    _exportableFields = new ObservableCollection<TableFieldModel>();
                }

                return _exportableFields;
            }
        }

        #region Export file format selection

        private ObservableCollection<IGenericFormatExporter<Entity>> _availableFormatExporters;
        public ObservableCollection<IGenericFormatExporter<Entity>> AvailableFormatExporters
        {
            get
            {
                if (_availableFormatExporters == null)
                {
                    // The list is built once, with XLS first and PDF second. These instances are
                    // only used for display and type matching; the setter creates the working
                    // exporter separately.
                    _availableFormatExporters = new ObservableCollection<IGenericFormatExporter<Entity>>();
                    _availableFormatExporters.Add(new XlsExporter<Entity>());
                    _availableFormatExporters.Add(new PdfExporter<Entity>());
                }

                return _availableFormatExporters;
            }
        }

        /// <summary>
        /// Compared by exact runtime type, so a subclass of an available exporter type does not
        /// match.
        /// </summary>
        public Type SelectedFormatExporterDefaultType { get; set; }
        public IGenericFormatExporter<Entity> _selectedFormatExporter;
        public IGenericFormatExporter<Entity> SelectedFormatExporter
        {
            get
            {
                // If no default type was given, or none matches, FirstOrDefault yields null, the
                // setter skips building a view, and this lookup is repeated on every read.
                if (_selectedFormatExporter == default)
                {
                    SelectedFormatExporter = AvailableFormatExporters.FirstOrDefault(x => x.GetType() == SelectedFormatExporterDefaultType);
                }

                return _selectedFormatExporter;
            }

            set
            {
                _selectedFormatExporter = value;

                // Settings the DynamicContent and the Exporter viewmodel
                if (_selectedFormatExporter != default)
                {
                    var exporterType = _selectedFormatExporter.GetType();
                    // A new instance of the selected type becomes the view's DataContext, rather
                    // than the list item itself, so the exporter type needs a parameterless
                    // constructor. This new object is the one the Exporter property later reads
                    // back from the view.
                    var exporterObject = Activator.CreateInstance(exporterType);

                    // The view type name is built from ShortName; for example, ShortName "Pdf"
                    // gives "ERP.Core.UserControls.Exporter.PdfExporter", loaded from the
                    // "ERP.Core" assembly. That name must resolve to a UserControl type, because
                    // the next lines use the cast result without a null check.
                    var exporterViewType = CachedLoader.LoadType("ERP.Core.UserControls.Exporter." + _selectedFormatExporter.ShortName + "Exporter", "ERP.Core");
                    var exporterView = Activator.CreateInstance(exporterViewType) as UserControl;

                    exporterView.DataContext = exporterObject;
                    DynamicContent = exporterView;
                    NotifyPropertyChanged("IsExportButtonEnabled");
                    NotifyPropertyChanged("IsCancelButtonEnabled");
                }

                NotifyPropertyChanged("SelectedFormatExporter");
            }
        }

        #endregion

        public BaseViewModel SourceViewModel { get; private set; }
        public virtual object DataSource { get; set; }

        public IGenericFormatExporter<Entity> _exporter;
        /// <summary>
        /// Lazily built from the current view. This requires DynamicContent to be a UserControl
        /// whose DataContext implements IGenericFormatExporter&lt;Entity&gt;. First throws if no
        /// Tables row has an EntityName equal to the Entity type's name.
        /// </summary>
        public IGenericFormatExporter<Entity> Exporter
        {
            get
            {
                if (_exporter == null)
                {
                    var exporterObject = (DynamicContent as UserControl).DataContext;
                    var exporter = exporterObject as IGenericFormatExporter<Entity>;

                    var entityName = typeof(Entity).Name;
                    // The database context is opened only for the table lookup and is disposed
                    // before the exporter is used.
                    using (var dbContext = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        exporter.ExportTable = dbContext.Tables.First(x => x.EntityName == entityName);
                    }

                    // Each rebuild starts with an empty field list, so fields from an earlier
                    // export do not carry over into the next one.
                    exporter.DynamicTableFields = new List<BaseModel<TableField, IGenericTable<ITableField>>>();

                    exporter.DataSource = DataSource;
                    exporter.Resources = App.Resources;

                    _exporter = exporter;
                }

                return _exporter;
            }

            // The assigned value is ignored: any assignment, including default, only clears the
            // cache. The next read rebuilds from the same view DataContext object, with a fresh
            // field list.
            set
            {
                _exporter = null;
                NotifyPropertyChanged("Exporter");
                NotifyPropertyChanged("IsExportButtonEnabled");
            }
        }

        private object _dynamicContent;
        public object DynamicContent
        {
            get { return _dynamicContent; }
            set
            {
                _dynamicContent = value;
                NotifyPropertyChanged("DynamicContent");
                NotifyPropertyChanged("IsExportButtonEnabled");
                NotifyPropertyChanged("IsCancelButtonEnabled");
            }
        }

        /// <summary>
        /// Export stays enabled only while there is a view and no cached exporter. Reading Exporter
        /// fills the cache, so after Export starts the button stays disabled until the setter
        /// clears the cache.
        /// </summary>
        public bool IsExportButtonEnabled => DynamicContent != default && _exporter == default;
        public bool IsCancelButtonEnabled => true;

        #endregion

        /// <summary>
        /// The data source and source view model are stored for later use. DataSource is read only
        /// when the Exporter cache is built.
        /// </summary>
        public BaseExportViewModel(object dataSource, BaseViewModel sourceViewModel = default, Type selectedFormatExporterDefaultType = default) : base(true)
        {
            ApplicationFunctionalityString = "Export";
            DataSource = dataSource;
            SourceViewModel = sourceViewModel;
            SelectedFormatExporterDefaultType = selectedFormatExporterDefaultType;
        }

        /// <summary>
        /// For each distinct non-null group among the user's fields, this adds an entry for every
        /// field of that group in fields whose Id is not already a key, copying UserId and
        /// SortIndex from the first user field in that group. For example, if the user has one
        /// field in group "A" and fields holds three "A" fields, the two missing ones are added
        /// with that field's SortIndex. ToDictionary throws if two user fields share a
        /// TableFieldId.
        /// </summary>
        private void _addOtherUserFieldsOfTheSameGroup(List<UserTableFieldApplicationFunctionality> userFields,
            List<TableFieldApplicationFunctionality> fields)
        {
            Dictionary<int, UserTableFieldApplicationFunctionality> userFieldsDict = userFields.ToDictionary(
                x => x.TableFieldApplicationFunctionality.TableFieldId);

            var userGroupNames = userFields
                .Where(x => x.TableFieldApplicationFunctionality.Group != default)
                .Select(x => x.TableFieldApplicationFunctionality.Group).Distinct();

            foreach (var groupName in userGroupNames)
            {
                var fieldsOfTheSameGroup = fields.Where(x => x.Group == groupName);
                var userField = userFields
                    .Where(x => x.TableFieldApplicationFunctionality.Group == groupName)
                    .First();

                foreach (var field in fieldsOfTheSameGroup)
                {
                    if (!userFieldsDict.ContainsKey(field.Id))
                    {
                        userFields.Add(new UserTableFieldApplicationFunctionality()
                        {
                            UserId = userField.UserId,
                            TableFieldApplicationFunctionality = field,
                            SortIndex = userField.SortIndex
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Returns the distinct tables that own fields linked to the named functionality, where a
        /// field either belongs to the main table or has a foreign key to it. The query is
        /// deferred, so it must be enumerated before usedDbContext is disposed.
        /// </summary>
        private IEnumerable<Table> _getExportableTables(string entityName, string applicationFunctionalityName, ErpDatabaseContainer usedDbContext)
        {
            // Getting the tables of the exportable fields
            var mainTable = usedDbContext.Tables.First(x => x.EntityName == entityName);
            var userId = SessionHandler.GetUser().Id;

            var exportableFields = usedDbContext.TableFieldsApplicationFunctionalities.Where(
                tableFieldAppliacationFunctionality =>
                    (
                        tableFieldAppliacationFunctionality.ApplicationFunctionality.Name ==
                        applicationFunctionalityName &&
                        (
                            tableFieldAppliacationFunctionality.TableField.ForeignKeyTableId ==
                            mainTable.Id ||
                            tableFieldAppliacationFunctionality.TableField.TableId == mainTable.Id
                        )
                    )
            ).Select(x => x.TableField.Table).Distinct();
            return exportableFields;
        }

        #region Export Callbacks

        public virtual bool CanExport()
        {
            return true;
        }

        public virtual void Export()
        {
            try
            {
                // Building the exporter
                Exporter.ColumnDimensions = ColumnDimensions;
                NotifyPropertyChanged("IsExportButtonEnabled");

                // Fields are appended to the cached exporter. That cache is cleared only in the
                // completion callback, so the export button stays disabled until then; a second
                // Export before completion would add the same fields again.
                foreach (var field in ExportableFields)
                {
                    Exporter.DynamicTableFields.Add(field);
                }

                // Building custom export filename
                var exportFileName = string.Empty;
                // A custom name from the exporter takes precedence; otherwise the name is derived
                // from the tables of the chosen fields.
                if (Exporter.CustomFileName != default)
                {
                    exportFileName = Exporter.CustomFileName;
                }
                else
                {
                    // Uses the navigation Table's Id when it is loaded and falls back to TableId
                    // otherwise. Distinct keeps the tables in the order of their first field.
                    var tableIds = Exporter.DynamicTableFields.Select(x => x.Entity.Table != default ? x.Entity.Table.Id : x.Entity.TableId).Distinct();
                    // Translated table names are joined with "+". For example, tables 3 and 7
                    // translated as A and B give "A+B_<yyyyMMdd>_<HHmmss>". A separate database
                    // context is opened for each table.
                    foreach (var tableId in tableIds)
                    {
                        Table table = default;
                        using (var dbContext = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            table = dbContext.Tables.First(x => x.Id == tableId);
                        }

                        if (string.IsNullOrEmpty(exportFileName))
                        {
                            exportFileName += new TableModel(table).Translated;
                        }
                        else
                        {
                            exportFileName += "+" + new TableModel(table).Translated;
                        }
                    }

                    exportFileName += $"_{DateTime.Now:yyyyMMdd}_{DateTime.Now:HHmmss}";
                }

                // Also applied to a custom name, so both kinds of name go through
                // MakeValidFileName.
                exportFileName = exportFileName.MakeValidFileName();
                // On completion, the cache is cleared, which re-enables Export, and the resulting
                // path is opened with the system's default handler for that file type.
                ERP.Domain.Components.Exporter.Exporter.Export(Exporter, callback: pdfPath =>
                {
                    Exporter = default;
                    System.Diagnostics.Process.Start(pdfPath);
                }, fileName: exportFileName);
            }
            catch (Exception e)
            {
                // Any exception thrown while preparing or starting the export is logged and shown
                // as an error notification. The cache is then cleared so the user can try again.
                Console.WriteLine("Export exception: {0}", e.Message);
                ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(string.Empty, e.Message, global::Notification.Wpf.NotificationType.Error);
                Exporter = default;
            }
        }

        public virtual bool CanCancel()
        {
            return true;
        }

        public virtual void Cancel()
        {
            // A cached exporter means an export has been prepared or is running. In that case the
            // user is asked to confirm before its async operation group is cancelled by name and
            // the dialog is closed.
            if (_exporter != default)
            {
                var viewModel = new ConfirmDialogViewModel(onConfirmCallback: () =>
                {
                    SafeAsyncOperations.CancelGroup(Exporter.AsyncOpGroupName);
                    CloseDialog();
                });

                viewModel.Message = "Annullare l'esportazione in corso?";
                viewModel.Title = "Annulla Esportazione";

                var userControl = new ConfirmDialog()
                {
                    DataContext = viewModel
                };

                ShowDialog(userControl);
            }
            else
            {
                // With no cached exporter there is nothing to stop, so the dialog closes at once.
                CloseDialog();
            }
        }

        #endregion

        #region Export List Callbacks

        private bool CanRemoveFromExportList(object param)
        {
            return true;
        }

        /// <summary>
        /// A TableFieldModel removes that single item; any other parameter, including null, clears
        /// the whole list.
        /// </summary>
        private void RemoveFromExportList(object param)
        {
            if (param is TableFieldModel)
            {
                var tableFieldModelToRemove = param as TableFieldModel;
                ExportableFields.Remove(tableFieldModelToRemove);
            }
            else
            {
                ExportableFields.Clear();
            }

            NotifyPropertyChanged("ExportableFields");
        }

        /// <summary>
        /// A single field is allowed only if no chosen field has the same Entity.Id. Any other
        /// parameter is always allowed, because duplicates are filtered per field when adding.
        /// </summary>
        private bool CanAddToExportList(object param)
        {
            if (param is TableFieldModel)
            {
                var tableFieldModelToAdd = param as TableFieldModel;
                return ExportableFields.Select(x => x.Entity.Id).Contains(tableFieldModelToAdd.Entity.Id) == false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// A TableFieldModel is added directly and relies on the command's can-execute check for
        /// duplicates. Any other parameter must be a TableModel, because the result of the cast is
        /// used without a null check.
        /// </summary>
        private void AddToExportList(object param)
        {
            if (param is TableFieldModel)
            {
                var tableFieldModelToAdd = param as TableFieldModel;
                ExportableFields.Add(tableFieldModelToAdd);
            }
            else
            {
                var tableModelToAdd = param as TableModel;
                // Each of the table's fields is passed through the duplicate check before being
                // added. For example, if fields 1 and 2 are already chosen and the table offers 2
                // and 3, only 3 is added.
                foreach (var exportableFields in tableModelToAdd.ExportableFields)
                {
                    if (CanAddToExportList(exportableFields))
                        AddToExportList(exportableFields);
                }
            }

            NotifyPropertyChanged("ExportableFields");
        }

        #endregion
    }
}
