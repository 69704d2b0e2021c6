/*
 * Holds the sealable description of one application: its id, names, description, the raw module id
 * text and the modules resolved from it. Each public setter calls CheckIfSealed first, so any
 * assignment after Seal throws. SetModules writes the module list directly without that check, and
 * Platform uses it to attach modules.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Lic
{
    public class Application : SealableObject
    {
        short _Id;
        string _Name;
        string _TradeName;
        string _Description;
        ReadOnlyCollection<Module> _Modules = new ReadOnlyCollection<Module>(new Module[0]);
        /// <summary>
        /// Raw module id text as read from the platform XML; Platform splits it on commas and
        /// spaces, so "1, 2,3" yields ids 1, 2 and 3.
        /// </summary>
        string _ModuleIds;

        /// <summary>
        /// Código de la aplicación
        /// </summary>
        public short Id
        {
            get { return _Id; }
            set { CheckIfSealed(); _Id = value; }
        }

        /// <summary>
        /// Nombre de la aplicación
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { CheckIfSealed(); _Name = value; }
        }

        public string Tradename
        {
            get { return _TradeName; }
            set { CheckIfSealed(); _TradeName = value; }
        }

        /// <summary>
        /// Descripción de la aplicación
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { CheckIfSealed(); _Description = value; }
        }

        /// <summary>
        /// Módulos de la aplicación
        /// </summary>
        public ReadOnlyCollection<Module> Modules
        {
            get { return _Modules; }
            set { CheckIfSealed(); _Modules = value; }
        }

        /// <summary>
        /// Ids de los módulos accesibles mediante la aplicación
        /// </summary>
        public string ModuleIds
        {
            get { return _ModuleIds; }
            set { CheckIfSealed(); _ModuleIds = value; }
        }

        internal void SetModules(System.Collections.Generic.IList<Module> modules)
        {
            // Distinct uses default equality, which for Module as shown is by reference, so two
            // separate objects with the same Id are not rejected here.
            if (modules.Distinct().Count() != modules.Count())
            {
                throw new System.ArgumentException("Hay objetos 'Module' repetidos", nameof(modules));
            }
            _Modules = new ReadOnlyCollection<Module>(modules);
        }
    }
}
