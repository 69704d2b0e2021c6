using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels
{
    public class QuoteRowDeleteViewModel : BaseDeleteViewModel<QuoteRowModel, QuoteRow>
    {
        #region Init Methods
        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="QuoteRowDeleteViewModel"/>.
        /// </summary>
        /// <param name="editableListViewModel">La lista di riferimento</param>
        /// <param name="model">Il model aggiungere</param>
        public QuoteRowDeleteViewModel(IEditableListViewModel<QuoteRowModel, QuoteRow> editableListViewModel, QuoteRowModel model) : base(editableListViewModel, model) { }

        #endregion

        #region Methods
        /// <summary>
        /// Removes the model from the on-screen list after the base class has handled the delete.
        /// </summary>
        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.ModelsList.Remove(Model);
        }

        #endregion
    }
}
