/*
 * Frame that shows a web page; its constructor loads the XAML and sets a BaseWebViewViewModel for
 * the given URL as the DataContext.
 */
using ERP.Core.ViewModels.Base;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    /// <summary>
    /// Interaction logic for WebView.xaml
    /// </summary>
    public partial class WebView : ContentPresenterTemplate
    {
        public WebView(string url)
        {
            InitializeComponent();
            DataContext = new BaseWebViewViewModel(url, true);            
        }
    }
}
