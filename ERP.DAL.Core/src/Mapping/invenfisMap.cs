using System;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;



namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Entity Type Configuration for the Invenfis entity.
    /// </summary>
    public class invenfisMap : IEntityTypeConfiguration<ERP.Entities.invenfis>
    {
        /// <summary>
        /// Maps the physical stock count to dbo.invenfis with an int identity key. The unique index
        /// covers only nombre, not empresaID, so a count name can exist once across the whole table
        /// and two companies cannot reuse it. fecha is stored as date, so any time part is dropped.
        /// All three relations use ClientSetNull, and the database gets no cascade. Deleting a
        /// bodega or grupoinvenfis nulls the foreign key only on tracked counts. Counts not loaded
        /// block the delete at the database. empresaID is required, so a company that still has
        /// counts cannot be deleted. bodegaID is a nvarchar(6) key, and grupoinvenfisID may be
        /// null. The log columns are all optional, and nothing in this mapping fills them.
        /// </summary>
        public void Configure(EntityTypeBuilder<ERP.Entities.invenfis> builder)
        {
            // Especificar la tabla a la que se asigna la entidad.
            builder.ToTable("invenfis", "dbo");
            // Especificar la clave principal de la entidad.
            builder.HasKey(x => x.id)
                .HasName("PK_invenfis")
                .IsClustered();
            // Configurar la propiedad id.
            builder.Property(x => x.id)
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired()
                .UseIdentityColumn()
                .ValueGeneratedOnAdd();
            // Configurar la propiedad fecha.
            builder.Property(x => x.fecha)
                .HasColumnName("fecha")
                .HasColumnType("date")
                .IsRequired();
            // Configurar la propiedad nombre.
            builder.Property(x => x.nombre)
                .HasColumnName("nombre")
                .HasColumnType("nvarchar(50)")
                .IsRequired()
                .HasMaxLength(50);
            // Configurar la propiedad ajustado.
            builder.Property(x => x.ajustado)
                .HasColumnName("ajustado")
                .HasColumnType("bit")
                .IsRequired();
            // Configurar la propiedad logusucreo.
            builder.Property(x => x.logusucreo)
                .HasColumnName("logusucreo")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25);
            // Configurar la propiedad logusumodi.
            builder.Property(x => x.logusumodi)
                .HasColumnName("logusumodi")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25);
            // Configurar la propiedad logfecreo.
            builder.Property(x => x.logfecreo)
                .HasColumnName("logfecreo")
                .HasColumnType("datetime")
                .IsRequired(false);
            // Configurar la propiedad logfemodi.
            builder.Property(x => x.logfemodi)
                .HasColumnName("logfemodi")
                .HasColumnType("datetime")
                .IsRequired(false);
            // Configurar la propiedad logpc.
            builder.Property(x => x.logpc)
                .HasColumnName("logpc")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25);
            // Configurar la propiedad logpcmodi.
            builder.Property(x => x.logpcmodi)
                .HasColumnName("logpcmodi")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25);
            // Configurar la propiedad grupoinvenfisID.
            builder.Property(x => x.grupoinvenfisID)
                .HasColumnName("grupoinvenfisID")
                .HasColumnType("int")
                .IsRequired(false);
            // Configurar la propiedad protejido.
            builder.Property(x => x.protejido)
                .HasColumnName("protejido")
                .HasColumnType("bit")
                .IsRequired();
            // Configurar la propiedad empresaID.
            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired();
            // Configurar la propiedad bodegaID.
            builder.Property(x => x.bodegaID)
                .HasColumnName("bodegaID")
                .HasColumnType("nvarchar(6)")
                .IsRequired(false)
                .HasMaxLength(6);
            // Configurar la propiedad estado.
            builder.Property(x => x.estado)
                .HasColumnName("estado")
                .HasColumnType("nvarchar(30)")
                .IsRequired(false)
                .HasMaxLength(30);
            // Configurar la relación with bodega (muchos a uno).
            builder.HasOne(a => a.bodega).WithMany(b => b.invenfis).HasForeignKey(c => c.bodegaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_invenfis_bodega");
            // Configurar la relación with empresa (muchos a uno).
            builder.HasOne(a => a.empresa).WithMany(b => b.invenfis).HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_invenfis_empresa");
            // Configurar la relación with grupoinvenfis (muchos a uno).
            builder.HasOne(a => a.grupoinvenfis).WithMany(b => b.invenfis).HasForeignKey(c => c.grupoinvenfisID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_invenfis_grupoinvenfis");
            // Crear un índice único basado en la columna "nombre".
            builder.HasIndex(x => x.nombre)
                .IsUnique()
                .HasName("IX_nombre");
        }
    }
}
