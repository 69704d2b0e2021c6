/*
 * Holds the action controls of the editable sales catalog row list and has no logic beyond loading
 * its XAML.
 */
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;

namespace ERP.Core.UserControls.SalesCatalogRows
{
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules","SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Reviewed.")]
    public partial class SalesCatalogRowsEditableListActions : UserControl
    {
        /// <summary>
        /// No DataContext is set, so the actions bind through the context inherited from the
        /// containing list.
        /// </summary>
        public SalesCatalogRowsEditableListActions()
        {
            InitializeComponent();
        }
    }
}
