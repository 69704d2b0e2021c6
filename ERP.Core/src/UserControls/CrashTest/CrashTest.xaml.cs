/*
 * Code-behind for the CrashTest view; its constructor creates a fresh CrashTestViewModel for each
 * instance and sets it as DataContext before InitializeComponent loads the XAML.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.CrashTest;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CrashTest
{
    /// <summary>
    /// Logica di interazione per CrashTest.xaml
    /// </summary>
    public partial class CrashTest : UserControl
    {
        public CrashTest()
        {
            this.DataContext = new CrashTestViewModel();

            InitializeComponent();
        }
    }
}
