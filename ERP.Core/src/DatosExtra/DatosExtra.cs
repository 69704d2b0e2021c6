/*
 * Stores typed extra data as a JSON array in one text field, where each element is a DatosExtra
 * subclass tagged by its TipoId. The subclasses here set their own TipoId in the constructor, and
 * GetTypeCode maps a class back to that code by full type name. AddObjectToCollection reads the
 * stored array through GetObjectsFromJSON, which rebuilds each element as its mapped class, then
 * replaces any element with the same TipoId and serializes the list again. FindObject takes one
 * element out of the array by the code of the requested class. GetObjectFromJson reads a text
 * holding a single object and handles only the process configuration codes in its switch.
 */
using ERP.Entities;
using Fennetix.Common.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.DatosExtra
{
    public class GrupoCtasCuentaInventarioPorImpuestoIva : DatosExtra
    {
        /// <summary>
        /// The constructor fixes TipoId so the stored element carries the same code GetTypeCode
        /// returns for this class, which FindObject and GetObjectsFromJSON rely on to find it
        /// again.
        /// </summary>
        public GrupoCtasCuentaInventarioPorImpuestoIva()
        {
            TipoId = TipoDatosExtra.GrupoCtasCuentaInventarioPorImpuestoIva;
        }
        public string GrupoCtasID { get; set; }
        public string CtaInventID { get; set; }
        public string TarivaID { get; set; }
    }


    /// <summary>
    /// Base of every element in a collection; TipoId is the only field all elements share, and it
    /// is read first, as a plain DatosExtra, to decide which class the full element is deserialized
    /// into.
    /// </summary>
    public class DatosExtra
    {
        public TipoDatosExtra TipoId { get; set; }
    }

    /// <summary>
    /// Funcionalidades para manipular la entidad datosextra
    /// </summary>
    public partial class DatosExtraHelper
    {


        /// <summary>
        /// Retorna el código que corresponde al tipo enviado por parametro.
        /// """"RECUERDA CREAR UN TIPO NUEVO PARA CADA NUEVA CLASE DE DATOSEXTRA!!!!""""
        /// </summary>
        /// <param name="t">Tipo de contexto con el que se quiere parsear</param>
        /// <returns>Retorna el código de tipo que debe asignarse en la propiedad TipoId</returns>
        public static TipoDatosExtra GetTypeCode(Type t)
        {
            // Matching compares full type names, so only the exact class matches: a class derived
            // from a mapped class does not match its parent's entry and falls through to the
            // exception.
            if (t.FullName == typeof(ItartCompraDatosExtra).FullName)
            {
                return TipoDatosExtra.ItartCompraDatosExtra;
            }
            if (t.FullName == typeof(ItartPedidoVentaDatosExtra).FullName)
            {
                return TipoDatosExtra.ItartPedidoVentaDatosExtra;
            }
            if (t.FullName == typeof(ItartPedidoVentaCyrivikDatosExtra).FullName)
            {
                return TipoDatosExtra.ItartPedidoVentaCyrivikDatosExtra;
            }
            if (t.FullName == typeof(PedidoVentaCyrivikDatosExtra).FullName)
            {
                return TipoDatosExtra.PedidoVentaCyrivikDatosExtra;
            }
            if (t.FullName == typeof(ConfiguracionProcesoDocumentoBase).FullName)
            {
                return TipoDatosExtra.ConfiguracionProcesoDocumentoBase;
            }
            if (t.FullName == typeof(ConfiguracionProcesoOrdenCompra).FullName)
            {
                return TipoDatosExtra.ConfiguracionProcesoOrdenCompra;
            }
            if (t.FullName == typeof(ConfiguracionProcesoPedidoVenta).FullName)
            {
                return TipoDatosExtra.ConfiguracionProcesoPedidoVenta;
            }
            if (t.FullName == typeof(ConfiguracionProcesoFacturaVenta).FullName)
            {
                return TipoDatosExtra.ConfiguracionProcesoFacturaVenta;
            }
            if (t.FullName == typeof(ConfiguracionProcesoRemision).FullName)
            {
                return TipoDatosExtra.ConfiguracionProcesoRemision;
            }
            if (t.FullName == typeof(ConfiguracionComandoSQL).FullName)
            {
                return TipoDatosExtra.ConfiguracionComandoSQL;
            }
            if (t.FullName == typeof(TerceroFiscales).FullName)
            {
                return TipoDatosExtra.TerceroFiscales;
            }
            if (t.FullName == typeof(ProvartDatosExtra).FullName)
            {
                return TipoDatosExtra.ProvArtDatosExtra;
            }
            if (t.FullName == typeof(TerceroConexionPT).FullName)
            {
                return TipoDatosExtra.TerceroConexionPT;
            }
            if (t.FullName == typeof(GrupoCtasCuentaInventarioPorImpuestoIva).FullName)
            {
                return TipoDatosExtra.GrupoCtasCuentaInventarioPorImpuestoIva;
            }
            if (t.FullName == typeof(TerceroServiciosTransporte).FullName)
            {
                return TipoDatosExtra.TerceroServiciosTransporte;
            }
            if(t.FullName == typeof(TerceroGarmeLin).FullName)
            {
                return TipoDatosExtra.TerceroGarmeLin;
            }
            // Any unmapped type reaches this; GetObjectsFromJSON catches it to skip such types,
            // while FindObject lets it reach its caller.
            throw new Exception($"El tipo '{t.FullName}', no tiene un código asignado en '{nameof(TipoDatosExtra)}'");
        }

        public static object GetObjectFromJson(string datosextra)
        {
            // Null or empty text yields null rather than an exception.
            if (string.IsNullOrEmpty(datosextra)) return null;
            // First pass reads only the TipoId of the single JSON object; the same text is read
            // again below as the concrete class.
            var tipoID = Newtonsoft.Json.JsonConvert.DeserializeObject<DatosExtra>(datosextra).TipoId;

            object objExtraFound = null;

            // Only the process configuration codes listed here are handled; any other code leaves
            // objExtraFound null and reaches the exception below.
            switch (tipoID)
            {
                case TipoDatosExtra.ConfiguracionProcesoDocumentoBase:
                    objExtraFound = Newtonsoft.Json.JsonConvert.DeserializeObject<ConfiguracionProcesoDocumentoBase>(datosextra);
                    break;
                case TipoDatosExtra.ConfiguracionProcesoOrdenCompra:
                    objExtraFound = Newtonsoft.Json.JsonConvert.DeserializeObject<ConfiguracionProcesoOrdenCompra>(datosextra);
                    break;
                case TipoDatosExtra.ConfiguracionProcesoFacturaVenta:
                    objExtraFound = Newtonsoft.Json.JsonConvert.DeserializeObject<ConfiguracionProcesoFacturaVenta>(datosextra);
                    break;
                case TipoDatosExtra.ConfiguracionProcesoPedidoVenta:
                    objExtraFound = Newtonsoft.Json.JsonConvert.DeserializeObject<ConfiguracionProcesoPedidoVenta>(datosextra);
                    break;
                case TipoDatosExtra.ConfiguracionProcesoRemision:
                    objExtraFound = Newtonsoft.Json.JsonConvert.DeserializeObject<ConfiguracionProcesoRemision>(datosextra);
                    break;
                case TipoDatosExtra.ConfiguracionProcesoGeneraPreciosPorConfirmar:
                    objExtraFound = Newtonsoft.Json.JsonConvert.DeserializeObject<ConfiguracionProcesoGeneracionPreciosPorConfirmar>(datosextra);
                    break;
            }

            if (objExtraFound == null) throw new ApplicationException("No se encontró una clase de datosextra correspondiente para el tipo extra: '" + tipoID + "'");

            return objExtraFound;
        }

        /// <summary>
        /// Busca  objeto serializado por el <c>TipoDatosExtra</c> de una clase cuyo nombre se envía como parámetro.
        /// </summary>
        /// <param name="datosextra">Texto serializado que hace referencia a una colección de DatosExtra</param>
        /// <typeparam name="T">Clase a la cual se deseea deserializar</typeparam>
        /// <returns></returns>
        public static T FindObject<T>(string datosextra)
        {
            // Null or empty text returns default(T), null for classes, before T is checked against
            // GetTypeCode.
            if (string.IsNullOrEmpty(datosextra))
            {
                return default;
            }

            // GetTypeCode throws for a T it does not map, so an unmapped class fails here whenever
            // the text is not empty; the enum becomes an integer so it can be written into the
            // JSONPath filter.
            var code = Convert.ToInt32(GetTypeCode(typeof(T)));

            // The text must parse as a JSON array; the filter keeps the element whose TipoId
            // equals the numeric code, so it matches only when TipoId is stored as a number.
            // Example: code 3 builds $[?(@.TipoId == 3)].
            var found = Newtonsoft.Json.Linq.JArray.Parse(datosextra).SelectToken($"$[?(@.TipoId == {code})]");
            // No matching element returns default(T), just as empty text does.
            if (found != null)
            {
                return found.ToObject<T>();
            }
            return default;
        }

        /// <summary>
        /// Reads a stored collection (a JSON array) back with each element as the class its TipoId
        /// names, so serializing the list again keeps every property; an element whose type has no
        /// class here stays a plain DatosExtra.
        /// </summary>
        private static List<DatosExtra> GetObjectsFromJSON(string datosextra)
        {
            // The map is rebuilt on every call by scanning, through reflection, the assembly that
            // defines DatosExtra for concrete subclasses; if two classes gave the same code, the
            // last one scanned would win.
            var tipos = new Dictionary<TipoDatosExtra, Type>();
            foreach (var t in typeof(DatosExtra).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(DatosExtra)) && !t.IsAbstract))
            {
                // Subclasses that GetTypeCode does not map throw and are skipped, so their
                // elements are read back as plain DatosExtra.
                try { tipos[GetTypeCode(t)] = t; } catch (Exception) { }
            }

            // Each element is read twice: once as the base class to get its TipoId, then as the
            // class found for that code, or as DatosExtra when no class was found.
            return Newtonsoft.Json.Linq.JArray.Parse(datosextra)
                .Select(e => (DatosExtra)e.ToObject(tipos.TryGetValue(e.ToObject<DatosExtra>().TipoId, out var tipo) ? tipo : typeof(DatosExtra)))
                .ToList();
        }

        /// <summary>
        ///  Agrega o al existe un nuevo objeto a la propieada datosextra serializada del tipo JSON
        /// </summary>
        /// <param name="newOrExistObject">Objeto con los nuevos a ser serializados en el datosextra. Debe heredar de <c>DatosExtra</c> y contener la propiedad  <c>TipoId (TipoDatosExtra)</c>.</param>
        /// <param name="datosExtraDestino">Datosextra donde se almacenarán</param>
        /// <returns></returns>
        public static string AddObjectToCollection(DatosExtra newOrExistObject, string datosExtraDestino)
        {
            // A null object returns the target text unchanged, even when that target is null or
            // empty.
            if (newOrExistObject == null)
            {
                return datosExtraDestino;
            }

            // An empty or null target text starts a new collection.
            var datosExtras = string.IsNullOrEmpty(datosExtraDestino) ? new List<DatosExtra>() : GetObjectsFromJSON(datosExtraDestino);

            // SingleOrDefault throws if the stored array already holds two elements with this
            // TipoId, so the collection relies on at most one element per code.
            var sameType = datosExtras.SingleOrDefault(t => t.TipoId == newOrExistObject.TipoId);
            if (sameType != null)
            {
                // The old element is removed rather than updated, so the new object replaces it
                // whole and moves to the end: with [A(code 1), B(code 2)], adding A' of code 1
                // gives [B, A'].
                datosExtras.Remove(sameType);
            }
            datosExtras.Add(newOrExistObject);
            // The whole list is serialized again, so the returned text replaces the target rather
            // than appending to it.
            datosExtraDestino = JsonSerialization.Serialize(datosExtras.Cast<object>().ToList());

            return datosExtraDestino;
        }


        /// <summary>
        /// Obtiene configuración establecida en terminal del proceso de creación de doc. base
        /// </summary>
        /// <param name="tipo"></param>
        /// <param name="numero"></param>
        /// <param name="documentoID"></param>
        /// <returns>ConfiguracionProcesoDocumentoBase</returns>
        public static ConfiguracionProcesoDocumentoBase GetConfigurationForCreateBaseDocumentProcess(string tipo, string numero, int? documentoID = null)
        {

            // Builds a fresh configuration without reading any stored data; DocumentoID is set
            // only when supplied and otherwise keeps the class's default.
            var data = new ConfiguracionProcesoDocumentoBase { TipoDocID = tipo, NumeroDoc = numero };

            if (documentoID.HasValue)
            {
                data.DocumentoID = documentoID.Value;
            }
            return data;
        }

        /// <summary>
        /// Same construction as GetConfigurationForCreateBaseDocumentProcess, but for the sale
        /// invoice configuration class.
        /// </summary>
        public static ConfiguracionProcesoFacturaVenta GetConfigurationForCreateFacturaVentaDocumentProcess(string tipo, string numero, int? documentoID = null)
        {

            var data = new ConfiguracionProcesoFacturaVenta { TipoDocID = tipo, NumeroDoc = numero };

            if (documentoID.HasValue)
            {
                data.DocumentoID = documentoID.Value;
            }
            return data;
        }



    }

    public class ItartCompraDatosExtra : DatosExtra
    {
        public List<int> ItartsIDPedidoVenta { get; set; }
        public List<ERP.Entities.Results.PediprovdetCantidadBodegaOrdenCompraResult> PediprovdetCantidadesBodegasOrdenCompraResult { get; set; }

        public bool PediProvDetCruzado { get; set; }
        /// <summary>
        /// Both lists start empty, so a new instance never exposes null collections before it is
        /// filled or serialized.
        /// </summary>
        public ItartCompraDatosExtra()
        {
            TipoId = TipoDatosExtra.ItartCompraDatosExtra;
            ItartsIDPedidoVenta = new List<int>();
            PediprovdetCantidadesBodegasOrdenCompraResult = new List<ERP.Entities.Results.PediprovdetCantidadBodegaOrdenCompraResult>();
        }
    }

    public class ItartPedidoVentaDatosExtra : DatosExtra
    {
        public ItartPedidoVentaDatosExtra()
        {
            TipoId = TipoDatosExtra.ItartPedidoVentaDatosExtra;
        }
    }

    public class PediProvDatosExtra : DatosExtra
    {
        public List<TipoNumeroDoc> DocsGenerados { get; set; }


        /// <summary>
        /// DocsGenerados starts empty so callers can add to it without a null check.
        /// </summary>
        public PediProvDatosExtra()
        {
            TipoId = TipoDatosExtra.PediProvDatosExtra;
            DocsGenerados = new List<TipoNumeroDoc>();
        }
    }

    public class TipoNumeroDoc
    {
        public string TipoDoc { get; set; }
        public string NumDoc { get; set; }
    }

    public class TerceroGarmeLin : DatosExtra
    {
        public string tercerofacturacionID { get; set; }
        public string co_movto_fact { get; set; }
        public string un_movto_fact { get; set; }

        /// <summary>
        /// Sets the code that GetTypeCode also maps to this class, so it can be stored with
        /// AddObjectToCollection and read back with FindObject.
        /// </summary>
        public TerceroGarmeLin()
        {
            TipoId = TipoDatosExtra.TerceroGarmeLin;
        }

    }

    /// <summary>
    /// Does not derive from DatosExtra, so it has no TipoId and cannot be passed to
    /// AddObjectToCollection; FindObject with this type throws in GetTypeCode.
    /// </summary>
    public class DistribucionFacturacionDatosExtra
    {
        public string Numero { get; set; }
        public string CodCentroCosto { get; set; }
        public string TerceroID { get; set; }
        public decimal Factor { get; set; }
    }

}
