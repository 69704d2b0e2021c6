/*
 * Loads the platform catalog once from the embedded Platform.xml resource and exposes its resource
 * types, applications, modules and operations as static read-only collections. On first use the
 * static constructor parses the elements, rejects duplicate ids, links operations to modules by
 * ModuleId and modules to applications by ModuleIds, and seals them. The query methods read these
 * shared collections or the same XML.
 */
using Fennetix.Common.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace ERP.Lic
{
    /// <summary>
    /// Define unvirtual platform info.
    /// </summary>
    public sealed class Platform
    {
        #region static vars
        static ReadOnlyCollection<Resource> _Resources;

        //Contiene todas las aplicaciones de la plataforma
        static ReadOnlyCollection<Application> _Aplications;
        static ReadOnlyCollection<Module> _Modules;
        static ReadOnlyCollection<Operation> _Operations;
        #endregion
        #region static properties
        public static ReadOnlyCollection<Resource> Resources { get { return _Resources; } }
        public static ReadOnlyCollection<Application> Applications { get { return _Aplications; } }
        public static ReadOnlyCollection<Module> Modules { get { return _Modules; } }
        public static ReadOnlyCollection<Operation> Operations { get { return _Operations; } }
        #endregion
        #region static constructor
        /// <summary>
        /// Wraps any build failure, such as a missing required attribute or a non-numeric id; as
        /// with any static constructor, the runtime then reports it as a
        /// TypeInitializationException on each access to the class.
        /// </summary>
        static Platform()
        {
            try
            {
                BuildPlatform();
            }
            catch (Exception ex)
            {
                throw new Exception("Error cargando lo datos de plataforma, revise el archivo Platform.xml", ex);
            }
        }

        /// <summary>
        /// Required attributes are read with .Value and throw when absent; optional ones use
        /// ?.Value and become null. Descendants matches elements at any depth in the document.
        /// </summary>
        static void BuildPlatform()
        {
            // 1.Construimos el archivo XML
            XDocument xPlataform = ResourceHelper.GetXMLDocument("ERP.Lic.Platform.Platform.xml", typeof(Platform));

            // 2. Cargar los tipos de recursos de la pltaforma
            _Resources = new ReadOnlyCollection<Resource>(
                xPlataform
                .Descendants("Resource")
                .Select(m =>
                new Resource
                {
                    Id = Convert.ToInt16(m.Attribute("Id").Value),
                    Name = m.Attribute("Name").Value,
                    Description = m.Attribute("Description")?.Value
                }).ToList());

            // 3. Cargar las aplicaciones de la pltaforma
            _Aplications = new ReadOnlyCollection<Application>(
                xPlataform
                .Descendants("Aplication")
                .Select(a =>
                new Application
                {
                    Id = Convert.ToInt16(a.Attribute("Id").Value),
                    Name = a.Attribute("Name").Value,
                    Tradename = a.Attribute("Tradename")?.Value,
                    Description = a.Attribute("Description")?.Value,
                    ModuleIds = a.Attribute("ModuleIds").Value
                }).ToList());


            // 4. Cargar los modulos de la pltaforma
            _Modules = new ReadOnlyCollection<Module>(
                xPlataform
                .Descendants("Module")
                .Select(m =>
                new Module
                {
                    Id = Convert.ToInt16(m.Attribute("Id").Value),
                    Name = m.Attribute("Name").Value,
                    Description = m.Attribute("Description")?.Value
                }).ToList());

            // 4. Cargar las operaciones de la pltaforma
            _Operations = new ReadOnlyCollection<Operation>(
                xPlataform
                .Descendants("Operation")
                .Select(m =>
                new Operation
                {
                    Id = m.Attribute("Id").Value,
                    Name = m.Attribute("Name").Value,
                    Description = m.Attribute("Description")?.Value,
                    ModuleId = Convert.ToInt32(m.Attribute("ModuleId").Value)
                }).ToList());

            // Ids are compared by value here, unlike the reference checks in SetModules; any
            // duplicate aborts the whole load.
            if (Applications.Select(a => a.Id).Distinct().Count() != Applications.Count)
            {
                throw new System.IO.InvalidDataException("Hay ids de aplicación repetidos");
            }

            if (Modules.Select(m => m.Id).Distinct().Count() != Modules.Count)
            {
                throw new System.IO.InvalidDataException("Hay ids de modulos repetidos");
            }

            // Operation ids are strings, so "a" and "A" count as different ids.
            if (Operations.Select(o => o.Id).Distinct().Count() != Operations.Count)
            {
                throw new System.IO.InvalidDataException("Hay ids de operaciones repetidos");
            }


            foreach (Operation o in Operations)
            {
                o.Seal();
            }

            //Asignamos las operaciones 
            foreach (Module m in Modules)
            {
                // An operation whose ModuleId matches no module stays in Operations but is
                // attached to none.
                List<Operation> operations = Operations.Where(o => o.ModuleId == m.Id).ToList();
                m.SetModules(operations);
                m.Seal();
            }

            // Empty entries from adjacent separators are dropped, so "1, 2" splits to "1", "", "2"
            // and yields 1 and 2; any other non-numeric entry makes Convert.ToInt32 throw.
            foreach (Application app in Applications)
            {
                //separar coma y espacio
                List<int> modulesIds = app
                    .ModuleIds
                    .Split(new[] { ',', ' ' })
                    .Where(mId => !string.IsNullOrEmpty(mId))
                    .Select(mId => Convert.ToInt32(mId)).ToList();

                // Module order follows the XML, not ModuleIds, and listed ids with no matching
                // module are skipped without error.
                List<Module> modules = Modules.Where(m => modulesIds.Contains(m.Id)).ToList();

                app.SetModules(modules);
                app.Seal();
            }
        }

   

        #endregion
        /// <summary>
        /// Dado el código de un módulo, se retorna una instancia de aplicación a la que este módulo pertenece.
        /// </summary>
        /// <param name="moduleID">El código del módulo</param>
        /// <returns>Una instancia de la aplicación</returns>
        public static Application GetAppOfModule(int moduleID)
        {
            // SingleOrDefault throws if more than one application holds the module.
            Application app = Platform.Applications.Where(a => a.Modules.Any(m => m.Id == moduleID)).SingleOrDefault();
            if (app == null)
            {
                throw new Exception(string.Format("No se encontró una aplicación para el módulo con código '{0}'", moduleID));
            }
            return app;
        }

        /// <summary>
        /// Returns new, unsealed Application copies carrying only the requested modules. Unknown
        /// ids are ignored, and a repeated id still yields one module because the loop walks
        /// Platform.Modules. Example: ids {1, 2, 40}, with 1 and 2 in application A and 40 in B,
        /// gives a copy of A with modules 1 and 2 and a copy of B with module 40.
        /// </summary>
        public static List<Application> GetGroupedSpecificModules(IEnumerable<Int16> modulesId)
        {
            Dictionary<Application, List<Module>> appModules = new Dictionary<Application, List<Module>>();

            foreach (Module m in Platform.Modules.Where(m => modulesId.Contains(m.Id)).ToList())
            {
                Application mApp = GetAppOfModule(m.Id);
                //ver si esta contenida
                Application lineProd = appModules.Keys.FirstOrDefault(ap => ap.Id == mApp.Id);

                // Keys are fresh copies, so the platform instance cannot find them; matching is
                // done by Id instead.
                if (lineProd == null)
                {
                    // The copy has no ModuleIds and is unsealed, so callers can change it without
                    // touching the shared platform data.
                    lineProd = new Application { Id = mApp.Id, Name = mApp.Name, Tradename = mApp.Tradename, Description = mApp.Description };
                    appModules.Add(lineProd, new List<Module>());
                }

                appModules[lineProd].Add(m);
            }

            foreach (KeyValuePair<Application, List<Module>> item in appModules)
            {
                // Each returned module is an unsealed copy with an empty Operations list.
                List<Module> decoupledModules = item.Value.Select(m => new Module { Id = m.Id, Name = m.Name, Description = m.Description }).ToList();
                item.Key.SetModules(decoupledModules);
            }

            return appModules.Keys.ToList();
        }

        /// <summary>
        /// Reads the XML resource again on each call; Single throws unless exactly one Menu element
        /// has an Id equal to the application's Id.
        /// </summary>
        public static Menu GetMenu(Application app)
        {
            XElement menu = ResourceHelper
                .GetXMLDocument("ERP.Lic.Platform.Platform.xml", typeof(Platform))
                .Descendants("Menu")
                .Where(x => x.Attribute("Id").Value == app.Id.ToString())
                .Single();

            Menu m = new Menu { Id = app.Id.ToString() };

            foreach (XElement xItem in menu.Elements("MenuItem"))
            {
                m.Items.Add(GetMenuItem(xItem));
            }

            return m;
        }

        /// <summary>
        /// Copies the element and its nested MenuItem elements recursively, in document order; Icon
        /// and IconType are never set and stay null.
        /// </summary>
        private static MenuItem GetMenuItem(XElement xItem)
        {
            MenuItem item = new MenuItem
            {
                Id = xItem.Attribute("Id").Value,
                Text = xItem.Attribute("Text").Value,
                Description = xItem.Attribute("Description")?.Value,

                Object = xItem.Attribute("Object").Value,
                Params = xItem.Attribute("Params")?.Value
            };


            foreach (XElement child in xItem.Elements("MenuItem"))
            {
                item.Items.Add(GetMenuItem(child));
            }

            return item;
        }
    }
}
