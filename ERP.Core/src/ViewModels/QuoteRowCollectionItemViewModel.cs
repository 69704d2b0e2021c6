/*
 * Wraps one quote row for display in a list, with a check box, an edit-mode flag and a
 * closing-code selection. A row linked to another quote row cannot be checked or unchecked.
 * CanConvertToOrder needs both edit mode and QuoteRowModel.CanConvertToOrder. A change of closing
 * code is written straight to the row entity before an optional callback runs.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using System;

namespace ERP.Core.ViewModels
{
    public class QuoteRowCollectionItemViewModel : BaseCollectionItemViewModel<QuoteRowModel, QuoteRow>
    {
        #region Variáveis

        private bool _isChecked;
        private bool _isEditMode;

        #endregion

        #region Propriedades

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // A linked row, by reference or by a non-zero LinkedQuoteRowId, keeps its stored
                // value. The notification still fires, so a toggled check box reads the old value
                // back.
                if(Model.Entity.LinkedQuoteRow != null || !(Model.Entity.LinkedQuoteRowId).IsNullOrZero())
                {
                    NotifyPropertyChanged(nameof(IsChecked));
                    return;
                }
                _isChecked = value;
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                _isEditMode = value;
                NotifyPropertyChanged(nameof(IsEditMode));
                // CanConvertToOrder depends on IsEditMode, so it is announced too.
                NotifyPropertyChanged(nameof(CanConvertToOrder));
            }
        }

        public bool CanConvertToOrder => IsEditMode && QuoteRowModel.CanConvertToOrder(Model.Entity);

        public Action CheckClosingCodeSelection { get; set; }

        public int? ClosingCodeId
        {
            get => Model.Entity.ClosingCodeId;
            set
            {
                Model.Entity.ClosingCodeId = value;
                NotifyPropertyChanged(nameof(ClosingCodeId));

                // The callback runs after the entity and the binding are updated, so it sees the
                // new code.
                CheckClosingCodeSelection?.Invoke();
            }
        }

        #endregion

        #region Métodos

        public QuoteRowCollectionItemViewModel(QuoteRowModel model, DynaWindow window, ErpDatabaseContainer dbContext) : base(model, window, dbContext)
        {

        }

        #endregion
    }
}
