using ERP.DAL.Core;
using ERP.Entities;
using System;
using System.Linq;


namespace ERP.Core
{
    /// <summary>
    /// Esta clase contien metodos que se usan para traer propiedades de las unidades de presentacion
    /// </summary>
    public class PresentationUnitsUtility
    {
        public const string ConsUnidad = "(UNIDAD)";

        ERPContext OC;

        public PresentationUnitsUtility(ERPContext OC)
        {
            this.OC = OC;
        }

        /// <summary>
        /// No presentation means the base unit, factor 1. Single throws when the id does not exist.
        /// </summary>
        public int GetFactorPresentation(int? PresentaID)
        {
            if (!PresentaID.HasValue)
                return 1;
            return OC.presentacion.Where(p => p.id == PresentaID).Select(p => p.factor).Single();
        }

        /// <summary>
        /// A null presentation counts as the base unit, factor 1.
        /// </summary>
        public int GetFactorPresentation(presentacion presentacion)
        {
            if (presentacion != null)
                return presentacion.factor;
            return 1;
        }
    }
}
