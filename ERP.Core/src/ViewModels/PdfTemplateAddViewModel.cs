/*
 * Backs the dialog that adds a PDF template: it supplies the lookup lists for its combo boxes,
 * keeps the chosen table in step with the entity, and saves through the base add view model's
 * database context. Table choices come from EntityHelpers over a short-lived container. Template
 * types come from the combo box items whose combo box is described as "PdfTemplateTypes". A
 * successful save refilters the source list, and either outcome shows a snackbar message.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.ViewModels;
using static ERP.Domain.DatabaseContextManager;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class PdfTemplateAddViewModel : BaseAddViewModel<PdfTemplateModel, PdfTemplate>
    {
        #region Fields
        /// <summary>
        /// Lazily filled caches. Each dictionary is built on the first read and reused for the life
        /// of this view model.
        /// </summary>
        private Dictionary<string, string> _tablesComboItems;
        private Dictionary<int, string> _pdfTemplateTypesComboItems;
        private int selectedTableId;
        private string _selectedTableName;
        #endregion

        #region Dictionaries Getters Properties
        public Dictionary<string, string> TablesComboItems
        {
            get
            {
                if (_tablesComboItems == null)
                {
                    // Opens its own container with the selected connection string instead of using
                    // DbContext, and disposes it once the dictionary is built.
                    using (ErpDatabaseContainer databaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        _tablesComboItems = EntityHelpers.GetEntityTypesComboItems(databaseContainer);
                    }
                }
                return _tablesComboItems;
            }
        }
        public Dictionary<int, string> PdfTemplateTypesComboItems
        {
            get
            {
                if (_pdfTemplateTypesComboItems == null)
                {
                    // Keeps only non-deleted items of that combo box. Keys are item Ids and values
                    // come from App.Resources.GetByKey, called with the item's resource key and
                    // its Name.
                    _pdfTemplateTypesComboItems = DbContext.ComboBoxItems.Include("ComboBox")
                        .Where(x => x.IsDeleted == false && x.ComboBox.Description == "PdfTemplateTypes").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }

                return _pdfTemplateTypesComboItems;
            }
        }
        #endregion


        public string SelectedTableName
        {
            get
            {
                // Copies the entity's TableId into selectedTableId on every read, so the setter
                // and getter work from the same Id.
                if (Model.Entity.TableId != selectedTableId) {
                    selectedTableId = Model.Entity.TableId;
                }
                // The name is looked up only when none is cached and a table is assigned. A
                // TableId of 0 means none, so a new template starts with a null name.
                if (_selectedTableName == null && Model.Entity.TableId != 0)
                {
                    _selectedTableName = DbContext.Tables.Find(selectedTableId).EntityName;
                }
                return _selectedTableName;
            }
            set
            {
                _selectedTableName = value;
                // Takes the Id of the first table whose EntityName matches the chosen name and
                // writes it to the entity, so the saved template points at that table.
                selectedTableId = DbContext.Tables.FirstOrDefault(table => table.EntityName == _selectedTableName).Id;
                Model.Entity.TableId = selectedTableId;
            }
        }

        public PdfTemplateAddViewModel(IEditableListViewModel<PdfTemplateModel, PdfTemplate> editableListViewModel, PdfTemplateModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task CancelAsync()
        {
            // Closing runs through the application dispatcher so the dialog is touched on the UI
            // thread.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }
        public override async Task<bool> SaveAsync()
        {
            // A null result from Model.Save is treated as a failed save.
            PdfTemplate PdfTemplateResult = Model.Save(DbContext);
            if (PdfTemplateResult != null)
            {
                // Refilters the list that opened this dialog before reporting success.
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }
        }


    }
}
