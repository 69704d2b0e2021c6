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
    /// ViewModel para a adição de estados BOM.
    /// </summary>
    public class BomStatusAddViewModel : BaseAddViewModel<BomStatusModel, BomStatus>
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
        /// <see cref="BomStatusAddViewModel"/>, com base numa instância da
        /// lista de <see cref="BomStatusModel"/>, bem como com o próprio
        /// modelo de dados.
        /// </summary>
        /// <param name="editableListViewModel">A lista editável que contem o modelo</param>
        /// <param name="entityModel">O modelo de dados em questão</param>
        public BomStatusAddViewModel(IEditableListViewModel<BomStatusModel, BomStatus> editableListViewModel, BomStatusModel entityModel) : base(editableListViewModel, entityModel)
        {
            // A new status starts from the model's default colour, so a save without opening the
            // picker still stores a colour.
            this.Model.Color = BomStatusModel.DefaultColor;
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
                    // The command is built once and reused, so bindings always get the same
                    // instance; the returned task is not awaited by the command.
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
                        // Built once per view model and then cached, so product statuses added or
                        // deleted while the dialog is open are not shown until it is reopened.
                        // Deleted statuses are left out; each value reads as code, " - ",
                        // description.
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
            // A blank or whitespace-only result leaves the current colour unchanged, so cancelling
            // the picker keeps the previous value.
            if (!string.IsNullOrWhiteSpace(newColor)) this.Model.Color = newColor;
        }

        /// <summary>
        /// A rotina para gravação na base de dados
        /// </summary>
        /// <returns></returns>
        public override async Task<bool> SaveAsync()
        {
            // The dialog is closed through the UI dispatcher before the save runs, so it is
            // already gone whether or not the save succeeds.
            System.Windows.Application.Current.Dispatcher.Invoke(() => this.CloseDialog());

            // Adicionar e gravar no BD
            App.DatabaseContext.BomStatus.Add(this.Model.Entity);
            // The entity is added to the shared application context, so a failed save leaves it
            // tracked there as Added.
            var affectedRows = await App.DatabaseContext.SaveChangesAsync();

            // refiltrar (re-load)
            this.SourceEditableListViewModel.Filter();

            // Exactly one affected row counts as success; zero rows, or more than one from related
            // inserts, shows the error message instead.
            if (affectedRows == 1)
            {
                // Show successful save message
                System.Windows.Application.Current.Dispatcher.Invoke(() => MainWindow.Snackbar.MessageQueue
                .Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                return true;
            }

            // some error occurred
            System.Windows.Application.Current.Dispatcher.Invoke(() => MainWindow.Snackbar.MessageQueue
            .Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")));

            return false;
        }

        /// <summary>
        /// A rotina para cancelar a criação e fechar a janela de modal
        /// </summary>
        public override async Task CancelAsync()
        {
            // Nothing is added to the context before save, so closing the dialog is all a cancel
            // needs to do.
            System.Windows.Application.Current.Dispatcher.Invoke(() => this.CloseDialog());
        }
    }
}
