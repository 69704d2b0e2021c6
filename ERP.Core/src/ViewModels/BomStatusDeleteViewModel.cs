using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel para eliminar estados BOM para os quais a validação passou e resultou válida.
    /// </summary>
    public class BomStatusDeleteViewModel : BaseDeleteViewModel<BomStatusModel, BomStatus>
    {
        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="BomStatusDeleteViewModel"/>,
        /// com base numa lista editável do mesmo tipo e num modelo também do mesmo tipo
        /// </summary>
        /// <param name="editableListViewModel">A lista para a qual pretende ser eliminado o modelo</param>
        /// <param name="model">O modelo que está a ser eliminado</param>
        public BomStatusDeleteViewModel(IEditableListViewModel<BomStatusModel, BomStatus> editableListViewModel, BomStatusModel model) : base(editableListViewModel, model)
        {
        }

        /// <summary>
        /// Elimina o modelo e volta a filtrar a lista de origem
        /// </summary>
        public override void Delete()
        {
            // Call base to perform actual deletion
            base.Delete();

            // refiltrar (re-load)
            this.SourceEditableListViewModel.Filter();
        }
    }
}
