/*
 * Shows quote statuses sorted ascending by Sequence and opens add, edit and view windows for them.
 * The filter view model is created on first access with BuildList as its delegate, so filtering
 * uses the same method as the constructor's first load. Add wraps a brand-new entity. Edit and
 * View pass only the selected item's Id to QuoteStatusEdit.
 */
using ERP.Database;
using ERP.Database.Views;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.QuoteStatuses;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.Models;
using ERP.Domain.Utilities.MathExtensions;
using System.Windows;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.QuoteStatuses
{
    public class QuoteStatusesViewListViewModel : BaseViewListViewModel<QuoteStatusItem>
    {
        /// <summary>
        /// Stays null until FilterViewModel is first read. Because it is a public field, a value
        /// set from outside is returned as it is.
        /// </summary>
        public QuoteStatusesViewFilterViewModel _quoteStatusesViewFilterViewModel;
        public override BaseViewFilterViewModel<QuoteStatusItem> FilterViewModel
        {
            get
            {
                if (_quoteStatusesViewFilterViewModel == null)
                {
                    _quoteStatusesViewFilterViewModel = new QuoteStatusesViewFilterViewModel(BuildList);
                }
                return _quoteStatusesViewFilterViewModel;
            }
        }
        public QuoteStatusesViewListViewModel() : base()
        {
            // The default order is ascending by Sequence, and the constructor loads the list
            // immediately.
            DefaultOrderExpressions.Add(new OrderExpression(nameof(QuoteStatusItem.Sequence), OrderMode.ASC));
            // The sort order is added before this call so that the first load can use it.
            BuildList();
        }
        public override void Add(object param)
        {
            // A fresh QuoteStatus is wrapped so that the add window edits a new entity.
            WindowsManager.OpenWindow(new AddWindow(new QuoteStatusAdd(new QuoteStatusModel(new QuoteStatus())), false), "QuoteStatus.QuoteStatusAdd.Title.Label");
            
        }
        public override void Edit(QuoteStatusItem QuoteStatusItem)
        {
            WindowsManager.OpenWindow(new EditWindow(new QuoteStatusEdit(QuoteStatusItem.Id), false), "QuoteStatus.QuoteStatusEdit.Title.Label");
           
        }

        public override void View(QuoteStatusItem QuoteStatusItem)
        {
            // This reuses QuoteStatusEdit, like Edit, but in a ViewWindow with the view title key.
            WindowsManager.OpenWindow(new ViewWindow(new QuoteStatusEdit(QuoteStatusItem.Id), false), "QuoteStatus.QuoteStatusView.Title.Label");
            
        }
    }
}
