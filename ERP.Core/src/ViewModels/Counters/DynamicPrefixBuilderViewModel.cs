/*
 * Lets the user build a counter's DynamicPrefix by appending codes joined with a divider. The
 * constructor wraps the counter in a CounterModel and calls AddEntityCodes. AddCode edits
 * CounterModel.Entity.DynamicPrefix directly, so Save only closes the window and writes nothing
 * itself.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;

namespace ERP.Core.ViewModels.Counters
{
    public class DynamicPrefixBuilderViewModel: BaseViewModel
    {
        private DelegateCommand _addCodeCommand;
        private DelegateCommand _saveCommand;
        private CounterModel _counterModel;
        /// <summary>
        /// The default divider is a hyphen, and AddCode inserts it between codes.
        /// </summary>
        private string _divider = "-";

        #region Commands

        public DelegateCommand AddCodeCommand
        {
            get
            {
                if (_addCodeCommand == null)
                    _addCodeCommand = new DelegateCommand(param => AddCode((string) param));

                return _addCodeCommand;
            }
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new DelegateCommand(param => Save());

                return _saveCommand;
            }
        }

        #endregion Commands

        public string Divider
        {
            get { return _divider; }
            set
            {
                _divider = value;
                NotifyPropertyChanged(nameof(Divider));
            }
        }

        public CounterModel CounterModel
        {
            get => _counterModel;
            set
            {
                _counterModel = value;
                NotifyPropertyChanged(nameof(CounterModel));
            }
        }

        public DynamicPrefixBuilderViewModel(Counter counter) : base(true)
        {
            CounterModel = new CounterModel(counter);
            CounterModel.AddEntityCodes();
        }

        private void AddCode(string param)
        {
            // Example with Divider "-": an empty prefix plus "YY" gives "YY", then "MM" gives
            // "YY-MM", and adding "-" itself appends only "-", giving "YY-MM-". A prefix of only
            // whitespace gets the code appended with no divider, so " " plus "YY" gives " YY".
            CounterModel.Entity.DynamicPrefix += String.IsNullOrWhiteSpace(CounterModel.Entity.DynamicPrefix) ?  param: (param == Divider? string.Empty : Divider) + param;
            // The CounterModel reference has not changed, so raising its name is what makes
            // bindings re-read the changed prefix.
            NotifyPropertyChanged(nameof(CounterModel));
        }

        private void Save()
        {
            Window.Close();
        }
    }
}
