using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.QuoteRows
{
    /// <summary>
    /// <see cref="T:ERP.Core.UserControls.QuoteRows.QuoteRowEditWindowActions" /> sınıfı için Etkileşim mantığı
    /// </summary>
    /// <remarks>
    /// Bu sınıf WPF UserControl'ı olarak çalışır ve Quote satır düzenleme penceresinin
    /// aksiyon butonlarını (satın alma teklifleri, sıradaki satın alma teklifleri, satın alma siparişleri)
    /// sunan UI container'ıdır.
    /// 
    /// Sınıfın ana işlevleri aşağıda belirtilmiştir:
    /// 
    /// - XAML içeriğini yükleyen InitializeComponent() metodu
    /// - Quote satır düzenleme penceresi aksiyonlarını görsel olarak sunmak
    /// 
    /// Bu sınıf, Quote satır düzenleme penceresi aksiyonlarının XAML codebehind implementasyonu olarak çalışır.
    /// </remarks>
    public partial class QuoteRowEditWindowActions : UserControl
    {
        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.QuoteRows.QuoteRowEditWindowActions.#ctor" />
        /// </summary>
        public QuoteRowEditWindowActions()
        {
            // This control sets no DataContext; its action buttons bind to whatever context the
            // edit window gives it.
            InitializeComponent();
        }
    }
}
