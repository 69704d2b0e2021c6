/*
 * Holds the admin app's single process-wide state and builds its data access, remote service
 * models and view models. InitLocator must run first: it creates the Current instance and stores
 * the platform services. InitApp then builds the settings wrapper and the local unit-of-work
 * generator from those services, so nothing that reads Settings or UOWGenerator works before both
 * have run. LoginViewModel.Save later stores the SQL connection builder on Current, and
 * CreateUnitOfWork needs it. SalesAdminSettings reads and writes typed values through the settings
 * service, and its session properties carry the login fields between runs.
 */
using ERP.DAL.Core;
using ERP.DAL.Mobile.Repositories;
using ERP.DAL.Repositories;
using ERP.Sales.Mobile;
using Fennetix.Common.MVVM;
using Fennetix.Common.Settings;
using Fennetix.Common.Storage;
using Microsoft.Data.SqlClient;
using System;
using System.Threading.Tasks;

namespace ERP.Sales.Admin
{
    //This class stores the current state of the application.
    public class SalesAdminApplication
    {
        
        IAppSettingsService _AppSettingsService;
        IDeviceInfoService _DeviceInfoService;
        IAppStoragePathService _AppStoragePathService;

        /// <summary>
        /// Protected, so instances come only from InitLocator or from a subclass.
        /// </summary>
        protected SalesAdminApplication()
        {
        }

        /// <summary>
        /// Null until the first InitLocator call, and replaced by each later call.
        /// </summary>
        private static SalesAdminApplication _Current;
        public static SalesAdminApplication Current { get { return _Current; } }
        /// <summary>
        /// Calling this again discards the earlier instance along with its Settings and
        /// UOWGenerator, so InitApp must be called again afterwards. The device and storage
        /// services may be left out, and they then stay null.
        /// </summary>
        public static void InitLocator(IAppSettingsService appSetingsService, IDeviceInfoService deviceInfoService=null, IAppStoragePathService appStoragePathService=null)
        {
            _Current = new SalesAdminApplication();
            _Current._AppSettingsService = appSetingsService;
            _Current._DeviceInfoService = deviceInfoService;
            _Current._AppStoragePathService = appStoragePathService;
        }
        /// <summary>
        /// CurrentUserSqlConnectionStringBuilder must be set first, which LoginViewModel.Save does;
        /// otherwise reading the connection string dereferences null. Each call creates its own
        /// context and wraps it in a new unit of work.
        /// </summary>
        public async Task<UnitOfWorkEF> CreateUnitOfWork()
        {
            var oc = await ERP.DAL.DCUtil.CreateOC2Async(this.CurrentUserSqlConnectionString);
            return UnitOfWorkEFFactory.Create(oc);
        }
        public async Task<ERPContext> CreateOCFake()
        {
            var ccsb = new SqlConnectionStringBuilder
            {
                DataSource = "sqlhost.example",
                InitialCatalog = "maestraerp",
                UserID = "userfake",
                Password = "<password>"
            };
            
            var connString = ccsb.ToString();

            try
            {
                ERPContext oc = null;
                await Task.Run(() => { oc = ERP.DAL.DCUtil.CrearOC(connString); });
            }
            catch (Exception ex)
            {

            }

            await Task.Delay(3000);
            return null;
        }


        //Settings
        private SalesAdminSettings _Settings;
        public SalesAdminSettings Settings { get { return _Settings; } }

        /// <summary>
        /// Reads _Current, so it must follow InitLocator. The generator keeps the sales and log
        /// databases in local isolated storage, found through the storage path service that
        /// InitLocator stored, which may be null.
        /// </summary>
        public static void InitApp()
        {
            _Current._Settings = new SalesAdminSettings(_Current._AppSettingsService);
            _Current._UOWGenerator = new UnitOfWorkSLGenerator("sales.db", "log.db", Fennetix.Common.Storage.AppStorageType.LocalIsolatedStorage, _Current._AppStoragePathService);
        }

        public IAppSettingsService AppSettingsService { get { return _AppSettingsService; } }
        public IDeviceInfoService DeviceInfoService { get { return _DeviceInfoService; } }
        public IAppStoragePathService AppStoragePathService { get { return _AppStoragePathService; } }

