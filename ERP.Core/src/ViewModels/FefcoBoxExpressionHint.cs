/*
 * Holds one entry of the expression editor's hint list, with change notification for binding: the
 * localized name shown to the user and the brace-wrapped token that goes into the expression.
 * IsFeatured marks entries parsed from the current expression, which the editor will not insert on
 * selection. IsWrong marks a featured token that matches no known field.
 */
using System.Windows;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.Interfaces;
using Humanizer;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
    public class FefcoBoxExpressionHint : BaseViewModel
    {
        private string _currentCultureName;
        public string CurrentCultureName
        {
            get => _currentCultureName;
            set
            {
                _currentCultureName = value;
                NotifyPropertyChanged(nameof(CurrentCultureName));
            }
        }

        private string _parameter;
        public string Parameter
        {
            get => _parameter;
            set
            {
                _parameter = value;
                NotifyPropertyChanged(nameof(Parameter));
            }
        }

        private bool _isFeatured;
        public bool IsFeatured
        {
            get => _isFeatured;
            set
            {
                _isFeatured = value;
                NotifyPropertyChanged(nameof(IsFeatured));
            }
        }

        private bool _isWrong;
        public bool IsWrong
        {
            get => _isWrong;
            set
            {
                _isWrong = value;
                NotifyPropertyChanged(nameof(IsWrong));
            }
        }

        /// <summary>
        /// The setters run here, so both values raise change notifications as they are set.
        /// </summary>
        public FefcoBoxExpressionHint(string currentCultureName, string parameter) : base(true)
        {
            CurrentCultureName = currentCultureName;
            Parameter = parameter;
        }
    }
}
