/*
 * Maps the atffactorconsumo entity to dbo.atffactorconsumo: an identity key, a company reference,
 * and a code and name that are both required. Codes are unique within each company.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
namespace ERP.DAL.Core.Mapping
{
    public class atffactorconsumoMap : IEntityTypeConfiguration<atffactorconsumo>
    {
        public void Configure(EntityTypeBuilder<atffactorconsumo> builder)
        {
            builder.ToTable("atffactorconsumo", "dbo");
            builder.HasKey(x => x.id).HasName("PK_atffactorconsumo").IsClustered(true);
            // Identity key starting at 1 and stepping by 1; the value is generated by the database
            // on insert.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(seed: 1, increment: 1);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(60)").IsRequired().HasMaxLength(60);
            builder.HasOne(a => a.empresa)
            .WithMany(b => b.atffactorconsumos)
            .HasForeignKey(c => c.empresaID)
            .OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atffactorconsumo_empresa");
            // The unique index on (codigo, empresaID) lets the same code appear in different
            // companies. A second row with the same code in the same company is rejected.
            builder.HasIndex(x => new { x.codigo, x.empresaID }).IsUnique().HasName("IX_atffactorconsumo_codigo").IsUnique();
        }
    }
}
