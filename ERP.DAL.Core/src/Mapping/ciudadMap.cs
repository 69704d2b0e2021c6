/*
 * Maps the ciudad entity onto the dbo.ciudad table for Entity Framework Core, with codigo as the
 * clustered key, three indexes, a row-version concurrency token, audit columns and three foreign
 * keys, one of which points back at ciudad itself.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
namespace ERP.DAL.Core.Mapping
{
    public class ciudadMap : IEntityTypeConfiguration<ciudad>
    {
    
       
       public void Configure(EntityTypeBuilder<ciudad> builder)
       {
		    builder.ToTable("ciudad", "dbo");
		    builder.HasKey(x => x.codigo).HasName("PK_ciudad").IsClustered();
			builder.HasIndex(x => new {  x.codigo, x.dptoID }) .HasName("IX_ciudad_dpto") .IsUnique();
			// This index serves lookups by dptoID alone, which the composite index cannot, because
			// that index is led by codigo.
			builder.HasIndex(x => x.dptoID) .HasName("IX_ciudad_dptoID") ;
			// id is not the key and has no value generation set, so the caller supplies it; this
			// unique index makes saving a second row with the same id fail.
			builder.HasIndex(x => x.id) .HasName("IX_ciudad_id") .IsUnique();
			
            // codigo is the key and is never generated; callers set it, up to eight characters.
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(8)").IsRequired().HasMaxLength(8).ValueGeneratedNever();
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.dptoID).HasColumnName("dptoID").HasColumnType("nvarchar(5)").IsRequired(false).HasMaxLength(5);
            builder.Property(x => x.habitantes).HasColumnName("habitantes").HasColumnType("numeric(10,0)").IsRequired(false);
            builder.Property(x => x.inactiva).HasColumnName("inactiva").HasColumnType("bit").IsRequired();
            builder.Property(x => x.factoflete).HasColumnName("factoflete").HasColumnType("numeric(6,0)").IsRequired(false);
            // As a row version, versionfila is set by the database on each insert and update. EF
            // Core puts its original value in the WHERE clause of updates and deletes, and if no
            // row matches, it throws DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila).HasColumnName("versionfila").HasColumnType("timestamp(8)").IsRequired().IsFixedLength(true).HasMaxLength(8).IsRowVersion();
            builder.Property(x => x.creadopor).HasColumnName("creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fcreo).HasColumnName("fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName("modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.ciudadID).HasColumnName("ciudadID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.posicion).HasColumnName("posicion").HasColumnType("int").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired();

            // ciudadID points at another ciudad row, and that row's ciudades collection lists
            // every row pointing at it.
            builder.HasOne(a => a.ciudad_ciudadID).WithMany(b => b.ciudades).HasForeignKey(c => c.ciudadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_ciudad_corregim");
            builder.HasOne(a => a.dpto).WithMany(b => b.ciudades).HasForeignKey(c => c.dptoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_ciudad_dpto");
            // empresaID is a required int, so ClientSetNull cannot null it; deleting an empresa
            // with tracked ciudad rows is rejected.
            builder.HasOne(a => a.empresa).WithMany(b => b.ciudades).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_ciudad_empresa");
        }
    }
}
