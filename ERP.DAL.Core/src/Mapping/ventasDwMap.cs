/*
 * Maps the ventasDw entity onto dbo.ventasDw with a bigint identity key, a date column, required
 * id strings, two fixed-precision numeric amounts and several optional short strings. No
 * relationship or index besides the primary key is declared.
 */
#pragma warning disable 1591

namespace ERP.DAL.Core.Mapping
{
    using System.Data.Common;
    using ERP.Entities;
    using ERP.Entities.Mobile;
    using System.ComponentModel.DataAnnotations.Schema;
    using Microsoft.EntityFrameworkCore;


    // ventasDw
    public class ventasDwMap : Microsoft.EntityFrameworkCore.IEntityTypeConfiguration<ERP.Entities.ventasDw>
    {
        public void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<ERP.Entities.ventasDw> builder)
        {
            // Table & Column Mappings
            builder.ToTable("ventasDw", "dbo");
            builder.HasKey(x => x.id).HasName("PK_VentasDw").IsClustered();

            // The key is a bigint identity, so it can grow past 2,147,483,647, which is the limit
            // of the int keys used by the other tables mapped here.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            // A date column holds no time of day, so a fecha set to 14:30 on some day is stored
            // and read back as midnight of that same day.
            builder.Property(x => x.fecha).HasColumnName("fecha").HasColumnType("date").IsRequired();
            builder.Property(x => x.clienteID).HasColumnName("clienteID").HasColumnType("nvarchar(22)").IsRequired().HasMaxLength(22);
            builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);
            builder.Property(x => x.vendedorID).HasColumnName("vendedorID").HasColumnType("nvarchar(22)").IsRequired().HasMaxLength(22);
            // numeric(15,4) keeps four decimal places and at most eleven digits before the point.
            // For example, 12345678901.2345 fits, while any larger value overflows when saved;
            // valor below has the same limits.
            builder.Property(x => x.cantidad).HasColumnName("cantidad").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.valor).HasColumnName("valor").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.numero).HasColumnName("numero").HasColumnType("nvarchar(10)").IsRequired(false).HasMaxLength(10);
            builder.Property(x => x.tipoped).HasColumnName("tipoped").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.numeroped).HasColumnName("numeroped").HasColumnType("nvarchar(10)").IsRequired(false).HasMaxLength(10);
            builder.Property(x => x.clase).HasColumnName("clase").HasColumnType("nvarchar(2)").IsRequired().HasMaxLength(2);
        }
    }

}
