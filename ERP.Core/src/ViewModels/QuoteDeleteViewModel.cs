/*
 * Deletes a quote through the base delete logic, then re-runs Filter on the source list so the
 * deleted quote no longer appears.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Data.Entity.Core;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class QuoteDeleteViewModel : BaseDeleteViewModel<QuoteModel, Quote>
    {
        public QuoteDeleteViewModel(IEditableListViewModel<QuoteModel, Quote> editableListViewModel, QuoteModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }
    }
}
