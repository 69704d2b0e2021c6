/*
 * Maps the publiapp entity to dbo.publiapp for EF Core, with an int identity key, required
 * aplicacion, version, empresasautorizadas and actualizacionauto columns, and a required link to
 * empresa exposed as empresa.publiapps.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class publiappMap : IEntityTypeConfiguration<publiapp>
    {
        public void Configure(EntityTypeBuilder<publiapp> builder)
        {
            builder.ToTable("publiapp", "dbo");
            builder.HasKey(x => x.id).HasName("PK_publiapp").IsClustered();
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.aplicacion).HasColumnName("aplicacion").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            // version is stored as text of at most 10 characters, not as a number.
            builder.Property(x => x.version).HasColumnName("version").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
            // nvarchar(max) sets no length limit on empresasautorizadas, but the column is NOT
            // NULL, so a null value fails on save.
            builder.Property(x => x.empresasautorizadas).HasColumnName("empresasautorizadas").HasColumnType("nvarchar(max)").IsRequired();
            // bit maps to a non-null bool.
            builder.Property(x => x.actualizacionauto).HasColumnName("actualizacionauto").HasColumnType("bit").IsRequired();

            // ClientSetNull leaves this constraint without a cascade action, so an empresa row
            // with publiapp rows cannot be deleted by the database directly.
            builder.HasOne(a => a.empresa).WithMany(b => b.publiapps).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_publiapp_empresa");
        }
    }
}
