using System.Windows.Controls;

namespace ERP.Core.UserControls.QuoteRows
{
    /// <summary>
    /// <see cref="T:ERP.Core.UserControls.QuoteRows.QuoteRowsDynaSearchList" /> sınıfı için Etkileşim mantığı
    /// </summary>
    /// <remarks>
    /// QuoteRowsDynaSearchList sınıfının UI etkileşimlerini ve görsel mantığını yönetir. Quote 
    /// rows dynamic search list işlemleri için kullanılan ana UserControl bileşeni olarak hizmet veren bu 
    /// sınıf, dynamic search ve user interface işlemlerini gerçekleştirir.
    /// 
    /// Sınıf özellikleri:
    /// - WPF UserControl olarak implementasyon
    /// - Quote rows dynamic search list UI container'ı olarak çalışma
    /// - InitializeComponent ile XAML bileşenlerinin yüklenmesi
    /// 
    /// Bu sınıf, Quote rows dynamic search list sisteminin UI katmanını temsil eder.
    /// </remarks>
    public partial class QuoteRowsDynaSearchList : UserControl
    {
        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.QuoteRows.QuoteRowsDynaSearchList.#ctor" />
        /// </summary>
        /// <remarks>
        /// QuoteRowsDynaSearchList sınıfı için constructor'dır. Constructor'ın temel
        /// fonksiyonları:
        /// 
        /// - Component initialization ile XAML bileşenlerini yükleme
        /// - Quote rows dynamic search list için UI interface'ini hazırlama
        /// 
        /// Bu mekanizma sayesinde QuoteRowsDynaSearchList, quote sisteminde 
        /// quote rows dynamic search list süreçlerini UI olarak sunmak için kullanılabilir.
        /// </remarks>
        public QuoteRowsDynaSearchList()
        {
            // No DataContext is set here, so the search list takes its view model from an
            // inherited or host-supplied context.
            InitializeComponent();
        }
    }
}
