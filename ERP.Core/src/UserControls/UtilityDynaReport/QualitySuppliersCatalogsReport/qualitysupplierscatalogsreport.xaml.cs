/*
 * Swaps each column the list's data grid generates for a template column: the quality column gets
 * the QualityBaseTemplate resource from TestGrid and every other column gets BaseTemplate, while
 * the header and sort path are carried over.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Base;
using Infralution.Localization.Wpf;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace ERP.Core.UserControls.UtilityDynaReport.QualitySuppliersCatalogsReport
{
    /// <summary>
    /// Interaction logic for QualitySuppliersCatalogsReportList.xaml
    /// </summary>
    public partial class QualitySuppliersCatalogsReportList : UserControl
    {
        public QualitySuppliersCatalogsReportList()
        {
            InitializeComponent();
        }

        private void GroupedQualityCatalogsDynaGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            DataTemplate tmpDataTemplate = null;
            // The header is compared by string value, so it matches any string equal to the
            // resource text.
            if (e.Column.Header as string == Properties.Resources.ComboBoxes_DepositTypes_Items_Quality)
            {
                // The ResourceDictionary indexer returns null for a missing key, which the check
                // below turns into keeping the generated column; a resource of another type makes
                // the cast throw.
                tmpDataTemplate = (DataTemplate)TestGrid.Resources["QualityBaseTemplate"];
            }
            else
            {
                tmpDataTemplate = (DataTemplate)TestGrid.Resources["BaseTemplate"];
            }
            if (tmpDataTemplate != null)
            {
                DataGridTemplateColumn tmptd = new DataGridTemplateColumn();

                tmptd.CellTemplate = tmpDataTemplate;
                tmptd.Header = e.Column.Header;
                tmptd.HeaderTemplate = e.Column.HeaderTemplate;
                tmptd.HeaderStringFormat = e.Column.HeaderStringFormat;
                // Template cells have no single bound property, so the generated property name is
                // kept as the sort path to leave header-click sorting working.
                tmptd.SortMemberPath = e.PropertyName;
                e.Column = tmptd;
            }
        }
    }
}
