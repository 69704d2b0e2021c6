/*
 * Reads customer data from the local store for sales and credit checks: a seller's price factor, a
 * customer's open receivables, a credit summary and a name search. GetCarteraCliente does the core
 * work. It resolves whether the customer is an account holder or a branch, runs one raw SQL query
 * that merges synced balances with local invoices and receipts, rejects duplicated installments
 * and sorts the result by days overdue. GetTotalCartera and GetCarteraInfo build their totals from
 * that list, so any change to its rows changes both. SimpleSearchAsync composes LINQ predicates,
 * and the query provider evaluates them.
 */
using ERP.DAL.Mobile.Repositories;
using Fennetix.Common.Core.Extensions;
using Fennetix.Common.Core.Linq;
using ERP.DAL.Mobile.Extensions;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.DTO;
using ERP.Entities.Mobile.Results.AccountsReceivable;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ERP.DAL.Mobile.Repositories
{
    /// <summary>
    /// Generic reads such as Get and GetQuery come from RepositorySL&lt;tercero&gt;. UOW reaches
    /// other repositories and the raw database connection.
    /// </summary>
    public class TerceroRepositorySL : RepositorySL<tercero>, ITerceroRepository
    {
        public TerceroRepositorySL(UnitOfWorkSL UoW)
            : base(UoW)
        {
        }

        /// <summary>
        /// Se obtiene el factor de precio pactado con el vendedor
        /// </summary>
        /// <returns></returns>
        public decimal GetFactorPrecioPorcenVendedorParaVenta(string vendedorID)
        {
            return UOW.GetRepository<tercero>().Get(t => t.id.Equals(vendedorID)).factorprecio.ToPercent();
        }

        /// <summary>
        /// Total de la cartera de un cliente
        /// </summary>
        /// <param name="clienteid"></param>
        /// <returns></returns>
        public decimal GetTotalCartera(string clienteid, string TipExcluye, string NumExcluye, int areadatosID, string clasedoc)
        {
            List<SaldosCXCPTer_Result> carteraDoc = GetCarteraCliente(clienteid, TipExcluye, NumExcluye, areadatosID, clasedoc);
            // Stays 0 when the customer is unknown or has no open document, because
            // GetCarteraCliente then returns an empty list.
            decimal saldocartera = 0;
            if (carteraDoc.Any())
            {
                saldocartera = carteraDoc.Sum(i => i.saldo);
            }
            return saldocartera;
        }

        public List<SaldosCXCPTer_Result> GetCarteraCliente(string clienteID, string TipExcluye, string NumExcluye, int areadatosID, string clasedoc, bool onlyCreditNotes = false)
        {
            // An unknown id gives an empty list, so every total built on it comes out as 0.
            var ter = this.Get(t=>t.id.Equals(clienteID));
            if (ter == null)
            {
                return new List<SaldosCXCPTer_Result>();
            }
            var terpadreID = ter.idpadre;
            // A tercero with idpadre is a branch: its balances are kept under the parent's id and
            // narrowed by sucursalID. Example: branch S1 with parent C1 gives clientecontabid C1
            // and sucursalID S1. Customer C1 without a parent gives C1 and null, and the null
            // turns the branch filters in the SQL off.
            var clientecontabid = !string.IsNullOrEmpty(terpadreID) ? terpadreID : clienteID;
            var sucursalID = !string.IsNullOrEmpty(terpadreID) ? clienteID : null;
            string nombreSucursal = string.Empty;
            string nombreCliente = string.Empty;

            if (string.IsNullOrEmpty(terpadreID))
            {
                nombreCliente = ter.nombrecompleto;
            }
            else
            {
                nombreSucursal = ter.nombrecompleto;

                tercero padre = this.Get(t => t.id.Equals(terpadreID));
                if (padre != null)
                {
                    nombreCliente = padre.nombrecompleto;
                }
            }

            //Obtiene los datos de cartera
            var parsql = new List<object>();
            var sql = new StringBuilder();
            // The saldos part sums one balance per tipo, numero, cuota and cuentaID from three
            // sources. These are synced saldoscxc rows, installments of local FV or FP documents
            // paid with a receivable payment form, and unreviewed RC receipt lines taken as debit
            // minus credit against the document they reference. The infodoc part supplies dates,
            // totals and names, and its local documents get id -1 and mora equal to minus the
            // term. Example: an installment balance of 100 and a local receipt crediting 40 give
            // saldo 60.
            sql.Append(@"
            SELECT  infodoc.id, infodoc.tipo, infodoc.numero, infodoc.docrelaID, infodoc.cuota, 
    	            saldos.saldo, infodoc.saldo as saldoant, infodoc.fechadoc, infodoc.fechaven,
    	            infodoc.plazo, infodoc.mora, infodoc.cuentaID, infodoc.terceroID,  infodoc.nomtercero, infodoc.vendedorID,
    	            infodoc.vrtotal, infodoc.vrsubtotal, infodoc.vriva, infodoc.numexterno, infodoc.afectado
            FROM (
    	        SELECT saldcxc.tipo, saldcxc.numero, saldcxc.cuota, saldcxc.cuentaID, SUM(saldcxc.saldo) as saldo
    	        FROM (
    	        SELECT sdoc.tipo,  sdoc.numero, sdoc.cuota,  sdoc.cuentaID, COALESCE(sdoc.saldo,0) as saldo
    	        FROM saldoscxc sdoc 
    	        WHERE sdoc.terceroID=@clientecontabID  and sdoc.saldo<>0
    	        and (@sucursalID is null or (@sucursalID is NOT null AND sdoc.sucursalID=@sucursalID))
    	        And sdoc.areadatosID = @areadatosID
    	        UNION ALL
    	        SELECT  dx.tipo,  dx.numero, itf.num AS cuota, fp.cuentaID, itf.vrfpago as saldo
    	        FROM  itfpago itf INNER Join documento dx On itf.documentID = dx.id INNER JOIN fpago fp On fp.codigo = itf.fpagoID
    	        INNER JOIN tipodoc td On td.codigo = dx.tipo
    	        WHERE td.clasedoc in(@clasedocFV, @clasedocFP)
				And dx.terceroID1=@clienteID
    	        And fp.escuentaporcobrar = 1 And dx.anulado = 0
    	        And (@NumExcluye IS NULL OR Not (dx.numero = @NumExcluye AND dx.tipo = @TipExcluye ))
    	        UNION ALL
    	        SELECT itc.tdr tipo, itc.numdocr numero, itc.cuotadocr cuota, itc.cuentaID,  (itc.debito - itc.credito) saldo
    	        FROM itcontab itc INNER JOIN documento dx On itc.documentID = dx.id
    	        INNER JOIN tipodoc td On td.codigo = dx.tipo
    	        WHERE itc.terceroID = @clientecontabID
    	        AND (td.clasedoc=@clasedocRC)
    	        AND (@NumExcluye IS NULL OR Not ( dx.numero = @NumExcluye And dx.tipo = @TipExcluye )) 
    	        AND dx.anulado = 0 AND dx.revisado=0
    	        ) saldcxc
    	        Group By saldcxc.tipo, saldcxc.numero, saldcxc.cuota, saldcxc.cuentaID  ) saldos INNER JOIN ( SELECT sdoc.id, sdoc.tipo, sdoc.numero, sdoc.docrelaID, sdoc.cuota, 
    																											            sdoc.saldo, sdoc.fechadoc, sdoc.fechaven,
    																											            sdoc.plazo, sdoc.mora, sdoc.cuentaID, sdoc.terceroID,  COALESCE(tersuc.nombrecompleto,ter.nombrecompleto) as nomtercero, sdoc.vendedorID,
    																											            sdoc.vrtotal, sdoc.vrsubtotal, sdoc.vriva, sdoc.numexterno, CAST(0 as bit) as afectado
    																											        FROM saldoscxc sdoc LEFT JOIN tercero ter on ter.id = sdoc.terceroID LEFT JOIN tercero tersuc ON tersuc.id=sdoc.sucursalID
    																											        WHERE sdoc.terceroID=@clientecontabID  and sdoc.saldo<>0
    																											        and (@sucursalID is null or sdoc.sucursalID=@sucursalID)
    																											        And sdoc.areadatosID = @areadatosID
    																											        UNION ALL
    																											        SELECT CAST(-1 as INTEGER) as id,  d.tipo, d.numero, d.id as docrelaID, itf.num as cuota,  
    																												        d.vrtotal as saldo, d.fecha as fechadoc, itf.fechaven, itf.plazo, itf.plazo * -1 as mora, fp.cuentaID,
    																											            @clientecontabID as terceroID, ter.nombrecompleto as nomtercero, d.vendedorID,
    																												        d.vrtotal,
    																											            d.vrsubtotal,
    																											            d.vriva,
    																											            d.numexterno,
    																											            CAST(0 as bit) as afectado
    																											        FROM	documento d INNER JOIN tipodoc td On td.codigo = d.tipo
    																											        INNER JOIN itfpago itf On itf.documentID = d.id INNER Join fpago fp On fp.codigo = itf.fpagoID
    																											        INNER JOIN tercero ter On ter.id = d.terceroID1
    																											        WHERE  (d.terceroID1=@clientecontabID OR (@sucursalID is null or d.terceroID1=@sucursalID))
    																											        AND td.clasedoc in(@clasedocFV, @clasedocFP) AND d.areadatosID = @areadatosID
    																											        ) infodoc ON saldos.tipo=infodoc.tipo AND saldos.numero=infodoc.numero AND saldos.cuota=infodoc.cuota AND saldos.cuentaID=infodoc.cuentaID
                     ");


            // Class codes compared with tipodoc.clasedoc: FV and FP select the invoice-type
            // sources, and RC selects receipts.
            string clasedocFV = "FV";
            string clasedocFP = "FP";
            string clasedocRC = "RC";

            // Values are bound by position, in the order each distinct @name first appears in the
            // SQL: clientecontabID, sucursalID, areadatosID, clasedocFV, clasedocFP, clienteID,
            // NumExcluye, TipExcluye, clasedocRC. If a parameter is added or moved, the SQL and
            // this list must change together.
            parsql.Add(clientecontabid);
            parsql.Add(sucursalID);
            parsql.Add(areadatosID);
            parsql.Add(clasedocFV);
            parsql.Add(clasedocFP);
            parsql.Add(clienteID);
            parsql.Add(NumExcluye);
            parsql.Add(TipExcluye);
            parsql.Add(clasedocRC);

            var cartera = UOW.DB.Connection.Query<SaldosCXCPTer_Result>(sql.ToString(), parsql.ToArray());


            //VALIDAR QUE NO EXISTAN FACTURAS CON LA MISMA CUOTA, DE SER ASÍ PINTAR EL MENSAJE DE ERROR PARA QUE SE CORRIJA EN LA BD CENTRAL
            foreach (SaldosCXCPTer_Result infocart in cartera)
            {
                // A key present in both infodoc sources, or repeated within one, yields more than
                // one row after the join and would count its balance twice. Any such key stops the
                // whole load with an exception.
                if (cartera.Where(s => s.tipo == infocart.tipo && s.numero == infocart.numero && s.cuota == infocart.cuota
                    && s.terceroID == clientecontabid && s.cuentaID == infocart.cuentaID).Select(s => new { s.tipo, s.numero, s.cuota }).ToList().Count > 1)
                {
                    throw new Exception(string.Format("La factura {0}-{1}, cuota: {2}, cuenta:{3}, tiene varias cuotas repetidas, se debe corregir el documento en la bd central y volver a sincronizar",
                        infocart.tipo, infocart.numero, infocart.cuota, infocart.cuentaID));
                }
            }
            // Most overdue first, with a null mora counted as 0. Local documents carry a negative
            // mora, so they sort after overdue and current items.
            return cartera.OrderByDescending(cxc => cxc.mora.GetValueOrDefault()).ToList();
        }

        /// <summary>
        /// Búsqueda simple de terceros. Solo busca por nombre de tercero o nombre comercial. El resultado es asíncrono
        /// Busca una palabra que esté completa o que inicie en el nombre del cliente o el nit, el campo extra debe estarcompleto.
        /// </summary>
        /// <param name="searchText"></param>
        /// <returns></returns>
        public Task<List<terceroDTO>> SimpleSearchAsync(string searchText)
        {
            // The text is lowercased and trimmed once. It is then split on single spaces with
            // empty pieces dropped, so "ana  perez" gives two words.
            searchText = searchText.ToLower().Trim();
            string[] words = searchText.Split(' ').Where(s => !string.IsNullOrEmpty(s)).ToArray();

            var filterEsCliente = LinqHelper.Expr<tercero, bool>(t => t.escliente);
            // Matches the whole search text inside nombrec, or as a prefix of id or codigo. codigo
            // is checked for null before it is used.
            var mainFilterterc = LinqHelper.Expr<tercero, bool>(t => t.nombrec.ToLower().Contains(searchText) || t.id.StartsWith(searchText) || (t.codigo != null && t.codigo.StartsWith(searchText)));
            var filterterc = PredicateBuilder.True<tercero>();
            foreach (var word in words)
            {
                // Each word must appear somewhere in nombrecompleto, in any order. With no words
                // the predicate stays True, so a blank search returns every customer.
                filterterc = PredicateBuilder.And<tercero>(filterterc, t => t.nombrecompleto.ToLower().Contains(word));
            }
            // Only terceros flagged escliente are kept, and among them only those that match all
            // words or the main filter.
            var filter = PredicateBuilder.And<tercero>(filterEsCliente, PredicateBuilder.Or(filterterc, mainFilterterc));
            // Projects each match to a terceroDTO with five fields, and the list is produced
            // asynchronously.
            return GetQuery(filter).Select(t => new terceroDTO { id = t.id, codigo = t.codigo, nombrecompleto = t.nombrecompleto, nombrec = t.nombrec, direccion = t.direccion }).ToListAsync();
        }

        public CarteraInfoResult GetCarteraInfo(string terceroID, decimal CreditFactActual, decimal ValorCreditoGuardado, string TipExcluye = null, string NumExcluye = null, int? areadatosID = null, string clasedoc = null, int? moraMayorA = null)
        {
            var cinfo = new CarteraInfoResult();
            cinfo.CreditoFacturaActual = CreditFactActual;
            cinfo.ValorCreditoGuardado = ValorCreditoGuardado;

            cliente cli = UOW.clienteRep.GetById(terceroID);
            // A null areadatosID is passed as 0.
            var datosCredito = GetCarteraCliente(terceroID, TipExcluye, NumExcluye, areadatosID.GetValueOrDefault(), clasedoc);
            cinfo.SaldoCartera = datosCredito.Sum(t => t.saldo);
            // The overdue balance sums only rows with mora above 0; rows with a null mora count as
            // not overdue.
            cinfo.CarteraVencida = datosCredito.Where(t => t.mora.GetValueOrDefault(0) > 0).Sum(t => t.saldo);
            // Anticipo is always 0 here.
            cinfo.Anticipo = 0;
            // When no cliente row exists, the credit limit is 0.
            cinfo.Cupo = cli?.cupo ?? 0;
            // Share of the credit limit already used, in percent. Example: cupo 1000 and saldo 250
            // give 25, so PorcentCupo becomes 75. A zero cupo gives 100 used and 0 free.
            cinfo.PorcentSaldocartera = cinfo.Cupo != 0 ? (100 * cinfo.SaldoCartera) / (cinfo.Cupo != 0 ? cinfo.Cupo : 1) : 100;
            cinfo.PorcentCupo = 100 - cinfo.PorcentSaldocartera;
            // The current invoice credit is divided by CupodisponibleParcial times PorcentCupo,
            // with 1 as the divisor when that product is 0. The value is 0 when there is no limit,
            // and the next line takes it off PorcentCupo.
            cinfo.PorcentCreditoFacturaActual = cinfo.Cupo != 0 ? (cinfo.CreditoFacturaActual) / ((cinfo.CupodisponibleParcial * cinfo.PorcentCupo != 0) ? (cinfo.CupodisponibleParcial * cinfo.PorcentCupo) : 1) : 0;
            cinfo.PorcentCupo = cinfo.PorcentCupo - cinfo.PorcentCreditoFacturaActual;
            cinfo.Calificacion = cli?.califica;
            return cinfo;
        }
    }
}
