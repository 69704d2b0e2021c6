/*
 * Maps the logprecio entity onto the dbo.logprecio table for EF Core, fixing each column's SQL
 * type, length and nullability and wiring optional links to empresa and precio. EF Core calls
 * Configure when this configuration is applied to the model builder. The types declared here drive
 * generated migrations and the parameters EF sends, so they have to agree with the existing table.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class logprecioMap : IEntityTypeConfiguration<logprecio>
    {
        public void Configure(EntityTypeBuilder<logprecio> builder)
        {
            builder.ToTable("logprecio", "dbo");
            // The primary key is clustered, so rows are stored in id order.
            builder.HasKey(x => x.id).HasName("PK_logprecio_1").IsClustered();
            // The identity starts at 1 and steps by 1, so the first inserted row gets id 1 and the
            // next gets 2. ValueGeneratedOnAdd makes EF leave id out of the INSERT and read the
            // generated value back onto the entity.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().UseIdentityColumn(1, 1).ValueGeneratedOnAdd();
            builder.Property(x => x.precioID).HasColumnName("precioID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.evento).HasColumnName("evento").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.nomlistprecio).HasColumnName("nomlistprecio").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.nompresentacion).HasColumnName("nompresentacion").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.espos).HasColumnName("espos").HasColumnType("bit").IsRequired();
            builder.Property(x => x.fechahora).HasColumnName("fechahora").HasColumnType("datetime").IsRequired();
            // numeric(15,2) keeps two decimals and at most 13 integer digits, so 9999999999999.99
            // is the largest value. The prior value is nullable while valornuevo is required, so a
            // row can hold a new value with none before it.
            builder.Property(x => x.valoranterior).HasColumnName("valoranterior").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.valornuevo).HasColumnName("valornuevo").HasColumnType("numeric(15,2)").IsRequired();
            // The quantity columns keep four decimals, which leaves 11 integer digits.
            builder.Property(x => x.cantanterior).HasColumnName("cantanterior").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.cantnuevo).HasColumnName("cantnuevo").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired(false).HasMaxLength(35);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.usuevento).HasColumnName("usuevento").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.numimpre).HasColumnName("numimpre").HasColumnType("int").IsRequired();
            builder.Property(x => x.fechaimpre).HasColumnName("fechaimpre").HasColumnType("datetime").IsRequired(false);
            // ClientSetNull puts no cascade on the database constraint. When a principal is
            // deleted, EF only clears the foreign key on dependents it is tracking.
            builder.HasOne(a => a.empresa).WithMany(b => b.logprecios).HasConstraintName("FK_logprecio_empresa").HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.precio).WithMany(b => b.logprecios).HasConstraintName("FK_logprecio_precio").HasForeignKey(c => c.precioID).OnDelete(DeleteBehavior.ClientSetNull);
            // Indexes fechahora so queries filtered or sorted by that timestamp can avoid a full
            // scan.
            builder.HasIndex(x => x.fechahora).HasName("IX_fecha");
        }
    }
}
