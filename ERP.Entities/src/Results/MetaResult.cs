using Fennetix.Common.Core;
using System;
using System.Collections.Generic;

namespace ERP.Entities.Results
{
    /// <summary>
    /// Entidad de resultado meta
    /// </summary>
    public class MetaItemResult
    {
        /// <summary>
        /// Backing value used only while MetaItem is null; once MetaItem is set this field is
        /// ignored, not copied over.
        /// </summary>
        private decimal _valorMeta;

        /// <summary>
        /// Id del item
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Propiedad a instanciar en caso de uso Composite
        /// </summary>
        public metaitem MetaItem { get; set; }

        /// <summary>
        /// Id de la meta
        /// </summary>
        public int MetaID { get; set; }

        /// <summary>
        /// Nombre de la meta
        /// </summary>
        public string NombreMeta { get; set; }

        /// <summary>
        /// Id de la clase de medida
        /// </summary>
        public int ClaseMeta { get; set; }

        /// <summary>
        /// Id de la dimensión de medida
        /// </summary>
        public int DimensionMeta { get; set; }

        /// <summary>
        /// Nombre de la clase de meta
        /// </summary>
        public string NombreClaseMeta { get; set; }

        /// <summary>
        /// Id del vendedor
        /// </summary>
        public string VendedorID { get; set; }

        /// <summary>
        /// Nombre de vendedor
        /// </summary>
        public string VendedorNombre { get; set; }

        /// <summary>
        /// Id del artículo
        /// </summary>
        public string ArticuloID { get; set; }

        /// <summary>
        /// Nombre del artículo
        /// </summary>
        public string ArticuloNombre { get; set; }

        /// <summary>
        /// Id de la marca
        /// </summary>
        public string MarcaID { get; set; }

        /// <summary>
        /// Nombre de la marca
        /// </summary>
        public string MarcaNombre { get; set; }

        /// <summary>
        /// Id del grupo del artículo
        /// </summary>
        public string GrupoID { get; set; }

        /// <summary>
        /// Nombre del grupo del artículo
        /// </summary>
        public string GrupoNombre { get; set; }

        /// <summary>
        /// Fecha desde
        /// </summary>
        public DateTime? Fdesde { get; set; }

        /// <summary>
        /// Fecha hasta
        /// </summary>
        public DateTime? Fhasta { get; set; }

        /// <summary>
        /// Valor de la meta
        /// </summary>
        public decimal ValorMeta 
        { 
            // Reads MetaItem.valormeta when MetaItem is present, otherwise the local field.
            // Attaching MetaItem after setting ValorMeta therefore makes the earlier value
            // disappear from view; for example, setting 100 and then attaching an item holding 80
            // reads 80.
            get
            {
                if (this.MetaItem == null)
                    return _valorMeta;
                return this.MetaItem.valormeta;
            }
            set
            {
                // Writes go to the same target that reads come from, so a set followed by a get
                // returns the value just written.
                if (this.MetaItem == null)
                    _valorMeta = value;
                else
                    this.MetaItem.valormeta = value;
            }
        }

        /// <summary>
        /// Valor de la meta cumplida
        /// </summary>
        public decimal ValorCumplido { get; set; }

        /// <summary>
        /// Porcentaje de cumplimiento
        /// </summary>
        public decimal PorcentajeCumplimiento { get; set; }

        /// <summary>
        /// Valor pendiente por cumplir
        /// </summary>
        public decimal ValorPendiente { get; set; }

        /// <summary>
        /// Valor de la dimensión de la meta
        /// </summary>
        public string ValorDimension { get; set; }
    }

    /// <summary>
    /// Entidad del resultado de consulta de metas detallado
    /// </summary>
    public class MetaResult
    {
        /// <summary>
        /// Id de la meta
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre de la meta
        /// </summary>
        public string Nombre { get; set; }

        /// <summary>
        /// Id de la clase de meta
        /// </summary>
        public int ClaseMeta { get; set; }

        /// <summary>
        /// Nombre de la clase de la meta
        /// </summary>
        public string NombreClaseMeta { get; set; }

        /// <summary>
        /// Id de la dimensión de la meta
        /// </summary>
        public int DimensionMeta { get; set; }

        /// <summary>
        /// Nombre de la dimensión de la meta
        /// </summary>
        public string NombreDimensionMeta { get; set; }

        /// <summary>
        /// Indica si la meta está activa
        /// </summary>
        public bool Activo { get; set; }
        /// <summary>
        /// Detalle de items de la meta
        /// </summary>
        public List<MetaItemResult> MetaitemsResult { get; set; }
    }
}
