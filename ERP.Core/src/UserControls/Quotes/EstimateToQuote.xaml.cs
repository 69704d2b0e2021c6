using ERP.Core.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Quotes
{
    /// <summary>
    /// <see cref="T:ERP.Core.UserControls.Quotes.EstimateToQuote" /> sınıfı için Etkileşim mantığı
    /// </summary>
    /// <remarks>
    /// EstimateToQuote sınıfının UI etkileşimlerini ve görsel mantığını yönetir. Quote 
    /// estimation UI işlemleri için kullanılan ana UserControl bileşeni olarak hizmet veren bu sınıf, 
    /// estimation to quote conversion işlemlerini gerçekleştirir.
    /// 
    /// Sınıf özellikleri:
    /// - WPF UserControl olarak implementasyon
    /// - Quote estimation UI container'ı olarak çalışma
    /// - Dynamic controls için DynaUserControl interface implementasyonu
    /// - InitializeComponent ile XAML bileşenlerinin yüklenmesi
    /// - Combo box drop down control
    /// 
    /// Bu sınıf, Quote sisteminin estimation UI katmanını temsil eder.
    /// </remarks>
    public partial class EstimateToQuote : UserControl, DynaUserControl
    {
        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.Quotes.EstimateToQuote.Combo_DropDownOpened(System.Object,System.EventArgs)" />
        /// </summary>
        /// <remarks>
        /// Bu metod combobox drop down open event'ini handle etmek için kullanılır. Metodun yaptığı
        /// işler aşağıda belirtilmiştir.
        /// 
        /// Event handling:
        /// - ComboBox drop down open event'ını yakalama
        /// - Event source'u ComboBox olarak alma
        /// - IsDropDownOpen property'sini false olarak ayarlama
        /// 
        /// Bu metod sayesinde combo box'ın drop down listesinin açılması engellenir.
        /// </remarks>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            (sender as ComboBox).IsDropDownOpen = false;
        }

        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.Quotes.EstimateToQuote.#ctor" />
        /// </summary>
        /// <remarks>
        /// EstimateToQuote sınıfı için constructor'dır. Constructor'ın temel 
        /// fonksiyonları:
        /// 
        /// - Component initialization ile XAML bileşenlerini yükleme
        /// - UI components'leri için UI interface'ini hazırlama
        /// 
        /// Bu mekanizma sayesinde EstimateToQuote, quote sisteminde 
        /// estimation UI container'ı olarak kullanılabilir.
        /// </remarks>
        public EstimateToQuote()
        {
            // No DataContext is set here, so the view model must come from the host or be
            // inherited; until then bindings in this control stay empty.
            InitializeComponent();
        }
    }
}
