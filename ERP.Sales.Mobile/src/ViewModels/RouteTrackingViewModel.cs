/*
 * Records one visit to a client on a sales route and sends it to the server. Cargar looks up the
 * client by the identifier given to the constructor and fills Id and Nombre. The user then
 * supplies Observacion, and coordinates through SetGeolocation. Save wraps these, with the vendor
 * ID and the origin "Visita", in a single seguimientoruta and posts it through SalesModel. It
 * reports the outcome with messages and sets isStatusSend only on success. Cargar must run before
 * Save, since Save takes the client identifier from Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fennetix.Common.MVVM;
using Fennetix.Common.Geolocation;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using Fennetix.Common.MVVM.Messaging;
using System.Net.Http;
using System.Collections.ObjectModel;

namespace ERP.Sales.Mobile.ViewModels
{
  public class RouteTrackingViewModel : ViewModelBase<ApplicationPages>
  {
    private string terID;
    private ERP.Entities.Mobile.tercero ter;
    private UnitOfWorkSL uow;
    private SalesModel service;
    /// <summary>
    /// Becomes true only after a send the server accepts. A failed or thrown send leaves its
    /// earlier value.
    /// </summary>
    public bool isStatusSend = false;

    string _Id;
    string _Nombre;
    string _Observacion;
    string _GeoCoordenadas;
    /// <summary>
    /// A fixed list of visit outcomes for the view to offer. The first entry, "(ninguna)", stands
    /// for no cause.
    /// </summary>
    private ObservableCollection<string> _CausasPredeterminadas = new ObservableCollection<string>()
        {"(ninguna)", "El cliente no se encontraba en el local",
                      "El cliente aún tiene mercancía suficiente",
                      "El cliente tiene un nuevo proveedor",
                      "El cliente no hace transferencia",
                      "Ausente o cerrado",
                      "Alto inventario",
                      "Cliente con cartera vencida",
                      "Esperando eventos especiales",
                      "Es una droguería de cadena",
                      "Inventario alto después de feria",
                      "No hay inventarios en la distribuidora",
                      "Compró a la competencia",
                      "Baja rotación",
                      "Otros"

        };

    public RouteTrackingViewModel(UnitOfWorkSL uow, SalesModel service, string terID)
    {
      this.service = service;
      this.uow = uow;
      this.terID = terID;
    }

    public string Id
    {
      get { return _Id; }
      set { _Id = value; OnPropertyChanged(nameof(Id)); }
    }
    public string Nombre
    {
      get { return _Nombre; }
      set { _Nombre = value; OnPropertyChanged(nameof(Nombre)); }
    }
    public string Observacion
    {
      get { return _Observacion; }
      set { _Observacion = value; OnPropertyChanged(nameof(Observacion)); }
    }
    public string GeoCoordenadas
    {
      get { return _GeoCoordenadas; }
      set { _GeoCoordenadas = value; OnPropertyChanged(nameof(GeoCoordenadas)); }
    }

    public ObservableCollection<string> CausasPredeterminadas
    {
      get { return _CausasPredeterminadas; }
    }
    
    public void Cargar()
    {
        
        var query = uow.terceroRep.GetTableQuery().Where(t => t.id.Equals(terID));

        // First throws InvalidOperationException when no tercero has the given identifier, so Id
        // and Nombre stay unset.
        var cliente = query.First();


        this.Id = cliente.id; this.Nombre = cliente.nombrecompleto;
     
    }

    public async Task Save()
    {
      seguimientoruta segRuta = new seguimientoruta();
      // The vendor is read from the device configuration through the unit of work, not from this
      // view model's state.
      segRuta.vendedorID = ConfigXX.PDA_VendedorID(uow);
      segRuta.terceroID = this.Id;
      segRuta.observacion = this.Observacion;
      segRuta.geocoordenadarv = this.GeoCoordenadas;
      segRuta.origen = "Visita";
    

      // The service takes a list, so the single visit is wrapped in a one-item list.
      List<seguimientoruta> SegRutas = new List<seguimientoruta>() { segRuta };

      try
      {
        Messaging.ShowLoading("Enviando..");

        var response = await service.SendFollowRoute(SegRutas);
        if (!response.IsSuccessStatusCode)
        {
          // On a non-success status, the response body is read and shown with the reason phrase so
          // the server's error text reaches the user.
          string msg = await response.Content.ReadAsStringAsync();
          Messaging.ShowMsgBox(
              response.ReasonPhrase + "\r\n" + msg + " ",
              "Error enviando visita");
        }
        else
        {
          Messaging.ShowMsg("enviada correctamente :)");
          this.isStatusSend = true;
        }
      }
      catch (Exception ex)
      {
        // Exceptions are shown and not rethrown, so a caller awaiting Save cannot tell a failure
        // apart from success except through isStatusSend.
        Messaging.ShowMsgException(ex, "Problema enviando seguimiento de ruta.");
        Messaging.ShowMsg("Por favor intente enviarla de nuevo");
      }
      finally
      {
        // Runs on every path, so the loading indicator shown before the send is always hidden.
        Messaging.HideLoading();
      }
    }

    public void SetGeolocation(double lat, double lon)
    {
      GeoCoordenadas =
          GeolocationHelper.GeocoordinateToString(lat, lon);
    }

    public bool HasGeolocation
    {
      // True once any non-empty coordinate string has been set, whether through SetGeolocation or
      // the property setter.
      get { return !string.IsNullOrEmpty(GeoCoordenadas); }
    }
    
    public string GeolocationInfo { get; set; }
  }
}
