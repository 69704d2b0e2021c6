/*
 * Maps amortiza to dbo.amortiza for EF Core, with an identity key, all columns required, a
 * required link to empresa and a unique index on nombre.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class amortizaMap : IEntityTypeConfiguration<amortiza>
{
    public void Configure(EntityTypeBuilder<amortiza> builder)
    {
        builder.ToTable("amortiza", "dbo");

        builder.HasKey(x => x.id)
            .IsClustered()
            .HasName("PK_amortiza");

        builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
        builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(40)").IsRequired().HasMaxLength(40);
        builder.Property(x => x.mesesplazo).HasColumnName("mesesplazo").HasColumnType("int").IsRequired();
        // numeric(8,2) allows values up to 999999.99 for both porceinteres and porcemora.
        builder.Property(x => x.porceinteres).HasColumnName("porceinteres").HasColumnType("numeric(8,2)").IsRequired();
        builder.Property(x => x.porcemora).HasColumnName("porcemora").HasColumnType("numeric(8,2)").IsRequired();
        builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();


        builder.HasOne(a => a.empresa).WithMany(b => b.amortizas).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_amortiza_empresa");


        // The index covers nombre alone, so each name may appear only once in the whole table,
        // even for different empresaID values.
        builder.HasIndex(x => x.nombre).IsUnique().HasName("IX_amortiza_nombre");
    }
}