        public ERP.Lic.LicModel CreateLicModel()
        {
            return new ERP.Lic.LicModel(@"http://licensing.example/");
        }
        /// <summary>
        /// Throws InvalidOperationException until a mobile license ID is stored, which happens when
        /// LoginViewModel.Save sets CurrentTempLicenceID. A non-empty ServicioPersonalizado
        /// replaces the default address.
        /// </summary>
        public SalesModel CreateSalesModel()
        {
            if (!this.Settings.LicenciaMovilID.HasValue) { throw new InvalidOperationException("No hay ID de licencia."); }
            return new SalesModel(string.IsNullOrEmpty(this.Settings.ServicioPersonalizado) ? @"http://orders-api.example" : this.Settings.ServicioPersonalizado, this.Settings.LicenciaMovilID.Value);
        }
        /// <summary>
        /// Follows the same license rule as CreateSalesModel. A single ServicioPersonalizado value
        /// overrides this model's default address as well as the sales model's, even though the two
        /// defaults differ.
        /// </summary>
        public ManagementModel CreateManagementModel()
        {
            if (!this.Settings.LicenciaMovilID.HasValue) { throw new InvalidOperationException("No hay ID de licencia."); }
            return new ManagementModel(string.IsNullOrEmpty(this.Settings.ServicioPersonalizado) ? @"https://orders-api-core.example" : this.Settings.ServicioPersonalizado, this.Settings.LicenciaMovilID.Value);
        }
        /// <summary>
        /// Each call takes a fresh unit of work from UOWGenerator, so InitApp must have run before
        /// it.
        /// </summary>
        private DocumentManager GetDocManager()
        {
            return new DocumentManager(UOWGenerator.Create(), this.DeviceInfoService);
        }
        /// <summary>
        /// Goes through CreateManagementModel, so it throws the same exception while no license ID
        /// is stored.
        /// </summary>
        public ERP.Sales.Mobile.ViewModels.SuperviseRoutesViewModel CreateSuperviseRoutesViewModel()
        {
            return new ERP.Sales.Mobile.ViewModels.SuperviseRoutesViewModel(this.CreateManagementModel());
        }
        public ERP.Sales.Admin.ViewModels.LoginViewModel CreateLoginViewModel()
        {
            return new ERP.Sales.Admin.ViewModels.LoginViewModel(this.Settings);
        }


        public DAL.Mobile.Repositories.UnitOfWorkSLGenerator UOWGenerator => _UOWGenerator;
        private DAL.Mobile.Repositories.UnitOfWorkSLGenerator _UOWGenerator;


        /// <summary>
        /// Null until LoginViewModel.Save assigns it; it then holds the server, database, user and
        /// password of the logged-in user.
        /// </summary>
        private Microsoft.Data.SqlClient.SqlConnectionStringBuilder _currentUserSqlConnectionStringBuilder;
        public SqlConnectionStringBuilder CurrentUserSqlConnectionStringBuilder
        {
            get
            {
                return _currentUserSqlConnectionStringBuilder;
            }
            set
            {
                _currentUserSqlConnectionStringBuilder = value;
            }
        }
        /// <summary>
        /// Rebuilt from the builder on every read, so later changes to the builder show up here.
        /// Throws NullReferenceException while no builder is set.
        /// </summary>
        public string CurrentUserSqlConnectionString
        {
            get
            {
                return CurrentUserSqlConnectionStringBuilder.ConnectionString;
            }
        }
    }

    /// <summary>
    /// Typed view over the app settings service. Each property reads or writes one key, passing
    /// string.Empty or null as the fallback value.
    /// </summary>
    public class SalesAdminSettings : Fennetix.Common.Settings.AppSettingsBase 
    {
        /// <summary>
        /// Keys under which each value is stored; renaming one leaves values saved under the old
        /// key unreachable.
        /// </summary>
        const string CodDispositivo_str = "sales_coddispositivo";
        const string LicenciaMovilID_str = "sales_licenciamovilid";
        const string LicenciaID_str = "sales_licenciaid";
        const string UrlImagenes_str = "sales_urlimagenes";
        const string DescripcionLicencia_str = "sales_descripcionlicencia";
        const string ServicioPersonalizado_str = "sales_serviciopersonalizado";
        const string ServicioLicencias_str = "sales_serviciolicencias";

