/*
 * Maps the fpago entity onto the dbo.fpago table for Entity Framework Core. Configure runs while
 * the context's model is being built and declares the key, each column's SQL Server type, length
 * and nullability, a row-version concurrency token and five foreign keys. The class keeps no
 * state; what it declares becomes part of the model used for queries, change tracking and
 * migrations.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class fpagoMap : IEntityTypeConfiguration<fpago>
    {
        public void Configure(EntityTypeBuilder<fpago> builder)
        {
            // Table & Column Mappings
            builder.ToTable("fpago", "dbo");
            // codigo is the sole key and the clustered index, so rows are stored in codigo order.
            // PK_fpago is the constraint name that migrations emit and compare against the
            // database.
            builder.HasKey(x => x.codigo).HasName("PK_fpago").IsClustered();

            // ValueGeneratedNever means neither EF nor the database supplies codigo, so the caller
            // must set a unique value of at most three characters before SaveChanges. A duplicate
            // fails in the database with a key violation.
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(3)").IsRequired().HasMaxLength(3).ValueGeneratedNever();
            builder.Property(x => x.detalle).HasColumnName("detalle").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.cuentaID).HasColumnName("cuentaID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            builder.Property(x => x.enfacompra).HasColumnName("enfacompra").HasColumnType("bit").IsRequired();
            builder.Property(x => x.enfaventa).HasColumnName("enfaventa").HasColumnType("bit").IsRequired();
            builder.Property(x => x.enfapos).HasColumnName("enfapos").HasColumnType("bit").IsRequired();
            builder.Property(x => x.enrbopag).HasColumnName("enrbopag").HasColumnType("bit").IsRequired();
            builder.Property(x => x.encompegr).HasColumnName("encompegr").HasColumnType("bit").IsRequired();
            // IsRowVersion makes versionfila database-generated on every insert and update and
            // turns it into a concurrency token. EF adds its original value to the WHERE clause of
            // each UPDATE and DELETE, so if another writer changed the row first, no row matches
            // and SaveChanges throws DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila).HasColumnName("versionfila").HasColumnType("timestamp(8)").IsRequired().IsFixedLength().HasMaxLength(8).IsRowVersion();
            // The audit columns creadopor, fcreo, modifipor and fupdate are nullable and nothing
            // in this mapping fills them, so they stay null unless the caller sets them.
            builder.Property(x => x.creadopor).HasColumnName("creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fcreo).HasColumnName("fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName("modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.tipopago).HasColumnName("tipopago").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.enpedido).HasColumnName("enpedido").HasColumnType("bit").IsRequired();
            builder.Property(x => x.ennotadebitocxc).HasColumnName("ennotadebitocxc").HasColumnType("bit").IsRequired();
            builder.Property(x => x.ennotacreditocxp).HasColumnName("ennotacreditocxp").HasColumnType("bit").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("int").IsRequired();
            builder.Property(x => x.redondefectictagastoID).HasColumnName("redondefectictagastoID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.redondefectimetodo).HasColumnName("redondefectimetodo").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            // numeric(5,2) holds at most three integer digits and two decimals, so the factor
            // ranges from -999.99 to 999.99; a value such as 1000 fails on save. Being required,
            // it maps to a non-nullable column.
            builder.Property(x => x.redondefectifactor).HasColumnName("redondefectifactor").HasColumnType("numeric(5,2)").IsRequired();
            builder.Property(x => x.redondefectifpagoID).HasColumnName("redondefectifpagoID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            // The filter columns are unbounded nvarchar(max) with no length or format rule here,
            // so whatever text the caller stores is kept as given.
            builder.Property(x => x.filtrofaventatipodocsid).HasColumnName("filtrofaventatipodocsid").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.filtrofapostipodocsid).HasColumnName("filtrofapostipodocsid").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.filtropedidoventatipodocsid).HasColumnName("filtropedidoventatipodocsid").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.filtrofacompratipodocsid).HasColumnName("filtrofacompratipodocsid").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.filtrorbopagtipodocsid).HasColumnName("filtrorbopagtipodocsid").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.filtrocompegrtipodocsid).HasColumnName("filtrocompegrtipodocsid").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.filtronotadbcxctipodocsid).HasColumnName("filtronotadbcxctipodocsid").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.filtronotacrcxptipodocsid).HasColumnName("filtronotacrcxptipodocsid").HasColumnType("nvarchar(max)").IsRequired(false);
            
            // Relationships
            builder.HasOne(a => a.cuenta).WithMany(b => b.fpagos_cuentaID).HasForeignKey(c => c.cuentaID).HasConstraintName("FK_fpago_cuenta").OnDelete(DeleteBehavior.ClientSetNull);
            // Every relationship uses ClientSetNull: the database constraint performs no cascade,
            // and EF nulls the foreign key only on dependents it is tracking when the referenced
            // row is deleted. Deleting a row still referenced by untracked fpago rows is rejected
            // by the constraint.
            builder.HasOne(a => a.empresa).WithMany(b => b.fpagos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_fpago_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.redondefectictagasto).WithMany(b => b.fpagos_redondefectictagastoID).HasForeignKey(c => c.redondefectictagastoID).HasConstraintName("FK_fpago_redondefectictagasto").OnDelete(DeleteBehavior.ClientSetNull);
            // redondefectifpagoID has the same three-character size as codigo and is nullable, so
            // a row need not name one.
            builder.HasOne(a => a.redondefectifpago).WithMany(b => b.fpagos).HasForeignKey(c => c.redondefectifpagoID).HasConstraintName("FK_fpago_redondefectifpago").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tercero).WithMany(b => b.fpagos).HasForeignKey(c => c.terceroID).HasConstraintName("FK_fpago_tercero").OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
