using System;

namespace ERP.Core
{
    /// <summary>
    /// Plain settings holder with no validation, so callers must check ranges and required values
    /// before building the file.
    /// </summary>
    public class ConfiguracionPlanoPlanillaIntegradaNomina
    {
        /// <summary>
        /// Every nullable int here stays null until set, so consumers can tell an unchosen option
        /// from a chosen zero.
        /// </summary>
        public int? TipoAccion { get; set; }

        // Registros de Control (Tipo 1 y Tipo 3)
        public DateTime? FechaConcordato { get; set; }
        public DateTime? FechaTerminoActividades { get; set; }

        // Registro Tipo 2: Aportante
        public int? ClaseAportante { get; set; } // Ej: 1.Empleadores 2.Independientes 3.Pensionados 4.Beneficiarios UPC
        public int? cboPres { get; set; } // Ej: 23.Entidad Pública con Régimen Especial y Exceptuada de Aporte Patronal 
        public int? TipoAportante { get; set; }  // Ej: (Dato Tipo Aportante.cboTipoAportante) 0. Ninguno, 1.Independiente, 2.Ent Publica sin SENA ni ICBF, 3.Persona Jurídica
        public int? NaturalezaJuridica { get; set; } // Ej: (Dato Naturaleza Juridica del Aportante.cboNatJuridica) S Sector Público, N Sector Privado
        public int? Planilla { get; set; } // Ej: (Dato Tipo Planilla.cboPlanilla) 1.Pagos por cuentas de nómina deducidas de aportes, 2.Pagos por cuentas de nómina acumuladas de vacaciones deducidas de aportes,3.ARCHIVO MANUAL

        public int? cboArchivo { get; set; } // Ej: cboArchivo
        
        /// <summary>
        /// These flags are non-nullable and start false, so an unset flag reads the same as an
        /// explicit off.
        /// </summary>
        public bool Caja { get; set; } // Ej: Indicador de Caja (Dato chkCaja)
        public bool SENA { get; set; } // Ej: Indicador de SENA (Dato chkSENA)
        public bool CiudadCaja { get; set; } //(Dato chkCiudadCaja) (Todos: chkCl1 / De Empleadores a Beneficiarios E/U: chkCl234)
        /// <summary>
        /// Strings start as null, not empty, and nothing trims or checks their length.
        /// </summary>
        public string CodigoSucursal { get; set; } // Ej: Código de Sucursal(Dato txtSucursal) (Todos: txtCl1 / De Empleadores a Beneficiarios E/U txtCl234)
        public string NombreSucursal { get; set; } // Ej: Nombre de Sucursal(Dato txtSucursal) (Todos: txtCl1 / De Empleadores a Beneficiarios E/U txtCl234)
        public string CiudadID { get; set; } // Ej: Código Ciudad Sucursales
        /// <summary>
        /// Non-nullable decimal defaults to 0, so a missing code can't be told apart from zero.
        /// </summary>
        public decimal CodigoAdicionalActividadEconomica { get; set; } // Ej: Código Adicional de Actividad Económica
    }
}
