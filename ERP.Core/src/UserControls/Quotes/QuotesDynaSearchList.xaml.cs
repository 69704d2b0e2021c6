/*
 * Code-behind for the quote search list; its constructor only loads the XAML layout and sets no
 * data context itself.
 */
using ERP.Core.Models;
using ERP.Core.Windows;
using ERP.Core.ViewModels.Quotes;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Quotes
{
    /// <summary>
    /// Interaction logic for QuotesDynaSearchList.xaml
    /// </summary>
    public partial class QuotesDynaSearchList
    {

        public QuotesDynaSearchList()
        {
            InitializeComponent();
        }

    }
}
