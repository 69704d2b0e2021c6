/*
 * Shows the routes scheduled for a chosen day from the local database and acts on a selected route
 * line. LoadRoutes reads the routes for SelectedDate, sorts them by visit order into RoutesDetail,
 * and warns the user when there are none. From a route line, the user can open the visit tracking
 * page for its client or start a new sales document for that client through the main view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fennetix.Common.MVVM;
using Fennetix.Common.MVVM.Messaging;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile.ViewModels
{
  public class RouteViewModel : ViewModelBase<ApplicationPages>
  {
    SalesModel salesModel;
    UnitOfWorkSL unitOfWorkSL;
    rutavenprogramaciondiaRepositorySL routesRepo;
    public List<string> visitedRouteIDs;
    /// <summary>
    /// Starts at today's date with the time at midnight, matching the date-only value that routes
    /// are looked up by.
    /// </summary>
    private DateTime _SelectedDate = DateTime.Now.Date;
    private List<rutavenprogramaciondia> _RoutesDetail = new List<rutavenprogramaciondia>();
    private List<rutavenprogramaciondia> _Routes = new List<rutavenprogramaciondia>();

    public RouteViewModel(UnitOfWorkSL unitOfWorkSL, SalesModel salesModel)
    {
      this.unitOfWorkSL = unitOfWorkSL;
      this.salesModel = salesModel;

      routesRepo = unitOfWorkSL.GetRepositoryAs<rutavenprogramaciondia, rutavenprogramaciondiaRepositorySL>();
    }


    public DateTime SelectedDate
    {
      get { return _SelectedDate; }
      set
      {
        // Notification is raised only on a real change, so setting the same date again does not
        // notify.
        if (_SelectedDate != value)
        {
          _SelectedDate = value;
          OnPropertyChanged(nameof(SelectedDate));
        }
      }
    }

    public int RouteID {
      set;
      get;
    }


    /// <summary>
    /// The work is synchronous; a completed task is returned so callers can await it like an
    /// asynchronous load.
    /// </summary>
    public Task LoadRoutes()
    {

      var rutasDelDia = routesRepo.GetRoutesByDay(SelectedDate);
      var primeraRuta = rutasDelDia.FirstOrDefault();

      // Replaces the current list with an empty one first, so a day with no routes ends with an empty list.
      RoutesDetail = new List<rutavenprogramaciondia>(); 
      if (primeraRuta!=null) {

          // Sorting by ordenVisita puts the stops in the scheduled visit order.
          RoutesDetail = rutasDelDia.OrderBy(r => r.ordenVisita).ToList();
          return Task.CompletedTask;
      }
      
      // The month name follows the current culture. The message tells the user to synchronize and
      // notes that only the next five days of schedules are downloaded.
      Messaging.ShowMsgBox("No se encontraron rutas programadas para " + SelectedDate.ToString("MMMM dd ") + " del "+SelectedDate.ToString("yyyy")+ Environment.NewLine + Environment.NewLine +
          "   - Considere realizar una sincronización" + Environment.NewLine + Environment.NewLine +
          "   - En caso de haber sincronizado y aún no le carguen dichas rutas, es porque el sistema solo obtiene las programaciones de los siguientes 5 días a partir de la fecha actual en la que se sincronizó el dispositivo", "Advertencia");

      return Task.CompletedTask;
    }

    public List<rutavenprogramaciondia> RoutesDetail
    {
      get { return _RoutesDetail; }
      set { _RoutesDetail = value; OnPropertyChanged("RoutesDetail"); }
    }

    public List<rutavenprogramaciondia> Routes
    {
      get { return _Routes; }
      set { _Routes = value; OnPropertyChanged("Routes"); }
    }

    public void RouteTracking(rutavenprogramaciondia it)
    {
      // The client is passed as a "terceroid=" navigation parameter, which the tracking page uses
      // to pick the client to load.
      Navigation.Navigate(ApplicationPages.RouteTracking, new string[] { "terceroid=" + it.clienteID });
    }

    public void CreateDocumentRoute(string ClientID)
    {     
      MainViewModel mainVm = SalesApplication.Current.GetMainViewModel();
        // The main view model's Navigation and Messaging are replaced with this page's. The
        // new-document flow then runs on this page's services, and the main view model keeps them
        // afterwards.
        mainVm.Navigation = this.Navigation;
        mainVm.Messaging = this.Messaging;
        mainVm.NewDocument(ClientID);
    }

  }

  public class RouteLineViewModel : ViewModelBase<ApplicationPages>
  {

    public RouteLineViewModel()
    {




    }
  }
}
