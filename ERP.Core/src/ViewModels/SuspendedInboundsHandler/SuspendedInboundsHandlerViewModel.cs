using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ERP.Core.Helpers;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.SuspendedInboundsHandler
{
    /// <summary>
    /// The inbound documents that still have suspended rows (loads waiting to be confirmed), newest
    /// first; a document opens in the inbound document screen, where its rows are confirmed.
    /// </summary>
    public class SuspendedInboundsHandlerViewModel : BaseViewListViewModel<InboundProductTransactionItem>
    {
        private SuspendedInboundsHandlerFilterViewModel _filterViewModel;
        private List<string> _defaultIncludes;

        public SuspendedInboundsHandlerViewModel()
        {
            DefaultWhereExpressions.Add(x => x.IsSuspended == true);
            DefaultOrderExpressions.Add(new OrderExpression("DocumentDate", OrderMode.DESC));
            DefaultOrderExpressions.Add(new OrderExpression("DocumentNumber", OrderMode.DESC));

            BuildList();
        }

        public override BaseViewFilterViewModel<InboundProductTransactionItem> FilterViewModel =>
            _filterViewModel ??= new SuspendedInboundsHandlerFilterViewModel(BuildList);

        public override List<string> DefaultIncludes =>
            _defaultIncludes ??= new List<string> { nameof(InboundProductTransactionItem.InboundProductTransactionRowItems) };

        /// <summary>
        /// Documents are not created here.
        /// </summary>
        public override void Add(object param)
        {
        }

        public override void Edit(InboundProductTransactionItem viewItem)
        {
            if (viewItem == null) return;

            var window = new EditWindow(new DynaInboundProductTransactionEdit(null, viewItem.Id, AuthenticationHelper.GetUserProductGroups()), false)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            // The list is read again when the document closes: confirmed documents leave it.
            WindowsManager.OpenWindow(window, viewItem.DocumentNumber ?? string.Empty, () =>
            {
                DbContext = null;
                ViewsDbContext = null;
                _ = BuildList();
            });
        }
    }
}
