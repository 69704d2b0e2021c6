using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Quotes
{
    /// <summary>
    /// <see cref="T:ERP.Core.UserControls.Quotes.QuotesEditableList" /> sınıfı için Etkileşim mantığı
    /// </summary>
    /// <remarks>
    /// QuotesEditableList sınıfının UI etkileşimlerini ve görsel mantığını yönetir. Quote'ın 
    /// listeleme formu işlemleri için kullanılan ana UserControl bileşeni olarak hizmet veren bu sınıf, 
    /// quote verilerini listeleme ve düzenleme işlemlerini gerçekleştirir.
    /// 
    /// Sınıf özellikleri:
    /// - WPF UserControl olarak implementasyon
    /// - Quote listeleme UI container'ı olarak çalışma
    /// - Dynamic controls için DynaUserControl interface implementasyonu
    /// - InitializeComponent ile XAML bileşenlerinin yüklenmesi
    /// 
    /// Bu sınıf, Quote sisteminin listeleme UI katmanını temsil eder.
    /// </remarks>
    public partial class QuotesEditableList : UserControl, DynaUserControl
    {
        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.Quotes.QuotesEditableList.#ctor" />
        /// </summary>
        /// <remarks>
        /// QuotesEditableList sınıfı için constructor'dır. Constructor'ın temel
        /// fonksiyonları:
        /// 
        /// - QuotesEditableListViewModel instance'ını oluşturma ve data context'a atama
        /// - Component initialization ile XAML bileşenlerini yükleme
        /// - Quote listeleme formu için UI interface'ini hazırlama
        /// 
        /// Bu mekanizma sayesinde QuotesEditableList, quote sisteminde 
        /// quote listeleme formu süreçlerini UI olarak sunmak için kullanılabilir.
        /// </remarks>
        public QuotesEditableList()
        {
            // The list view model is created here with the flag true, so every instance of this
            // control owns its own list view model instead of sharing one.
            DataContext = new QuotesEditableListViewModel(true);
            // Called after DataContext so bindings find the list view model immediately.
            InitializeComponent();
        }
    }
}
