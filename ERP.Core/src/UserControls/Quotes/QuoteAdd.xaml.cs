using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Database;
using MahApps.Metro.Controls;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using WPFCore = ERP.Core;

namespace ERP.Core.UserControls.Quotes
{
    /// <summary>
    /// <see cref="T:ERP.Core.UserControls.Quotes.QuoteAdd" /> sınıfı için Etkileşim mantığı
    /// </summary>
    /// <remarks>
    /// QuoteAdd sınıfının UI etkileşimlerini ve görsel mantığını yönetir. Quote creation form işlemleri 
    /// için kullanılan ana UserControl bileşeni olarak hizmet veren bu sınıf, yeni quote record ekleme 
    /// işlemlerini gerçekleştirir.
    /// 
    /// Sınıf özellikleri:
    /// - WPF UserControl olarak implementasyon
    /// - Quote form UI container'ı olarak çalışma
    /// - ViewModel'e özel constructor ile entegrasyon
    /// - Editable list ve entity model ile bağlantı
    /// - InitializeComponent ile XAML bileşenlerinin yüklenmesi
    /// 
    /// Bu sınıf, Quote sisteminin form UI katmanını temsil eder.
    /// </remarks>
    public partial class QuoteAdd : UserControl
    {
        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.Quotes.QuoteAdd.#ctor(ERP.Core.ViewModels.QuotesEditableListViewModel,ERP.Core.Models.QuoteModel)" />
        /// </summary>
        /// <remarks>
        /// QuoteAdd sınıfı için constructor'dır. Constructor'ın temel 
        /// fonksiyonları:
        /// 
        /// - Editable list ve entity model'ini alma
        /// - Quote creation ViewModel'ını oluşturma ve data context'a atama
        /// - Component initialization ile XAML bileşenlerini yükleme
        /// 
        /// Bu mekanizma sayesinde QuoteAdd, quote sisteminde 
        /// quote ekleme form container'ı olarak kullanılabilir.
        /// </remarks>
        public QuoteAdd(QuotesEditableListViewModel editableListViewModel, QuoteModel entityModel)
        {
            // The view model receives the shared editable list view model, so a quote created here
            // can be reflected in that list; it is set before InitializeComponent so the first
            // bindings resolve against it.
            DataContext = new QuoteAddViewModel(editableListViewModel, entityModel);
            // XAML is loaded after DataContext is set, so controls bind once to the final view
            // model.
            InitializeComponent();
        }
    }
}
