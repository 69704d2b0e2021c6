/*
 * Maps the clasifidoc entity onto the clasifidoc table in the gd schema rather than dbo, with an
 * identity key, a unique codigo and required foreign keys to empresa and procenegocio.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
namespace ERP.DAL.Core.Mapping
{
    public class clasifidocMap : IEntityTypeConfiguration<clasifidoc>
    {
    
       
       public void Configure(EntityTypeBuilder<clasifidoc> builder)
       {
		    builder.ToTable("clasifidoc", "gd");
		    builder.HasKey(x => x.id).HasName("PK_clasifidoc").IsClustered();
			// codigo holds at most two characters, and saving a second row with the same codigo
			// fails.
			builder.HasIndex(x => x.codigo) .HasName("IX_clasifidoc_codigo") .IsUnique();
			
            // The database assigns id as an identity starting at 1 and stepping by 1; EF Core
            // reads it back after SaveChanges, so leave it unset on new entities.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1,1);
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(2)").IsRequired().HasMaxLength(2);
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.procenegocioID).HasColumnName("procenegocioID").HasColumnType("int").IsRequired();
            builder.Property(x => x.observacion).HasColumnName("observacion").HasColumnType("nvarchar(2000)").IsRequired(false).HasMaxLength(2000);
            builder.Property(x => x.tipoletra).HasColumnName("tipoletra").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.tamafuente).HasColumnName("tamafuente").HasColumnType("int").IsRequired(false);
            // 4000 is the longest nvarchar length SQL Server allows short of nvarchar(max).
            builder.Property(x => x.ubicacion).HasColumnName("ubicacion").HasColumnType("nvarchar(4000)").IsRequired(false).HasMaxLength(4000);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

            // Both keys here are required ints, so ClientSetNull cannot null them; deleting a
            // referenced empresa or procenegocio while its clasifidoc rows are tracked is
            // rejected.
            builder.HasOne(a => a.empresa).WithMany(b => b.clasifidocs).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_clasifidoc_empresa");
            builder.HasOne(a => a.procenegocio).WithMany(b => b.clasifidocs).HasForeignKey(c => c.procenegocioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_clasifidoc_procenegocio");
        }
    }
}
