/*
 * Result row that wraps a conceptonomina object together with flattened codigo, nombre, tipo,
 * clase, tercero and formula fields. It also has two parallel groups of aplicar, formula and
 * factor settings (the second group suffixed base), two export flags and a list of dependent
 * conceptonomina objects.
 */
using System.Collections.Generic;

namespace ERP.Entities.Results.Payroll
{
    public class ConceptonominaResult
    {
        public conceptonomina conceptonomina { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string tipo { get; set; }
        public string clase { get; set; }
        public string SubClase { get; set; }
        public string terceroID { get; set; }
        public string nomtercero { get; set; }
        public string tipofondo { get; set; }
        public int formulaID { get; set; }
        public string codigoformula { get; set; }
        public string nomformula { get; set; }
        public bool aplicarredondeoparticular { get; set; }
        public string formulaparticularredondeo { get; set; }
        /// <summary>
        /// An integer factor that goes with formulaparticularredondeo and the aplicar flag above;
        /// the base group below mirrors this set of three.
        /// </summary>
        public int factorparticularredondeo { get; set; }
        public bool aplicarredondeoparticularbase { get; set; }
        public string formulaparticularredondeobase { get; set; }
        public int factorparticularredondeobase { get; set; }
        public string varbase { get; set; }
        public string varporcen { get; set; }
        public bool exportplantillanovedades { get; set; }
        public bool exportplantillaconcefijos { get; set; }

        /// <summary>
        /// Not initialized, so it stays null until a producer assigns a list.
        /// </summary>
        public List<conceptonomina> ConceptosDependientes { get; set; }
    }
}