        public SalesAdminSettings(IAppSettingsService appSettingsService) : base(appSettingsService)
        {

        }

        
        public string CodDispositivo
        {
            get { return GetValue<string>(SalesAdminSettings.CodDispositivo_str, string.Empty); }
            set { SetValue<string>(SalesAdminSettings.CodDispositivo_str, value); }
        }

        /// <summary>
        /// CreateSalesModel and CreateManagementModel check this value and throw while it is null.
        /// </summary>
        public int? LicenciaMovilID
        {
            get { return GetValue<int?>(SalesAdminSettings.LicenciaMovilID_str, default(int?)); }
            set { SetValue<int?>(SalesAdminSettings.LicenciaMovilID_str, value); }
        }

        public int? LicenciaID
        {
            get { return GetValue<int?>(SalesAdminSettings.LicenciaID_str, default(int?)); }
            set { SetValue<int?>(SalesAdminSettings.LicenciaID_str, value); }
        }

        public string URLImagenes
        {
            get { return GetValue<string>(SalesAdminSettings.UrlImagenes_str, string.Empty); }
            set { SetValue<string>(SalesAdminSettings.UrlImagenes_str, value); }
        }

        public string DescripcionLicencia
        {
            get { return GetValue<string>(SalesAdminSettings.DescripcionLicencia_str, string.Empty); }
            set { SetValue<string>(SalesAdminSettings.DescripcionLicencia_str, value); }
        }

        /// <summary>
        /// Address of the sales and management web API; empty keeps the default addresses.
        /// </summary>
        public string ServicioPersonalizado
        {
            get { return GetValue<string>(SalesAdminSettings.ServicioPersonalizado_str, string.Empty); }
            set { SetValue<string>(SalesAdminSettings.ServicioPersonalizado_str, value); }
        }

        /// <summary>
        /// Address of the licensing service; empty keeps the default addresses.
        /// </summary>
        public string ServicioLicencias
        {
            get { return GetValue<string>(SalesAdminSettings.ServicioLicencias_str, string.Empty); }
            set { SetValue<string>(SalesAdminSettings.ServicioLicencias_str, value); }
        }

        #region Current Session
        /// <summary>
        /// Unlike the keys above, these session keys carry no "sales_" prefix.
        /// </summary>
        const string CurrentTempUser_Str = "CurrentTempUser";
        const string CurrentTempPassword_Str = "CurrentTempPassword";
        const string CurrentTempServer_Str = "CurrentTempServer";
        const string CurrentTempDatabase_Str = "CurrentTempDatabase";
        const string CurrentTempLicenseID_Str = "CurrentTempLicenseID";

        public string CurrentTempUser
        {
            get { return GetValue<string>(SalesAdminSettings.CurrentTempUser_Str, string.Empty); }
            set { SetValue<string>(SalesAdminSettings.CurrentTempUser_Str, value); }
        }
        public string CurrentTempPassword
        {
            get { return GetValue<string>(SalesAdminSettings.CurrentTempPassword_Str, string.Empty); }
            set { SetValue<string>(SalesAdminSettings.CurrentTempPassword_Str, value); }
        }
        public string CurrentTempServer
        {
            get { return GetValue<string>(SalesAdminSettings.CurrentTempServer_Str, string.Empty); }
            set { SetValue<string>(SalesAdminSettings.CurrentTempServer_Str, value); }
        }
        public string CurrentTempDatabase
        {
            get { return GetValue<string>(SalesAdminSettings.CurrentTempDatabase_Str, string.Empty); }
            set { SetValue<string>(SalesAdminSettings.CurrentTempDatabase_Str, value); }
        }
        /// <summary>
        /// Also writes LicenciaMovilID, so saving a login license ID makes the model factories
        /// usable. Setting null clears both.
        /// </summary>
        public int? CurrentTempLicenceID
        {
            get { return GetValue<int?>(SalesAdminSettings.CurrentTempLicenseID_Str, default(int?)); }
            set {
                SetValue<int?>(SalesAdminSettings.CurrentTempLicenseID_Str, value);
                this.LicenciaMovilID = value;
            }
        }
        #endregion
    }
}
