using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 27/07/2023.
    /// Descripción: Clase Entidad de los datos del Articulo.
    /// </summary>
    public class Articulo
    {
        /// <summary>
        /// Identificador del articulo.
        /// </summary>
        [Required]
        [MaxLength(25)]
        public string codigo { get; set; }

        /// <summary>
        /// Tipo de articulo
        /// </summary>
        [Required]
        [MaxLength(1)]
        public string tipo { get; set; }

        /// <summary>
        /// Identificador de la entidad derivada
        /// </summary>
        [Required]
        public int entidadderivada { get; set; }

        /// <summary>
        /// Tipo de servicio
        /// </summary>
        public char tiposerv { get; set; }

        /// <summary>
        /// Producto
        /// </summary>
        [MaxLength(15)]
        public string productoID { get; set; }

        /// <summary>
        /// Identificador alterno del articulo
        /// </summary>
        [MaxLength(22)]
        public string codigo2 { get; set; }

        /// <summary>
        /// Identificador alterno 2 del articulo
        /// </summary>
        [MaxLength(30)]
        public string codigo3 { get; set; }

        /// <summary>
        /// Referencia del proveedor
        /// </summary>
        [MaxLength(50)]
        public string refprovee { get; set; }

        /// <summary>
        /// Validación si el articulo esta inactivo
        /// </summary>
        public bool inactivo { get; set; }

        /// <summary>
        /// Presentación del articulo.
        /// </summary>
        [MaxLength(60)]
        public string nombrepres { get; set; } = "UND";

        /// <summary>
        /// Detalle del articulo.
        /// </summary>
        [Required]
        [MaxLength(300)]
        public string detalle { get; set; }

        /// <summary>
        /// Identificador de la linea del articulo
        /// </summary>
        [Required]
        [MaxLength(3)]
        public string lineaID { get; set; }

        /// <summary>
        /// Identificador de la marca del articulo
        /// </summary>
        [Required]
        [MaxLength(8)]
        public string marcaID { get; set; }



        /// <summary>
        /// Nombre de la marca del articulo.
        /// </summary>
        [ReadOnly(true)]
        public string nombremarca { get; }


        /// <summary>
        /// Identificador del costo del articulo
        /// </summary>
        [MaxLength(6)]
        public string ccostoID { get; set; }


        /// <summary>
        /// Identificador del grupo del articulo
        /// </summary>
        [Required]
        [MaxLength(6)]
        public string grupoctasID { get; set; }

        /// <summary>
        /// Identificador del iva del articulo
        /// </summary>
        [Required]
        [MaxLength(3)]
        public string tarivaID { get; set; }

        /// <summary>
        /// Identificador del grupo del articulo
        /// </summary>
        [Required]
        [MaxLength(8)]
        public string grupoID { get; set; }

        /// <summary>
        /// Valor del impoconsumo del articulo
        /// </summary>
        public decimal impoconsumo { get; set; }

        /// <summary>
        /// Anexo del articulo
        /// </summary>
        public string anexo { get; set; }

        /// <summary>
        /// Peso del articulo
        /// </summary>
        public decimal peso { get; set; }

        /// <summary>
        /// Costo del articulo
        /// </summary>
        public decimal ultcosto { get; set;  }

        /// <summary>
        /// Cantidad minima del articulo
        /// </summary>
        public decimal minimo { get; set;  }

        /// <summary>
        /// Cantidad maxima del articulo
        /// </summary>
        public decimal maximo { get; set;  }

        /// <summary>
        /// Categoria del articulo
        /// </summary>
        [MaxLength(3)]
        public string categoria { get; set; }

        /// <summary>
        /// Colro del articulo
        /// </summary>
        [MaxLength(15)]
        public string color { get; set; }

        /// <summary>
        /// Cuenta del inventario del articulo
        /// </summary>
        [MaxLength(15)]
        public string ctainvenID { get; set; }
        
        /// <summary>
        /// Fecha en la que el articulo tubo un costo manual
        /// </summary>
        public DateTime? fechacostomanual { get; set; }

        /// <summary>
        /// Validación en la que los balances cantidad y peso conciden
        /// </summary>
        public bool cantpeso { get; set; }

        /// <summary>
        /// Factor de peso del articulo
        /// </summary>
        public decimal factorpeso { get; set; }

        /// <summary>
        /// Ubicación del articulo
        /// </summary>
        [MaxLength(20)]
        public string ubica { get; set; }

       
        /// <summary>
        /// Validación de actualización de costo automatico
        /// </summary>
        public bool nocosteauto { get; set; }

        /// <summary>
        /// Identificador de la empresa
        /// </summary>
        public int empresaID { get; set; }

        /// <summary>
        /// Anexo 2 del articulo
        /// </summary>
        public string anexo2 { get; set; }

        /// <summary>
        /// Parte del arancel del articulo
        /// </summary>
        public string partarancel { get; set; }

       /// <summary>
       /// Identificador del articulo base
       /// </summary>
        public long articulobaseID { get; set; }

        /// <summary>
        /// Propfundidad del articulo
        /// </summary>
        public decimal profundidad  { get; set; }

        /// <summary>
        /// Ancho del articulo
        /// </summary>
        public decimal ancho { get; set; }



        /// <summary>
        /// Alto del articulo
        /// </summary>
        public decimal alto { get; set; }

        /// <summary>
        /// Volumen del articulo
        /// </summary>
        public decimal volumen { get; set; }

        /// <summary>
        /// Cantidad de cajas por Estiba
        /// </summary>
        public int cajasporestiba { get; set; }
        /// <summary>
        /// Cantidad de cajas por Manto
        /// </summary>
        public int cajaspormanto { get; set; }
        /// <summary>
        /// Cantidad de mantos por Estiba
        /// </summary>
        public int mantosporestiba { get; set; }
        /// <summary>
        /// Clasificación ABC de artículo
        /// </summary>
        public char clasificacionabc { get; set; }
        /// <summary>
        /// Tipo de Entrada de Almacén
        /// </summary>
        public char tipoentradaalmacen { get; set; }
        /// <summary>
        /// Indica si aplica caducidad
        /// </summary>
        public bool caduca { get; set; }
        /// <summary>
        /// Área de pick por altura
        /// </summary>
        [MaxLength(2)]
        public string areapickaltura { get; set; }
        /// <summary>
        /// Sección de pick por altura
        /// </summary>
        [MaxLength(2)]
        public string seccionpickaltura { get; set; }
        /// <summary>
        /// Diferencia de días de caducidad
        /// </summary>
        public short difdiascaducidad { get; set; }
        /// <summary>
        /// Identificador del tipo de caducidad.
        /// </summary>
        public int? tipocaducidadID { get; set; }
        /// <summary>
        /// Unidad de medida del producto
        /// </summary>
        [MaxLength(20)]
        public string unidaddemedida { get; set; }
        /// <summary>
        /// Código externo articulo
        /// </summary>
        [MaxLength(50)]
        public string codigoext { get; set; }
        /// <summary>
        /// Nombre corto del articulo
        /// </summary>
        [MaxLength(150)]
        public string nombrecorto { get; set; }
        /// <summary>
        /// Observación de garantia del articulo
        /// </summary>
        [MaxLength(250)]
        public string obsgarantia { get; set; }
        /// <summary>
        /// Indica si el articulo aplica despacho directo
        /// </summary>
        public bool despachodirecto { get; set; }
    }
}
