/*
 * Maps the copropiedad entity to the copropiedad table in the ph schema for Entity Framework Core.
 * Configure sets a clustered identity key and the SQL Server type, length and nullability of each
 * column. It then links the entity to barrio, ccosto, ciudad and empresa, and adds an index over
 * the address columns. Every setting here shapes both the generated migrations and the SQL that EF
 * Core emits at run time.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class copropiedadMap : IEntityTypeConfiguration<copropiedad>
    {
        public void Configure(EntityTypeBuilder<copropiedad> builder)
        {
            // table
            builder.ToTable("copropiedad", "ph");

            // PK
            builder
                .HasKey(x => x.id)
                .IsClustered()
                .HasName("PK_copropiedad");

            // UseIdentityColumn with no arguments lets SQL Server assign id on insert, with seed 1
            // and step 1, so new entities should leave id at its default value.
            builder
                .Property(x => x.id)
                .UseIdentityColumn()
                .HasColumnType("int")
                .HasColumnName("id")
                .IsRequired();

            // nombre is the only required text column in this table; every other string column
            // accepts NULL.
            builder
                .Property(x => x.nombre)
                .HasColumnType("nvarchar(50)")
                .HasColumnName("nombre")
                .IsRequired()
                .HasMaxLength(50);

            builder
                .Property(x => x.nro)
                .HasColumnType("nvarchar(20)")
                .HasColumnName("nro")
                .IsRequired(false)
                .HasMaxLength(20);

            builder
                .Property(x => x.observac)
                .HasColumnType("nvarchar(300)")
                .HasColumnName("observac")
                .IsRequired(false)
                .HasMaxLength(300);

            builder
                .Property(x => x.direccion)
                .HasColumnType("nvarchar(50)")
                .HasColumnName("direccion")
                .IsRequired(false)
                .HasMaxLength(50);

            builder
                .Property(x => x.telefono)
                .HasColumnType("nvarchar(30)")
                .HasColumnName("telefono")
                .IsRequired(false)
                .HasMaxLength(30);

            // barrioID, ciudadID and ccostoID are strings because they hold the keys of barrio,
            // ciudad and ccosto in the relationships configured below. Being optional, a
            // copropiedad may have no barrio, city or cost centre.
            builder
                .Property(x => x.barrioID)
                .HasColumnType("nvarchar(8)")
                .HasColumnName("barrioID")
                .IsRequired(false)
                .HasMaxLength(8);

            builder
                .Property(x => x.ciudadID)
                .HasColumnType("nvarchar(8)")
                .HasColumnName("ciudadID")
                .IsRequired(false)
                .HasMaxLength(8);

            // numeric(15,4) keeps 4 decimals and up to 11 integer digits, so the largest value is
            // 99999999999.9999; coeficiente below uses the same precision.
            builder
                .Property(x => x.area)
                .HasColumnType("numeric(15,4)")
                .HasColumnName("area")
                .IsRequired(false);

            builder
                .Property(x => x.ccostoID)
                .HasColumnType("nvarchar(6)")
                .HasColumnName("ccostoID")
                .IsRequired(false)
                .HasMaxLength(6);

            builder
                .Property(x => x.coeficiente)
                .HasColumnType("numeric(15,4)")
                .HasColumnName("coeficiente")
                .IsRequired(false);

            builder
                .Property(x => x.empresaID)
                .HasColumnType("int")
                .HasColumnName("empresaID")
                .IsRequired();

            // foreign keys
            builder
                .HasOne(a => a.barrio)
                .WithMany(b => b.copropiedades)
                .HasForeignKey(c => c.barrioID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_copropiedad_barrio");

            // ClientSetNull gives the database constraint no cascading action. EF Core itself
            // clears ccostoID only on copropiedad rows it has loaded, so deleting a ccosto that
            // untracked rows still reference fails in the database.
            builder
                .HasOne(a => a.ccosto)
                .WithMany(b => b.copropiedades)
                .HasForeignKey(c => c.ccostoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_copropiedad_ccosto");

            builder
                .HasOne(a => a.ciudad)
                .WithMany(b => b.copropiedades)
                .HasForeignKey(c => c.ciudadID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_copropiedad_ciudad");

            // empresaID is a required int and cannot be set to null, so deleting an empresa that
            // still has copropiedad rows is rejected instead of detaching them.
            builder
                .HasOne(a => a.empresa)
                .WithMany(b => b.copropiedades)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_copropiedad_empresa");

            // The key order is barrioID, ciudadID, direccion, nro, so lookups filtering on
            // barrioID, alone or together with the following columns in that order, can seek on
            // this index.
            builder.HasIndex(x => new { x.barrioID, x.ciudadID, x.direccion, x.nro }).HasName("IX_copropiedad_direccion_unica"); 

        }
    }
}
