/*
 * Backs editing a PDF template. The record is loaded by id into the shared DbContext, and the form
 * offers combo lists of entity tables and of template types. SelectedTableName links a chosen
 * entity name to the template's TableId. SaveAsync persists the template and re-filters the source
 * list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class PdfTemplateEditViewModel : BaseEditViewModel<PdfTemplateModel, PdfTemplate>
    {
        private Dictionary<string, string> _tablesComboItems;
        public Dictionary<string, string> TablesComboItems
        {
            get
            {
                if (_tablesComboItems is null)
                {
                    using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                    // Table choices come from a short-lived context on the selected connection
                    // string. That context is disposed right after the map is built.
                    _tablesComboItems = EntityHelpers.GetEntityTypesComboItems(dbContext);
                }

                return _tablesComboItems;
            }
        }

        private Dictionary<int, string> _pdfTemplateTypesComboItems;
        public Dictionary<int, string> PdfTemplateTypesComboItems
        {
            get
            {
                if (_pdfTemplateTypesComboItems is null)
                {

                    // Loads the non-deleted items of the combo box described as
                    // "PdfTemplateTypes", keyed by Id. The text is looked up by NameResourceKey,
                    // with Name given as the second argument.
                    _pdfTemplateTypesComboItems = DbContext.ComboBoxItems.Include("ComboBox").Where(x => !x.IsDeleted && x.ComboBox.Description == "PdfTemplateTypes").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }

                return _pdfTemplateTypesComboItems;
            }
        }

        /// <summary>
        /// Caches the table id that the cached name belongs to.
        /// </summary>
        private int selectedTableId;
        private string _selectedTableName;
        public string SelectedTableName
        {
            get
            {
                // Keeps the cached id in step with the entity. The name is fetched only while it
                // is still null, and a TableId of 0 leaves it null.
                if (Model.Entity.TableId != selectedTableId)
                {
                    selectedTableId = Model.Entity.TableId;
                }
                // Once the name is set, it is not looked up again, even if TableId later changes
                // elsewhere.
                if (_selectedTableName == null && Model.Entity.TableId != 0)
                {
                    _selectedTableName = DbContext.Tables.Find(selectedTableId).EntityName;
                }

                return _selectedTableName;
            }
            set
            {
                _selectedTableName = value;
                // Setting a name finds the table with that EntityName and writes its Id to the
                // entity. For example, a table with id 7 sets TableId to 7.
                selectedTableId = DbContext.Tables.FirstOrDefault(table => table.EntityName == _selectedTableName).Id;
                Model.Entity.TableId = selectedTableId;
            }
        }

        public PdfTemplateEditViewModel(IEditableListViewModel<PdfTemplateModel, PdfTemplate> editableListViewModel, int pdfTemplateId) : base(editableListViewModel, pdfTemplateId)
        {
            // Replaces the base model with one loaded by id into this form's DbContext, before
            // InitializeViewModel runs.
            Model = new(pdfTemplateId, DbContext);

            InitializeViewModel();

        }

        public override async Task<bool> SaveAsync()
        {
            // On success the list is re-filtered and a confirmation is queued on the UI thread.
            // Otherwise an error snackbar is queued and false is returned.
            if (Model.Save(DbContext) is not null)
            {

                this.SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(delegate
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {

                Window.Dispatcher.Invoke(delegate
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }
        }
        public override async Task CancelAsync()
        {
            // Closes the dialog on the UI thread without reloading the entity.
            Application.Current.Dispatcher.Invoke(delegate
            {
                this.CloseDialog();
            });
        }
    }
}
