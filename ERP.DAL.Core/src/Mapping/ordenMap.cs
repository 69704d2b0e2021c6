    /*
     * Maps the orden entity to the dbo.orden table: its columns and types, a database-generated
     * clustered key, and required links to areadatos and empresa that are not deleted in cascade
     * by the database.
     */
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using ERP.Entities;
    
    namespace ERP.DAL.Core.Mapping
    {
    	public class ordenMap : IEntityTypeConfiguration<orden>
        {
            public void Configure(EntityTypeBuilder<orden> builder)
            {
                // Table & Column Mappings
                builder.ToTable("orden", "dbo");
                // id is an identity column, so SQL Server assigns it on insert and EF Core reads
                // the new value back after SaveChanges.
                builder.Property<int>(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd()
    .UseIdentityColumn();
                // codigo holds up to 4 characters and is required, so a null value is rejected.
                builder.Property<string>(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(4)").IsRequired().HasMaxLength(4);
                builder.Property<string>(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(80)").IsRequired().HasMaxLength(80);
                builder.Property<int>(x => x.grupoID).HasColumnName("grupoID").HasColumnType("int").IsRequired();
                builder.Property<int>(x => x.areadatosID).HasColumnName("areadatosID").HasColumnType("int").IsRequired();
                builder.Property<int>(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
    
                // Primary Key
                builder.HasKey(x => x.id).HasName("PK_orden").IsClustered();
    
                // Relationships
                builder.HasOne(a => a.areadatos).WithMany(b => b.ordenes).HasForeignKey(c => c.areadatosID).HasConstraintName("FK_orden_areadatos").OnDelete(DeleteBehavior.ClientSetNull);
                // Both foreign keys here are non-nullable ints, so ClientSetNull cannot give
                // tracked orden rows a null value when their empresa or areadatos is deleted.
                builder.HasOne(a => a.empresa).WithMany(b => b.ordenes).HasForeignKey(c => c.empresaID).HasConstraintName("FK_orden_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            }
        }
    }
