/*
 * Maps the permiso entity to the permiso table in the lic schema, one row per grant with a
 * company, a user, an operation key, optional datos text, crear/editar/eliminar bit flags and
 * audit columns. Both the company and the user relationships are configured here, each with a
 * different delete behavior.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Constants;
using ERP.Entities;

// Metodos útiles
// http://www.entityframeworktutorial.net/code-first/configure-one-to-many-relationship-in-code-first.aspx#code-first-one-to-many-conventions

namespace ERP.DAL.Core.Mapping
{
    public class permisoMap : IEntityTypeConfiguration<permiso>
    {

        #region Methods

        public void Configure(EntityTypeBuilder<permiso> builder)
        {
            // Table & Column Mappings

            builder.ToTable("permiso", "lic");

            builder.HasKey(x => x.id)
                    .HasName("PK_permiso")
                    .IsClustered();

            // The identity column starts at 1 with step 1, and EF Core reads the new id back after
            // insert.
            builder.Property(x => x.id)
                   .HasColumnName("id")
                   .HasColumnType("int")
                   .IsRequired()
                   .ValueGeneratedOnAdd()
                   .UseIdentityColumn(1L, 1);

            // The company relationship uses ClientSetNull, so FK_permiso_empresa has no database
            // cascade and a company with permission rows cannot be deleted at the database level.
            builder.Property(x => x.empresaID)
                   .HasColumnName("empresaID")
                   .HasColumnType("int")
                   .IsRequired();

            // operacionID is a required string of up to 50 characters rather than a numeric key,
            // and this file configures no relationship for it.
            builder.Property(x => x.operacionID)
                   .HasColumnName("operacionID")
                   .HasColumnType("nvarchar(50)")
                   .IsRequired()
                   .HasMaxLength(50);

            builder.Property(x => x.usuarioID)
                   .HasColumnName("usuarioID")
                   .HasColumnType("int")
                   .IsRequired();

            // nvarchar(4000) is the largest sized nvarchar SQL Server allows below nvarchar(max),
            // so saving text longer than 4000 characters fails.
            builder.Property(x => x.datos)
                   .HasColumnName("datos")
                   .HasColumnType("nvarchar(4000)")
                   .IsRequired(false)
                   .HasMaxLength(4000);

            // crear, editar and eliminar are separate non-null flags, so each right is stored as
            // an explicit true or false.
            builder.Property(x => x.crear)
                   .HasColumnName("crear")
                   .HasColumnType("bit")
                   .IsRequired();

            builder.Property(x => x.editar)
                   .HasColumnName("editar")
                   .HasColumnType("bit")
                   .IsRequired();

            builder.Property(x => x.eliminar)
                   .HasColumnName("eliminar")
                   .HasColumnType("bit")
                   .IsRequired();

            builder.Property(x => x.fcreo)
                   .HasColumnName("fcreo")
                   .HasColumnType("datetime")
                   .IsRequired(false);

            builder.Property(x => x.creadopor)
                   .HasColumnName("creadopor")
                   .HasColumnType("nvarchar(25)")
                   .IsRequired(false)
                   .HasMaxLength(25);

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
                   .WithMany(b => b.permisos)
                   .HasForeignKey(c => c.empresaID)
                   .HasConstraintName("FK_permiso_empresa")
                   .OnDelete(DeleteBehavior.ClientSetNull);

            // No OnDelete is given for the user relationship, and because usuarioID is a
            // non-nullable int, EF Core treats the relationship as required and defaults to
            // cascade: deleting a usuario also deletes its permiso rows.
            builder.HasOne(a => a.usuario)
                   .WithMany(b => b.permisos)
                   .HasForeignKey(c => c.usuarioID)
                   .HasConstraintName("FK_permiso_usuario");

        }

        #endregion

    }

}
