/*
 * Window that can host any cost editor control. It takes the editor's view model as its own data
 * context, so the window and the editor bind to one object, and then tells that view model it has
 * opened.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using System.ComponentModel;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class EditParamsWindow : DynaWindow
    {
        public EditParamsWindow() : base(null, false)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The content's DataContext must be a BaseViewModel that also implements
        /// ICostEditParamsViewModel. OnOpen runs last, after the snackbar, the window reference and
        /// the content are all in place.
        /// </summary>
        public EditParamsWindow(UserControl content) : base(null, true)
        {
            InitializeComponent();
            Snackbar = MainSnackbar;
            DataContext = content.DataContext;
            (DataContext as BaseViewModel).Window = this;
            contentControl.Content = content;
            (DataContext as ICostEditParamsViewModel).OnOpen();
        }

        public ContentControl GetContentControl() => contentControl;

        private async void DynaWindow_Closing(object sender, CancelEventArgs e)
        {

        }
    }
}
