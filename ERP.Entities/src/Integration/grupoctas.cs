using System.Collections.Generic;

namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 26/07/2023.
    /// Descripción: Clase Entidad de los datos de los grupos de cuentas.
    /// </summary>
    public class grupoctas
    {
        /// <summary>
        /// Identificador del grupo de cuentas
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// Nombre del grupo de cuentas
        /// </summary>
        public string nombre { get; set; }
        /// <summary>
        /// Identificador de la cuenta de inventario
        /// </summary>
        public string ctainventID { get; set; }
        /// <summary>
        /// Identificador de la cuenta de costo de venta
        /// </summary>
        public string ctacostovenID { get; set; }
        /// <summary>
        /// Identificador de la cuenta del costo de compra
        /// </summary>
        public string ctacostocomID { get; set; }
        /// <summary>
        /// Identificador de la cuenta de devolución en compra
        /// </summary>
        public string ctadevcompID { get; set; }
        /// <summary>
        /// Identificador de la cuenta de costo de de la producción
        /// </summary>
        public string ctacostproID { get; set; }
        /// <summary>
        /// Identificador de la cuenta del consumo
        /// </summary>
        public string ctaconsumoID { get; set; }
        /// <summary>
        /// Identificador de la cuenta del separado
        /// </summary>
        public string ctaseparadID { get; set; }
        /// <summary>
        /// Identificador de la cuenta del consumo de papeleria e impresos
        /// </summary>
        public string ctaipoconID { get; set; }
        /// <summary>
        /// Validación si el grupo tiene periodo de invetario
        /// </summary>
        public bool inveperio { get; set; }
        /// <summary>
        /// Identificador de la cuenta de la depreciación
        /// </summary>
        public string ctadepID { get; set; }
        /// <summary>
        /// Identificador de la cuenta de ajuste
        /// </summary>
        public string ctaajuID { get; set; }
        /// <summary>
        /// Identificador de la cuenta del gasto depreciación del periodo anterior
        /// </summary>
        public string ctagtodep2ID { get; set; }
        /// <summary>
        /// Identificador de la cuenta de ajuste de la depreciación
        /// </summary>
        public string ctaajudepID { get; set; }
        /// <summary>
        /// clase de compras
        /// </summary>
        public string clase { get; set; }
        /// <summary>
        /// Identificador de la cuenta del gasto de depreciación
        /// </summary>
        public string ctagtodepID { get; set; }
        /// <summary>
        /// Identificador de la cuenta del gasto de administración
        /// </summary>
        public string ctaadminID { get; set; }
        /// <summary>
        /// Identificador de la cuenta del gasto administrativo
        /// </summary>
        public string ctagtoadmID { get; set; }
        /// <summary>
        /// Identificador de la cuenta de servicio 
        /// </summary>
        public string ctaservicID { get; set; }
        /// <summary>
        /// Identificador del centro de costo
        /// </summary>
        public string ccostoID { get; set; }
        /// <summary>
        /// Identificador de la cuenta del salario pagar
        /// </summary>
        public string ctasalariopagarID { get; set; }
        /// <summary>
        /// Identificador de la cuenta de prima pagar
        /// </summary>
        public string ctaprimapagarID { get; set; }
        /// <summary>
        /// Id de la cuenta de vacaciones a pagar
        /// </summary>
        public string ctavacacionpagarID { get; set; }
        /// <summary>
        /// Identificador de la cuenta cesantias a pagar
        /// </summary>
        public string ctacesantiapagarID { get; set; }
        /// <summary>
        /// Identificador de la cuenta intereses de cesantias a pagar
        /// </summary>
        public string ctainterescesantiapagarID { get; set; }
        /// <summary>
        /// Identificador de la cuenta de liquidación final de contrato
        /// </summary>
        public string ctaliquifinalpagarID { get; set; }
        /// <summary>
        /// Identificador de la cuenta de produccion en proceso
        /// </summary>
        public string ctaproduprocesoID { get; set; }
        /// <summary>
        /// Identificador de la cuenta de inventario en transito
        /// </summary>
        public string ctainvetranID { get; set; }
        /// <summary>
        /// Identificador de la empresa
        /// </summary>
        public int empresaID { get; set; }

        /// <summary>
        /// Identificador de la cuenta de ingreso de devolución del comprador 
        /// </summary>
        public string ctaingredevcompID { get; set; }

        /// <summary>
        /// Identificador de la cuenta de gasto de devolución del comprador 
        /// </summary>
        public string ctagastodevcompID { get; set; }

        /// <summary>
        /// Identificador de la cuenta de ingreso de exento del vendedor 
        /// </summary>
        public string ctaingrevenexID { get; set; }


        /// <summary>
        /// Identificador de la cuenta de devolución de exento del vendedor 
        /// </summary>
        public string ctadevvenexID { get; set; }

        /// <summary>
        /// Income and return accounts for each VAT rate that belong to this account group.
        /// </summary>
        public List<CtasIngreDev> CtasIngreDevs { get; set; }

        /// <summary>
        /// Creating the list here means a new group never has a null CtasIngreDevs, so callers can
        /// add to it or enumerate it without a null check.
        /// </summary>
        public grupoctas()
        {
            // An empty list means the group has no accounts specific to a VAT rate. This is
            // different from null, which the constructor never leaves in place.
            CtasIngreDevs = new List<CtasIngreDev>();
        }
    }
}
