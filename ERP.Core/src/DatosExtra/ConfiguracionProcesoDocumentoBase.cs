using System.Collections.Generic;
using ERP.Constants;
using ERP.Entities;

namespace ERP.Core.DatosExtra
{
    /// <summary>
    /// 2021-10-23
    /// Esta clase es la que contiene los datos extras que necesita el proceso de un documento para realizar la creacion del documento.
    /// </summary>
    /// 2021-11-05
    public class ConfiguracionProcesoDocumentoBase : DatosExtra
    {
        /// <summary>
        /// 2021-10-23
        /// Es el ID del documento "Actual" del proceso de documento.
        /// </summary>
        public int DocumentoID { get; set; }

        /// <summary>
        /// 2021-10-23
        /// Es el ID del TIPO DE DOCUMENTO que para este caso corresponde al valor HARDCODEADO "FAV" para realizar la busqueda del documento.
        /// </summary>
        public string TipoDocID { get; set; }

        /// <summary>
        /// 2021-10-23
        /// Es el NUMERO del documento que para este caso corresponde al valor HARDCODEADO "# DOC" para realizar la busqueda del documento.
        /// </summary>
        public string NumeroDoc { get; set; }

        /// <summary>
        /// 2021-10-23
        /// Es el valor del TIPO DE DOCUMENTO ORIGEN que para este caso corresponde al valor HARDCODEADO "RTV" para realizar la busqueda del documento.
        /// El documento origen sirve para saber que documento se debe modificar para cambiarlo al nuevo estado que se envie y el servidor lo traspasa a este nuevo
        /// documento.
        /// </summary>
        public string TipodocOrigenID { get; set; }

        /// <summary>
        /// 2021-10-23
        /// Sirve para enviarle un nuevo estado al documento para modificar su estado fludoc
        /// </summary>
        public string NuevoEstadoFludoc { get; set; }

        /// <summary>
        /// 2021-10-23
        /// Sirve para enviarle un nuevo estado al documento para modificar su estado estadoc
        /// </summary>
        public int? NuevoEstadoc { get; set; }

        /// <summary>
        /// NuevoEstadoFludocDocumentID
        /// </summary>
        public int? NuevoEstadoFludocDocumentID { get; set; }

        /// <summary>
        /// NuevoEstadocDocumentID
        /// </summary>
        public int? NuevoEstadocDocumentID { get; set; }

        /// <summary>
        /// 2021-11-05
        /// Sirve para liberar la cantidad separada del documento
        /// </summary>
        public bool LiberarSeparado { get; set; }

        /// <summary>
        /// Sirve para liberar la cantidad separada del documento que asocie para dicho documento
        /// </summary>
        public bool LiberarSeparadoDocRela { get; set; }

        /// <summary>
        /// ID Documento
        /// </summary>
        public int? LiberarSeparadoDocRelaID { get; set; }

        /// <summary>
        /// Esta solo para cuando se genera una remision por despacho y que solo inventario le descargue a la orden de compra y/o a la cuanta de detalle
        /// 2024-09-05 
        /// </summary>
        public bool ImputarSoloInventario { get; set; }

        /// <summary>
        /// COnfiguraciones de los comandos de SQL
        /// </summary>
        public ConfiguracionComandoSQL ConfiguracionComandSQL { get; set; }

        /// <summary>
        /// CConfiguraciones de los cambios de los estados de los documentos
        /// </summary>
        public ConfigurationOperationChangeStatusDocument ConfigOperationChangeStatusDocument { get; set; }

        /// <summary>
        /// Requerimiento de sobrepedir
        /// </summary>
        public List<int> ItartsIdsALiberar { get; set; }

        /// <summary>
        /// Requerimiento de sobrepedir que los dos
        /// </summary>
        public List<int> ItartsIdsDocrelaALiberar { get; set; }

        /// <summary>
        /// Requerimiento de sobrepedir que los dos su estado
        /// </summary>
        public EstadoDocumento? NuevoEstadoItartsIdsDocrelaALiberar { get; set; }

        /// <summary>
        /// 2024-07-10 - En ciertos proviene de otros orígenes pero tienen la sentencia SQL de validar inventario, entonces por eso lo saqué 
        /// </summary>
        public bool ValidarExistenciaInventario { get; set; } = true;

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ConfiguracionProcesoDocumentoBase()
        {
            // Base options for creating a document; subclasses overwrite TipoId after this base
            // constructor runs, so the subclass value is the one kept.
            TipoId = TipoDatosExtra.ConfiguracionProcesoDocumentoBase;
        }
    }
}
