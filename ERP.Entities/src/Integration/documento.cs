using System;

namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 18/07/2023.
    /// Descripción: Clase Entidad de los datos de documentos.
    /// </summary>
    public class documento
    {
        #region Propiedades
        /// <summary>
        /// Identificador del documento
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// Tipo de documento
        /// </summary>
        public string tipo { get; set; }

        /// <summary>
        /// Número de documento
        /// </summary>
        public string numero { get; set; }

        /// <summary>
        /// Estado del docuemnto
        /// </summary>
        public short estado { get; set; }

        /// <summary>
        /// Holds the state as an object alongside the numeric estado field; nothing here keeps the
        /// two in step, so callers must set both consistently.
        /// </summary>
        public EstadoDocumento estadodocumento { get; set;}

        /// <summary>
        /// Número externo de docuemnto
        /// </summary>
        public string numexterno { get; set; }

        /// <summary>
        /// Fecha del docuemnto
        /// </summary>
        public DateTime fecha { get; set; }

        /// <summary>
        /// Validación si el docuemnto esta anulado
        /// </summary>
        public bool? anulado { get; set; }

        /// <summary>
        /// Observación del docuemnto
        /// </summary>
        public string observac { get; set; }

        /// <summary>
        /// Identificador del vendedor
        /// </summary>
        public string vendedorID { get; set; }

        /// <summary>
        /// Identificador del cobrador
        /// </summary>
        public string cobradorID { get; set; }

        /// <summary>
        /// Identificador de la tercero
        /// </summary>
        public string terceroID1 { get; set; }

        /// <summary>
        /// Vr. total del docuemnto
        /// </summary>
        public decimal vrtotal { get; set; }

        /// <summary>
        /// Iva del docuemnto
        /// </summary>
        public decimal vriva { get; set; }

        /// <summary>
        /// Retefuente del docuemnto
        /// </summary>
        public decimal vrretef { get; set; }

        /// <summary>
        /// Reteiva del docuemnto
        /// </summary>
        public decimal vrretei { get; set; }

        /// <summary>
        /// Reteica del docuemnto
        /// </summary>
        public decimal vrreteic { get; set; }

        /// <summary>
        /// Flete del docuemnto
        /// </summary>
        public decimal vrfletes { get; set; }
        /// <summary>
        /// Impoconsumo del docuemnto
        /// </summary>
        public decimal vripocon { get; set; }

        /// <summary>
        /// Porcentaje de Retefuente aplicada al documento
        /// </summary>
        public decimal pretefte { get; set; }

        /// <summary>
        /// Porcentaje de Reteiva aplicada al documento
        /// </summary>
        public decimal preteiva { get; set; }

        /// <summary>
        ///  Porcentaje de Reteica aplicada al documento
        /// </summary>
        public decimal preteica { get; set; }

        /// <summary>
        /// Vr. subotal del docuemnto
        /// </summary>
        public decimal vrsubtotal { get; set; }

        /// <summary>
        /// Vr. excento del docuemnto
        /// </summary>
        public decimal vrexcento { get; set; }

        /// <summary>
        /// Vr. gravado del docuemnto
        /// </summary>
        public decimal vrgravado { get; set; }

        /// <summary>
        /// Vr. descuento del docuemnto
        /// </summary>
        public decimal vrdto { get; set; }
    
        /// <summary>
        /// Vr. Bomberil del documento
        /// </summary>
        public decimal vrbomberil { get; set; }

        /// <summary>
        /// Identificador de la docuemnto relacionado 1
        /// </summary>
        public int? docrela1ID { get; set; }

        /// <summary>
        /// Identificador de la docuemnto relacionado 2
        /// </summary>
        public int? docrela2ID { get; set; }

        /// <summary>
        /// Fecha 1 del documento - Usada en Cuentas por Cobrar y Pagar, en Presupuestos corresponde a la Fecha Inicial
        /// </summary>
        public DateTime? fecha1 { get; set; }

        /// <summary>
        /// Fecha 2 del documento - Usada en Cuentas por Cobrar y Pagar, en Presupuestos corresponde a la Fecha Final
        /// </summary>
        public DateTime? fecha2 { get; set; }

        /// <summary>
        /// Usuario que creo el documento
        /// </summary>
        public string logusucreo { get; set; }

        /// <summary>
        /// Fecha en la que se creo el documento
        /// </summary>
        public string logfecreo { get; set; }

        /// <summary>
        /// Nombre del equipo en el que se creo el documento
        /// </summary>
        public string logpcname { get; set; }

        /// <summary>
        /// Usuario que modifico el documento
        /// </summary>
        public string logusumodi { get; set; }

        /// <summary>
        /// Nombre del equipo en el que se modifico el documento
        /// </summary>
        public string logpcnamemodi { get; set; }

        /// <summary>
        /// Fecha en la que se modifico el documento
        /// </summary>
        public string logfemodi { get; set; }

        /// <summary>
        /// Indica si el documento está imputado
        /// </summary>
        public bool? imputado { get; set; }

        /// <summary>
        /// Identificador de la Cuenta de Costos
        /// </summary>
        public string ccostoID { get; set; }
 
        /// <summary>
        /// Identificador de la bodega
        /// </summary>
        public string bodegaID { get; set; }

        /// <summary>
        /// Identificador del destino de la bodega
        /// </summary>
        public string bodega2ID { get; set; }

        /// <summary>
        /// Zona de venta del tercero
        /// </summary>
        public string taricaID { get; set; }

        /// <summary>
        /// Saldo del documento
        /// </summary>
        public decimal? vrsaldo { get; set; }

        /// <summary>
        /// Identificador de la cuenta contrapartida
        /// </summary>
        public string ctacontrap { get; set; }

        /// <summary>
        /// Identificador de la zona del documento
        /// </summary>
        public string zonaID { get; set; }

        /// <summary>
        /// Identificador de la ciudad
        /// </summary>
        public string ciudadID { get; set; }

        /// <summary>
        /// Identificador del tercero del retefuente
        /// </summary>
        public string tareteID { get; set; }

        /// <summary>
        /// Identificador del tercero del reteiva
        /// </summary>
        public string tarete_ivaID { get; set; }

        /// <summary>
        /// Fecha de recibido del documento
        /// </summary>
        public DateTime? fecharecibe { get; set; }

        /// <summary>
        /// Fecha de entrega del documento
        /// </summary>
        public DateTime? fechaentrega { get; set; }

        /// <summary>
        /// Fecha de confirmación del documento
        /// </summary>
        public DateTime? fechaconfirma { get; set; }

        /// <summary>
        /// Validación si el documento está sincronizado
        /// </summary>
        public bool? sincronizado { get; set; }

        /// <summary>
        /// Tipo de número
        /// </summary>
        public string tiponumero { get; set; }

        /// <summary>
        /// Validación si el documento está costeado
        /// </summary>
        public bool? costeado { get; set; }

        /// <summary>
        /// Nullable integer with no description; keep the name as the mapping expects it.
        /// </summary>
        public int? itcconitem { get; set; }

        /// <summary>
        /// Identificador del concepto de caja
        /// </summary>
        public string conceptoID { get; set; }

        /// <summary>
        /// Identificador del grupo de vendedor
        /// </summary>
        public string grupovendID { get; set; }

        /// <summary>
        /// Identificador del grupo de cobrador
        /// </summary>
        public string grupocobraID { get; set; }

        /// <summary>
        /// Observación 2
        /// </summary>
        public string observac2 { get; set; }

        /// <summary>
        /// Fecha de sincronización PKT
        /// </summary>
        public DateTime? logfecreopkt { get; set; }

        /// <summary>
        /// Validación si el docuemnto está revisado
        /// </summary>
        public bool? revisado { get; set; }

        /// <summary>
        /// Número de  impreciones 
        /// </summary>
        public int numimpre { get; set; }

        /// <summary>
        /// Validación si el docuemnto está aprobado 
        /// </summary>
        public bool? apropedcomer { get; set; }

        /// <summary>
        /// Validación si el pedido esta aprobado por cartera 
        /// </summary>
        public bool? apropedcarte { get; set; }

        /// <summary>
        /// Identificador del periodo de nómina
        /// </summary>
        public int? periodonomiID { get; set; }

        /// <summary>
        /// Identificador del rep vendedor
        /// </summary>
        public string repvendID { get; set; }

        /// <summary>
        /// mensaje de aprobacion de pedidos
        /// </summary>
        public string msjreqaprobcomer { get; set; }

        /// <summary>
        /// Estado de fludoc
        /// </summary>
        public string estadofludoc { get; set; }

        /// <summary>
        /// Cantidad de cajas
        /// </summary>
        public decimal? totalcajas { get; set; }
        
        /// <summary>
        /// Total varios
        /// </summary>
        public decimal? totalvarios { get; set; }

        /// <summary>
        /// Identificador de la jaula 
        /// </summary>
        public string jaula { get; set; }

        /// <summary>
        /// Identificador de la fila
        /// </summary>
        public string fila { get; set; }

        /// <summary>
        /// Fecha fludoc
        /// </summary>
        public DateTime? fechafludoc { get; set; }

        /// <summary>
        /// Identificador de la tasa de cambio
        /// </summary>
        public string tasacambioID { get; set; }

        /// <summary>
        /// Tasa de cambio
        /// </summary>
        public decimal? tasacambiof { get; set; }

        /// <summary>
        /// Identificador de la copropiedad
        /// </summary>
        public int? copropiedadID { get; set; }

        /// <summary>
        /// Validacion si el docuemnto esta aprobado por estrategia comercial
        /// </summary>
        public bool? autorizaestratecomer { get; set; }

        /// <summary>
        /// Mensaje por aprobacion parcial o total por estrategia
        /// </summary>
        public string msjautorizaestratecomer { get; set; }

        /// <summary>
        /// Peso del documento
        /// </summary>
        public decimal? peso { get; set; }

        /// <summary>
        /// Identificador del motivo de devolución. 
        /// </summary>
        public int devolcausalID { get; set; }

        /// <summary>
        /// Identificador del tercero del reteCREE. 
        /// </summary>
        public string taretecreeID { get; set; }

        /// <summary>
        ///  Valor de la retención RETECREE calculado en el documento.
        /// </summary>
        public decimal vrretecree { get; set; }
        /// <summary>
        /// Legalisation fields kept as free text, with no length or required rules on this class.
        /// </summary>
        public string legaliza1 { get; set; }
        public string observalegaliza { get; set; }

        /// <summary>
        ///  Adicion del Campo de la Integracion
        /// </summary>
        public string transportaID { get; set; }

        /// <summary>
        ///  Código del codeudor del documento
        /// </summary>
        public string codeudorID { get; set; }

        /// <summary>
        ///  Código del turno de caja
        /// </summary>
        public int? turnocajaID { get; set; }

        /// <summary>
        /// Data area and company are non-nullable, so a document built without them carries zero
        /// for both.
        /// </summary>
        public int areadatosID { get; set; }

        /// <summary>
        /// Points default to zero when not supplied.
        /// </summary>
        public int puntos { get; set; }

        /// <summary>
        /// Coordinates travel as a single string; this class does not check their format.
        /// </summary>
        public string geocoordenadas { get; set; }

        /// <summary>
        /// The foreign-currency total is a string, unlike vrtotal, which is decimal, so it needs
        /// parsing before any arithmetic.
        /// </summary>
        public bool? sincfox { get; set; }
        public string vrtotalextranjero { get; set; }
        public string monedaext { get; set; }
        public int empresaID { get; set; }
        public decimal? vrbono { get; set; }
        public string tercero2ID { get; set; }
        public decimal? vrdifcontabmanual { get; set; }
        public decimal? vrtotaldebito { get; set; }
        public decimal? vrtotalcredito { get; set; }
        public string canastas { get; set; }
        public int? bolsas { get; set; }
        /// <summary>
        /// The period is non-nullable, unlike periodonomiID, so it defaults to zero rather than
        /// null.
        /// </summary>
        public int periodoID { get; set; }
        /// <summary>
        /// Postal address and contact references are nullable, so the shipping and billing details
        /// may be left out independently.
        /// </summary>
        public int? direccionpostalenvioID { get; set; }
        public int? direccionpostalcobroID { get; set; }
        public int? infocontactoenvioID { get; set; }
        public int? infocontactocobroID { get; set; }
        public string estadohistorico { get; set; }

        /// <summary>
        /// Process state is a short, separate from estado and estadohistorico; each is set on its
        /// own.
        /// </summary>
        public short estadoproceso { get; set; }
          
        public bool? despachodirecto { get; set; }

         /// <summary>
         /// Nullable, so a document may carry no state change time at all.
         /// </summary>
         public DateTime? fechaestado { get; set; }

        #endregion
    }
}
