/*
 * Tells Entity Framework Core how the atfgrupoactivo entity maps onto the dbo.atfgrupoactivo
 * table: its column types, its bigint identity key, its required link to empresa and a uniqueness
 * rule on codigo within each empresa.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class atfgrupoactivoMap : IEntityTypeConfiguration<atfgrupoactivo>
    {
        public void Configure(EntityTypeBuilder<atfgrupoactivo> builder)
        {
            builder.ToTable("atfgrupoactivo", "dbo");
            builder.HasKey(x => x.id).HasName("PK_atfgrupoactivo").IsClustered();
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(30)").IsRequired().HasMaxLength(30);
            builder.Property(x => x.tipoactivo).HasColumnName(@"tipoactivo").HasColumnType("int").IsRequired();
           
            builder.HasOne(a => a.empresa).WithMany(b => b.atfgrupoactivos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_atfgrupoactivo_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            // The unique index pairs codigo with empresaID, so a codigo may repeat across empresas
            // but not within one; a second row with codigo A1 for empresa 5 is rejected by the
            // database.
            builder.HasIndex(x => new { x.codigo, x.empresaID }).HasName("IX_atfgrupoactivo_codigo").IsUnique();
        }
        
    }
    }
