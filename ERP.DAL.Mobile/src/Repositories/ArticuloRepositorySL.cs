using ERP.Entities.Mobile;
using ERP.Entities.Mobile.Results;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Text;

namespace ERP.DAL.Mobile.Repositories
{
    public class ArticuloRepositorySL : RepositorySL<articulo>, IArticuloRepository
    {
        public ArticuloRepositorySL(UnitOfWorkSL uow) : base(uow) { }

        /// <summary>
        /// Busca los artículos del catálogo a partir de un término de búsqueda.
        /// </summary>
        /// <param name="searchText">Término de búsqueda</param>
        /// <param name="inactivo">Buscar inactivos? True buscar solo inactivos, false buscar solo activos, null buscar todos</param>
        /// <param name="buscaCodigoExacto">Indica si la búsqueda requiere un match completo del código del artículo</param>
        /// <param name="bodegaID">Bodega en la cual se buscará el saldo del artículo</param>
        /// <param name="grupoID">Si viene un dato, se filtrarán los artículos a los pertenecientes a este grupo</param>
        /// <param name="marcaID">Si viene un dato, se filtrarán los artículos a los pertenecientes a esta marca</param>
        /// <param name="soloArtsConSaldo">Si es true se traerán solo los artículos con saldo disponible</param>
        /// <param name="listprecioID">Id de la lista de precios a la que se le obtendrá el precio del artículo. Si se envía en null, se pondrán todos los precios en 0</param>
        /// <param name="orderByFields">Campos con los que se ordenará la lista de retorno</param>
        /// <param name="articuloRelacionadoID">Id del artículo relacionado con el que se va a buscar</param>
        /// <param name="SoloArticulosSinListPrecio">Excluye artículos que ya tienen precio en la lista especificada</param>
        /// <param name="TagsId">Lista de Ids de tags para filtrar los artículos a obtener</param>
        public Task<List<FindArticulo_Result>> FindArticuloAsync(string searchText, bool? inactivo = false, bool buscaCodigoExacto = false,
            string bodegaID = null, string grupoID = null, string marcaID = null, bool soloArtsConSaldo = false,
            string listprecioID = null, bool lanzadoDesdePedidoOFactura = true, bool lanzadoDesdeUnDocumento = false, string orderByFields = null, string articuloRelacionadoID = null, bool SoloArticulosSinListPrecio = false,
            List<int> TagsId = null, bool buscarPorCodigoBarras = false)
        {
            // An empty string is allowed. With a LIKE search it ends up matching nothing unless
            // wildcards are supplied.
            if (searchText == null) throw new ArgumentException("No se proporcionó la palabra de búsqueda", "searchText");

            // A related-article search ignores the brand and group filters.
            if(!String.IsNullOrEmpty(articuloRelacionadoID))
            {
                marcaID = null;
                grupoID = null;
            }

            // Parameters are positional. They must be added in the same order as their @
            // placeholders appear in the SQL.
            var sqlParams = new List<object>();
            var sqlSB = new StringBuilder();
            sqlSB.Append(@"SELECT a.codigo, a.codigo2,
                                a.detalle, 
                                pre.listprecioID, 
                                listprecio.nombre as nomlistprecio, 
                                pre.valor as precio, 
                                pre.valormiva as precioPOS,  
                                a.marcaID, 
                                marca.nombre as nommarca, 
                                sart.cantidad as existencia, 
                                arttagx.nomtag,
                                a.entidadderivada
                               FROM articulo a INNER JOIN precio pre On pre.articuloid=a.codigo INNER JOIN listprecio on listprecio.codigo=pre.listprecioID
				            						            LEFT JOIN marca on marca.codigo=a.marcaID
                                                    LEFT JOIN (SELECT articuloarttag.articuloID, GROUP_CONCAT(arttag.nombre) as nomtag FROM articuloarttag INNER JOIN arttag on articuloarttag.arttagID = arttag.id
								                                                GROUP BY articuloarttag.articuloID ) arttagx ON a.codigo=arttagx.articuloID
                              ");

            // Codigo para buscar todos los articulos que NO TIENEN asociado el precio en la lista indicada.
            if (SoloArticulosSinListPrecio)
            {
                // This replaces the whole base query. No price or price-list join is made, so
                // price columns come back as fixed placeholder values.
                sqlSB.Clear();
                sqlSB.Append(@"SELECT a.codigo,
                                    a.codigo2, 
                                    a.detalle, 
                                    CAST(null as nvarchar(3)) as listprecioID, 
                                    CAST('(Sin precio)' AS nvarchar(80)) as nomlistprecio, 
                                    CAST(0 as numeric(15,2)) as precio, 
                                    CAST(0 as numeric(15,2)) as precioPOS,  
                                    a.marcaID, 
                                    marca.nombre as nommarca, 
                                    sart.cantidad as existencia, 
                                    arttagx.nomtag,
                                    a.entidadderivada
                                   FROM articulo a  LEFT JOIN marca ON marca.codigo=a.marcaID 
                                                    LEFT JOIN (SELECT articuloarttag.articuloID, GROUP_CONCAT(arttag.nombre) as nomtag FROM articuloarttag INNER JOIN arttag on articuloarttag.arttagID = arttag.id
								                                                GROUP BY articuloarttag.articuloID ) arttagx ON a.codigo=arttagx.articuloID
                                ");
            }

            if (bodegaID != null)
            {
                // Stock is the snapshot in saldosart minus the quantities on non-voided FV
                // documents, grouped per warehouse. When bodegaID is given, only that warehouse is
                // joined.
                sqlSB.Append(@" LEFT JOIN (SELECT tsaldo.articuloID, SUM(tsaldo.cantidad) as cantidad, tsaldo.bodegaID
                                                FROM (
                                                SELECT articuloID, cantidad, bodegaID from saldosart
                                                UNION ALL
                                                SELECT articuloID, (it.cantidadpres*it.factorpres)*-1, it.bodegaID FROM itart it INNER JOIN documento d ON it.documentID=d.id 
								                                                INNER JOIN tipodoc td ON d.tipo=td.codigo
                                                WHERE td.clasedoc='FV' AND d.anulado=0 ) tsaldo 
                                                GROUP BY tsaldo.bodegaID, tsaldo.articuloID ) as sart ON sart.articuloID=a.codigo AND sart.bodegaID=@bodegaID ");
                sqlParams.Add(bodegaID);
            }
            else
            {
                // Without a warehouse, an article can appear once per warehouse row.
                sqlSB.Append(@" LEFT JOIN (SELECT tsaldo.articuloID, SUM(tsaldo.cantidad) as cantidad, tsaldo.bodegaID
                                                FROM (
                                                SELECT articuloID, cantidad, bodegaID from saldosart
                                                UNION ALL
                                                SELECT articuloID, (it.cantidadpres*it.factorpres)*-1, it.bodegaID FROM itart it INNER JOIN documento d ON it.documentID=d.id 
								                                                INNER JOIN tipodoc td ON d.tipo=td.codigo
                                                WHERE td.clasedoc='FV' AND d.anulado=0 ) tsaldo 
                                                GROUP BY tsaldo.bodegaID, tsaldo.articuloID ) sart ON sart.articuloID=a.codigo ");
            }

            if(!String.IsNullOrEmpty(articuloRelacionadoID))
            {
                // When a related article is given, no WHERE clause is opened, so the later "And"
                // filters attach to this join's ON condition.
                sqlSB.Append(@" INNER JOIN articulorelacion ON a.codigo = articulorelacion.articulo2ID And articulorelacion.articulo1ID=@articuloRelacionadoID ");
                sqlParams.Add(articuloRelacionadoID);
            }
            else if (!buscarPorCodigoBarras)
            {
                if (!buscaCodigoExacto)
                {
                    sqlSB.Append(" WHERE (a.detalle Like @Searchtext Or a.codigo Like @Searchtext) ");
                    // Spaces become % so that each word matches in order. For example, "tornillo
                    // 3" becomes "tornillo%3". The caller adds any leading or trailing wildcards.
                    var sampletex = searchText.Replace(' ', '%');
                    sqlParams.Add(sampletex);
                }
                else
                {
                    sqlSB.Append(" WHERE (a.codigo=@Searchtext) ");
                    sqlParams.Add(searchText);
                }
            }
            else
            {
                // The single parameter binds to @texbusc in its position. The caller supplies any
                // LIKE wildcards.
                sqlSB.Append(" WHERE (a.codigo in (SELECT articuloID FROM codbar c INNER JOIN articulo a ON a.codigo = c.articuloID WHERE c.codbarra like @texbusc)) ");
                sqlParams.Add(searchText);
            }
            
            // A null value leaves out the active and inactive filter, so both are returned.
            if (inactivo != null)
            {
                sqlSB.Append(" And a.inactivo = @inactivo ");
                sqlParams.Add(inactivo.Value);
            }
            if (!SoloArticulosSinListPrecio)
            {
                // POS price rows are always excluded. Only the regular list prices are listed.
                sqlSB.Append(" And (pre.espos = 0) ");
                if (lanzadoDesdePedidoOFactura)
                {
                    if (listprecioID != null)
                    {
                        sqlSB.Append(@" And pre.listprecioID = @listprecioID
                                     ");
                        sqlParams.Add(listprecioID);
                    }
                    else
                    {
                        // Without a price list, this compares against a literal value. The result
                        // is whatever rows carry that exact listprecioID.
                        sqlSB.Append(" AND pre.listprecioID = \" - 1\" ");
                    }

                }
                else if (lanzadoDesdeUnDocumento)
                {
                    //Poner el de precio base
                    var preciobase = UOW.listprecioRep.GetTableQuery()
                                                .Where(lp => lp.esprebase)
                                                .FirstOrDefault();
                    if (preciobase != null)
                    {
                        sqlSB.Append(@" And pre.listprecioID = @listprecioID
                                     ");
                        sqlParams.Add(preciobase.codigo);
                    }
                }
                else if (listprecioID != null)
                {
                    sqlSB.Append(@" And pre.listprecioID = @listprecioID
                                     ");
                    sqlParams.Add(listprecioID);
                }
            }
            else
            {
                // Keeps only the articles with no price row in the given list.
                sqlSB.Append(" AND (a.codigo NOT IN(SELECT articuloID FROM precio WHERE listprecioID=@listprecioID)) ");
                sqlParams.Add(listprecioID);
            }

            if (marcaID != null)
            {
                sqlSB.Append(@" And a.marcaID = @marcaID
                             ");
                sqlParams.Add(marcaID);
            }
            if (grupoID != null)
            {
                sqlSB.Append(@" And a.grupoID = @grupoID
                             ");
                sqlParams.Add(grupoID);
            }

            if (TagsId?.Count > 0)
            {
                var TagsIdsseparadosporcoma = string.Join(",", TagsId);
                // The tag ids are ints, so they are joined directly into the IN list.
                sqlSB.Append(" AND (a.codigo IN(SELECT articuloID FROM articuloarttag WHERE arttagID IN(" + TagsIdsseparadosporcoma + ") GROUP BY articuloID) ) ");
            }

            if (soloArtsConSaldo == true)
            {
                // Articles with no stock row have a null cantidad and are dropped as well.
                sqlSB.Append(@" And sart.cantidad > 0
                             ");
            }
            
            if (orderByFields != null)
            {
                // The text is appended as is, so it must be valid column syntax.
                sqlSB.Append("ORDER BY " + orderByFields + " ");
            }

            return DB.AsyncConnection.QueryAsync<FindArticulo_Result>(sqlSB.ToString(), sqlParams.ToArray());
        }

        /// <summary>
        /// Busca los artículos ya para una orden de servicio
        /// </summary>
        /// <param name="searchText">Término de búsqueda</param>
        /// <param name="inventalmacenID">Id del almacén al cual se le buscará el saldo del artículo</param>
        /// <param name="soloArtsConInventDisponible">Si es true se traerán solo los artículos con cantidad disponible en inventario</param>
        /// <returns>Objeto de tipo FindArticulo_Result</returns>
        public Task<List<FindArticulo_Result>> FindArticuloForServiceOrderAsync(string searchText, long? inventalmacenID= null,
                                    bool soloArtsConInventDisponible = false)
        {
            if (searchText == null) throw new ArgumentException("No se proporcionó el texto de búsqueda.", nameof(searchText));

            var sqlParams = new List<object>();
            var sqlSB = new StringBuilder();
            sqlSB.Append(@"SELECT a.codigo, a.codigo2, a.detalle, inventsum.cantdisponible as existencia FROM articulo a
                              ");

            // With a warehouse, the inner joins drop any article that has no inventory in that
            // warehouse.
            if (inventalmacenID != null)
            {
                sqlSB.Append(@" INNER JOIN inventsum ON a.codigo = inventsum.articuloID
                                    INNER JOIN inventdim ON inventsum.inventdimID = inventdim.id
                                    AND inventdim.inventalmacenID=@inventalmacenID ");
                sqlParams.Add(inventalmacenID);
            }
            else
            {
                // Without a warehouse, an article can repeat once per inventsum row.
                sqlSB.Append(@" LEFT JOIN inventsum ON a.codigo = inventsum.articuloID ");
            }

            sqlSB.Append(" WHERE (a.detalle LIKE @Searchtext OR a.codigo LIKE @Searchtext) ");
            // Bound unchanged, so the wildcards come from the caller.
            sqlParams.Add(searchText);

            if (soloArtsConInventDisponible)
            {
                sqlSB.Append(@" AND inventsum.cantdisponible > 0");
            }

            return DB.AsyncConnection.QueryAsync<FindArticulo_Result>(sqlSB.ToString(), sqlParams.ToArray());

        }


        /// <summary>
        /// presentacion can be a presentation name or an int? id. A name equal to the article's
        /// default name is treated as no presentation. An unknown name also resolves to null.
        /// </summary>
        public decimal GetSalesPrice(string articuloID, bool listaPos, string listaPrecioID, object presentacion, string vendedorID, decimal cantidad = 0, string articulomaestroID = null)
        {
            var presentacionid = default(int?);

            // Get is expected to return the article. It is dereferenced without a null check.
            var art = Get(a => a.codigo.Equals(articuloID));
            var nombrepres = art.nombrepres;
            var presentaciones = UOW.presentacionRep.GetTableQuery().Where(pres => pres.articuloID.Equals(articuloID)).ToList();
            
            if (presentacion is string && (!string.IsNullOrEmpty(Convert.ToString(presentacion)) & !Equals(presentacion, nombrepres)))
            {
                var pres = presentaciones.Where(p => Equals(p.nombrepres, presentacion)).FirstOrDefault();
                presentacionid = pres?.id;
            }
            else if (presentacion is int?)
            {
                presentacionid = (int?)presentacion;
            }

            return GetSalesPrice(articuloID, listaPos, listaPrecioID, presentacionid, vendedorID, cantidad, articulomaestroID);
        }

        public decimal GetSalesPrice(string articuloID, bool listaPos, string listaPrecioID, int? presentacionID, string vendedorID, decimal cantidad = 0, string articulomaestroID = null)
        {
            decimal total = default(decimal);

            //De una vez traer la lista de precios y lista de relación de vendedores.
            var preciosquery = UOW.precioRep.GetTableQuery().Where(pre => pre.espos == false);

            //Verificar si es un articulosbase, porque podría no tener precios asociados a él, entonces solo tendría precios vinculados al maestro
            if (articulomaestroID != null)
            {
                // Price rows for both the article and its master are loaded, so the master's
                // base-list price can serve as a fallback.
                preciosquery = preciosquery.Where(pre => pre.articuloid.Equals(articuloID) | pre.articuloid.Equals(articulomaestroID));
            }
            else
            {
                preciosquery = preciosquery.Where(pre => pre.articuloid.Equals(articuloID));
            }

            var precios = preciosquery.ToList();

            var listasprecio = UOW.listprecioRep.GetQuery().ToList();

            foreach (var pre in precios)
            {
                // Links each price row to its list so that esprebase can be read later.
                // SingleOrDefault throws if list codes are duplicated.
                pre.listprecio = listasprecio.SingleOrDefault(t => t.codigo == pre.listprecioID);
            }

            //Verificar que al menos haya 1 precio
            if (precios.Any())
            {
                //Query en memoria con LINQ
                var preciosquery2 = precios.Select(p => p);
                //Si el artículo que se busca no tiene presentación debe cargar el precio sin presentación
                if (!presentacionID.HasValue)
                    preciosquery2 = preciosquery2.Where(p => !p.presentacionid.HasValue);
                else
                    preciosquery2 = preciosquery2.Where(p => p.presentacionid.Equals(presentacionID));

                //El querystring puede dar como resultado más de 1 elemento en la lista de retorno
                //Para evitar problema se puede usar el método FirstOrDefault que obtendrá el primero que encuentre
                var query1 = preciosquery2.Where(p => p.articuloid == articuloID & p.listprecioID == listaPrecioID).FirstOrDefault();

                //Setear el precio que se va a retornar
                if (query1 != null)
                {
                    // listaPos picks the value that includes tax, valormiva. Otherwise the net
                    // valor is used.
                    total = Convert.ToDecimal(listaPos ? query1.valormiva : query1.valor);

                    //Si el vendedor no tiene precio y no está vacía la cadena, hacer la multiplicación de factor
                    if (!string.IsNullOrEmpty(vendedorID))
                    {
                        // The salesperson factor is added as a fraction. For example, a price of
                        // 100 with a factor of 0.05 gives 105.
                        total = total * (1m + UOW.terceroRep.GetFactorPrecioPorcenVendedorParaVenta(vendedorID));
                    }
                }

                //Verificar si el precio es 0 y existe el artículo maestro
                //Aplica la regla de que si no hay estructura, toca ampliar la búsqueda al maestro, buscando preferencia en lista Base
                if (total == 0 && !string.IsNullOrEmpty(articulomaestroID))
                {
                    // This still uses the presentation filter. The master's base price must
                    // therefore match the same presentation, or its absence of one.
                    var queryprecbase = preciosquery2
                        .Where(p => p.articuloid == articulomaestroID && p.listprecio.esprebase).FirstOrDefault();

                    if (queryprecbase != null)
                    {
                        total = Convert.ToDecimal(listaPos ? queryprecbase.valormiva : queryprecbase.valor);
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// Converts units into packages. For example, 24 units with a factor of 12 gives 2. With no
        /// packaging presentation, or a factor of 0, it returns 0.
        /// </summary>
        public decimal GetCantEmbalaje(articulo art, decimal cantidad)
        {
            //Verificar si el artículo en su lista de presentaciones tiene embalaje
            var pres= UOW.presentacionRep.Get(p => p.articuloID.Equals(art.codigo) && p.esembalaje);

            if(pres != null && pres.factor != default(decimal))
            {
                return cantidad / pres.factor;
            }
            return default(decimal);
        }

        public decimal GetSaldoLocal(articulo art, string bodegaID)
        {
            return GetSaldoLocal(art.codigo, bodegaID);
        }

        /// <summary>
        /// Sums the current balance across the matching warehouses. Passing a null bodegaID covers
        /// every warehouse.
        /// </summary>
        public decimal GetSaldoLocal(string articuloID, string bodegaID)
        {
            var saldosart = GetSaldosArt(articuloID, bodegaID);

            if (saldosart.Any())
            {
                // The Sum skips null values. The result is 0 if every value is null.
                return saldosart.Select(it => it).Sum(it => it.saldoactual).GetValueOrDefault(0);
            }

            return default(decimal);
        }

        public decimal GetSaldoBodegaPrincipal(articulo art, string bodegaID)
        {
            return GetSaldoBodegaPrincipal(art.codigo, bodegaID);
        }

        /// <summary>
        /// This reads only the snapshot row, without subtracting documents. SingleOrDefault throws
        /// when the pair has duplicate rows.
        /// </summary>
        public decimal GetSaldoBodegaPrincipal(string artID, string bodegaID)
        {
            decimal total = default(decimal);

            try
            {
                var querySaldoArt = UOW.saldosartRep.GetTableQuery()
                                    .Where(s => s.bodegaID.Equals(bodegaID) && s.articuloID.Equals(artID))
                                    .SingleOrDefault();

                total = (querySaldoArt != null) ? querySaldoArt.cantidad.GetValueOrDefault(0) : 0m;

            }
            catch (Exception ex)
            {
                // Rethrowing this way resets the stack trace to this line.
                throw ex;
            }

            

            return total;
        }


        /// <summary>
        /// Actualiza la cantidad del saldo del artículo en la bodega indicada
        /// </summary>
        /// <returns>Task</returns>
        ///Float decimal number. Ex. UpdateCantidadSaldoArt(5.00M,"12345","1");
        public async Task<bool> UpdateCantidadSaldoArt(decimal newBalance,  string artID, string bodegaID)
        {
            try
            {                
                // When the row is missing, queryObject is null. The resulting exception is caught
                // below and reported as false.
                var queryObject = UOW.saldosartRep.GetTableQuery()
                            .Where(s => s.bodegaID.Equals(bodegaID) && s.articuloID.Equals(artID))
                            .SingleOrDefault();
                queryObject.cantidad = newBalance;

                // saldosart is keyed by the pair articuloID and bodegaID, which sqlite-net maps to
                // one column only, so the row is updated by both.
                await UOW.DB.AsyncConnection.ExecuteAsync("UPDATE saldosart SET cantidad = ? WHERE articuloID = ? AND bodegaID = ?", newBalance, artID, bodegaID);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public List<SaldosArt_Result> GetSaldosArt(string articuloID = null, string bodegaID = null)
        {
            var sqlParams = new List<object>();
            var sqlSB = new StringBuilder();

            /*Esta query trae el saldo de la tabla saldosart que corresponde a la foto de inventario + las salidas de documentos FV - 
              Menos las entradas de documentos de ventas - lo que daria como resultado el saldo actualizado de cada articulo*/
            sqlSB.Append(@"
                        SELECT saldoinicial.articuloID, saldoinicial.bodegaID, 
                        saldoinicial.cantidad as saldoini, COALESCE(salidas.cantsalida,0) as cantsalida, 
                        (saldoinicial.cantidad + COALESCE(salidas.cantsalida,0)) as saldoactual   
                        FROM saldosart as saldoinicial
                        LEFT JOIN (
            	            SELECT  it.articuloID, it.bodegaID, SUM((it.cantidadpres*it.factorpres)*-1) as cantsalida
            	            FROM documento d inner join tipodoc td on td.codigo=d.tipo INNER JOIN itart it on it.documentID=d.id
            	            WHERE td.clasedoc IN('FV','CT') AND d.anulado=0  GROUP BY it.articuloID, it.bodegaID
            	            ) salidas ON saldoinicial.articuloID=salidas.articuloID and saldoinicial.bodegaID=salidas.bodegaID
                        WHERE (@articuloID IS NULL OR saldoinicial.articuloID=@articuloID ) AND  
                                (@bodegaID IS NULL OR saldoinicial.bodegaID=@bodegaID)
                             ");
            // Each value is bound to its placeholder. A null value disables that filter in the
            // WHERE clause.
            sqlParams.Add(articuloID);
            sqlParams.Add(bodegaID);

            return UOW.DB.Connection.Query<SaldosArt_Result>(sqlSB.ToString(), sqlParams.ToArray());
        }

        /// <summary>
        /// The barcode must match exactly. The result can hold more than one article.
        /// </summary>
        public Task<List<FindArticuloByCodbar_Result>> GetIdArtByCodbarAsync(string codbar)
        {

            var sqlParams = new List<object>();
            var sqlSB = new StringBuilder();
            sqlSB.Append(@"
                        SELECT
                            articuloID
                        FROM
                            codbar c
                        INNER JOIN articulo a ON a.codigo = c.articuloID
                        WHERE c.codbarra = @codbar
                             ");
            sqlParams.Add(codbar);

            return UOW.DB.AsyncConnection.QueryAsync<FindArticuloByCodbar_Result>(sqlSB.ToString(), sqlParams.ToArray());
        }

        /// <summary>
        /// Size, colour, style and configuration names may be null. Articles with no base article
        /// are left out.
        /// </summary>
        public List<VariantsArticle_Result> GetVariantsArticle(string articuloID)
        {
            var sqlParams = new List<object>();
            var sqlSB = new StringBuilder();
            sqlSB.Append(@"  SELECT articulobase.codigo as codigoarticulo,
                    articulo.codigo as articuloID,
                    articulo.detalle as nomarticulo,
                    artconfiguracion.nombre as nomconfiguracion,
                    arttamano.nombre as nomtamano,
                    artcolor.nombre as nomcolor,
                    artestilo.nombre as nomestilo,
                    inventdimcombinacion.inventdimID
                    FROM inventdimcombinacion 
                    INNER JOIN inventdim ON inventdimcombinacion.inventdimID=inventdim.id
                    INNER JOIN articulo on inventdimcombinacion.articuloID = articulo.codigo 
					INNER JOIN articulobase on articulo.articulobaseID = articulobase.id
                    LEFT JOIN artconfiguracion on inventdim.configuracionID = artconfiguracion.id 
                    LEFT JOIN arttamano on inventdim.tamanoID = arttamano.id 
                    LEFT JOIN artcolor on inventdim.colorID = artcolor.id
                    LEFT JOIN artestilo on inventdim.estiloID = artestilo.id
                    WHERE inventdimcombinacion.articuloID=@articuloID ");
            sqlParams.Add(articuloID);

            return UOW.DB.Connection.Query<VariantsArticle_Result>(sqlSB.ToString(), sqlParams.ToArray());
        }
    }
}
