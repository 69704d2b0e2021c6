/*
 * Maps permisoapp to dbo.permisoapp, where each row sets the denegado flag for one menu item
 * against a role or a user within a company. Only the company relationship is configured, and
 * roleID and usuarioID are plain optional strings. The unique index ties roleID and usuarioID to
 * the menu item and the company.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Constants;
using ERP.Entities;

// Metodos útiles
// http://www.entityframeworktutorial.net/code-first/configure-one-to-many-relationship-in-code-first.aspx#code-first-one-to-many-conventions

namespace ERP.DAL.Core.Mapping
{
    public class permisoappMap : IEntityTypeConfiguration<permisoapp>
    {

        #region Methods

        public void Configure(EntityTypeBuilder<permisoapp> builder)
        {
            // Table & Column Mappings

            builder.ToTable("permisoapp", "dbo");

            builder.HasKey(x => x.id)
                    .HasName("PK_permisoapp")
                    .IsClustered();

            builder.Property(x => x.id)
                   .HasColumnName("id")
                   .HasColumnType("int")
                   .IsRequired()
                   .ValueGeneratedOnAdd()
                   .UseIdentityColumn(1L, 1);

            // The unique index covers menuitemID, roleID, usuarioID and empresaID, so each
            // combination can exist only once per company.
            builder.Property(x => x.menuitemID)
                   .HasColumnName("menuitemID")
                   .HasColumnType("nvarchar(100)")
                   .IsRequired()
                   .HasMaxLength(100);

            // roleID and usuarioID are nullable, and by default the SQL Server provider filters a
            // unique index on nullable columns to rows where they are all non-null, so a row with
            // a null roleID or usuarioID is not checked by IX_permisoapp.
            builder.Property(x => x.roleID)
                   .HasColumnName("roleID")
                   .HasColumnType("nvarchar(50)")
                   .IsRequired(false)
                   .HasMaxLength(50);

            // Here usuarioID is nvarchar(50) text, unlike the int usuarioID of permiso.
            builder.Property(x => x.usuarioID)
                   .HasColumnName("usuarioID")
                   .HasColumnType("nvarchar(50)")
                   .IsRequired(false)
                   .HasMaxLength(50);

            // Required bool column with no default configured here, so every insert sends the
            // entity's own value.
            builder.Property(x => x.denegado)
                   .HasColumnName("denegado")
                   .HasColumnType("bit")
                   .IsRequired();

            // empresaID links to empresa through FK_permisoapp_empresa with ClientSetNull, which
            // leaves the database constraint without cascade; it is also the last column of
            // IX_permisoapp.
            builder.Property(x => x.empresaID)
                   .HasColumnName("empresaID")
                   .HasColumnType("int")
                   .IsRequired();

            builder.Property(x => x.creadopor)
                   .HasColumnName("creadopor")
                   .HasColumnType("nvarchar(25)")
                   .IsRequired(false)
                   .HasMaxLength(25);

            builder.Property(x => x.fcreo)
                   .HasColumnName("fcreo")
                   .HasColumnType("datetime")
                   .IsRequired(false);

            builder.Property(x => x.modifipor)
                   .HasColumnName("modifipor")
                   .HasColumnType("nvarchar(25)")
                   .IsRequired(false)
                   .HasMaxLength(25);

            builder.Property(x => x.fupdate)
                   .HasColumnName("fupdate")
                   .HasColumnType("datetime")
                   .IsRequired(false);

            // Foreign Keys

            builder.HasOne(a => a.empresa)
                   .WithMany(b => b.permisoapps)
                   .HasForeignKey(c => c.empresaID)
                   .HasConstraintName("FK_permisoapp_empresa")
                   .OnDelete(DeleteBehavior.ClientSetNull);

            // Indexes

            builder.HasIndex(x => new { x.menuitemID, x.roleID, x.usuarioID, x.empresaID })
                   .HasName("IX_permisoapp")
                   .IsUnique(true);

        }

        #endregion

    }

}
