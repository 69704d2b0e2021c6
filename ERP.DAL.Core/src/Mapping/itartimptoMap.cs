using System;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;



namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Entity Type Configuration for the Itartimpto entity.
    /// </summary>
    public class itartimptoMap : IEntityTypeConfiguration<ERP.Entities.itartimpto>
    {
        /// <summary>
        /// Maps the taxes on a document line to dbo.itartimpto. The documento and itart relations
        /// set no OnDelete, so the required foreign keys take the EF Core default, Cascade.
        /// Deleting a document or a line item also deletes its tax rows. imptoimpuesto uses
        /// ClientSetNull on a required key, so a tax still in use cannot be deleted. tasa is
        /// numeric(5,3), with a maximum of 99.999. The amount columns are numeric(15,2), which
        /// gives 13 integer digits and 2 decimals, up to 9999999999999.99. A larger value fails
        /// when saved.
        /// </summary>
        public void Configure(EntityTypeBuilder<ERP.Entities.itartimpto> builder)
        {
            // Especificar la tabla a la que se asigna la entidad.
            builder.ToTable("itartimpto", "dbo");
            // Especificar la clave principal de la entidad.
            builder.HasKey(x => x.Id)
                .HasName("PK_itartimpto")
                .IsClustered();
            // Configurar la propiedad Id.
            builder.Property(x => x.Id)
                .HasColumnName("Id")
                .HasColumnType("int")
                .IsRequired()
                .UseIdentityColumn()
                .ValueGeneratedOnAdd();
            // Configurar la propiedad documentID.
            builder.Property(x => x.documentID)
                .HasColumnName("documentID")
                .HasColumnType("int")
                .IsRequired();
            // Configurar la propiedad itartID.
            builder.Property(x => x.itartID)
                .HasColumnName("itartID")
                .HasColumnType("int")
                .IsRequired();
            // Configurar la propiedad imptoimpuestoID.
            builder.Property(x => x.imptoimpuestoID)
                .HasColumnName("imptoimpuestoID")
                .HasColumnType("int")
                .IsRequired();
            // Configurar la propiedad tasa.
            builder.Property(x => x.tasa)
                .HasColumnName("tasa")
                .HasColumnType("numeric(5,3)")
                .IsRequired();
            // Configurar la propiedad vrbase.
            builder.Property(x => x.vrbase)
                .HasColumnName("vrbase")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            // Configurar la propiedad imptoundvalor.
            builder.Property(x => x.imptoundvalor)
                .HasColumnName("imptoundvalor")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            // Configurar la propiedad imptoundcantidad.
            builder.Property(x => x.imptoundcantidad)
                .HasColumnName("imptoundcantidad")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            // Configurar la propiedad vrimpuesto.
            builder.Property(x => x.vrimpuesto)
                .HasColumnName("vrimpuesto")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            // Configurar la relación with documento (muchos a uno).
            builder.HasOne(a => a.documento).WithMany(b => b.itartimptos).HasForeignKey(c => c.documentID)
                .HasConstraintName("FK_itartimpto_documento");
            // Configurar la relación with imptoimpuesto (muchos a uno).
            builder.HasOne(a => a.imptoimpuesto).WithMany(b => b.itartimptos).HasForeignKey(c => c.imptoimpuestoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itartimpto_imptoimpuesto");
            // Configurar la relación with itart (muchos a uno).
            builder.HasOne(a => a.itart).WithMany(b => b.itartimptos).HasForeignKey(c => c.itartID)
                .HasConstraintName("FK_itartimpto_itart");
        }
    }
}
