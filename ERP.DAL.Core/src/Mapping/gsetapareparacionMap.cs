/*
 * Maps gsetapareparacion to dbo.gsetapareparacion in EF Core with the primary key, column types
 * and lengths, a required empresa parent, a required bit column finalizada, and one code per
 * company.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class gsetapareparacionMap : IEntityTypeConfiguration<gsetapareparacion>
    {
        public void Configure(EntityTypeBuilder<gsetapareparacion> builder)
        {
            builder.ToTable("gsetapareparacion", "dbo");
            builder.HasKey(x => x.id).HasName("PK_gsetapareparacion").IsClustered();

            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(10)").HasMaxLength(10).IsRequired();
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(60)").HasMaxLength(60).IsRequired();
            // IsRequired makes this bit column NOT NULL, so each row must store 0 or 1.
            builder.Property(x => x.finalizada).HasColumnName("finalizada").HasColumnType("bit").IsRequired();

            builder.HasOne(a => a.empresa).WithMany(b => b.gsetapareparaciones).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsetapareparacion_empresa"); ;

            // The unique pair lets different companies share a code: company 1 and company 2 may
            // both have a row with code "E1", but company 1 cannot have two such rows.
            builder.HasIndex(x => new { x.empresaID, x.codigo }).HasName("IX_gsetapareparacion_codigo").IsUnique();

        }
    }
}
