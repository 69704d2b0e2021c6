/*
 * Moves a user control into a new window that shares the control's data context, hosting it in
 * contentControl and exposing that host through GetContentControl.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TripPlannings.Sections;
public partial class TripPlanningsWindow : DynaWindow
{
    public TripPlanningsWindow(System.Windows.Controls.UserControl content) : base(null, false)
    {
        InitializeComponent();
        Snackbar = MainSnackbar;
        DataContext = content.DataContext;

        if (DataContext != null && DataContext is BaseViewModel)
        {
            //Ensure window always setted
            BaseViewModel baseViewModel = DataContext as BaseViewModel;

            // A Window reference the view model already holds is kept; only an empty one is
            // pointed at this window.
            if (baseViewModel.Window == null)
                baseViewModel.Window = this;
        }

        //Transform all content into new window
        contentControl.Content = content;
        contentControl.DataContext = content.DataContext;
    }

    public ContentControl GetContentControl()
    {
        return contentControl;
    }
}
