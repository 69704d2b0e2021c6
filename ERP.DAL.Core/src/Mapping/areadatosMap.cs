/*
 * Maps areadatos onto dbo.areadatos for Entity Framework Core as a tree. Each row may point at a
 * parent row through padreID, and the self-referencing relationship links a child to its parent
 * and a parent to its children in areadatos1. Each row also belongs to one empresa, and codigo is
 * unique across the whole table.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class areadatosMap : IEntityTypeConfiguration<areadatos>
    {
        public void Configure(EntityTypeBuilder<areadatos> builder)
        {
            // Primary Key
            builder.ToTable("areadatos", "dbo");
            // The identity id is the clustered key and SQL Server assigns it on insert, so a child
            // created in the same save as its parent must be linked through the navigation rather
            // than a padreID number.
            builder.HasKey(x => x.id).HasName("PK_dimension").IsClustered();

            // Properties
            builder.Property(x => x.id)
                .IsRequired()
                .ValueGeneratedOnAdd()
                .HasColumnName("id")
                .HasColumnType("int")
                .UseIdentityColumn();

            // A null padreID marks a root: a row with padreID null and two rows whose padreID
            // equals its id form a root with two children.
            builder.Property(x => x.padreID)
                .IsRequired(false)
                .HasColumnName("padreID")
                .HasColumnType("int");

            builder.Property(x => x.nombre)
                .IsRequired()
                .HasColumnName("nombre")
                .HasColumnType("nvarchar(80)")
                .HasMaxLength(80);

            builder.Property(x => x.codigo)
                .IsRequired()
                .HasColumnName("codigo")
                .HasColumnType("nvarchar(8)")
                .HasMaxLength(8);

            builder.Property(x => x.empresaID)
                .IsRequired()
                .HasColumnName("empresaID")
                .HasColumnType("int");

            builder.Property(x => x.esnif)
                .IsRequired()
                .HasColumnName("esnif")
                .HasColumnType("bit");

            builder.Property(x => x.creadopor)
                .IsRequired(false)
                .HasColumnName("creadopor")
                .HasColumnType("nvarchar(25)")
                .HasMaxLength(25);

            builder.Property(x => x.fcreo)
                .IsRequired(false)
                .HasColumnName("fcreo")
                .HasColumnType("datetime");

            builder.Property(x => x.modifipor)
                .IsRequired(false)
                .HasColumnName("modifipor")
                .HasColumnType("nvarchar(25)")
                .HasMaxLength(25);

            builder.Property(x => x.fupdate)
                .IsRequired(false)
                .HasColumnName("fupdate")
                .HasColumnType("datetime");

            // Relationships
            builder.HasOne(a => a.areadatos_padreID)
                .WithMany(b => b.areadatos1)
                .HasForeignKey(c => c.padreID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_areadatos_areadatos");

            // Under ClientSetNull, the parent relationship above sets padreID to null only on
            // children that EF is tracking, so a child that is still in the database but not
            // loaded makes the parent's delete fail.
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.areadatos)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_areadatos_empresa");

            // Indexes
            builder.HasIndex(x => x.codigo)
                .IsUnique()
                .HasName("Codigo");
        }
    }
}
