using ERP.Core.ViewModels;
using ERP.Core.ViewModels.QuoteRows;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ERP.Core.UserControls.QuoteRows
{
    /// <summary>
    /// <see cref="T:ERP.Core.UserControls.QuoteRows.QuoteRowsClosingCodeSelector" /> sınıfı için Etkileşim mantığı
    /// </summary>
    /// <remarks>
    /// Quote rows closing code selector'ın UI etkileşimlerini ve görsel mantığını yönetir. Quote rows closing 
    /// code selector UI işlemleri için kullanılan ana UserControl bileşeni olarak hizmet veren bu sınıf, 
    /// code selection ve user interaction işlemlerini gerçekleştirir.
    /// 
    /// Sınıf özellikleri:
    /// - WPF UserControl olarak implementasyon
    /// - Quote rows closing code selector UI container'ı olarak çalışma
    /// - ViewModel'e özel constructor ile entegrasyon
    /// - InitializeComponent ile XAML bileşenlerinin yüklenmesi
    /// 
    /// Bu sınıf, Quote rows closing code selector sisteminin UI katmanını temsil eder.
    /// </remarks>
    public partial class QuoteRowsClosingCodeSelector : UserControl
    {
        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.QuoteRows.QuoteRowsClosingCodeSelector.#ctor(System.Collections.Generic.List{ERP.Core.ViewModels.QuoteRowCollectionItemViewModel})" />
        /// </summary>
        /// <remarks>
        /// QuoteRowsClosingCodeSelector sınıfı için constructor'dır. Constructor'ın
        /// temel fonksiyonları:
        /// 
        /// - List of quote row collection item view models'i alma
        /// - Quote rows closing code selection ViewModel'ını oluşturma ve data context'a atama
        /// - Component initialization ile XAML bileşenlerini yükleme
        /// 
        /// Bu mekanizma sayesinde QuoteRowsClosingCodeSelector, quote sisteminde 
        /// quote rows closing code selection UI container'ı olarak kullanılabilir.
        /// </remarks>
        public QuoteRowsClosingCodeSelector(List<QuoteRowCollectionItemViewModel> quoteRows)
        {
            // The selector works on the given list of row view models; the same list instance is
            // handed to the view model, not copied here.
            DataContext = new QuoteRowsClosingCodeSelectorViewModel(quoteRows);
            // Loaded after DataContext so the closing-code choices bind to the rows from the
            // start.
            InitializeComponent();
        }
    }
}
