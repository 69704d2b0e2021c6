/*
 * Maps the concepto entity onto dbo.concepto for EF Core. It sets up a three-character key that
 * the caller supplies, an amount column, audit columns, a row-version concurrency token, and links
 * to two accounts, a company and a tarete. All of it is declared in Configure, which runs as EF
 * builds its model.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class conceptoMap : IEntityTypeConfiguration<concepto>
    {
        public void Configure(EntityTypeBuilder<concepto> builder)
        {
            builder.ToTable("concepto", "dbo");
            builder.HasKey(x => x.codigo).HasName("PK_concepto").IsClustered();
            // ValueGeneratedNever means the database never fills codigo. The caller must set it,
            // up to three characters, before adding the row, and a second row with the same code
            // clashes on the primary key.
            builder.Property(x => x.codigo).HasColumnName(@"codigo").ValueGeneratedNever().IsRequired().HasMaxLength(3).HasColumnType("nvarchar(3)");
            builder.Property(x => x.cuentaID).HasColumnName(@"cuentaID").IsRequired(false).HasMaxLength(15).HasColumnType("nvarchar(15)");
            builder.Property(x => x.detalle).HasColumnName(@"detalle").IsRequired(false).HasMaxLength(80).HasColumnType("nvarchar(80)");
            builder.Property(x => x.tipo).HasColumnName(@"tipo").IsRequired(false).HasMaxLength(1).HasColumnType("nvarchar(1)");
            // numeric(15,2) keeps two decimals and up to 13 digits before the point, so the
            // largest value is 9999999999999.99.
            builder.Property(x => x.valor).HasColumnName(@"valor").IsRequired(false).HasColumnType("numeric(15,2)");
            // As a row version, versionfila is filled by the database. EF adds its original value
            // to the WHERE clause of updates and deletes, so if another writer changed the row,
            // nothing matches and SaveChanges raises a concurrency exception.
            builder.Property(x => x.versionfila).HasColumnName(@"versionfila").IsRequired().IsFixedLength().HasMaxLength(8).HasColumnType("timestamp(8)").IsRowVersion();
            builder.Property(x => x.fupdate).HasColumnName(@"fupdate").IsRequired(false).HasColumnType("datetime");
            builder.Property(x => x.creadopor).HasColumnName(@"creadopor").IsRequired(false).HasMaxLength(25).HasColumnType("nvarchar(25)");
            builder.Property(x => x.fcreo).HasColumnName(@"fcreo").IsRequired(false).HasColumnType("datetime");
            builder.Property(x => x.modifipor).HasColumnName(@"modifipor").IsRequired(false).HasMaxLength(25).HasColumnType("nvarchar(25)");
            builder.Property(x => x.tareteID).HasColumnName(@"tareteID").IsRequired(false).HasMaxLength(3).HasColumnType("nvarchar(3)");
            builder.Property(x => x.usomovil).HasColumnName(@"usomovil").IsRequired().HasColumnType("bit");
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").IsRequired().HasColumnType("int");
            builder.Property(x => x.cuenta2ID).HasColumnName(@"cuenta2ID").IsRequired(false).HasMaxLength(15).HasColumnType("nvarchar(15)");
            // cuentaID and cuenta2ID point at the same principal type through separate
            // navigations. Each one is paired with its own inverse collection, which tells EF they
            // are two distinct relationships. Both keys are optional, so a concepto may have
            // neither account.
            builder.HasOne(a => a.cuenta).WithMany(b => b.conceptos_cuentaID).HasForeignKey(c => c.cuentaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_concepto_cuenta");
            builder.HasOne(a => a.cuenta2).WithMany(b => b.conceptos_cuenta2ID).HasForeignKey(c => c.cuenta2ID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_concepto_cuenta2");
            // empresaID is a required int, so unlike the account and tarete links, every concepto
            // must belong to a company.
            builder.HasOne(a => a.empresa).WithMany(b => b.conceptos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_concepto_empresa");
            builder.HasOne(a => a.tarete).WithMany(b => b.conceptos).HasForeignKey(c => c.tareteID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_concepto_tarete");
        }
    }
}
