using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using ERP.Database;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Quotes
{
    /// <summary>
    /// <see cref="T:ERP.Core.UserControls.Quotes.QuotesSearchList" /> sınıfı için Etkileşim mantığı
    /// </summary>
    /// <remarks>
    /// QuotesSearchList sınıfının UI etkileşimlerini ve görsel mantığını yönetir. Quote'ların 
    /// aranarak listeleme formu işlemleri için kullanılan ana UserControl bileşeni olarak hizmet veren 
    /// bu sınıf, quote verilerini listeleme işlemlerini gerçekleştirir.
    /// 
    /// Sınıf özellikleri:
    /// - WPF UserControl olarak implementasyon
    /// - Quote'ların aranarak listeleme UI container'ı olarak çalışma
    /// - Dynamic controls için DynaUserControl interface implementasyonu
    /// - ViewModel'e özel constructor ile entegrasyon
    /// - InitializeComponent ile XAML bileşenlerinin yüklenmesi
    /// 
    /// Bu sınıf, Quote sisteminin aranarak listeleme UI katmanını temsil eder.
    /// </remarks>
    public partial class QuotesSearchList : UserControl, DynaUserControl
    {
        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.Quotes.QuotesSearchList.#ctor" />
        /// </summary>
        /// <remarks>
        /// QuotesSearchList sınıfı için parametresiz constructor'dır. Constructor'ın 
        /// temel fonksiyonları:
        /// 
        /// - Component initialization ile XAML bileşenlerini yükleme
        /// - Quote aranarak listeleme formu için UI interface'ini hazırlama
        /// 
        /// Bu mekanizma sayesinde QuotesSearchList, quote sisteminde 
        /// quote aranarak listeleme formu süreçlerini UI olarak sunmak için kullanılabilir.
        /// </remarks>
        public QuotesSearchList()
        {
            // This constructor sets no DataContext, so the search list depends on one being
            // provided by its host.
            InitializeComponent();
        }

        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.Quotes.QuotesSearchList.#ctor(System.Int32,ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow)" />
        /// </summary>
        /// <remarks>
        /// Bu constructor özel parametreler alarak QuotesSearchList UserControl'ını başlatır. Constructor'ın
        /// işlevleri aşağıda belirtilmiştir.
        /// 
        /// Parametreler:
        /// 
        /// - quoteId: Aranacak quote ID
        /// - dynaWindow: Dinamik pencere (opsiyonel)
        /// 
        /// QuotesSearchListViewModel eklemek:
        /// 
        /// - Data context için QuotesSearchListViewModel instance'ı oluşturma
        /// - Quote aranarak listeleme formu için gerekli parametrelerle inşa etme
        /// 
        /// Component initialization:
        /// 
        /// - XAML bileşenlerini yükleme
        /// 
        /// Bu mekanizma sayesinde QuotesSearchList, quote sisteminde 
        /// quote aranarak listeleme formu süreçlerini UI olarak sunmak için kullanılabilir.
        /// </remarks>
        public QuotesSearchList(int quoteId, DynaWindow dynaWindow = null)
        {
            // dynaWindow is optional and may be null; the view model receives it together with
            // quoteId, and how each is used is up to QuotesSearchListViewModel.
            DataContext = new QuotesSearchListViewModel(quoteId, dynaWindow);
            // XAML is loaded after the view model is assigned so search results bind to it
            // directly.
            InitializeComponent();
        }
    }
}
