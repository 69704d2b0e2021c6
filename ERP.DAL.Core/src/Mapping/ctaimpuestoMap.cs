/*
 * Maps the ctaimpuesto entity to dbo.ctaimpuesto, which holds a rate, a minimum base, a type code
 * and a detail for each codigo, plus a row version and an owning company. The key codigo is also
 * the foreign key of a one-to-one link to cuenta, so each record shares its key with exactly one
 * cuenta.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    #region ctaimpuestoMap

    /// <summary>
    /// Class that represents the table mapping in the database for the entity <see cref="ctaimpuesto"/>.
    /// </summary>
    public class ctaimpuestoMap : IEntityTypeConfiguration<ctaimpuesto>
    {
        public void Configure(EntityTypeBuilder<ctaimpuesto> builder)
        {
            builder.ToTable("ctaimpuesto", "dbo");
            builder.HasKey(x => x.codigo).IsClustered(true).HasName("PK_ctaimpuesto");
            
            // Because of ValueGeneratedNever, the caller must supply codigo. The value must
            // already exist as a cuenta key, since the one-to-one foreign key uses it.
            builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15).ValueGeneratedNever();
            // numeric(6,2) keeps two decimals and at most four integer digits. For example, 19 is
            // stored as 19.00, while 10000 overflows.
            builder.Property(x => x.porce).HasColumnName(@"porce").HasColumnType("numeric(6,2)").IsRequired();
            // numeric(15,2) allows up to thirteen integer digits with two decimals.
            builder.Property(x => x.baseminima).HasColumnName(@"baseminima").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.tipo).HasColumnName(@"tipo").HasColumnType("nvarchar(3)").IsRequired().HasMaxLength(3);
            builder.Property(x => x.detalle).HasColumnName(@"detalle").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            // This row version is a concurrency token: an update based on a stale copy matches no
            // row, and EF Core throws DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila).HasColumnName(@"versionfila").HasColumnType("timestamp(8)").HasMaxLength(8).IsFixedLength().IsRequired().IsRowVersion();
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys

            builder.HasOne(a => a.cuenta).WithOne(b => b.ctaimpuesto).HasForeignKey<ctaimpuesto>(c => c.codigo).HasConstraintName("FK_ctaimpuesto_cuenta").OnDelete(DeleteBehavior.ClientSetNull); // FK_ctaimpuesto_cuenta
            builder.HasOne(a => a.empresa).WithMany(b => b.ctaimpuestos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_ctaimpuesto_empresa").OnDelete(DeleteBehavior.ClientSetNull); // FK_ctaimpuesto_empresa
        }
    }
    #endregion
}
