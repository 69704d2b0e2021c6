/*
 * Manages the transport-cost extensions of one transport cost as an editable list, backed by the
 * parent's ObservableCollection and a shared database context. The parent TransportCostModel is
 * kept and passed into both the add and edit controls, which open as modal dialogs over this
 * list's Window.
 */
using System.Collections.ObjectModel;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.TransportCostExtensions;
using ERP.Domain;

namespace ERP.Core.ViewModels.TransportCostExtensions
{
    public class TransportCostExtensionsInnerEditableListViewModel : BaseInnerEditableListViewModel<TransportCostExtensionModel, TransportCostExtension>
    {

        /// <summary>
        /// Public field set once in the constructor; both dialogs receive it alongside the
        /// extension model.
        /// </summary>
        public TransportCostModel TransportCostModel;

        public TransportCostExtensionsInnerEditableListViewModel(ObservableCollection<TransportCostExtension> fatherCollection, ErpDatabaseContainer dbContext, TransportCostModel transportCostModel)
            : base(fatherCollection, dbContext)
        {
            TransportCostModel = transportCostModel;
        }


        public override TransportCostExtensionModel ModelBuilder(TransportCostExtension entity)
        {
            return new TransportCostExtensionModel(entity);
        }

        public override void Add(object param)
        {
            // A fresh, unsaved TransportCostExtension is wrapped in a model, so the add control
            // starts from an empty record.
            TransportCostExtensionAdd userControl = new TransportCostExtensionAdd(this, new TransportCostExtensionModel(new TransportCostExtension()), TransportCostModel);
            AddWindow addWindow = new AddWindow(userControl);
            WindowsManager.OpenWindowDialog(addWindow, Window, "TransportCostExtensions.TransportCostExtensionAdd.Title.Label");
        }

        public override void Edit(TransportCostExtensionModel model)
        {
            // The selected model itself is handed to the edit control together with this list view
            // model and the parent cost.
            TransportCostExtensionEdit userControl = new TransportCostExtensionEdit(this, model, TransportCostModel);
            EditWindow editWindow = new EditWindow(userControl);
            WindowsManager.OpenWindowDialog(editWindow, Window, "TransportCostExtensions.TransportCostExtensionEdit.Title.Label");
        }

        public override void Delete(TransportCostExtensionModel model) { }
    }
}
