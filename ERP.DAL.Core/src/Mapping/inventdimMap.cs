using System;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;



namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Entity Type Configuration for the Inventdim entity.
    /// </summary>
    public class inventdimMap : IEntityTypeConfiguration<ERP.Entities.inventdim>
    {
        /// <summary>
        /// Maps inventory dimensions to dbo.inventdim with a bigint identity key. codigo, up to 20
        /// characters, is unique per company, not globally. The same code can exist in empresa 1
        /// and empresa 2, but a second copy within one company violates the index. A company with
        /// dimensions cannot be deleted because of ClientSetNull on a required key.
        /// </summary>
        public void Configure(EntityTypeBuilder<ERP.Entities.inventdim> builder)
        {
            // Especificar la tabla a la que se asigna la entidad.
            builder.ToTable("inventdim", "dbo");
            // Especificar la clave principal de la entidad.
            builder.HasKey(x => x.id)
                .HasName("PK_inventdim")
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
            // Configurar la propiedad codigo.
            builder.Property(x => x.codigo)
                .HasColumnName("codigo")
                .HasColumnType("nvarchar(20)")
                .IsRequired()
                .HasMaxLength(20);
            // Configurar la relación with empresa (muchos a uno).
            builder.HasOne(a => a.empresa).WithMany(b => b.inventdims).HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_inventdim_empresa");
            // Crear un índice único basado en las columnas especificadas.
            builder.HasIndex(x => new { x.codigo, x.empresaID })
                .IsUnique()
                .HasName("IX_inventdim_codigo");
        }
    }
}
