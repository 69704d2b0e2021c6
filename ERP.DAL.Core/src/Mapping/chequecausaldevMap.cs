/*
 * Maps chequecausaldev to dbo.chequecausaldev for Entity Framework Core. The key is an integer
 * codigo assigned by the caller, with a required name of up to 70 characters and a required
 * empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class chequecausaldevMap : IEntityTypeConfiguration<chequecausaldev> {
    public void Configure(EntityTypeBuilder<chequecausaldev> builder) {
        builder.ToTable("chequecausaldev", "dbo");
        builder.HasKey(x => x.codigo).HasName("PK_chequecausaldev").IsClustered(true);

        // With ValueGeneratedNever, EF sends codigo exactly as given. If it is left at its
        // default, that default is stored, and the next row with the same value fails on the
        // primary key.
        builder.Property(x => x.codigo)
            .HasColumnName("codigo")
            .HasColumnType("int")
            .IsRequired(true)
            .ValueGeneratedNever();
        builder.Property(x => x.nombre)
            .HasColumnName("nombre")
            .HasColumnType("nvarchar(70)")
            .IsRequired(true)
            .HasMaxLength(70);
        builder.Property(x => x.empresaID)
            .HasColumnName("empresaID")
            .HasColumnType("int")
            .IsRequired(true);

        builder.HasOne(a => a.empresa)
            .WithMany(b => b.chequecausaldev)
            .HasForeignKey(c => c.empresaID)
            .HasConstraintName("FK_chequecausaldev_empresa")
            .OnDelete(DeleteBehavior.ClientSetNull);
    }
}
