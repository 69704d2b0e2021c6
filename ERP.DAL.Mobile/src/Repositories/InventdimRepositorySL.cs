/*
 * Looks up at most one inventdim row, either by its id or by an exact combination of colorID,
 * tamanoID, estiloID, configuracionID, inventalmacenID and inventsitioID. Each method builds a SQL
 * string that starts with "WHERE 0=0" and appends one AND clause per criterion. It collects the
 * matching values in a parallel list that is passed as the query arguments. GetInventdimAsync and
 * GetInventdim return the plain row through the unit of work's asynchronous or synchronous
 * connection. GetInventdimResultAsync joins the warehouse and attribute tables to add their names.
 * A null criterion means the row's column must be NULL, not that any value is accepted.
 */
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.Results;
using System.Text;


namespace ERP.DAL.Mobile.Repositories
{
    public class InventdimRepositorySL : RepositorySL<inventdim>, IInventdimRepository
    {
        /// <summary>
        /// The unit of work is handed to the base repository, and every query below reaches the
        /// database through UOW.DB, so all of them run on that unit of work's connections.
        /// </summary>
        public InventdimRepositorySL(UnitOfWorkSL uow)
            : base(uow)
        {
            
        }


        #region Sql
        public async Task<inventdim> GetInventdimAsync(inventdim inventdimForSearch)
        {


            // Values are added in the same order as their placeholders appear in the SQL and are
            // passed as an unnamed array, so a clause and its value must always be appended
            // together.
            List<object> arrayObj = new List<object>();

            StringBuilder sb = new();
            // "0=0" is always true, so every later condition can begin with AND no matter which
            // ones are added.
            sb.Append(" SELECT * FROM inventdim WHERE 0=0 ");

            // A non-zero id takes priority: the row is fetched by key alone, and every other field
            // of the search object is ignored.
            if(inventdimForSearch.id != 0)
            {
                sb.Append(" AND (inventdim.id=@inventdimID) ");
                arrayObj.Add(inventdimForSearch.id);
            }
            else
            {
                #region Pregunatas para configuracion

                //si es null debe buscarlo asi en la configuracion
                if(inventdimForSearch.colorID != null)
                {
                    sb.Append(" AND (inventdim.colorID=@colorID) ");
                    arrayObj.Add(inventdimForSearch.colorID);
                }
                else
                {
                    // A null field is matched with IS NULL instead of being skipped, because "="
                    // against NULL never matches in SQL; this makes the search an exact match on
                    // the whole combination of fields.
                    sb.Append(" AND (inventdim.colorID IS NULL) ");
                }

                if (inventdimForSearch.tamanoID != null)
                {
                    sb.Append(" AND (inventdim.tamanoID=@tamanoID) ");
                    arrayObj.Add(inventdimForSearch.tamanoID);
                }
                else
                {
                    sb.Append(" AND (inventdim.tamanoID IS NULL) ");
                }

                if (inventdimForSearch.estiloID != null)
                {
                    sb.Append(" AND (inventdim.estiloID=@estiloID) ");
                    arrayObj.Add(inventdimForSearch.estiloID);
                }
                else
                {
                    sb.Append(" AND (inventdim.estiloID IS NULL) ");
                }


                if (inventdimForSearch.configuracionID != null)
                {
                    sb.Append(" AND (inventdim.configuracionID=@configuracionID) ");
                    arrayObj.Add(inventdimForSearch.configuracionID);
                }
                else
                {
                    sb.Append(" AND (inventdim.configuracionID IS NULL) ");
                }

                #endregion

                // inventalmacenID and inventsitioID follow the same rule as the fields above,
                // where null means the column must be NULL.
                if (inventdimForSearch.inventalmacenID != null)
                {
                    sb.Append(" AND (inventdim.inventalmacenID=@inventalmacenID) ");
                    arrayObj.Add(inventdimForSearch.inventalmacenID);
                }
                else
                {
                    sb.Append(" AND (inventdim.inventalmacenID IS NULL) ");
                }

                if (inventdimForSearch.inventsitioID != null)
                {
                    sb.Append(" AND (inventdim.inventsitioID=@inventsitioID) ");
                    arrayObj.Add(inventdimForSearch.inventsitioID);
                }
                else
                {
                    sb.Append(" AND (inventdim.inventsitioID IS NULL) ");
                }
            }



            var inventdim = (await UOW.DB.AsyncConnection.QueryAsync<inventdim>(sb.ToString(), arrayObj.ToArray())).SingleOrDefault();

            return inventdim;
        }
        /// <summary>
        /// Synchronous counterpart of GetInventdimAsync that builds the same SQL and arguments, so
        /// a change to the filters has to be made in both methods to keep them consistent.
        /// </summary>
        public inventdim GetInventdim(inventdim inventdimForSearch)
        {


            List<object> arrayObj = new List<object>();

            StringBuilder sb = new();
            sb.Append(" SELECT * FROM inventdim WHERE 0=0 ");

            if (inventdimForSearch.id != 0)
            {
                sb.Append(" AND (inventdim.id=@inventdimID) ");
                arrayObj.Add(inventdimForSearch.id);
            }
            else
            {
                #region Pregunatas para configuracion

                //si es null debe buscarlo asi en la configuracion
                if (inventdimForSearch.colorID != null)
                {
                    sb.Append(" AND (inventdim.colorID=@colorID) ");
                    arrayObj.Add(inventdimForSearch.colorID);
                }
                else
                {
                    sb.Append(" AND (inventdim.colorID IS NULL) ");
                }

                if (inventdimForSearch.tamanoID != null)
                {
                    sb.Append(" AND (inventdim.tamanoID=@tamanoID) ");
                    arrayObj.Add(inventdimForSearch.tamanoID);
                }
                else
                {
                    sb.Append(" AND (inventdim.tamanoID IS NULL) ");
                }

                if (inventdimForSearch.estiloID != null)
                {
                    sb.Append(" AND (inventdim.estiloID=@estiloID) ");
                    arrayObj.Add(inventdimForSearch.estiloID);
                }
                else
                {
                    sb.Append(" AND (inventdim.estiloID IS NULL) ");
                }


                if (inventdimForSearch.configuracionID != null)
                {
                    sb.Append(" AND (inventdim.configuracionID=@configuracionID) ");
                    arrayObj.Add(inventdimForSearch.configuracionID);
                }
                else
                {
                    sb.Append(" AND (inventdim.configuracionID IS NULL) ");
                }

                #endregion

                if (inventdimForSearch.inventalmacenID != null)
                {
                    sb.Append(" AND (inventdim.inventalmacenID=@inventalmacenID) ");
                    arrayObj.Add(inventdimForSearch.inventalmacenID);
                }
                else
                {
                    sb.Append(" AND (inventdim.inventalmacenID IS NULL) ");
                }

                if (inventdimForSearch.inventsitioID != null)
                {
                    sb.Append(" AND (inventdim.inventsitioID=@inventsitioID) ");
                    arrayObj.Add(inventdimForSearch.inventsitioID);
                }
                else
                {
                    sb.Append(" AND (inventdim.inventsitioID IS NULL) ");
                }
            }



            // Blocks the calling thread until the query finishes; returns null on no match and
            // throws if more than one row matches.
            var inventdim = (UOW.DB.Connection.Query<inventdim>(sb.ToString(),arrayObj.ToArray())).SingleOrDefault();

            return inventdim;
        }
       


