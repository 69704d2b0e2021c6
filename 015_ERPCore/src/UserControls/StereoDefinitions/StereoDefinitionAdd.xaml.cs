namespace ERP.Core.UserControls.StereoDefinitions
{
    using ERP.Core.Classes;
    using ERP.Core.Classes.Settings;
    using ERP.Core.Classes.StereoDefinitions;
    using ERP.Core.Enums;
    using ERP.Core.ViewModels.SheetsCatalogs;
    using ERP.Core.Windows.MessageWindow;
    using ERP.Database.Repository.StereoDefinitions;
    using ERP.Database.Repository.SysConfig;
    using ERP.Database.Views;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    public partial class StereoDefinitionAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// No DataContext is set in this constructor, so bindings in the view resolve only against
        /// a context supplied from outside.
        /// </summary>
        public StereoDefinitionAdd()
        {
            InitializeComponent();
        }
    }
}
