/*
 * Configures how EF Core maps gsdiagnostico onto dbo.gsdiagnostico, with a client-assigned bigint
 * key and two required parents, empresa and gsareadiagnostico, each reached through its own named
 * foreign key. A three-column unique index keeps codes distinct within one company and area.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class gsdiagnosticoMap : IEntityTypeConfiguration<gsdiagnostico>
    {
        public void Configure(EntityTypeBuilder<gsdiagnostico> builder)
        {
            builder.ToTable("gsdiagnostico", "dbo");
            builder.HasKey(x => x.id).HasName("PK_gsdiagnostico").IsClustered();

            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(10)").HasMaxLength(10).IsRequired();
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(60)").HasMaxLength(60).IsRequired();
            builder.Property(x => x.areadiagnosticoID).HasColumnName("areadiagnosticoID").HasColumnType("bigint").IsRequired();

            builder.HasOne(a => a.empresa).WithMany(b => b.gsdiagnosticos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsdiagnostico_empresa"); ;
            // ClientSetNull gives the database constraint no cascading delete, so diagnoses are
            // not removed by the database along with their area.
            builder.HasOne(a => a.gsareadiagnostico).WithMany(b => b.gsdiagnosticos).HasForeignKey(c => c.areadiagnosticoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsdiagnostico_gsareadiagnostico"); ;

            // Because areadiagnosticoID is part of the index, one company may reuse a code across
            // areas: (1, "D01", 5) and (1, "D01", 6) can coexist, but a second (1, "D01", 5) is
            // rejected.
            builder.HasIndex(x => new { x.empresaID, x.codigo, x.areadiagnosticoID }).HasName("IX_gsdiagnostico_codigo").IsUnique();

        }
    }
}
