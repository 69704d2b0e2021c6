/*
 * Maps pextendida to dbo.pextendida, a table of rows holding a tabla name, a campo name and a
 * detalle text of at most 30, 50 and 500 characters, all required and scoped to a company by
 * empresaID.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Constants;
using ERP.Entities;

// Metodos útiles
// http://www.entityframeworktutorial.net/code-first/configure-one-to-many-relationship-in-code-first.aspx#code-first-one-to-many-conventions

namespace ERP.DAL.Core.Mapping
{
    public class pextendidaMap : IEntityTypeConfiguration<pextendida>
    {

        #region Methods

        public void Configure(EntityTypeBuilder<pextendida> builder)
        {
            // Table & Column Mappings

            builder.ToTable("pextendida", "dbo");

            builder.HasKey(x => x.id)
                    .HasName("PK_pextendida")
                    .IsClustered();

            builder.Property(x => x.id)
                   .HasColumnName("id")
                   .HasColumnType("int")
                   .IsRequired()
                   .ValueGeneratedOnAdd()
                   .UseIdentityColumn(1L, 1);

            // No index is declared over tabla and campo, so the same pair can appear more than
            // once for a company.
            builder.Property(x => x.tabla)
                   .HasColumnName("tabla")
                   .HasColumnType("nvarchar(30)")
                   .IsRequired()
                   .HasMaxLength(30);

            builder.Property(x => x.campo)
                   .HasColumnName("campo")
                   .HasColumnType("nvarchar(50)")
                   .IsRequired()
                   .HasMaxLength(50);

            builder.Property(x => x.detalle)
                   .HasColumnName("detalle")
                   .HasColumnType("nvarchar(500)")
                   .IsRequired()
                   .HasMaxLength(500);

            // The company relationship FK_pextendida_empresa uses ClientSetNull, so the database
            // constraint has no cascade and these rows must be removed before their empresa can be
            // deleted.
            builder.Property(x => x.empresaID)
                   .HasColumnName("empresaID")
                   .HasColumnType("int")
                   .IsRequired();

            // Foreign Keys

            builder.HasOne(a => a.empresa)
                   .WithMany(b => b.pextendidas)
                   .HasForeignKey(c => c.empresaID)
                   .HasConstraintName("FK_pextendida_empresa")
                   .OnDelete(DeleteBehavior.ClientSetNull);

        }

        #endregion

    }

}
