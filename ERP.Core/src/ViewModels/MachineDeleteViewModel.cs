using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Classe que representa o ViewModel de uma máquina na exclusão
    /// </summary>
    public class MachineDeleteViewModel : BaseDeleteViewModel<MachineModel, Machine>
    {
        #region CONSTRUCTORS
        /// <summary>
        /// Cria uma nova instância da classe MachineDeleteViewModel
        /// </summary>
        public MachineDeleteViewModel(IEditableListViewModel<MachineModel, Machine> editableListViewModel, MachineModel model)
            : base(editableListViewModel, model)
        {

        }
        #endregion

        /// <summary>
        /// Exclui o registro
        /// </summary>
        public override void Delete()
        {
            // Chama o método base
            base.Delete();

            // Filtra a lista de máquinas
            SourceEditableListViewModel.Filter();
        }
    }
}
