using System;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;



namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Entity Type Configuration for the Inventdimcombinacion entity.
    /// </summary>
    public class inventdimcombinacionMap : IEntityTypeConfiguration<ERP.Entities.inventdimcombinacion>
    {
        /// <summary>
        /// Maps item/dimension combinations to dbo.inventdimcombinacion with a bigint identity key.
        /// Two unique indexes apply. First, a base variant appears at most once per company.
        /// Second, an item and dimension pair appears at most once per company. For example,
        /// articulo A with inventdim 7 in empresa 1 can be stored only once. It may still be
        /// repeated under empresa 2. Every foreign key is required and uses ClientSetNull without a
        /// database cascade. An articulo, articulobase, empresa or inventdim that still has
        /// combinations therefore cannot be deleted. articuloID is a nvarchar(35) key, not numeric.
        /// </summary>
        public void Configure(EntityTypeBuilder<ERP.Entities.inventdimcombinacion> builder)
        {
            // Especificar la tabla a la que se asigna la entidad.
            builder.ToTable("inventdimcombinacion", "dbo");
            // Especificar la clave principal de la entidad.
            builder.HasKey(x => x.id)
                .HasName("PK_inventdimcombinacion")
                .IsClustered();
            // Configurar la propiedad id.
            builder.Property(x => x.id)
                .HasColumnName("id")
                .HasColumnType("bigint")
                .IsRequired()
                .UseIdentityColumn()
                .ValueGeneratedOnAdd();
            // Configurar la propiedad empresaID.
            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired();
            // Configurar la propiedad articuloID.
            builder.Property(x => x.articuloID)
                .HasColumnName("articuloID")
                .HasColumnType("nvarchar(35)")
                .IsRequired()
                .HasMaxLength(35);
            // Configurar la propiedad inventdimID.
            builder.Property(x => x.inventdimID)
                .HasColumnName("inventdimID")
                .HasColumnType("bigint")
                .IsRequired();
            // Configurar la propiedad articulobasevarianteID.
            builder.Property(x => x.articulobasevarianteID)
                .HasColumnName("articulobasevarianteID")
                .HasColumnType("bigint")
                .IsRequired();
            // Configurar la relación with articulo (muchos a uno).
            builder.HasOne(a => a.articulo).WithMany(b => b.inventdimcombinaciones).HasForeignKey(c => c.articuloID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_inventdimcombinacion_articulo");
            // Configurar la relación with articulobase (muchos a uno).
            builder.HasOne(a => a.articulobase).WithMany(b => b.inventdimcombinaciones).HasForeignKey(c => c.articulobasevarianteID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_inventdimcombinacion_articulobase");
            // Configurar la relación with empresa (muchos a uno).
            builder.HasOne(a => a.empresa).WithMany(b => b.inventdimcombinaciones).HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_inventdimcombinacion_empresa");
            // Configurar la relación with inventdim (muchos a uno).
            builder.HasOne(a => a.inventdim).WithMany(b => b.inventdimcombinaciones).HasForeignKey(c => c.inventdimID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_inventdimcombinacion_inventdim");
            // Crear un índice único basado en las columnas especificadas.
            builder.HasIndex(x => new { x.articulobasevarianteID, x.empresaID })
                .IsUnique()
                .HasName("IX_inventdimcombinacion_articulobasevarianteaID");
            // Crear un índice único basado en las columnas especificadas.
            builder.HasIndex(x => new { x.inventdimID, x.articuloID, x.empresaID })
                .IsUnique()
                .HasName("IX_inventdimcombinacion_artinventdim");
        }
    }
}
