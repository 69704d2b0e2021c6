/*
 * Groups the sub-lists that edit one routing detail's materials: general materials, colors,
 * cliches and paints. Each list is created on first read over the same RoutingDetailMaterials
 * collection of the routing detail's entity and the same database context. The constructor sets
 * the routing detail and the context, and the getters dereference both, so both must be in place
 * before any list is read. Notes and attachments commands act on a selected material row and are
 * enabled only when that row has a product.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.RoutingDetailMaterials.Cliche;
using ERP.Core.ViewModels.RoutingDetailMaterials.Color;
using ERP.Core.ViewModels.RoutingDetailMaterials.Material;
using ERP.Core.ViewModels.RoutingDetailMaterials.Paint;
using ERP.Core.ViewModels.RoutingDetails;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.ComponentModel;

namespace ERP.Core.ViewModels.RoutingDetailMaterials
{
    public class RoutingDetailMaterialsInnerViewModel : BaseViewModel
    {
        /// <summary>
        /// Both commands are created on first access by their properties and then reused.
        /// </summary>
        private DelegateCommand _openNotesCommand;
        private DelegateCommand _openAttachmentsCommand;

        private RoutingDetailCollectionItemViewModel _routingDetailCollectionItemViewModel;
        private RoutingDetailMaterialsInnerEditableListViewModel _routingDetailMaterialsBaseInnerEditableListViewModel;
        private RoutingDetailMaterialColorsInnerEditableListViewModel _routingDetailMaterialsColorsInnerEditableListViewModel;
        private RoutingDetailMaterialsClichesInnerEditableListViewModel _routingDetailMaterialsClichesInnerEditableListViewModel;
        private RoutingDetailMaterialPaintsInnerEditableListViewModel _routingDetailMaterialPaintsInnerEditableListViewModel;

        /// <summary>
        /// The parameter is cast with "as", so anything other than a RoutingDetailMaterialModel
        /// reaches the handlers as null and CanOpenNotes returns false.
        /// </summary>
        public DelegateCommand OpenNotesCommand => _openNotesCommand ??= new DelegateCommand(param =>
        {
            OpenNotes(param as RoutingDetailMaterialModel);
        }, param =>
        {
            return CanOpenNotes(param as RoutingDetailMaterialModel);
        });

        /// <summary>
        /// Follows the same pattern as the notes command and is enabled only for a row whose
        /// product id is set and non-zero.
        /// </summary>
        public DelegateCommand OpenAttachmentsCommand => _openAttachmentsCommand ??= new DelegateCommand(param =>
        {
            OpenAttachments(param as RoutingDetailMaterialModel);
        }, param =>
        {
            return CanOpenAttachments(param as RoutingDetailMaterialModel);
        });

        public RoutingDetailCollectionItemViewModel RoutingDetailCollectionItemViewModel
        {
            get { return _routingDetailCollectionItemViewModel; }
            set
            {
                _routingDetailCollectionItemViewModel = value;
                NotifyPropertyChanged(nameof(RoutingDetailCollectionItemViewModel));
            }
        }

        public RoutingDetailMaterialsInnerEditableListViewModel RoutingDetailMaterialsInnerEditableListViewModel
        {
            get
            {
                if (_routingDetailMaterialsBaseInnerEditableListViewModel == null)
                {
                    // Built from the routing detail held here, so
                    // RoutingDetailCollectionItemViewModel must be set first; the setter can
                    // replace the list and announces the change.
                    _routingDetailMaterialsBaseInnerEditableListViewModel = new RoutingDetailMaterialsInnerEditableListViewModel(RoutingDetailCollectionItemViewModel, RoutingDetailCollectionItemViewModel.Model.Entity.RoutingDetailMaterials, DbContext);
                }
                return _routingDetailMaterialsBaseInnerEditableListViewModel;
            }
            set
            {
                _routingDetailMaterialsBaseInnerEditableListViewModel = value;
                NotifyPropertyChanged(nameof(RoutingDetailMaterialsInnerEditableListViewModel));
            }
        }

        public RoutingDetailMaterialColorsInnerEditableListViewModel RoutingDetailMaterialsColorsInnerEditableListViewModel
        {
            get
            {
                if (_routingDetailMaterialsColorsInnerEditableListViewModel == null)
                {
                    _routingDetailMaterialsColorsInnerEditableListViewModel = new RoutingDetailMaterialColorsInnerEditableListViewModel(RoutingDetailCollectionItemViewModel, RoutingDetailCollectionItemViewModel.Model.Entity.RoutingDetailMaterials, DbContext);
                }
                return _routingDetailMaterialsColorsInnerEditableListViewModel;
            }
            set
            {
                _routingDetailMaterialsColorsInnerEditableListViewModel = value;
                NotifyPropertyChanged(nameof(RoutingDetailMaterialsColorsInnerEditableListViewModel));
            }
        }

        public RoutingDetailMaterialsClichesInnerEditableListViewModel RoutingDetailMaterialsClichesInnerEditableListViewModel
        {
            get
            {
                if (_routingDetailMaterialsClichesInnerEditableListViewModel == null)
                {
                    // The cliches list receives this view model rather than the routing detail
                    // item, unlike the other three lists.
                    _routingDetailMaterialsClichesInnerEditableListViewModel = new RoutingDetailMaterialsClichesInnerEditableListViewModel(this, RoutingDetailCollectionItemViewModel.Model.Entity.RoutingDetailMaterials, DbContext);
                }
                return _routingDetailMaterialsClichesInnerEditableListViewModel;
            }
            set
            {
                _routingDetailMaterialsClichesInnerEditableListViewModel = value;
                NotifyPropertyChanged(nameof(RoutingDetailMaterialsClichesInnerEditableListViewModel));
            }
        }

        public RoutingDetailMaterialPaintsInnerEditableListViewModel RoutingDetailMaterialPaintsInnerEditableListViewModel
        {
            get
            {
                if (_routingDetailMaterialPaintsInnerEditableListViewModel == null)
                {
                    // The paint rows reach the routing detail through the instance passed here,
                    // for example to find its machine for the paint quantity.
                    _routingDetailMaterialPaintsInnerEditableListViewModel = new RoutingDetailMaterialPaintsInnerEditableListViewModel(RoutingDetailCollectionItemViewModel, RoutingDetailCollectionItemViewModel.Model.Entity.RoutingDetailMaterials, DbContext);
                }
                return _routingDetailMaterialPaintsInnerEditableListViewModel;
            }
            set
            {
                _routingDetailMaterialPaintsInnerEditableListViewModel = value;
                NotifyPropertyChanged(nameof(RoutingDetailMaterialPaintsInnerEditableListViewModel));
            }
        }

        public RoutingDetailMaterialsInnerViewModel(RoutingDetailCollectionItemViewModel routingDetailCollectionItem, ErpDatabaseContainer dbContext) : base(true)
        {
            // No list is created here; each one appears on first read, using these two values.
            RoutingDetailCollectionItemViewModel = routingDetailCollectionItem;
            DbContext = dbContext;
        }

        /// <summary>
        /// Returns true only for a non-null model with an entity whose ProductId is neither null
        /// nor zero; for example, ProductId 0 gives false.
        /// </summary>
        public bool CanOpenNotes(RoutingDetailMaterialModel param)
        {
            if (param == null)
            {
                return false;
            }
            if (param.Entity == null)
            {
                return false;
            }
            if (MathExtensions.IsNullOrZero(param.Entity.ProductId))
            {
                return false;
            }
            return true;
        }
        public void OpenNotes(RoutingDetailMaterialModel param)
        {
        }
        /// <summary>
        /// Uses the same checks as CanOpenNotes, so both commands switch on and off together for a
        /// row.
        /// </summary>
        public bool CanOpenAttachments(RoutingDetailMaterialModel param)
        {
            if (param == null)
            {
                return false;
            }
            if (param.Entity == null)
            {
                return false;
            }
            if (MathExtensions.IsNullOrZero(param.Entity.ProductId))
            {
                return false;
            }
            return true;
        }
        public void OpenAttachments(RoutingDetailMaterialModel param)
        {
            if (param == null)
            {
                return;
            }

            // Shows the attachments of the row's product, loaded into a product model with the
            // shared context, together with that context's attachment types and attachments sets.
            var viewModel = new AttachmentsViewModel<Product, Models.ProductModel>(DbContext.AttachmentTypes, DbContext.Attachments, new Models.ProductModel(param.Entity.ProductId, DbContext), true);
            var dynaWindow = new AttachmentsWindow(viewModel);
            // Opens as a dialog owned by this view model's window, titled with the localized
            // attachments tooltip text.
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(dynaWindow, Window, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
        }
        /// <summary>
        /// Overridden with an empty body, so culture changes trigger no work in this view model.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
