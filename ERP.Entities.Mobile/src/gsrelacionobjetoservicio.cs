/*
 * Maps a SQLite row that ties a company, series and tablarela to a gsobjetoservicio through
 * objetoservicioID and llaverela. A composite unique index keeps at most one row per serie,
 * tablarela and empresaID. gsobjetoservicio and the sg_ properties are marked Ignore, so
 * sqlite-net never loads them and other code must fill them.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class gsrelacionobjetoservicio
    {
        private long m_id;
        [PrimaryKey]
        public long id { get => m_id; set => m_id = value; }

        private int m_empresaID;
        /// <summary>
        /// The three properties that share this index name form one unique index, with columns
        /// ordered by Order: serie, tablarela, empresaID. Inserting serie "A", tablarela 5,
        /// empresaID 1 twice fails on the second insert.
        /// </summary>
        [Unique(Name = "sqlite_autoindex_gsrelacionobjetoservicio_1", Order = 2)]
        [NotNull]
        public int empresaID { get=> m_empresaID; set=> m_empresaID = value; }
        private string m_serie;
        [Unique(Name = "sqlite_autoindex_gsrelacionobjetoservicio_1", Order = 0)]
        [MaxLength(10), NotNull]
        public string serie { get => m_serie; set => m_serie = value; }

        private long m_objetoservicioID;
        [NotNull]
        public long objetoservicioID { get => m_objetoservicioID; set => m_objetoservicioID = value; }

        private int m_tablarela;
        [Unique(Name = "sqlite_autoindex_gsrelacionobjetoservicio_1", Order = 1)]
        [NotNull]
        public int tablarela { get => m_tablarela; set => m_tablarela = value; }

        private string m_llaverela;
        [NotNull]
        public string llaverela { get => m_llaverela; set => m_llaverela = value; }
        /// <summary>
        /// This is the only nullable mapped column here, so a row may be stored without it.
        /// </summary>
        private long? m_inventdimID;
        
        public long? inventdimID { get => m_inventdimID; set => m_inventdimID = value; }
        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
        [Ignore]
        public gsobjetoservicio gsobjetoservicio { get; set; }

    }
}
