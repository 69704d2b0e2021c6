/*
 * Wraps a content screen in the frame control that matches its view model's functionality, and
 * creates screens from a type name or a URL. InstanciateUserControl turns a name into a control: a
 * WebView for anything containing "http", otherwise an instance created by reflection from the
 * ERP.Core assembly. BuildContentPresenterTemplate then picks the frame. Every frame except the
 * WebView one gets the screen's DataContext and holds the screen in its ContentControl, so frame
 * and screen bind to the same view model. The extension class lets callers build the frame by
 * calling the method on the screen itself.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Views;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ApplicationFunctionalities
{
    /// <summary>
    /// Base class of the frames; it holds no state, and its static builder chooses which derived
    /// frame wraps a screen.
    /// </summary>
    public class ContentPresenterTemplate : UserControl
    {
        public ContentPresenterTemplate()
        {

        }
        public static UserControl InstanciateUserControl(string className)
        {
            // The check is a substring match: any name with "http" anywhere in it becomes a
            // WebView, and its view model gets the whole string as the URL.
            if (className.Contains("http"))
            {
                return new WebView(className);
            }
            // className must be the full type name, namespace included, of a type in the assembly
            // named ERP.Core that has a public parameterless constructor. Unwrap yields the object
            // from the returned handle, and a type that is not a UserControl comes back as null.
            return Activator.CreateInstance("ERP.Core", className).Unwrap() as UserControl;
        }
        /// <summary>
        /// Returns the frame to display for a screen, or null when the functionality string matches
        /// no case.
        /// </summary>
        public static UserControl BuildContentPresenterTemplate(UserControl userControl)
        {
            // List view models take precedence over the functionality string: their screens go
            // into the Views.ViewList control, not the Templates.ViewList frame used by the
            // "ViewList" case below.
            if (userControl.DataContext is IViewListViewModel)
            {
                UserControl viewListViewModelUC = new ERP.Core.UserControls.Views.ViewList
                {
                    DataContext = userControl.DataContext
                };
                (viewListViewModelUC as ERP.Core.UserControls.Views.ViewList).ContentControl.Content = userControl;
                return viewListViewModelUC;
            }
            // Falls back to "Custom" when the DataContext is not a BaseViewModel (null included)
            // or its string is null, so a screen with no view model ends up in the Custom frame.
            string appFonality = (userControl.DataContext as BaseViewModel)?.ApplicationFunctionalityString ?? "Custom";
            ContentPresenterTemplate contentPresenter = null;
            // String matching is exact and case-sensitive; a value with no case, such as "delete",
            // leaves contentPresenter null and the method returns null.
            switch (appFonality)
            {
                case "AdvancedFilter":
                    // Every case below except WebView follows one pattern: create the frame, give
                    // it the screen's DataContext, and place the screen in the frame's
                    // ContentControl. For example, "AdvancedFilter" returns an AdvancedFilter
                    // frame holding the screen.
                    contentPresenter = new AdvancedFilter
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as AdvancedFilter).ContentControl.Content = userControl;
                    break;

                case "BulkAdd":
                    contentPresenter = new BulkAdd
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as BulkAdd).ContentControl.Content = userControl;
                    break;

                case "BulkEdit":
                    contentPresenter = new BulkEdit
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as BulkEdit).ContentControl.Content = userControl;
                    break;

                case "CommandsList":
                    contentPresenter = new CommandsList
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as CommandsList).ContentControl.Content = userControl;
                    break;

                // Edit, Add and Custom all share the Custom frame.
                case "Edit":
                case "Add":
                case "Custom":
                    contentPresenter = new Custom
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as Custom).ContentControl.Content = userControl;
                    break;

                case "Delete":
                    contentPresenter = new Delete
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as Delete).ContentControl.Content = userControl;
                    break;

                case "EditableList":
                    contentPresenter = new EditableList
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as EditableList).ContentControl.Content = userControl;
                    break;

                case "Grid":
                    // Qualified with Templates because an unqualified Grid would be ambiguous with
                    // System.Windows.Controls.Grid, which is also imported.
                    contentPresenter = new Templates.Grid
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as Templates.Grid).ContentControl.Content = userControl;
                    break;

                case "InlineEditableList":
                    contentPresenter = new InlineEditableList
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as InlineEditableList).ContentControl.Content = userControl;
                    break;

                case "Report":
                    contentPresenter = new Report
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as Report).ContentControl.Content = userControl;
                    break;

                case "DynaReport":
                    contentPresenter = new DynaReport
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as DynaReport).ContentControl.Content = userControl;
                    break;
                case "UtilityDynaReport":
                    contentPresenter = new Templates.UtilityDynaReport
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as Templates.UtilityDynaReport).ContentControl.Content = userControl;
                    break;

                case "SearchList":
                    contentPresenter = new SearchList
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as SearchList).ContentControl.Content = userControl;
                    break;

                case "Send":
                    contentPresenter = new Send
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as Send).ContentControl.Content = userControl;
                    break;

                case "TreeViewEditableList":
                    contentPresenter = new TreeViewEditableList
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as TreeViewEditableList).ContentControl.Content = userControl;
                    break;

                case "View":
                    contentPresenter = new View
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as View).ContentControl.Content = userControl;
                    break;

                case "ViewList":
                    // Templates.ViewList, as opposed to the Views.ViewList used for
                    // IViewListViewModel above; both namespaces are imported, so the prefix is
                    // required.
                    contentPresenter = new Templates.ViewList
                    {
                        DataContext = userControl.DataContext
                    };
                    (contentPresenter as Templates.ViewList).ContentControl.Content = userControl;
                    break;
                case "WebView":
                    // No new frame is created here: the screen itself is returned. It must be a
                    // WebView whose DataContext is a BaseWebViewViewModel, as
                    // InstanciateUserControl creates for URLs. Otherwise a cast yields null and
                    // the next line throws NullReferenceException. The renderer's Source is set
                    // from the view model's Url.
                    contentPresenter = userControl as ContentPresenterTemplate;
                    (contentPresenter as WebView).WebViewRendere.Source = (userControl.DataContext as BaseWebViewViewModel).Url;                   
                    break;

            }
            return contentPresenter;
        }
    }

    public static class ContentPresenterTemplateExtensions
    {
        /// <summary>
        /// The screen in the frame its functionality asks for, called on the screen itself.
        /// </summary>
        public static UserControl BuildContentPresenterTemplate(this UserControl userControl)
        {
            return ContentPresenterTemplate.BuildContentPresenterTemplate(userControl);
        }
    }
}
