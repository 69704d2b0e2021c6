/*
 * Deletes a quality-catalog row through the base delete logic. The row is then removed from the
 * source list's ModelsList directly, so the list shows the change without running a new query.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Interfaces.Sorter;
using System.Linq.Expressions;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class QualityCatalogQualityRowDeleteViewModel : BaseDeleteViewModel<QualityCatalogQualityRowModel, QualityCatalogQualityRow>
    {
        public QualityCatalogQualityRowDeleteViewModel(IEditableListViewModel<QualityCatalogQualityRowModel, QualityCatalogQualityRow> editableListViewModel, QualityCatalogQualityRowModel model) : base(editableListViewModel, model)
        {
            
        }

        public override void Delete()
        {
            base.Delete();

            // Runs only after base.Delete returns, and takes out the same Model instance that was
            // deleted.
            SourceEditableListViewModel.ModelsList.Remove(Model);
        }
    }

}
