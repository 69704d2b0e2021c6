/*
 * Maps itunegocio to table un.itunegocio, keyed by the pair cuentaID and unegocioID rather than by
 * id, with links to cuenta, empresa and unegocio.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;

    public class itunegocioMap : IEntityTypeConfiguration<itunegocio>
    {
        public void Configure(EntityTypeBuilder<itunegocio> builder)
        {
            builder.ToTable("itunegocio", "un");

            // Composite key: at most one row per cuentaID and unegocioID pair, and EF forbids
            // changing either part on a tracked entity, so reassigning means delete and insert.
            builder
                .HasKey(x => new { x.cuentaID, x.unegocioID })
                .HasName("PK_itunegocio")
                .IsClustered();

            // id is an identity column outside the key; the database still fills it on insert (1,
            // 2, ...) and EF reads it back.
            builder.Property(x => x.id)
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired()
                .UseIdentityColumn(1, 1)
                .ValueGeneratedOnAdd();

            // Neither key part is generated, so callers supply both, and each must match an
            // existing unegocio or cuenta row through the constraints below.
            builder.Property(x => x.unegocioID)
                .HasColumnName("unegocioID")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedNever();

            builder.Property(x => x.cuentaID)
                .HasColumnName("cuentaID")
                .HasColumnType("nvarchar(15)")
                .IsRequired()
                .HasMaxLength(15)
                .ValueGeneratedNever();

            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired();

            builder
                .HasOne(a => a.cuenta)
                .WithMany(b => b.itunegocios)
                .HasForeignKey(c => c.cuentaID)
                .HasConstraintName("FK_itunegocio_cuenta")
                .OnDelete(DeleteBehavior.ClientSetNull);

            builder
                .HasOne(a => a.empresa)
                .WithMany(b => b.itunegocios)
                .HasForeignKey(c => c.empresaID)
                .HasConstraintName("FK_itunegocio_empresa")
                .OnDelete(DeleteBehavior.ClientSetNull);

            builder
                .HasOne(a => a.unegocio)
                .WithMany(b => b.itunegocios)
                .HasForeignKey(c => c.unegocioID)
                .HasConstraintName("FK_itunegocio_itunegocio")
                .OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
