/*
 * Lists the multi-BOMs that use a given BOM as a component and lets the user open any of them for
 * editing. The constructor stores the BOM id and builds the list right away: component rows for
 * that BOM give the multi-BOM ids, and those multi-BOMs are loaded with their product and customer
 * and wrapped as models. The view command opens an entry's edit window, and its enabled state is
 * re-checked on each validation tick.
 */
using System.Collections.Generic;
using ERP.Core.Interfaces;
using System;
using ERP.Core.Models;
using ERP.Core.UserControls.MultiBoms;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Linq;
using System.Data.Entity;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using WindowsManager = ERP.Core.UserControls.ApplicationFunctionalities.WindowsManager;

namespace ERP.Core.ViewModels.BomsViews
{
    public class BomsViewLinkedMultiBomsViewModel : Base.BaseViewModel
    {
        List<MultiBomModel> _multiBomsList;
        DelegateCommand _viewMultiBomCommand;
        public int BomId { get; set; }
        public List<MultiBomModel> MultiBomsList
        {
            get
            {
                if (_multiBomsList == null)
                {
                    _multiBomsList = new List<MultiBomModel>();
                }

                return _multiBomsList;
            }
        }
        public DelegateCommand ViewMultiBomCommand
        {
            get
            {
                if (_viewMultiBomCommand == null)
                {
                    // A parameter that is not a MultiBomModel becomes null, so the command stays
                    // disabled for it.
                    _viewMultiBomCommand = new DelegateCommand(param => ViewMultiBom(param as MultiBomModel), param => CanViewMultiBom(param as MultiBomModel));
                }

                return _viewMultiBomCommand;
            }
        }
        public bool CanViewMultiBom(MultiBomModel model)
        {
            // An entry whose id is zero is not enabled for opening.
            return model != null && !model.Entity.Id.IsNullOrZero();
        }
        public void ViewMultiBom(MultiBomModel model)
        {
            WindowsManager.OpenWindow(new EditWindow(new MultiBomEdit(null, model.Entity.Id), false) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual }, "MultiBoms.MultiBomEdit.Title.Label");
        }
        public BomsViewLinkedMultiBomsViewModel(int id) : base(true)
        {
            BomId = id;

            BuildList();
        }
        public void BuildList()
        {
            // Clearing and refilling keeps the same list instance, so a second call replaces the
            // contents without duplicates.
            MultiBomsList.Clear();
            MultiBomsList.AddRange(_buildMultiBomsList());
        }
        private List<int> _getBomProductIds()
        {
            // Distinct makes a multi-BOM appear once even when several of its components point at
            // this BOM.
            return DbContext.MultiBomComponents.Where(x => x.BomId == BomId).Select(x => x.MultiBomId.Value).Distinct().ToList();
        }
        public override Task OnValidationTickElapsed()
        {
            // Re-queries the command's enabled state, since CanViewMultiBom depends on the
            // parameter passed in.
            ViewMultiBomCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }
        private IEnumerable<MultiBomModel> _buildMultiBomsList()
        {
            List<int> multiBomIds = _getBomProductIds();

            // ToList runs the query first, so the MultiBomModel wrapping happens in memory rather
            // than in the database query.
            return DbContext.MultiBoms.Where(bom => multiBomIds.Contains(bom.Id)).Include(nameof(MultiBom.Product)).Include(nameof(MultiBom.Customer)).ToList().Select(x => new MultiBomModel(x));
        }
    }
}
