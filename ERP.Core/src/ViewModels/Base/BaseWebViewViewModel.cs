using System;

namespace ERP.Core.ViewModels.Base
{
    /// <summary>
    /// A menu item whose target is a web address: the page is shown in a web view, which the
    /// screen frame returns as it is.
    /// </summary>
    public class BaseWebViewViewModel : BaseViewModel
    {
        public Uri Url { get; }

        public BaseWebViewViewModel(string url, bool shouldObserveErrors = false) : base(shouldObserveErrors)
        {
            ApplicationFunctionalityString = "WebView";
            Url = new Uri(url);
        }
    }
}
