/*
 * Backs a form for adding a bill-of-materials routing. It exposes a command that shows the bulk
 * material-add view in a dialog, bound to a lazily created view model that works on this form's
 * Model. It also exposes a notes command whose action has an empty body. Cancel and Delete are
 * overridden with empty bodies.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels
{
    public class BomRoutingAddViewModel : BaseEditViewModel<BomRoutingModel, BomRouting>
    {
        DelegateCommand _openMaterialsCommand;
        DelegateCommand _openNotesCommandWithParam;
        BomRoutingMaterialsBulkAddViewModel _bomRoutingMaterialsBulkAddViewModel;

        #region Properties

        public DelegateCommand OpenMaterialsCommand
        {
            get
            {
                if (_openMaterialsCommand == null)
                {
                    // The can-execute predicate returns true, so the command is never disabled. A
                    // parameter that is not a string reaches OpenMaterials as null.
                    _openMaterialsCommand = new DelegateCommand(param => OpenMaterials(param as string),
                        param => true);
                }

                return _openMaterialsCommand;
            }
        }

        public DelegateCommand OpenNotesCommandWithParam
        {
            get
            {
                if (_openNotesCommandWithParam == null)
                {
                    // Whether the command is enabled is decided by CanOpenNotes each time the
                    // command state is queried.
                    _openNotesCommandWithParam = new DelegateCommand(param => OpenNotesWithParam(param as string),
                        param => CanOpenNotes());
                }

                return _openNotesCommandWithParam;
            }
        }

        public BomRoutingMaterialsBulkAddViewModel BomRoutingMaterialsBulkAddViewModel
        {
            get
            {
                if (_bomRoutingMaterialsBulkAddViewModel == null)
                {
                    // Created once, on first read, and given Model, so the bulk-add view edits the
                    // same routing model as this form. The first two constructor arguments are
                    // passed as null.
                    _bomRoutingMaterialsBulkAddViewModel = new BomRoutingMaterialsBulkAddViewModel(null, null, Model);
                }

                return _bomRoutingMaterialsBulkAddViewModel;
            }
        }

        #endregion

        public BomRoutingAddViewModel(IEditableListViewModel<BomRoutingModel, BomRouting> editableListViewModel, BomRoutingModel model) : base(editableListViewModel, model)
        {
        }

        #region Methods

        /// <summary>
        /// The body is empty and does not call the base implementation, so cancelling here has no
        /// effect.
        /// </summary>
        public override void Cancel()
        {

        }

        public override void Delete()
        {

        }

        private void OpenMaterials(string param)
        {
            // Wraps the bulk-add user control in a content presenter. The control's DataContext is
            // the shared bulk-add view model, and param is passed through to ShowDialog.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new Core.UserControls.BomRoutingMaterials.BomRoutingMaterialsBulkAdd { DataContext = BomRoutingMaterialsBulkAddViewModel }), param);
        }


        public void OpenNotesWithParam(object param)
        {

        }


        #endregion
    }
}
