using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel para a edição de estados BOM.
    /// </summary>
    public class BomStatusEditViewModel : BaseEditViewModel<BomStatusModel, BomStatus>
    {
        /// <summary>
        /// O comando para chamar a rotina de PromptColorPicker e
        /// abrir o ColorPicker para escolha de uma cor
        /// </summary>
        private DelegateCommand _promptColorPickerCommand;

        /// <summary>
        /// O dicionário de items para a combo de estados de produto, que contém
        /// as ordens e os campos a mostrar pelo lado da View
        /// </summary>
        private Dictionary<int, string> _productStatusComboItems;

        /// <summary>
        /// Inicializa uma nova instância da classe
        /// <see cref="BomStatusEditViewModel"/>, com base numa instância da
        /// lista de <see cref="BomStatusModel"/> apenas.
        /// </summary>
        /// <param name="editableListViewModel">A lista editável que contem o modelo</param>
        /// <param name="bomStatusId">O identificador do estado BOM</param>
        public BomStatusEditViewModel(IEditableListViewModel<BomStatusModel, BomStatus> editableListViewModel, int bomStatusId) : base(editableListViewModel, bomStatusId, null)
        {
            // load the model
            this.Model = new BomStatusModel(bomStatusId, this.DbContext);

            // initialize
            this.InitializeViewModel();
        }

        /// <summary>
        /// O comando para chamar a rotina de PromptColorPicker e
        /// abrir o ColorPicker para escolha de uma cor
        /// </summary>
        public DelegateCommand PromptColorPickerCommand
        {
            get
            {
                if (this._promptColorPickerCommand == null)
                {
                    this._promptColorPickerCommand = new DelegateCommand((param) => this.PromptColorPicker());
                }

                return this._promptColorPickerCommand;
            }
        }

        /// <summary>
        /// Obtém o dicionário de items para a combo de estados de produto, que contém
        /// as ordens e os campos a mostrar pelo lado da View
        /// </summary>
        public Dictionary<int, string> ProductStatusComboItems
        {
            get
            {
                if (this._productStatusComboItems == null)
                {
                    using (var materialSubFamiliesModel = new ProductStatusModel())
                    {
                        this._productStatusComboItems = materialSubFamiliesModel.GetEntities(x => !x.IsDeleted)
                                    .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                                    .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._productStatusComboItems;
            }
        }

        /// <summary>
        /// A rotina com o comando para escolha de uma cor e
        /// para abrir o ColorPicker associado a esse comando
        /// </summary>
        public async Task PromptColorPicker()
        {
            var newColor = await DialogsManager.PromptColorPicker();
            if (!string.IsNullOrWhiteSpace(newColor)) this.Model.Color = newColor;
        }

        /// <summary>
        /// A rotina para gravação na base de dados
        /// </summary>
        /// <returns></returns>
        public override async Task<bool> SaveAsync()
        {
            // Save uses this view model's own context; a null result means the save failed.
            var entity = this.Model.Save(this.DbContext);

            // on success save
            if (entity != null)
            {
                // The source list is refiltered only on success, so a failed save leaves the list
                // as it was.
                this.SourceEditableListViewModel.Filter();

                // Show successful save message
                this.Window.Dispatcher
                  .Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            // no success
            this.Window.Dispatcher
                .Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")));

            return false;
        }

        /// <summary>
        /// A rotina para cancelar a edição e fechar a janela de modal
        /// </summary>
        public override async Task CancelAsync()
        {
            // Close dialog, if any
            System.Windows.Application.Current.Dispatcher.Invoke(() => this.CloseDialog());

            // Rollback changes
            if (!this.Model.Entity.IsNew)
            {
                // New entities are not in the database, so only existing ones are reloaded to drop
                // unsaved edits.
                await this.DbContext.Entry(this.Model.Entity).ReloadAsync();
            }
        }
    }
}
