/*
 * Bindable pediprov line that can wrap a pediprovdet entity. cantidadpressugerida, cantidadpres
 * and costocompra each keep their own backing field and, when pediprovdet is set, copy each new
 * value into it before calling OnPropertyChanged. Values already on the entity are never read
 * back, so the wrapper and the entity agree only on values assigned through these setters. The
 * constructor creates an empty BindingList for the per-bodega quantity rows.
 */
using Fennetix.Common.Core;
using System.ComponentModel;

namespace ERP.Entities.Results.Purchase
{
    public class PediprovdetResult:BindableUI
    {
        public int id { get; set; }
        /// <summary>
        /// sel is a plain auto-property, so changing it calls no OnPropertyChanged.
        /// </summary>
        public bool sel { get; set; }
        public pediprovdet pediprovdet { get; set; }
        public int empresaID { get; set; }
        public string articuloID { get; set; }
        public string nomarticulo { get; set; }
        public long articulobasevarianteID { get; set; }
        public string nomarticulobasevariante { get; set; }
        public int? presentacionID { get; set; }
        public string nombrepres { get; set; }
        public int FactorPres { get; set; }
        private decimal _cantidadpressugerida;
        public decimal cantidadpressugerida
        {
            get
            {
                return _cantidadpressugerida;
            }
            set
            {
                _cantidadpressugerida = value;
                // The null check lets a line exist without an entity; without one, the value lives
                // only in the backing field.
                if(pediprovdet != null)
                {
                    pediprovdet.cantidadpressugerida = value;
                }
                // OnPropertyChanged is called on every set, even when the value is unchanged,
                // unlike OrdenCompraResult.Sel.
                OnPropertyChanged("cantidadpressugerida");
            }
        }

        private decimal _cantidadpres;
        public decimal cantidadpres
        {
            get
            {
                return _cantidadpres;
            }
            set
            {
                // The backing field is written before the copy and the notification, so handlers
                // that read cantidadpres see the new value; for example, setting 12.5 with
                // pediprovdet present stores 12.5 in both, then notifies.
                _cantidadpres = value;
                if(pediprovdet != null)
                {
                    pediprovdet.cantidadpres = value;
                }
                OnPropertyChanged("cantidadpres");
            }
        }

        private decimal _costocompra;
        public decimal costocompra
        {
            get
            {
                return _costocompra;
            }
            set
            {
                // The names differ: costocompra is copied into pediprovdet.vrcostounit, so
                // renaming either side means changing this line.
                _costocompra = value;
                if (pediprovdet != null)
                {
                    pediprovdet.vrcostounit = value;
                }
                OnPropertyChanged("costocompra");
            }
        }
        public decimal VrCostoFlete { get; set; }
        public string TarivaFleteID { get; set; }
        /// <summary>
        /// costocompraoriginal is a plain auto-property that the costocompra setter leaves
        /// untouched.
        /// </summary>
        public decimal costocompraoriginal { get; set; }
        public decimal VrCostoCompraConIVA { get; set; }
        public int? presentaembalajeID { get; set; }
        public int? factorembalaje { get; set; }
        public string nombrepresembalaje { get; set; }
        public decimal saldocantembalaje { get; set; }
        public string codbarra { get; set; }
        public string proveedorID { get; set; }
        public string nomproveedor { get; set; }
        public bool despachodirecto { get; set; }

        public decimal minimo { get; set; }
        public decimal maximo { get; set; }
        public string nommarca { get; set; }
        public string nomlinea { get; set; }
        public string nomgrupo { get; set; }
        public string bodegaID { get; set; }
        public string BodegaOrigenID { get; set; }
        public decimal saldocant { get; set; }
        public decimal cantventaneta { get; set; }
        public decimal cantpromvta { get; set; }
        public string datosextra { get; set; }
        public string refprovee { get; set; }
        public string ciudadenvioID { get; set; }
        public string nomciudadenvio { get; set; }
        public BindingList<PediprovdetCantidadBodegaOrdenCompraResult> PediprovdetCantidadesBodegasOrdenCompraResult { get; set; }



        /// <summary>
        /// Starting with an empty BindingList lets callers add bodega rows without first creating
        /// the list.
        /// </summary>
        public PediprovdetResult(){
            PediprovdetCantidadesBodegasOrdenCompraResult = new BindingList<PediprovdetCantidadBodegaOrdenCompraResult>();
        }

    }
}
