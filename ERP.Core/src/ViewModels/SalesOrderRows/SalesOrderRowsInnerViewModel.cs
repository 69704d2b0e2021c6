/*
 * Backs an inner dialog that edits one sales order row model and closes through a single command.
 * When constructed with shouldSave set to true, closing first saves the shared
 * App.DatabaseContext. The close command is created on first access and can always run. Culture
 * changes are ignored by this view model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Commands;
using System.ComponentModel;
using System.Windows.Input;

namespace ERP.Core.ViewModels.SalesOrderRows
{
    class SalesOrderRowsInnerViewModel : BaseViewModel
    {
        public SalesOrderRowModel Model { get; set; }
        public bool ShouldSave { get; set; }


        private ICommand _innerDialogsCloseCommand;

        public ICommand InnerDialogsCloseCommand
        {
            get
            {
                if (_innerDialogsCloseCommand == null)
                {
                    _innerDialogsCloseCommand = new RelayCommand(
                        param => InnerDialogsClose(param),
                        param => CanInnerDialogsClose(param)
                    );
                }
                return _innerDialogsCloseCommand;
            }
        }

        /// <summary>
        /// shouldSave defaults to false, so the dialog closes without saving unless the caller asks
        /// for a save.
        /// </summary>
        public SalesOrderRowsInnerViewModel(SalesOrderRowModel salesOrderRowModel, bool shouldSave = false) : base(true)
        {
            Model = salesOrderRowModel;
            ShouldSave = shouldSave;
        }

        /// <summary>
        /// Left empty: this dialog does nothing when the culture changes.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }

        private bool CanInnerDialogsClose(object param)
        {
            // Closing is never blocked, whatever the parameter.
            return true;
        }

        private void InnerDialogsClose(object param)
        {
            // The save comes before the close, so if SaveChanges throws, the dialog stays open.
            if (ShouldSave) App.DatabaseContext.SaveChanges();
            CloseDialog();
        }
    }
}
