/*
 * Maps the articulo entity onto the dbo.articulo table for Entity Framework Core, once this
 * configuration is applied to the model. It sets the string primary key and each column's SQL
 * type, length and nullability, plus the row-version column used for concurrency checks. It then
 * links articulo to its lookup entities through foreign keys and declares the table's indexes. All
 * calls run against the one builder passed to Configure and only describe the model; they read and
 * write no data.
 */
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Keeps no state of its own, so the same mapping applies to every articulo row the context
    /// reads or writes.
    /// </summary>
    public class articuloMap : IEntityTypeConfiguration<articulo>
    {
        /// <summary>
        /// Each call adds to the model held by builder. The result is fixed once the model is
        /// built, so changes here affect both queries and any schema generated from this model.
        /// </summary>
        public void Configure(EntityTypeBuilder<articulo> builder)
        {
            // Sets the table name and schema explicitly, so EF Core does not derive the table name
            // from its naming conventions.
            builder.ToTable("articulo", "dbo");
            // The key is the string codigo, and its constraint is named PK_articulo. IsClustered
            // is a SQL Server setting that makes the table's rows ordered by codigo.
            builder.HasKey(x => x.codigo).HasName("PK_articulo").IsClustered(true);
            // ValueGeneratedNever means EF Core never expects the database to supply codigo. The
            // caller must set it before inserting, and a second row with the same codigo violates
            // PK_articulo when changes are saved.
            builder.Property(x => x.codigo).HasColumnType("nvarchar(35)").HasColumnName("codigo").IsRequired(true).ValueGeneratedNever().HasMaxLength(35);
            // HasMaxLength repeats the length already in the column type, so EF Core also knows
            // the size for its own metadata, for example when sizing parameters.
            builder.Property(x => x.tipo).HasColumnType("nvarchar(1)").HasColumnName("tipo").IsRequired(true).HasMaxLength(1);
            // The foreign-key columns from here on are nullable, so an articulo can be saved
            // without a product, line, brand, cost centre and so on. Their links are declared
            // further down.
            builder.Property(x => x.productoID).HasColumnType("nvarchar(35)").HasColumnName("productoID").IsRequired(false).HasMaxLength(35);
            builder.Property(x => x.codigo2).HasColumnType("nvarchar(22)").HasColumnName("codigo2").IsRequired(false).HasMaxLength(22);
            builder.Property(x => x.refprovee).HasColumnType("nvarchar(50)").HasColumnName("refprovee").IsRequired(false).HasMaxLength(50);
            // A non-null bit maps to a plain bool, so every row carries an explicit true or false.
            builder.Property(x => x.inactivo).HasColumnType("bit").HasColumnName("inactivo").IsRequired(true);
            builder.Property(x => x.detalle).HasColumnType("nvarchar(300)").HasColumnName("detalle").IsRequired(true).HasMaxLength(300);
            builder.Property(x => x.nombrepres).HasColumnType("nvarchar(60)").HasColumnName("nombrepres").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.observa).HasColumnType("nvarchar(200)").HasColumnName("observa").IsRequired(false).HasMaxLength(200);
            builder.Property(x => x.lineaID).HasColumnType("nvarchar(7)").HasColumnName("lineaID").IsRequired(false).HasMaxLength(7);
            builder.Property(x => x.marcaID).HasColumnType("nvarchar(8)").HasColumnName("marcaID").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.ccostoID).HasColumnType("nvarchar(6)").HasColumnName("ccostoID").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.grupoctasID).HasColumnType("nvarchar(6)").HasColumnName("grupoctasID").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.tarivaID).HasColumnType("nvarchar(3)").HasColumnName("tarivaID").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.grupoID).HasColumnType("nvarchar(8)").HasColumnName("grupoID").IsRequired(false).HasMaxLength(8);
            // numeric(15,2) holds up to 13 digits before the point and 2 after, so the largest
            // storable value is 9999999999999.99.
            builder.Property(x => x.impoconsumo).HasColumnType("numeric(15,2)").HasColumnName("impoconsumo").IsRequired(true);
            // nvarchar(max) has no length limit, which is why no HasMaxLength call follows.
            builder.Property(x => x.anexo).HasColumnType("nvarchar(max)").HasColumnName("anexo").IsRequired(false);
            // Weight keeps three decimals, so 1.250 and 1.25 are stored as the same value.
            builder.Property(x => x.peso).HasColumnType("numeric(15,3)").HasColumnName("peso").IsRequired(true);
            builder.Property(x => x.ultcosto).HasColumnType("numeric(15,2)").HasColumnName("ultcosto").IsRequired(true);
            builder.Property(x => x.minimo).HasColumnType("numeric(15,2)").HasColumnName("minimo").IsRequired(true);
            builder.Property(x => x.maximo).HasColumnType("numeric(15,2)").HasColumnName("maximo").IsRequired(true);
            builder.Property(x => x.categoria).HasColumnType("nvarchar(3)").HasColumnName("categoria").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.color).HasColumnType("nvarchar(15)").HasColumnName("color").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.modifipor).HasColumnType("nvarchar(25)").HasColumnName("modifipor").IsRequired(false).HasMaxLength(25);
            // SQL Server datetime has a narrower range than .NET DateTime and a precision of about
            // 3.33 ms, so fractional times can come back slightly changed.
            builder.Property(x => x.fupdate).HasColumnType("datetime").HasColumnName("fupdate").IsRequired(false);
            builder.Property(x => x.fcreo).HasColumnType("datetime").HasColumnName("fcreo").IsRequired(false);
            builder.Property(x => x.creadopor).HasColumnType("nvarchar(25)").HasColumnName("creadopor").IsRequired(false).HasMaxLength(25);
            // IsRowVersion makes versionfila a concurrency token that the database sets on every
            // insert and update. EF Core puts the originally read value in the WHERE clause of
            // UPDATE and DELETE. If another writer changed the row in the meantime, no row matches
            // and SaveChanges throws DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila).HasColumnType("timestamp(8)").HasColumnName("versionfila").IsFixedLength().IsRequired(true).HasMaxLength(8).IsRowVersion();
            builder.Property(x => x.ctainvenID).HasColumnType("nvarchar(15)").HasColumnName("ctainvenID").IsRequired(false).HasMaxLength(15);
            // A date column keeps no time of day, so any time part on the value is lost when
            // stored.
            builder.Property(x => x.fechacostomanual).HasColumnType("date").HasColumnName("fechacostomanual").IsRequired(false);
            builder.Property(x => x.cantpeso).HasColumnType("bit").HasColumnName("cantpeso").IsRequired(true);
            // Four decimals here, against two for the cost columns, so a factor such as 0.1250
            // keeps its last digits.
            builder.Property(x => x.factorpeso).HasColumnType("numeric(15,4)").HasColumnName("factorpeso").IsRequired(true);
            builder.Property(x => x.ubica).HasColumnType("nvarchar(20)").HasColumnName("ubica").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.codigo3).HasColumnType("nvarchar(30)").HasColumnName("codigo3").IsRequired(false).HasMaxLength(30);
            // empresaID is a required int, so every article belongs to a company. The relationship
            // for it is declared below.
            builder.Property(x => x.empresaID).HasColumnType("int").HasColumnName("empresaID").IsRequired(true);
            builder.Property(x => x.nocosteauto).HasColumnType("bit").HasColumnName("nocosteauto").IsRequired(true);
            builder.Property(x => x.anexo2).HasColumnType("nvarchar(max)").HasColumnName("anexo2").IsRequired(false);
            builder.Property(x => x.partarancel).HasColumnType("nvarchar(15)").HasColumnName("partarancel").IsRequired(false).HasMaxLength(15);
            // char(1) is fixed-length and non-Unicode, so the value is stored through the column's
            // single-byte code page rather than as nvarchar.
            builder.Property(x => x.tiposerv).HasColumnType("char(1)").HasColumnName("tiposerv").IsFixedLength().IsRequired(false).IsUnicode(false).HasMaxLength(1);
            // bigint maps to a nullable long that points to the articulobase row.
            builder.Property(x => x.articulobaseID).HasColumnType("bigint").HasColumnName("articulobaseID").IsRequired(false);
            builder.Property(x => x.profundidad).HasColumnType("numeric(15,4)").HasColumnName("profundidad").IsRequired(true);
            builder.Property(x => x.ancho).HasColumnType("numeric(15,4)").HasColumnName("ancho").IsRequired(true);
            builder.Property(x => x.alto).HasColumnType("numeric(15,4)").HasColumnName("alto").IsRequired(true);
            builder.Property(x => x.volumen).HasColumnType("numeric(15,4)").HasColumnName("volumen").IsRequired(true);
            builder.Property(x => x.cajasporestiba).HasColumnType("int").HasColumnName("cajasporestiba").IsRequired(true);
            builder.Property(x => x.cajaspormanto).HasColumnType("int").HasColumnName("cajaspormanto").IsRequired(true);
            builder.Property(x => x.mantosporestiba).HasColumnType("int").HasColumnName("mantosporestiba").IsRequired(true);
            builder.Property(x => x.clasificacionabc).HasColumnType("nvarchar(1)").HasColumnName("clasificacionabc").IsRequired(false).HasMaxLength(1);
            builder.Property(x => x.tipoentradaalmacen).HasColumnType("nvarchar(1)").HasColumnName("tipoentradaalmacen").IsRequired(false).HasMaxLength(1);
            builder.Property(x => x.caduca).HasColumnType("bit").HasColumnName("caduca").IsRequired(true);
            builder.Property(x => x.areapickaltura).HasColumnType("nvarchar(2)").HasColumnName("areapickaltura").IsRequired(false).HasMaxLength(2);
            builder.Property(x => x.seccionpickaltura).HasColumnType("nvarchar(2)").HasColumnName("seccionpickaltura").IsRequired(false).HasMaxLength(2);
            // smallint limits this count to the range -32768 to 32767.
            builder.Property(x => x.difdiascaducidad).HasColumnType("smallint").HasColumnName("difdiascaducidad").IsRequired(true);
            builder.Property(x => x.tipocaducidadID).HasColumnType("int").HasColumnName("tipocaducidadID").IsRequired(false);
            builder.Property(x => x.unidaddemedida).HasColumnType("nvarchar(20)").HasColumnName("unidaddemedida").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.entidadderivada).HasColumnType("int").HasColumnName("entidadderivada").IsRequired(true);
            builder.Property(x => x.codigoext).HasColumnType("nvarchar(50)").HasColumnName("codigoext").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.nombrecorto).HasColumnType("nvarchar(150)").HasColumnName("nombrecorto").IsRequired(false).HasMaxLength(150);
            builder.Property(x => x.obsgarantia).HasColumnType("nvarchar(255)").HasColumnName("obsgarantia").IsRequired(false).HasMaxLength(255);
            builder.Property(x => x.despachodirecto).HasColumnType("bit").HasColumnName("despachodirecto").IsRequired(true);
            builder.Property(x => x.permitedevol).HasColumnType("bit").HasColumnName("permitedevol").IsRequired(true);
            builder.Property(x => x.fechainivig).HasColumnType("date").HasColumnName("fechainivig").IsRequired(false);
            builder.Property(x => x.fechafinvig).HasColumnType("date").HasColumnName("fechafinvig").IsRequired(false);
            builder.Property(x => x.genero).HasColumnType("smallint").HasColumnName("genero").IsRequired(false);
            builder.Property(x => x.esplural).HasColumnType("bit").HasColumnName("esplural").IsRequired(false);
            builder.Property(x => x.esbonovalor).HasColumnType("bit").HasColumnName("esbonovalor").IsRequired(true);
            builder.Property(x => x.altocosto).HasColumnType("bit").HasColumnName("altocosto").IsRequired(true);
            builder.Property(x => x.facturarconpreciokit).HasColumnType("bit").HasColumnName("facturarconpreciokit").IsRequired(true);
            builder.Property(x => x.tareterentaID).HasColumnType("nvarchar(3)").HasColumnName("tareterentaID").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.grupoimptoID).HasColumnType("int").HasColumnName("grupoimptoID").IsRequired(false);
            // This is the only column with precision 17. It holds four decimals, so values up to
            // 9999999999999.9999 fit.
            builder.Property(x => x.vrunitibua).HasColumnType("numeric(17,4)").HasColumnName("vrunitibua").IsRequired(true);
            builder.Property(x => x.clasepremio).HasColumnType("int").HasColumnName("clasepremio").IsRequired(false);
            builder.Property(x => x.atributocolor).HasColumnType("nvarchar(60)").HasColumnName("atributocolor").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.atributogenero).HasColumnType("nvarchar(60)").HasColumnName("atributogenero").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.atrinutomanga).HasColumnType("nvarchar(60)").HasColumnName("atrinutomanga").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.atributomarca).HasColumnType("nvarchar(60)").HasColumnName("atributomarca").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.atributoopcion).HasColumnType("nvarchar(60)").HasColumnName("atributoopcion").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.atributootros).HasColumnType("nvarchar(60)").HasColumnName("atributootros").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.atributotalla).HasColumnType("nvarchar(60)").HasColumnName("atributotalla").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.atributotipo).HasColumnType("nvarchar(60)").HasColumnName("atributotipo").IsRequired(false).HasMaxLength(60);
            // No OnDelete is given, so EF Core's default for this optional key applies, which is
            // ClientSetNull.
            builder.HasOne(a => a.articulobase).WithMany(b => b.articulos).HasForeignKey(c => c.articulobaseID).HasConstraintName("FK_articulo_articulobase");
            // ClientSetNull means that when the referenced row is deleted, EF Core sets
            // tipocaducidadID to null only on articulo entities it is tracking. The database
            // constraint itself does not cascade, so untracked referencing rows make the delete
            // fail. The same rule holds for each relationship below that uses ClientSetNull.
            builder.HasOne(a => a.arttipocaducidad).WithMany(b => b.articulos).HasForeignKey(c => c.tipocaducidadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_articulo_arttipocaducidad");
            builder.HasOne(a => a.ccosto).WithMany(b => b.articulos).HasForeignKey(c => c.ccostoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_articulo_ccosto");
            builder.HasOne(a => a.cuenta).WithMany(b => b.articulos).HasForeignKey(c => c.ctainvenID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_articulo_cuenta");
            // empresaID is declared required above, so unlike the other links this key cannot
            // simply be cleared to null.
            builder.HasOne(a => a.empresa).WithMany(b => b.articulos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_articulo_empresa");
            builder.HasOne(a => a.grupo).WithMany(b => b.articulos).HasForeignKey(c => c.grupoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_articulo_grupo");
            builder.HasOne(a => a.grupoctas).WithMany(b => b.articulos).HasForeignKey(c => c.grupoctasID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_articulo_grupoctas");
            builder.HasOne(a => a.grupoimpto).WithMany(b => b.articulos).HasForeignKey(c => c.grupoimptoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_articulo_grupoimpto");
            builder.HasOne(a => a.linea).WithMany(b => b.articulos).HasForeignKey(c => c.lineaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_articulo_linea");
            builder.HasOne(a => a.marca).WithMany(b => b.articulos).HasForeignKey(c => c.marcaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_articulo_marca");
            // On the producto side, the inverse collection is named productos rather than
            // articulos, unlike the other principals.
            builder.HasOne(a => a.producto).WithMany(b => b.productos).HasForeignKey(c => c.productoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_articulo_producto");
            // The navigation is named tarete while the key column is tareterentaID. The constraint
            // name follows the key.
            builder.HasOne(a => a.tarete).WithMany(b => b.articulos).HasForeignKey(c => c.tareterentaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_articulo_tareterenta");
            builder.HasOne(a => a.tariva).WithMany(b => b.articulos).HasForeignKey(c => c.tarivaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_articulo_tariva");
            // This is a unique composite index over eleven columns, with codigo leading, so seeks
            // that filter by codigo first can use it. Several of the columns are nullable.
            builder.HasIndex(x => new { x.codigo, x.detalle, x.lineaID, x.marcaID, x.peso, x.grupoctasID, x.tarivaID, x.grupoID, x.ultcosto, x.categoria, x.ccostoID }).HasName("idx").IsUnique();
            // Serves lookups of articles by accounting group, which is also a foreign key.
            builder.HasIndex(x => (x.grupoctasID)).HasName("idx2");
            builder.HasIndex(x => (x.inactivo)).HasName("idxArtInactivo");
            builder.HasIndex(x => (x.inactivo)).HasName("idxInac_inclu_ref");
            // Indexes the articulobaseID foreign key so finding all articles of one base item
            // needs no table scan.
            builder.HasIndex(x => (x.articulobaseID)).HasName("IX_articulo_articulobaseID");
            // The index is not unique, so several articles may share the same codigo2 value.
            builder.HasIndex(x => (x.codigo2)).HasName("IX_articulo_codigo2");
            builder.HasIndex(x => (x.tipo)).HasName("IX_articulo_tipo");
            // The index on the supplier reference is non-unique, so repeated refprovee values are
            // allowed.
            builder.HasIndex(x => (x.refprovee)).HasName("IX_refprovee");
        }
    }
}
