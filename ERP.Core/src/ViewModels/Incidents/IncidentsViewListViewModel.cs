/*
 * Lists incident items and opens windows for adding, editing or detaching the list. The filter
 * view model is created lazily, and its callback rebuilds the list whenever the filter triggers
 * it. The constructor creates the export view model with the shared items collection and that same
 * filter, then builds the list for the first time. Add and Edit open the Incident control in a
 * maximized child window. Id 0 opens it for a new incident, and an item's Id opens that record.
 * Undock opens the whole list in a separate window.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Incidents;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
namespace ERP.Core.ViewModels.Incidents
{
    public class IncidentsViewListViewModel : BaseViewListViewModel<IncidentItem>
    {
        /// <summary>
        /// Backing field for FilterViewModel. It stays null until the getter first reads it.
        /// </summary>
        public IncidentsViewFilterViewModel _incidentsViewFilterViewModel;
        public override BaseViewFilterViewModel<IncidentItem> FilterViewModel
        {
            get
            {
                // The callback passed in is how filter changes lead back to BuildList.
                if (_incidentsViewFilterViewModel == null) _incidentsViewFilterViewModel = new IncidentsViewFilterViewModel(() => BuildList());
                return _incidentsViewFilterViewModel;
            }
        }

        private List<string> _defaultIncludes;
        public override List<string> DefaultIncludes
        {
            get
            {
                // The list is built once and reused on every later read, so it holds a single
                // related-collection name.
                if (_defaultIncludes == null)
                {
                    _defaultIncludes = new List<string>
                    {
                        "IncidentProductTransactionRowItems"
                    };
                }
                return _defaultIncludes;
            }
        }
        public IncidentsViewListViewModel()
        {
            // Reading FilterViewModel here creates the filter before the export view model needs
            // it. The cast holds because the getter returns the IncidentsViewFilterViewModel
            // field.
            BaseViewExportViewModel = new IncidentsViewExportViewModel(ItemsCollection, (IncidentsViewFilterViewModel)FilterViewModel);
            // The first load runs after export is wired, so the export view model and the list
            // share one items collection.
            BuildList();
        }

        /// <summary>
        /// Only delegates to the base implementation.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            return base.OnValidationTickElapsed();
        }

        public override bool CanAdd(object param)
        {
            // Guests can never add, whatever their add permission.
            return !SessionHandler.IsUserGuest && CanAddPermission;
        }

        public override void Add(object param)
        {
            // Id 0 opens the Incident control for a new record.
            WindowsManager.OpenWindow(new Child(new Incident(0))
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized
            }, "Incidents.IncidentAdd.Title.Label");
        }

        public override void Edit(IncidentItem incidentItem)
        {
            WindowsManager.OpenWindow(new Child(new Incident(incidentItem.Id))
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized
            }, "Incidents.IncidentEdit.Title.Label");
        }
        public override void Undock(object param)
        {
            // The list control is wrapped in a content presenter template before it is hosted.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new IncidentsViewList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.Incidents.Text");
        }
    }
}
