using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Quotes
{
    /// <summary>
    /// <see cref="T:ERP.Core.UserControls.Quotes.QuotesAdvancedFilter" /> sınıfı için Etkileşim mantığı
    /// </summary>
    /// <remarks>
    /// QuotesAdvancedFilter sınıfının UI etkileşimlerini ve görsel mantığını yönetir. Quote 
    /// gelişmiş filtreleme formu işlemleri için kullanılan ana UserControl bileşeni olarak hizmet veren 
    /// bu sınıf, quote verilerini filtreleme ve arama işlemlerini gerçekleştirir.
    /// 
    /// Sınıf özellikleri:
    /// - WPF UserControl olarak implementasyon
    /// - Quote gelişmiş filtreleme UI container'ı olarak çalışma
    /// - ViewModel'e özel constructor ile entegrasyon
    /// - Filter view model'ini yükleme
    /// - InitializeComponent ile XAML bileşenlerinin yüklenmesi
    /// 
    /// Bu sınıf, Quote sisteminin gelişmiş filtreleme UI katmanını temsil eder.
    /// </remarks>
    public partial class QuotesAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.Quotes.QuotesAdvancedFilter.#ctor" />
        /// </summary>
        /// <remarks>
        /// QuotesAdvancedFilter sınıfı için parametresiz constructor'dır. Constructor'ın
        /// temel fonksiyonları:
        /// 
        /// - Component initialization ile XAML bileşenlerini yükleme
        /// - Quote gelişmiş filtreleme arayüzü için UI interface'ini hazırlama
        /// 
        /// Bu mekanizma sayesinde QuotesAdvancedFilter, quote sisteminde 
        /// gelişmiş filtreleme işlemleri için UI container'ı olarak kullanılabilir.
        /// </remarks>
        public QuotesAdvancedFilter()
        {
            // With this constructor no DataContext is set here, so bindings rely on a context
            // inherited from the parent or set by the caller afterwards.
            InitializeComponent();
        }

        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.Quotes.QuotesAdvancedFilter.#ctor(ERP.Core.ViewModels.BaseFilterViewModel{ERP.Core.Models.QuoteModel,ERP.Database.Quote})" />
        /// </summary>
        /// <remarks>
        /// Bu constructor filtre ViewModel'ı alarak QuotesAdvancedFilter UserControl'ını başlatır.
        /// 
        /// Parametre:
        /// 
        /// - filterViewModel: Quote filtreleme için temel filter ViewModel'ı
        /// 
        /// Bu parametreyle QuotesAdvancedFilterViewModel oluşturulur ve data context'a atanır,
        /// ardından InitializeComponent ile XAML bileşenleri yüklenir.
        /// </remarks>
        public QuotesAdvancedFilter(BaseFilterViewModel<ERP.Core.Models.QuoteModel, ERP.Database.Quote> filterViewModel)
        {
            // The filter view model is wrapped, not used directly, so the advanced filter shares
            // the base filter's state over quote models and Quote entities.
            DataContext = new QuotesAdvancedFilterViewModel(filterViewModel);
            // Loaded after DataContext so the filter fields bind to the wrapper from the start.
            InitializeComponent();
        }
    }
}
