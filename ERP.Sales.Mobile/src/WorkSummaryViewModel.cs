/*
 * Builds a sales summary for a chosen recent period from the local SQLite database. It gives
 * totals per payment method for document classes PE, FV and CT, plus the total of class RC
 * documents. Load turns the range label into a start date and runs two raw SQL queries on the unit
 * of work's connection. It then fills the per-payment collection and sets the totals. Each change
 * raises a notification so bound views refresh. Rangos supplies the labels that Load understands.
 */
using Fennetix.Common.Core;
using Fennetix.Common.MVVM;
using ERP.Core.Mobile;
using ERP.DAL.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.LogDatabase;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace ERP.Sales.Mobile
{
    public class WorkSummaryViewModel : ViewModelBase
    {

        private List<string> _rangos = new List<string>();
        /// <summary>
        /// Filled on the first read with the four labels that Load's switch accepts, so later reads
        /// return the same list.
        /// </summary>
        public List<string> Rangos
        {
            get
            {
                if (!_rangos.Any())
                {
                    _rangos.Add(WorkSummaryViewModel.UltimoDia);
                    _rangos.Add(WorkSummaryViewModel.UltimosDosDias);
                    _rangos.Add(WorkSummaryViewModel.UltimosTresDias);
                    _rangos.Add(WorkSummaryViewModel.TodosLosDias);
                }
                return _rangos;
            }
        }
        public const string UltimoDia = "Último día";
        public const string UltimosDosDias = "Últimos dos días";
        public const string UltimosTresDias = "Últimos tres días";
        /// <summary>
        /// The one label with no case in Load, so the date filter is left off.
        /// </summary>
        public const string TodosLosDias = "todos los días";

        /// <summary>
        /// Replaced on each Load rather than cleared, so a manual notification is raised
        /// afterwards.
        /// </summary>
        private ObservableCollection<resuventa> _resuventas;
        public ObservableCollection<resuventa> ResumenVentasPorFpago
        {
            get
            {
                return _resuventas;
            }
        }

        private decimal _TotalVentaAntesIva;
        public decimal TotalVentaAntesIva
        {
            get
            {
                return _TotalVentaAntesIva;
            }
            set
            {
                if (_TotalVentaAntesIva != value)
                {
                    _TotalVentaAntesIva = value;
                    OnPropertyChanged("TotalVentaAntesIva");
                }
            }
        }
        private decimal _TotalVenta;
        public decimal TotalVenta
        {
            get
            {
                return _TotalVenta;
            }
            set
            {
                if (_TotalVenta != value)
                {
                    _TotalVenta = value;
                    OnPropertyChanged("TotalVenta");
                }
            }
        }
        private decimal _TotalRecaudo;
        public decimal TotalRecaudo
        {
            get
            {
                return _TotalRecaudo;
            }
            set
            {
                if (_TotalRecaudo != value)
                {
                    _TotalRecaudo = value;
                    OnPropertyChanged("TotalRecaudo");
                }
            }
        }
        #region Metodos

        private ERP.DAL.Mobile.Repositories.UnitOfWorkSL OC;
        public WorkSummaryViewModel(ERP.DAL.Mobile.Repositories.UnitOfWorkSL OC)
        {
            this.OC = OC;
        }

        public void Load(string rango=WorkSummaryViewModel.UltimoDia)
        {
            DateTime? fecharango = null;
            switch (rango)
            {
                case WorkSummaryViewModel.UltimoDia:
                    fecharango = DateTime.Now.Date;
                    break;
                case WorkSummaryViewModel.UltimosDosDias:
                    // Goes back two days from today at midnight, so documents from that day, the
                    // next day and today all count.
                    fecharango = DateTime.Now.AddDays(-2).Date;
                    break;
                case WorkSummaryViewModel.UltimosTresDias:
                    fecharango = DateTime.Now.AddDays(-3).Date;
                    break;
            }
            if (fecharango != null)
            {
                // Rebuilds the date at midnight; .Date already gave midnight, so only the value's
                // construction changes.
                fecharango = new DateTime(fecharango.Value.Year, fecharango.Value.Month, fecharango.Value.Day, 0, 0, 0);
            }

            _resuventas = new ObservableCollection<resuventa>();
            var args = new List<object>();
            var sb = new StringBuilder();
            // Joins each document to its payment lines, so a document paid with two methods adds
            // its full totals to both groups. Annulled documents are left out; "0=0" lets every
            // later condition start with AND.
            sb.AppendLine(@"SELECT itf.fpagoID, fp.detalle as nomfpago, SUM(d.vrtotal) as vrtotal, SUM(d.vrsubtotal) as vrsubtotal FROM documento d INNER JOIN itfpago itf ON d.id=itf.documentID
	                            INNER JOIN fpago fp ON itf.fpagoID=fp.codigo
	                            INNER JOIN tipodoc td ON d.tipo=td.codigo
                            WHERE 0=0 AND d.anulado=0 ");
            sb.AppendLine("AND td.clasedoc IN('PE','FV','CT') ");

            if (fecharango != null)
            {
                // The parameter is passed only when the condition is added, so the argument list
                // matches the SQL.
                sb.AppendLine("AND d.fecha>=@fecharango ");
                args.Add(fecharango);
            }
            sb.AppendLine("GROUP BY itf.fpagoID, fp.detalle ");

            // Rows map to resuventa by the column aliases in the SELECT.
            var datos = ((SQLiteDatabase)OC.DB).Connection.Query<resuventa>(sb.ToString(), args.ToArray());

            foreach (var dato in datos)
            {
                _resuventas.Add(dato);
            }
            // With no rows both totals are set to zero rather than left from an earlier Load.
            if (datos.Any())
            {
                TotalVentaAntesIva = datos.Select(i => i).Sum(i => i.vrsubtotal);
                TotalVenta = datos.Select(i => i).Sum(i => i.vrtotal);
            }
            else
            {
                TotalVentaAntesIva = 0;
                TotalVenta = 0;
            }
            OnPropertyChanged("ResumenVentasPorFpago");

            args = new List<object>();
            sb = new StringBuilder();
            // EXISTS counts each receipt once however many payment lines it has, and COALESCE
            // turns an empty sum into 0 instead of NULL.
            sb.AppendLine(@"SELECT COALESCE(SUM(d.vrtotal),0) as vrtotal
                                FROM documento d
	                            INNER JOIN tipodoc td ON d.tipo=td.codigo
                            WHERE 0=0 AND d.anulado=0
                            AND EXISTS(SELECT 1 FROM itfpago itf INNER JOIN fpago fp ON itf.fpagoID=fp.codigo WHERE itf.documentID=d.id) ");
            sb.AppendLine("AND td.clasedoc IN('RC') ");

            if (fecharango != null)
            {
                sb.AppendLine("AND d.fecha>=@fecharango ");
                args.Add(fecharango);
            }

            this.TotalRecaudo = ((SQLiteDatabase)OC.DB).Connection.ExecuteScalar<decimal>(sb.ToString(), args.ToArray());
        }
        
        #endregion
    }
    /// <summary>
    /// One row of the per-payment summary; its property names match the column aliases in Load's
    /// first query so the query fills them.
    /// </summary>
    public class resuventa : BindableBase
    {
        private string _fpagoID;
        public string fpagoID
        {
            get { return _fpagoID; }
            set { if (value != this._fpagoID) { this._fpagoID = value; OnPropertyChanged("fpagoID"); } }
        }

        private string _nomfpago;
        public string nomfpago
        {
            get { return _nomfpago; }
            set { if (value != this._nomfpago) { this._nomfpago = value; OnPropertyChanged("nomfpago"); } }
        }

        /// <summary>
        /// Backs vrsubtotal, the amount before tax that Load sums into TotalVentaAntesIva.
        /// </summary>
        private decimal _vrtotalbase;
        public decimal vrsubtotal
        {
            get { return _vrtotalbase; }
            set { if (_vrtotalbase != value) { _vrtotalbase = value; OnPropertyChanged("vrsubtotal"); } }
        }

        private decimal _vrtotal;
        public decimal vrtotal
        {
            get { return _vrtotal; }
            set { if (_vrtotal != value) { _vrtotal = value; OnPropertyChanged("vrtotal"); } }
        }
    }
}
