/*
 * Wide result row built around a conceptonominaID, holding amounts, optional contract and period
 * ids, date ranges, hour and day counts, and related-document text. It also carries two navigation
 * objects, conceptonomina and contrato, beside their flat ids. It has no logic, so the flat and
 * nested values agree only if the producer fills them consistently.
 */
using System;

namespace ERP.Entities.Results.Payroll
{
    public class ConceptoNovResult
    {
        public int id { get; set; }
        public bool liquidar { get; set; }
        public string tipo { get; set; }
        public string conceptonominaID { get; set; }
        public string nomconceptonomi { get; set; }
        public string claseconceptonomina { get; set; }
        public decimal valor { get; set; }
        /// <summary>
        /// Nullable, unlike valor, so a missing second amount stays null.
        /// </summary>
        public decimal? valor2 { get; set; }
        public int cada { get; set; }
        public string nominaID { get; set; }
        public int? contratoID { get; set; }
        public int? periodonomiID { get; set; }
        public DateTime? fechadesde { get; set; }
        public DateTime? fechahasta { get; set; }
        public int? cuotas { get; set; }
        public string numero { get; set; }
        public string fechastring { get; set; }
        public string nomcentrotrabajo { get; set; }
        public string nomter { get; set; }
        public string numcontrato { get; set; }
        public string terceroID { get; set; }

        public DateTime? fechainipnomi { get; set; }
        public DateTime? fechafinpnomi { get; set; }
        public string tipodocID { get; set; }

        public Decimal? horas { get; set; }
        public int? docrelaID { get; set; }
        public decimal? horaslab { get; set; }
        public int? dias { get; set; }
        public int? diasfiscal { get; set; }
        /// <summary>
        /// The @ prefix lets the C# keyword base serve as a property name; reflection and
        /// serializers see the name as base.
        /// </summary>
        public decimal? @base { get; set; }
        public decimal? porcen { get; set; }
        public bool? contratoactivo { get; set; }
        /// <summary>
        /// Full conceptonomina and contrato objects, kept separate from the conceptonominaID and
        /// contratoID members above.
        /// </summary>
        public conceptonomina conceptonomina { get; set; }
        public contrato contrato { get; set; }
        public string tdr { get; set; }
        public string numdocr { get; set; }
        public string ncuota { get; set; }
        public string cuotadocr { get; set; }
        public bool automatica { get; set; }
        public string cuentaID { get; set; }
        public string Nota { get; set; }
    }
}
