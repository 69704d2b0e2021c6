/*
 * Inline editable list for alternative stereo definitions that only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.AlternativeStereoDefinitions
{
    /// <summary>
    /// Interaction logic for AlternativeStereoDefinitionsInlineEditableList.xaml
    /// </summary>
    public partial class AlternativeStereoDefinitionsInlineEditableList : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use whatever it inherits from its parent.
        /// </summary>
        public AlternativeStereoDefinitionsInlineEditableList()
        {
            InitializeComponent();
        }
    }
}
