/*
 * Maps razonventa to dbo.razonventa for EF Core, keyed by a short text codigo instead of an
 * identity, with a required nombre and a required link to empresa exposed as empresa.razonventas.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class razonventaMap : IEntityTypeConfiguration<razonventa>
    {
        public void Configure(EntityTypeBuilder<razonventa> builder)
        {
            builder.ToTable("razonventa", "dbo");
            builder.HasKey(x => x.codigo).HasName("PK_razonventa").IsClustered();
            // ValueGeneratedNever means the caller must set codigo before insert; at most 3
            // characters fit, so "ABC" is accepted, and reusing an existing code violates the
            // primary key.
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(3)").IsRequired().HasMaxLength(3).ValueGeneratedNever();
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

            builder.HasOne(a => a.empresa).WithMany(b => b.razonventas).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_razonventa_empresa");



        }




    }
}
