using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Clase para el mapping <see cref="tervend"/> en Entity Framework
    /// </summary>
    public class tervendMap : IEntityTypeConfiguration<tervend>
    {
        /// <summary>
        /// Método que realiza el Mapping de la entidad
        /// </summary>        
        public void Configure(EntityTypeBuilder<tervend> builder)
        {
            //Nombre de la tabla a la que esta relacionada la entidad.
            builder.ToTable("tervend", "dbo");

            //Se define la clave primaria de la tabla.
            builder.HasKey(x => x.id)
             .HasName("PK_tervend")
            .IsClustered();

            //Se define el mapping de las columnas de la entidad
            builder.Property(x => x.id)
             .IsRequired()
             .HasColumnName("id")
             .HasColumnType("int")
             .ValueGeneratedOnAdd()
             .UseIdentityColumn();

            // The index on clienteID is not unique, so a customer may have several salesperson
            // rows. The index speeds lookups by customer.
            builder.Property(x => x.clienteID)
             .IsRequired()
             .HasColumnName("clienteID")
             .HasColumnType("nvarchar(20)")
             .HasMaxLength(20);

            // Linked through FK_tervend_tercero. Its inverse collection is tervend_vendedor, kept
            // apart from tervend_cliente so EF pairs each navigation with its own foreign key.
            builder.Property(x => x.vendedorID)
             .IsRequired()
             .HasColumnName("vendedorID")
             .HasColumnType("nvarchar(20)")
             .HasMaxLength(20);

            builder.Property(x => x.predet)
             .IsRequired()
             .HasColumnName("predet")
             .HasColumnType("bit");

            // Optional. The datetime type cannot hold dates before 1753.
            builder.Property(x => x.fupdate)
             .IsRequired(false)
             .HasColumnName("fupdate")
             .HasColumnType("datetime");

            // Optional and limited to 12 characters, shorter than the 20 allowed for the other
            // partner keys.
            builder.Property(x => x.terceroext)
             .IsRequired(false)
             .HasColumnName("terceroext")
             .HasColumnType("nvarchar(12)")
             .HasMaxLength(12);

            // None of the three relationships cascade, so a customer, salesperson or company row
            // still referenced here blocks its own deletion.
            builder.Property(x => x.empresaID)
             .IsRequired()
             .HasColumnName("empresaID")
             .HasColumnType("int");



            // Creación de índices para la entidad tervend  //
             builder.HasIndex(x => x.clienteID)
                .HasName("IX_clienteID");

            //Creación de la relación con la entidad target
            builder.HasOne(a => a.cliente)
                    .WithMany(b => b.tervend_cliente)
                    .HasForeignKey(c => c.clienteID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_tervend_cliente");

            //Creación de la relación con la entidad target
            builder.HasOne(a => a.empresa)
                    .WithMany(b => b.tervend)
                    .HasForeignKey(c => c.empresaID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_tervend_empresa");

            //Creación de la relación con la entidad target
            builder.HasOne(a => a.vendedor)
                    .WithMany(b => b.tervend_vendedor)
                    .HasForeignKey(c => c.vendedorID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_tervend_tercero");

        }

        }

}
