using ERP.Core.ViewModels.Quotes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.Quotes
{
    /// <summary>
    /// <see cref="T:ERP.Core.UserControls.Quotes.QuoteRowBulkBuilder" /> sınıfı için Etkileşim mantığı
    /// </summary>
    /// <remarks>
    /// QuoteRowBulkBuilder sınıfının UI etkileşimlerini ve görsel mantığını yönetir. Quote bulk insert işlemleri için 
    /// kullanılan ana UserControl bileşeni olarak hizmet veren bu sınıf, çoklu ürün satırı ekleme ve yönetme işlemlerini gerçekleştirir.
    /// 
    /// Sınıf özellikleri:
    /// - WPF UserControl olarak implementasyon
    /// - Quote bulk insert UI container'ı olarak çalışma
    /// - ViewModel'e özel constructor ile entegrasyon
    /// - BOM items ve database context ile bağlantı
    /// - Visual tree navigation ve data grid manipulation
    /// - InitializeComponent ile XAML bileşenlerinin yüklenmesi
    /// - Expanded/Collapsed event handler'ları
    /// - Row detail visibility toggle functionality
    /// 
    /// Bu sınıf, Quote sisteminin bulk row insertion UI katmanını temsil eder.
    /// </remarks>
    public partial class QuoteRowBulkBuilder : UserControl
    {
        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.Quotes.QuoteRowBulkBuilder.#ctor(System.Collections.Generic.List{ERP.Database.Views.BomItem},ERP.Core.Models.QuoteModel,System.Action,ERP.Database.ErpDatabaseContainer)" />
        /// </summary>
        /// <remarks>
        /// QuoteRowBulkBuilder sınıfı için constructor'dır. Constructor'ın temel 
        /// fonksiyonları:
        /// 
        /// - BOM items, quote model, notification callback ve database context'ini alma
        /// - Quote bulk insert ViewModel'ını oluşturma ve data context'a atama
        /// - Component initialization ile XAML bileşenlerini yükleme
        /// 
        /// Bu mekanizma sayesinde QuoteRowBulkBuilder, quote sisteminde 
        /// bulk insert UI container'ı olarak kullanılabilir.
        /// </remarks>
        public QuoteRowBulkBuilder(System.Collections.Generic.List<ERP.Database.Views.BomItem> items, ERP.Core.Models.QuoteModel model, System.Action notifyRowInsert, ERP.Database.ErpDatabaseContainer dbContext)
        {
            // The view model is assigned before InitializeComponent, so bindings parsed from XAML
            // resolve against it on first load instead of picking it up through a later
            // DataContext change.
            DataContext = new QuoteRowBulkBuilderViewModel(items, model, notifyRowInsert, dbContext);
            InitializeComponent();
        }

        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.Quotes.QuoteRowBulkBuilder.exp_Expanded(System.Object,System.Windows.RoutedEventArgs)" />
        /// </summary>
        /// <remarks>
        /// Bu metod, expander'ın expanded durumuna geçişini işler. Metodun şu işlevleri vardır:
        /// 
        /// - Sender nesnesini Visual olarak alma
        /// - Visual tree'de üst elemanlar arasında DataGridRow'u arama
        /// - DataGridRow bulununca DetailsVisibility property'sini kontrol etme
        /// - Visible ise Collapsed, değilse Visible değerine çekme
        /// 
        /// Bu metod sayesinde expander expanded durumuna geçtiğinde 
        /// ilgili data grid row'un detay kısmının görünürlüğü değiştirilir.
        /// </remarks>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // Walks up the visual tree from the expander until the containing DataGridRow is
            // found; if the expander is not inside a row, the loop ends at the root and nothing
            // changes.
            for (var visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                // Only the nearest enclosing row is affected, because the method returns as soon
                // as the first DataGridRow ancestor is reached.
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;
                    // This toggles rather than sets the value, so it stays in step with the
                    // expander only while both start in matching states; a details panel opened
                    // some other way would be inverted by the next expand.
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                        ? Visibility.Collapsed
                        : Visibility.Visible;
                    // Returning here stops the walk so that an outer DataGridRow, as in a nested
                    // grid, is not toggled too.
                    return;
                }
            }
        }

        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.Quotes.QuoteRowBulkBuilder.exp_Collapsed(System.Object,System.Windows.RoutedEventArgs)" />
        /// </summary>
        /// <remarks>
        /// Bu metod, expander'ın collapsed durumuna geçişini işler. Metodun şu işlevleri vardır:
        /// 
        /// - Sender nesnesini Visual olarak alma
        /// - Visual tree'de üst elemanlar arasında DataGridRow'u arama
        /// - DataGridRow bulununca DetailsVisibility property'sini kontrol etme
        /// - Visible ise Collapsed, değilse Visible değerine çekme
        /// 
        /// Bu metod sayesinde expander collapsed durumuna geçtiğinde 
        /// ilgili data grid row'un detay kısmının görünürlüğü değiştirilir.
        /// </remarks>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            // Same ancestor walk as the expanded handler; Collapsed also toggles, so expanding and
            // collapsing each flip the details once.
            for (var visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;
                    // A toggle, not a plain Collapsed, so this handler relies on the details
                    // having been made visible by the earlier expand.
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    // Stops at the first row found, leaving any outer grid row untouched.
                    return;
                }
            }
        }
    }
}
