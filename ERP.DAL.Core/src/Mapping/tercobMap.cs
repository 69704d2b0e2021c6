using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Clase para el mapping <see cref="tercob"/> en Entity Framework
    /// </summary>
    public class tercobMap : IEntityTypeConfiguration<tercob>
    {
        /// <summary>
        /// Método que realiza el Mapping de la entidad
        /// </summary>        
        public void Configure(EntityTypeBuilder<tercob> builder)
        {
            //Nombre de la tabla a la que esta relacionada la entidad.
            builder.ToTable("tercob", "dbo");

            //Se define la clave primaria de la tabla.
            builder.HasKey(x => x.id)
             .HasName("PK_tercob")
            .IsClustered();

            //Se define el mapping de las columnas de la entidad
            builder.Property(x => x.id)
             .IsRequired()
             .HasColumnName("id")
             .HasColumnType("int")
             .ValueGeneratedOnAdd()
             .UseIdentityColumn();

            // Required and capped at 20 characters, matching the key it references through
            // FK_tercob_cliente. A longer value makes the save fail rather than being cut.
            builder.Property(x => x.clienteID)
             .IsRequired()
             .HasColumnName("clienteID")
             .HasColumnType("nvarchar(20)")
             .HasMaxLength(20);

            // Links to the tercero side through FK_tercob_tercero. No relationship here cascades,
            // so a customer, collector or company that still has rows here cannot be deleted.
            // These rows must be removed first.
            builder.Property(x => x.cobradorID)
             .IsRequired()
             .HasColumnName("cobradorID")
             .HasColumnType("nvarchar(20)")
             .HasMaxLength(20);

            // A required bit. Nothing in this mapping limits how many rows per customer may carry
            // it.
            builder.Property(x => x.predet)
             .IsRequired()
             .HasColumnName("predet")
             .HasColumnType("bit");

            builder.Property(x => x.empresaID)
             .IsRequired()
             .HasColumnName("empresaID")
             .HasColumnType("int");

            //Creación de la relación con la entidad target
            builder.HasOne(a => a.cliente)
                    .WithMany(b => b.tercob)
                    .HasForeignKey(c => c.clienteID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_tercob_cliente");

            //Creación de la relación con la entidad target
            builder.HasOne(a => a.empresa)
                    .WithMany(b => b.tercob)
                    .HasForeignKey(c => c.empresaID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_tercob_empresa");

            //Creación de la relación con la entidad target
            builder.HasOne(a => a.tercero)
                    .WithMany(b => b.tercob)
                    .HasForeignKey(c => c.cobradorID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_tercob_tercero");

        }

        }

}
