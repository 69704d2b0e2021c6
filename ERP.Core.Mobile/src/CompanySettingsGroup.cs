using Fennetix.Common.Data.Core;
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Settings;
using ERP.Entities.Mobile;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.Mobile
{
    /// <summary>
    /// Clase que administra la carga y el acceso a las configuraciones de empresa.
    /// </summary>
    public class CompanySettingsGroup
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="uow"> Unidad de trabajo.</param>
        /// <param name="serializedCurrentValues"> Valores actuales serializados de cada configuración.</param>
        /// <param name="deferredLoad"> Indica si la configuración se carga únicamente cuando es invocada.</param>
        public CompanySettingsGroup(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false)
        {
            // SerializedCurrentValues may be null; LoadAllSettings then queries the table itself.
            UOW = uow;
            SerializedCurrentValues = serializedCurrentValues;
            DeferredLoadGroup = deferredLoad;
        }

        #endregion Constructor

        #region Propiedades

        /// <summary>
        /// Unidad de trabajo.
        /// </summary>
        public IUnitOfWork UOW { get; }

        /// <summary>
        /// Indica el modo de cargue del grupo: el objeto utilizará una tecnica de lazy load, es otras palabras, este objeto se actualiza SOLO cuando es invocado.
        /// </summary>
        private bool DeferredLoadGroup { get; set; }

        /// <summary>
        /// Valores actuales actualmente serializados de cada configuración
        /// </summary>
        public Dictionary<string, string> SerializedCurrentValues { get; set; }

        /// <summary>
        /// Ajustes relacionados al grupo.
        /// </summary>
        public HashSet<ICompanySetting> Settings { get; } = new HashSet<ICompanySetting>();

        #endregion Propiedades

        #region Métodos públicos

        /// <summary>
        /// Crea un ajuste de empresa.
        /// Se utiliza serializedCurrentValue, ya con información cargada, basado en el paramConfig actual de la empresa 
        /// para evitar recargas dipulicadas a nivel BD especialmente en los casos en los que ya se ha cargado esa configuración.
        /// </summary>
        /// <typeparam name="T">Tipo de objeto del valor de la configuración.</typeparam>
        /// <param name="name">Nombre de la configuración.</param>
        /// <param name="defaultValue">Valor por defecto.</param>
        public CompanySetting<T> CreateSetting<T>(string name, T defaultValue, IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool? deferredLoad = null)
        {
            // A dictionary passed here takes precedence over the one given to the group.
            serializedCurrentValues = serializedCurrentValues ?? SerializedCurrentValues;

            bool isLoaded = false;
            string serializedCurrentValue = null;

            //Se sobre escribe el parámetro de carga diferida para que las configuraciones que se carguen cuenten con el mismo criterio que se maneja en el grupo, esto se hace asi por que como 
            //a persoanlizar un grupo de configuraciones los argumentos de carga diferida deben venir en el intanciamiento del mismo grupo y no en la configuración de manera independiente, 
            //entonces el grupo siempre tiene que tener precedencia a la hora de cargar las configuraciones, es decir, si se quiere cargar una configuración de forma eager en un grupo que se carga de forma distendida, no se puede hacer pues la carga siempre va a ser distendida, sin embargo,
            //se podria generar en el grupo un método adicional para cargar toda las configuraciones de forma eager o solo algunas, lo que seria lo mejor a la hora de tener configuraciones que son muy persistentes en parte de la aplicación y no quiere sacrificar eficiencia.
            deferredLoad = deferredLoad ?? DeferredLoadGroup;

            if (serializedCurrentValues != null)
            {
                //Es Eager,
                if (deferredLoad == false && serializedCurrentValues.ContainsKey(name))
                {//si viene en el valores serializados, entonces ya se ha cargado y no se debe recargar
                    isLoaded = true;
                }

                //Se carga la configuración en serializedCurrentValue solo si necesita cargarse o actualizarse
                if (serializedCurrentValues.ContainsKey(name))
                {
                    serializedCurrentValue = serializedCurrentValues[name];

                    //Si viene con información, significa que viene en modo Eager, de esa forma no es necesario especificar que es deferredLoad como parte del constructor que se aplica a las demás configuraciones de la clase
                    deferredLoad = false;
                }
            }

            var setting = new CompanySetting<T>(name, defaultValue, uow, serializedCurrentValue, deferredLoad.GetValueOrDefault(), isLoaded);
            Settings.Add(setting);

            return setting;
        }

        /// <summary>
        /// Retorna los valores de todos los ajustes del grupo que ya hayan sido cargados
        /// </summary>
        public Dictionary<string, string> GetSerializedLoadedValues()
        {
            Dictionary<string, string> valOut = new Dictionary<string, string>();

            //Hay que recordar que el grupo hace de padre de todas las configuraciones cargadas o no y de aquellas que en algún momento lo pueden estar. Por lo tanto carga la serialización con el valor actual de toda la jerarquía de configuraciones
            foreach (var setting in Settings)
            {
                if (setting.IsLoaded)
                {
                    valOut.Add(key: setting.Name, value: setting.Serialize());
                }
            }

            return valOut;
        }

        /// <summary>
        /// Se cargan todos los ajustes del grupo, aún los que no han sido cargados aun
        /// </summary>
        public void LoadAllSettings()
        {

            // A deferred group never preloads; each setting loads on first property access.
            if (DeferredLoadGroup)
                return;

            // Si todos los ajustes han sido cargados, entonces no se actualizan. En estos casos es mejor crear la instancia del SERVICIO DE PARÁMETROS con updateSetttings en null
            if (!Settings.Any(t => t.IsLoaded == false))
            {
                return;
            }

            //Solo carga los que aún no se han cargado
            var dic = SerializedCurrentValues;
            //Si no vienen cargadas las configuraciones serializadas, entonces se cargan acá
            if (dic == null)
            {
                dic = new Dictionary<string, string>();

                //Busca los ids de las variables de configuración que se requieren en la transacción. Para hacerlo lo más eficiente posible consulta solo al repositorio en memoria y saca de allí las que tehan float
                var paramconfigRepo = UOW.GetRepository<paramconfig>();
                var paramConfigsIds = Settings.Select(t => t.Name).ToList();
                //Hay que sacar de memoria, las que tengan los ids requeridos en caso de que estos se encuentren allí, porque esto puede llegar a generar un error en la consulta en el repositorio
                paramconfigRepo.GetEntities(RepositoryEntityState.Added).Where(t => paramConfigsIds.Contains(t.id)).ToList().ForEach(t => paramconfigRepo.Detach(t));

                foreach (var p in paramconfigRepo.GetQuery(t => paramConfigsIds.Contains(t.id)).ToList())
                {
                    // Add throws if the table returns the same id twice.
                    dic.Add(p.id, p.valor);
                }
            }

            foreach (var setting in Settings)
            {
                if (!setting.IsLoaded)
                {
                    //Get the serialized values
                    string s = null;
                    // A missing id leaves s null, so Load falls back to the default value for that
                    // setting.
                    dic.TryGetValue(setting.Name, out s);

                    setting.Load(s);
                }
            }
        }

        #endregion Métodos públicos
    }
}
