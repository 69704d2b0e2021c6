/*
 * Drives the device activation screen: it copies licence and device values from SalesSettings into
 * bindable properties, checks an activation code against the licence service, activates the
 * device, and copies the returned licence data back into settings. Cargar and Grabar are the two
 * directions of the same field mapping between the properties and SalesSettings. Editing
 * CodigoActivacion raises DebeProbarConex, which makes ActivarTelefono call ProbarConexion and
 * then the activation and client-licence lookups. Without a new code, an already activated device
 * is simply saved again. Actualizar and EliminarActivacion refresh or clear the stored licence
 * fields, and each ends in Grabar.
 */
using System;
using System.Threading.Tasks;
using Fennetix.Common.MVVM;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile.Results;
using Fennetix.Common.Settings;
using ERP.Lic;

using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile.ViewModels
{
    public class ActivationViewModel : ViewModelBase<ApplicationPages>
    {
        /// <summary>
        /// Shared settings store: Cargar reads from it, Grabar writes to it, and
        /// DispositivoActivado queries it on every read.
        /// </summary>
        SalesSettings Settings;
        IDeviceInfoService DeviceInfo;
        ERP.Lic.LicModel LicService;

        /// <summary>
        /// Cargar runs last because it dereferences Settings, so the properties start from the
        /// stored values only once all three dependencies are assigned.
        /// </summary>
        public ActivationViewModel(ERP.Lic.LicModel licModel, SalesSettings settings, IDeviceInfoService deviceInfo)
        {
            LicService = licModel;
            Settings = settings;
            DeviceInfo = deviceInfo;

            Cargar();
        }

        /// <summary>
        /// Loading also clears the change flag, so a code entered before a reload does not force a
        /// new connection test. Servicio is stored under ServicioPersonalizado, and the other
        /// properties share their setting names. CodigoActivacion is not part of the mapping and
        /// keeps its value.
        /// </summary>
        public void Cargar()
        {
            Servicio = Settings.ServicioPersonalizado;
            CodDispositivo = Settings.CodDispositivo;
            LicenciaMovilID = Settings.LicenciaMovilID;
            LicenciaID = Settings.LicenciaID;
            DescripcionLicencia = Settings.DescripcionLicencia;
            URLImagenes = Settings.URLImagenes;
            BdMovil = Settings.BdMovil;
            PerfilDispositivo = Settings.PerfilDispositivo;
            _DebeProbarConex = false;
        }

        /// <summary>
        /// Fails only when the code is empty and the device is not already activated. An empty code
        /// with an activated device passes, as does any non-empty code, so ActivarTelefono can
        /// re-save an existing activation without a code.
        /// </summary>
        public bool Validar()
        {
            if (String.IsNullOrEmpty(CodigoActivacion) && !DispositivoActivado)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the inverse of the Cargar mapping. Within this class the settings change only
        /// here, so property edits stay local until this runs.
        /// </summary>
        public void Grabar()
        {
            Settings.ServicioPersonalizado = Servicio;
            Settings.CodDispositivo = CodDispositivo;
            Settings.LicenciaMovilID = LicenciaMovilID;
            Settings.LicenciaID = LicenciaID;
            Settings.DescripcionLicencia = DescripcionLicencia;
            Settings.URLImagenes = URLImagenes;
            Settings.BdMovil = BdMovil;
            Settings.PerfilDispositivo = PerfilDispositivo;
        }

        /// <summary>
        /// Returns true only when the licence service accepts the code. With showPrompt false the
        /// success and invalid-code messages are skipped, but a thrown exception still shows its
        /// message, and the method returns false instead of rethrowing.
        /// </summary>
        public async Task<bool> ProbarConexion(bool showPrompt)
        {
            if (!Validar())
            {
                base.Messaging.ShowMsgBox("Hay errores de validación, recuerde que todos los datos son requeridos");
                return false;
            }

            try
            {
                base.Messaging.ShowLoading("Probando conexión");
                bool conexionOK = await LicService.ValidarLicenciaTelefono(this.CodigoActivacion);

                // The indicator is hidden here as well as in finally, so it is gone before any
                // message box appears.
                base.Messaging.HideLoading();
                if (showPrompt)
                {
                    if(conexionOK) base.Messaging.ShowMsgBox("Conexión realizada correctamente","Código válido :)");
                    else base.Messaging.ShowMsgBox("El código de activación es inválido", "Código de activación no válido");
                }

                return conexionOK;
            }
            catch (Exception)
            {
                base.Messaging.ShowMsgBox("No se pudo confirmar que el código sea válido", "Problemas con el código :("); 
            }
            finally
            {
                base.Messaging.HideLoading();
            }
            return false;
        }

        /// <summary>
        /// Returns true after saving settings in two cases: a changed code was validated and
        /// activated, or the code is unchanged and the device is already activated. succesAction is
        /// passed to the success dialog only in the first case. Any exception, including the one
        /// thrown for an invalid code, ends in a single message box and a false result.
        /// </summary>
        public async Task<bool> ActivarTelefono(Action succesAction)
        {
            if (!Validar())
            {
                base.Messaging.ShowMsgBox("Hay errores de validación, recuerde que todos los datos son requeridos");
                return false;
            }

            try
            {
                bool res = false;

                // Set by the CodigoActivacion setter and cleared by Cargar, so the service calls
                // run only after the code has been edited.
                if (DebeProbarConex)
                {
                    base.Messaging.ShowLoading("Probando conexión...");
                    res = await this.ProbarConexion(false);
                    if (!res) throw new Exception("El código no se validó correctamente");
                    
                    // ProbarConexion hides the loading indicator in its finally block, which is
                    // why it is shown again before activation.
                    base.Messaging.ShowLoading("Activando dispositivo...");
                    // The device ID from IDeviceInfoService is sent together with the activation
                    // code.
                    var licMovilInfo = await LicService.ActivarLicenciaTelefono(this.CodigoActivacion, DeviceInfo.ID);
                    
                    // When data comes back, the client licence it points to is fetched and both
                    // records are copied into the properties by RegistrarActivacion, which throws
                    // if perfil or pda is empty.
                    if (licMovilInfo != null)
                    {
                        var lic = await GetLicenciaCliente(licMovilInfo.licenciaID);
                        RegistrarActivacion(licMovilInfo, lic);
                        res = true;
                    }                    
                }

                if (DispositivoActivado || res)
                {
                    // Persists the properties, including those just filled by RegistrarActivacion,
                    // before the confirmation is shown.
                    Grabar();

                    if(res) base.Messaging.ShowMsgBox(
                        "El teléfono se ha activado correctamente." +
                        "\r\nOrganizacion:  " + DescripcionLicencia?.ToUpper() +
                        "\r\nDispositivo:  " + CodDispositivo.ToUpper() 
                        , "¡Activación exitosa!", 
                        Fennetix.Common.MVVM.Messaging.MsgBoxMode.OkOnly, succesAction
                    );

                    return true;
                }
            }
            catch (Exception ex)
            {
                // Joins the messages down the InnerException chain; for example, an outer "A"
                // wrapping "B" wrapping "C" gives "A B C".
                string msg = ex.Message;
                while(ex.InnerException != null)
                {
                    msg += " " + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                base.Messaging.ShowMsgBox("Problemas activando teléfono. " + msg);
            }
            finally
            {
                base.Messaging.HideLoading();
            }

            return false;
        }

        /// <summary>
        /// The lambda is handed to the yes/no dialog as its callback. It clears the licence movil
        /// ID, device code, licence ID and description, then saves. Servicio, URLImagenes, BdMovil
        /// and PerfilDispositivo keep their values.
        /// </summary>
        public void EliminarActivacion()
        {
            base.Messaging.ShowMsgBox("¿Está seguro que desea eliminar la activación actual?", "Eliminar activación", Fennetix.Common.MVVM.Messaging.MsgBoxMode.YesNo, () =>
            {
                LicenciaMovilID = null;
                CodDispositivo = null;
                LicenciaID = null;
                DescripcionLicencia = null;
                Grabar();
            });
        }

        /// <summary>
        /// Reloads the stored movil licence and its client licence and writes them through
        /// ActualizarDatosLicencia. LicenciaMovilID.Value throws InvalidOperationException when no
        /// activation is stored, and the catch shows that like any service error. The returns
        /// inside try still pass through finally, so the indicator is hidden on every path.
        /// </summary>
        public async Task Actualizar()
        {
            try
            {
                base.Messaging.ShowLoading("Actualizando licencia...");

                var licMovilInfo = await GetLicenciaMovil(LicenciaMovilID.Value);
                if (licMovilInfo == null)
                {
                    base.Messaging.ShowMsgBox("La licencia no fue encontrada");
                    return;
                }

                var lic = await GetLicenciaCliente(licMovilInfo.licenciaID);

                ActualizarDatosLicencia(licMovilInfo, lic);

                base.Messaging.ShowMsgBox("Licencia actualizada correctamente");
                return;
            }
            catch(Exception ex)
            {
                base.Messaging.ShowMsgBox(ex.Message, "Error actualizando información");
                return;
            }
            finally
            {
                base.Messaging.HideLoading();
            }
        }

        /// <summary>
        /// Thin pass-throughs to the licence service, used both by activation and by refresh.
        /// </summary>
        public Task<licenciamovil> GetLicenciaMovil(int licenciaMovilID) => LicService.GetLicenciaMovil(licenciaMovilID);
        public Task<licencia> GetLicenciaCliente(int licenciaEmpresaID) => LicService.GetLicenciaCliente(licenciaEmpresaID);

        /// <summary>
        /// Checks perfil and pda before touching any property, so a rejected record leaves the
        /// current values intact and the exception reaches the catch in ActivarTelefono. Nothing is
        /// saved here; the caller runs Grabar.
        /// </summary>
        public void RegistrarActivacion(licenciamovil licmovilInfo, licencia lic)
        {
            if (string.IsNullOrEmpty(licmovilInfo.perfil)) throw new Exception("El campo perfil de la licencia no puede estar vacío");
            if (string.IsNullOrEmpty(licmovilInfo.pda)) throw new Exception("El campo pda de la licencia no puede estar vacío");

            this.LicenciaMovilID = licmovilInfo.id;
            this.CodDispositivo = licmovilInfo.pda;
            this.LicenciaID = licmovilInfo.licenciaID;
            this.Servicio = lic.uriservicioventas;
            this.URLImagenes = lic.urlimagenes;
            this.DescripcionLicencia = lic.descripcion;
            this.BdMovil = lic.bdmovil;
        }

        /// <summary>
        /// Same copy as RegistrarActivacion, but without the empty-field checks and without
        /// changing LicenciaMovilID, which is the key the record was looked up by. Unlike
        /// RegistrarActivacion, it saves immediately.
        /// </summary>
        public void ActualizarDatosLicencia(licenciamovil licmovilInfo, licencia lic)
        {
            this.CodDispositivo = licmovilInfo.pda;
            this.LicenciaID = licmovilInfo.licenciaID;
            this.Servicio = lic.uriservicioventas;
            this.URLImagenes = lic.urlimagenes;
            this.DescripcionLicencia = lic.descripcion;
            this.BdMovil = lic.bdmovil;
            Grabar();
        }

        #region Prop

        private string _CodigoActivacion;
        /// <summary>
        /// Any real change to the code sets the backing flag directly, since DebeProbarConex has no
        /// setter. No change notification is raised for the flag.
        /// </summary>
        public string CodigoActivacion
        {
            get => _CodigoActivacion;
            set
            {
                if (value != _CodigoActivacion)
                {
                    _CodigoActivacion = value;
                    OnPropertyChanged();
                    _DebeProbarConex = true;
                }
            }
        }

        //Cuando se cambia el código, se debe probar la conexión
        private bool _DebeProbarConex;
        public bool DebeProbarConex
        {
            get => _DebeProbarConex;
        }

        //Si la app ya fue activado, al abrir aparecerán campos en blancos. Así se sabe
        //en el view que el telefono ya está activado para mostrar la opcion de "Eliminar/Actualizar"
        public bool DispositivoActivado => Settings.DispositivoEstaActivado();

        private string _servicio;
        public string Servicio
        {
            get { return _servicio; }
            set
            {
                if (_servicio != value)
                {
                    _servicio = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _coddispositivo;
        public string CodDispositivo
        {
            get { return _coddispositivo; }
            set
            {
                if (_coddispositivo != value)
                {
                    _coddispositivo = value;
                    OnPropertyChanged();
                }
            }
        }

        private int? _licenciaMovilID;
        /// <summary>
        /// object.Equals treats two nulls as equal and otherwise compares the values, so assigning
        /// the same ID again raises no notification.
        /// </summary>
        public int? LicenciaMovilID
        {
            get => _licenciaMovilID;
            set
            {
                if (!object.Equals(_licenciaMovilID, value))
                {
                    _licenciaMovilID = value;
                    OnPropertyChanged();
                }
            }
        }

        private int? _licenciaID;
        public int? LicenciaID
        {
            get => _licenciaID;
            set
            {
                if (!object.Equals(_licenciaID, value))
                {
                    _licenciaID = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _URLImagenes;
        /// <summary>
        /// Rutal FTP para descargar las imagenes de los articulos
        /// </summary>
        public string URLImagenes
        {
            get { return _URLImagenes; }
            set
            {
                if (value != _URLImagenes)
                {
                    _URLImagenes = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _DescripcionLicencia;
        public string DescripcionLicencia
        {
            get { return _DescripcionLicencia; }
            set
            {
                if (value != _DescripcionLicencia)
                {
                    _DescripcionLicencia = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _BdMovil;
        public string BdMovil
        {
            get { return _BdMovil; }
            set
            {
                if (value != _BdMovil)
                {
                    _BdMovil = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _PerfilDispotivo;
        public string PerfilDispositivo
        {
            get { return _PerfilDispotivo; }
            set
            {
                if (value != _PerfilDispotivo)
                {
                    _PerfilDispotivo = value;
                    OnPropertyChanged();
                }
            }
        }


        #endregion
    }
}
