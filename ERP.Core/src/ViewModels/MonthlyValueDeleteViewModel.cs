using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Classe responsável por implementar as funcionalidades de deletar na área de MonthlyValue.
    /// </summary>
    public class MonthlyValueDeleteViewModel : BaseDeleteViewModel<MonthlyValueModel, MonthlyValue>
    {
        #region Constructors

        /// <summary>
        /// Construtor padrão desta classe.
        /// </summary>
        public MonthlyValueDeleteViewModel(IEditableListViewModel<MonthlyValueModel, MonthlyValue> editableListViewModel, MonthlyValueModel model) : base(editableListViewModel, model)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Exclui a entidade e atualiza a listagem.
        /// </summary>
        public override void Delete()
        {
            // The list is refreshed only after the base delete, so the removed row disappears from
            // it.
            base.Delete();

            SourceEditableListViewModel.Filter();
        }
        #endregion
    }
}
