/*
 * Holds one account balance row (salant, debito, credito, saldo) plus two pending amounts that
 * produce a recomputed balance. Editing either pending amount through its setter also announces
 * nuevosaldo, so a bound view refreshes the computed column.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Accounting
{
    public class SaldosCtasB_Result : BindableBase
    {
        public virtual bool seleccionado { get; set; }
        public virtual string cuentaID { get; set; }
        public virtual string nomcuenta { get; set; }
        public virtual decimal salant { get; set; }
        public virtual decimal debito { get; set; }
        public virtual decimal credito { get; set; }
        public virtual decimal saldo { get; set; }
        public virtual string terceroID { get; set; }
        public virtual string ccostoID { get; set; }
        public virtual int? areadatosID { get; set; }
        private decimal _nuevovalordb;
        public virtual decimal nuevovalordb
        {
            get => _nuevovalordb;
            set { 
                // nuevosaldo is announced too only when SetProperty reports that the value
                // changed, because nuevosaldo has no field or setter of its own to raise the
                // notice.
                if(SetProperty(ref _nuevovalordb, value, nameof(this.nuevovalordb)))
                {
                    OnPropertyChanged(nameof(this.nuevosaldo));
                }
            }
        }
        private decimal _nuevovalorcr;
        public virtual decimal nuevovalorcr
        {
            get => _nuevovalorcr;
            set
            {
                if (SetProperty(ref _nuevovalorcr, value, nameof(this.nuevovalorcr)))
                {
                    OnPropertyChanged(nameof(this.nuevosaldo));
                }
            }
        }
        /// <summary>
        /// Computed on every read; for example, saldo 100, nuevovalordb 30 and nuevovalorcr 10 give
        /// 120. Assigning saldo announces nothing, so only the two setters above refresh this
        /// value.
        /// </summary>
        public virtual decimal nuevosaldo { get => this.saldo + this.nuevovalordb - this.nuevovalorcr; }
        public virtual bool tienemenor { get; set; }
    }
}
