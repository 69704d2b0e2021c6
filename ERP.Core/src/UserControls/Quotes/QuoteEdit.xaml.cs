using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Database;
using MahApps.Metro.Controls.Dialogs;
using Infralution.Localization.Wpf;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.Quotes
{
    /// <summary>
    /// <see cref="T:ERP.Core.UserControls.Quotes.QuoteEdit" /> sınıfı için Etkileşim mantığı
    /// </summary>
    /// <remarks>
    /// QuoteEdit sınıfının UI etkileşimlerini ve görsel mantığını yönetir. Quote editing form 
    /// işlemleri için kullanılan ana UserControl bileşeni olarak hizmet veren bu sınıf, quote düzenleme
    /// işlemlerini gerçekleştirir.
    /// 
    /// Sınıf özellikleri:
    /// - WPF UserControl olarak implementasyon
    /// - Quote editing form UI container'ı olarak çalışma
    /// - Dynamic controls için DynaUserControl interface implementasyonu
    /// - ViewModel'e özel constructor ile entegrasyon
    /// - InitializeComponent ile XAML bileşenlerinin yüklenmesi
    /// 
    /// Bu sınıf, Quote sisteminin editing form UI katmanını temsil eder.
    /// </remarks>
    public partial class QuoteEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.Quotes.QuoteEdit.#ctor" />
        /// </summary>
        /// <remarks>
        /// QuoteEdit sınıfı için parametresiz constructor'dır. Constructor'ın temel
        /// fonksiyonları:
        /// 
        /// - Component initialization ile XAML bileşenlerini yükleme
        /// - Quote editing form için UI interface'ini hazırlama
        /// 
        /// Bu mekanizma sayesinde QuoteEdit, quote sisteminde 
        /// quote editing form süreçlerini UI olarak sunmak için kullanılabilir.
        /// </remarks>
        public QuoteEdit()
        {
            // No DataContext is set by this constructor; it is meant for hosts that supply the
            // view model themselves.
            InitializeComponent();
        }

        /// <summary>
        /// <see cref="M:ERP.Core.UserControls.Quotes.QuoteEdit.#ctor(ERP.Core.ViewModels.QuotesEditableListViewModel,System.Int32,System.Collections.Generic.List{ERP.Database.QuoteRow})" />
        /// </summary>
        /// <remarks>
        /// Bu constructor özel parametreler alarak QuoteEdit UserControl'ını başlatır.
        /// 
        /// Parametreler:
        /// 
        /// - editableListViewModel: Quote editable list ViewModel'ı
        /// - quoteId: Düzenlenecek quote ID'si
        /// - quoteRows: Düzenlenecek quote rows (opsiyonel)
        /// 
        /// Bu parametrelerle QuoteEditViewModel oluşturulur ve data context'a atanır,
        /// ardından InitializeComponent ile XAML bileşenleri yüklenir.
        /// </remarks>
        public QuoteEdit(QuotesEditableListViewModel editableListViewModel, int quoteId, List<QuoteRow> quoteRows = null)
        {
            // quoteRows may be null, which is the default; what the view model then loads is
            // decided by QuoteEditViewModel.
            DataContext = new QuoteEditViewModel(editableListViewModel, quoteId, quoteRows);
            // Component loading follows DataContext so the edit form binds to the quote identified
            // by quoteId on first layout.
            InitializeComponent();
        }
    }
}
