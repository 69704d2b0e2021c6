/*
 * Keeps one log entry for a stack-trace dialog and offers a cancel command that closes the dialog.
 * The command is created on first read of CancelCommand and can always run.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.ViewModels
{
    public class LogStackTraceViewModel
    {
        private LogModel _model;
        public LogModel Model { get => _model; set => _model = value; }

        #region attributes
        private DelegateCommand _cancelCommand;
        #endregion

        #region properties
        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                    _cancelCommand = new DelegateCommand((param) => Cancel(), (param) => CanCancel());
                return _cancelCommand;
            }
        }
        #endregion

        private bool CanCancel()
        {
            return true;
        }
        private void Cancel()
        {
            // With no target given, the routed command starts from the element that has keyboard
            // focus, so it closes the DialogHost that contains that element.
            DialogHost.CloseDialogCommand.Execute(null, null);
        }
        public LogStackTraceViewModel(LogModel model)
        {
            Model = model;
        }
    }
}