        /// <summary>
        /// Returns one row holding the dimension ids plus names taken from the joined tables, or
        /// null if none matches. When inventdimForSearch is null, the row is found by inventdimID.
        /// Otherwise inventdimID is ignored and the search object's fields are matched exactly,
        /// with its own id also ignored.
        /// </summary>
        public async Task<Inventdim_Result> GetInventdimResultAsync(long inventdimID, inventdim? inventdimForSearch=null)
        {
            

            List<object> arrayObj = new List<object>();

            StringBuilder sb = new();
            // The INNER JOIN drops any inventdim row whose inventalmacenID is null or has no
            // inventalmacen row, so such rows never come back here even when the filters match.
            // The LEFT JOINs keep rows with missing attributes and leave those name columns null.
            // The aliases set the column names that the result is filled from.
            sb.Append(@"
                    SELECT 
                        inventalmacen.nombre as nomalmacen,
                        artconfiguracion.nombre as nomconfiguracion,
                        arttamano.nombre as nomtamano,
                        artcolor.nombre as nomcolor,
                        artestilo.nombre as nomestilo,
                        inventdim.id as inventdimID,
                        inventdim.inventalmacenID,
                        inventdim.inventsitioID,
                        inventdim.colorID,
                        inventdim.tamanoID,
                        inventdim.estiloID, 
                        inventdim.configuracionID
                    FROM inventdim 
                    INNER join inventalmacen on inventalmacen.id = inventdim.inventalmacenID
                    LEFT JOIN artconfiguracion on inventdim.configuracionID = artconfiguracion.id 
                    LEFT JOIN arttamano on inventdim.tamanoID = arttamano.id 
                    LEFT JOIN artcolor on inventdim.colorID = artcolor.id
                    LEFT JOIN artestilo on inventdim.estiloID = artestilo.id
                    WHERE 0=0
                     ");

            // Unlike the two methods above, the choice between the key lookup and the field match
            // depends on whether the search object is null, not on its id.
            if (inventdimForSearch == null)
            {
                sb.Append(" AND  (inventdim.id=@inventdimID) ");
                arrayObj.Add(inventdimID);
            }else
            {
                #region Pregunatas para configuracion

                //si es null debe buscarlo asi en la configuracion
                if (inventdimForSearch.colorID != null)
                {
                    sb.Append(" AND (inventdim.colorID=@colorID) ");
                    arrayObj.Add(inventdimForSearch.colorID);
                }
                else
                {
                    sb.Append(" AND (inventdim.colorID IS NULL) ");
                }

                if (inventdimForSearch.tamanoID != null)
                {
                    sb.Append(" AND (inventdim.tamanoID=@tamanoID) ");
                    arrayObj.Add(inventdimForSearch.tamanoID);
                }
                else
                {
                    sb.Append(" AND (inventdim.tamanoID IS NULL) ");
                }

                if (inventdimForSearch.estiloID != null)
                {
                    sb.Append(" AND (inventdim.estiloID=@estiloID) ");
                    arrayObj.Add(inventdimForSearch.estiloID);
                }
                else
                {
                    sb.Append(" AND (inventdim.estiloID IS NULL) ");
                }


                if (inventdimForSearch.configuracionID != null)
                {
                    sb.Append(" AND (inventdim.configuracionID=@configuracionID) ");
                    arrayObj.Add(inventdimForSearch.configuracionID);
                }
                else
                {
                    sb.Append(" AND (inventdim.configuracionID IS NULL) ");
                }

                #endregion

                if (inventdimForSearch.inventalmacenID != null)
                {
                    sb.Append(" AND (inventdim.inventalmacenID=@inventalmacenID) ");
                    arrayObj.Add(inventdimForSearch.inventalmacenID);
                }
                else
                {
                    sb.Append(" AND (inventdim.inventalmacenID IS NULL) ");
                }

                if (inventdimForSearch.inventsitioID != null)
                {
                    sb.Append(" AND (inventdim.inventsitioID=@inventsitioID) ");
                    arrayObj.Add(inventdimForSearch.inventsitioID);
                }
                else
                {
                    sb.Append(" AND (inventdim.inventsitioID IS NULL) ");
                }
            }


            var inventdim = (await UOW.DB.AsyncConnection.QueryAsync<Inventdim_Result>(sb.ToString(),arrayObj.ToArray())).SingleOrDefault();

            return inventdim;
        }

        #endregion
    }
}
