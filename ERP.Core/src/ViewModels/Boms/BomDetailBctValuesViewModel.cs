/*
 * Backs a dialog for editing a BOM's BCT values through an inner editable list; saving
 * recalculates the BCT from parameters and then closes the dialog's window. The inner list and the
 * save both use the supplied source database context when one is given, otherwise the view model's
 * own DbContext. The inner list is built lazily, and only when a BOM model was passed in. Saving
 * is allowed only while CanBeModified is true.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Boms
{
    public class BomDetailBctValuesViewModel : BaseViewModel
    {
        private DelegateCommand _saveCommand;
        private BomDetailBctValueInnerEditableListViewModel _bomDetailBctValueInnerEditableListViewModel;

        private BomModel _bomModel;

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    // Created once on first read; the command runs Save and is enabled only when
                    // CanSave returns true.
                    _saveCommand = new DelegateCommand(
                        (param) => this.Save(),
                        (param) => CanSave());
                }
                return _saveCommand;
            }
        }

        public BomDetailBctValueInnerEditableListViewModel BomDetailBctValueInnerEditableListViewModel
        {
            get
            {
                // Without a BOM model this property stays null; otherwise the list is built once
                // over the model's BomDetailBctValues and then reused.
                if (_bomDetailBctValueInnerEditableListViewModel == null && _bomModel != null)
                {
                    _bomDetailBctValueInnerEditableListViewModel = new BomDetailBctValueInnerEditableListViewModel(_bomModel, _bomModel.Entity.BomDetailBctValues, this.SourceDbContext ?? this.DbContext);
                }

                return _bomDetailBctValueInnerEditableListViewModel;
            }
        }

        public bool CanBeModified { get; set; }
        public Database.Prototype Prototype { get; set; }
        public ErpDatabaseContainer SourceDbContext { get; set; }

        #region Constructors

        public BomDetailBctValuesViewModel(BomModel bomModel, bool canBeModified = true, Database.Prototype prototype = null, ErpDatabaseContainer sourceDbContext = null)
            : base(true)
        {
            _bomModel = bomModel;
            this.CanBeModified = canBeModified;
            this.Prototype = prototype;
            SourceDbContext = sourceDbContext;
        }

        #endregion

        private bool CanSave()
        {
            return CanBeModified;
        }

        private async Task Save()
        {
            // The recalculation is awaited before the window closes; Window is cast to a WPF
            // Window, so it must be one.
            await this._bomModel.CalculateBctFromParams(this.SourceDbContext ?? this.DbContext, this.Prototype);
            ((System.Windows.Window)this.Window).Close();
        }
    }
}
