/*
 * Maps the direccionpostal entity onto dbo.direccionpostal for Entity Framework Core. Each row is
 * a postal address with street, coordinates and a validity period. It must belong to a
 * dircontactbase row and may be linked to a ciudad. Configure sets the identity key, the column
 * types, which values may be null, and both foreign keys.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class direccionpostalMap : IEntityTypeConfiguration<direccionpostal>
    {
        public void Configure(EntityTypeBuilder<direccionpostal> builder)
        {
            builder.ToTable("direccionpostal", "dbo");
            builder.HasKey(x => x.id).HasName("PK_direccionpostal").IsClustered();
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.dircontactbaseID).HasColumnName("dircontactbaseID").HasColumnType("bigint").IsRequired();
            builder.Property(x => x.calle).HasColumnName("calle").HasColumnType("nvarchar(250)").IsRequired().HasMaxLength(250);
            builder.Property(x => x.numcalle).HasColumnName("numcalle").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.direccion).HasColumnName("direccion").HasColumnType("nvarchar(250)").IsRequired().HasMaxLength(250);
            // numeric(32,16) keeps up to 16 digits on each side of the point, so a coordinate such
            // as -58.3815591 is stored without rounding.
            builder.Property(x => x.latitud).HasColumnName("latitud").HasColumnType("numeric(32,16)").IsRequired();
            builder.Property(x => x.longitud).HasColumnName("longitud").HasColumnType("numeric(32,16)").IsRequired();
            // Both ends of the validity period are required; an unset DateTime keeps its default
            // value, which lies below the range SQL Server datetime accepts, so saving such a row
            // fails.
            builder.Property(x => x.validodesde).HasColumnName("validodesde").HasColumnType("datetime").IsRequired();
            builder.Property(x => x.validohasta).HasColumnName("validohasta").HasColumnType("datetime").IsRequired();
            // ciudadID is a nullable text key of up to 8 characters, so an address may have no
            // city.
            builder.Property(x => x.ciudadID).HasColumnName("ciudadID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.codigopostal).HasColumnName("codigopostal").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.codigoexterno).HasColumnName("codigoexterno").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);

            builder.HasOne(a => a.ciudad).WithMany(b => b.direccionpostales).HasForeignKey(c => c.ciudadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_direccionpostal_ciudad");
            builder.HasOne(a => a.dircontactbase).WithMany(b => b.direccionpostales).HasForeignKey(c => c.dircontactbaseID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_direccionpostal_dircontactbase");
        }
    }
}
