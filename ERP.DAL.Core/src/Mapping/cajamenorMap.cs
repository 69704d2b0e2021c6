/*
 * Maps the cajamenor entity to the dbo.cajamenor SQL Server table for EF Core, giving each
 * property its column type, length and nullability, plus an identity key and foreign keys to
 * areadatos, cuenta, empresa and tercero.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class cajamenorMap : IEntityTypeConfiguration<cajamenor>
    {
        public void Configure(EntityTypeBuilder<cajamenor> builder)
        {
            builder.ToTable("cajamenor", "dbo");
            builder.HasKey(x => x.id).HasName("PK_cajamenor").IsClustered();

            // id is an identity column that starts at 1 and steps by 1, so rows get 1, 2, 3 and so
            // on. EF leaves it out of the insert and reads the generated value back after saving.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            // decimal(12,2) keeps two decimal places and at most ten digits before the point, so
            // the largest amount it holds is 9999999999.99.
            builder.Property(x => x.monto).HasColumnName(@"monto").HasColumnType("decimal(12,2)").IsRequired();
            builder.Property(x => x.responsableID).HasColumnName(@"responsableID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            builder.Property(x => x.creadopor).HasColumnName(@"creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fechacreacion).HasColumnName(@"fechacreacion").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName(@"modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fechamodi).HasColumnName(@"fechamodi").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.ctacontrapID).HasColumnName(@"ctacontrapID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.areadatosID).HasColumnName(@"areadatosID").HasColumnType("int").IsRequired();
            builder.Property(x => x.reembolsado).HasColumnName(@"reembolsado").HasColumnType("bit").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            // tipo is stored as exactly one non-Unicode character.
            builder.Property(x => x.tipo).HasColumnName(@"tipo").HasColumnType("char(1)").IsRequired().IsUnicode(false).IsFixedLength().HasMaxLength(1);

            // Foreign keys
            builder.HasOne(a => a.areadatos).WithMany(b => b.cajamenores).HasForeignKey(c => c.areadatosID).HasConstraintName("FK_cajamenor_areadatos").OnDelete(DeleteBehavior.ClientSetNull);
            // ctacontrapID is nullable, so a cajamenor may have no linked cuenta. areadatosID,
            // empresaID and responsableID are required, which makes those three relationships
            // mandatory.
            builder.HasOne(a => a.cuenta).WithMany(b => b.cajamenores).HasForeignKey(c => c.ctacontrapID).HasConstraintName("FK_cajamenor_cuenta").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.cajamenores).HasForeignKey(c => c.empresaID).HasConstraintName("FK_cajamenor_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tercero).WithMany(b => b.cajamenores).HasForeignKey(c => c.responsableID).HasConstraintName("FK_cajamenor_tercero").OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
