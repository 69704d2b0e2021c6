/*
 * Maps presentacionpredef to dbo.presentacionpredef for Entity Framework Core. It declares a
 * clustered identity key, the nombre, factor, grupoID and empresaID columns, and two foreign keys.
 * One key always ties a row to empresa, and the other optionally ties it to grupo.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class presentacionpredefMap : IEntityTypeConfiguration<ERP.Entities.presentacionpredef>
    {
        public void Configure(EntityTypeBuilder<ERP.Entities.presentacionpredef> builder)
        {
            #region Table & Keys
                builder.ToTable("presentacionpredef", "dbo")   
                    .HasKey(x => new {x.id})
                    .HasName("PK_presentacionpredef_1")
                    .IsClustered();
            #endregion

            #region Properties
                // The identity is seeded at 1 with step 1. Rows are inserted with id unset, and EF
                // reads the generated value back.
                builder.Property(x => x.id)
                    .HasColumnName("id")
                    .HasColumnType("int")
                    .IsRequired()
                    .UseIdentityColumn(1, 1)
                    .ValueGeneratedOnAdd();
                builder.Property(x => x.nombre)
                    .HasColumnName("nombre")
                    .HasColumnType("nvarchar(60)")
                    .HasMaxLength(60)
                    .IsRequired();
                builder.Property(x => x.factor)
                    .HasColumnName("factor")
                    .HasColumnType("int")
                    .IsRequired();
                // grupoID is optional and must fit in 8 characters, so a row can exist with no
                // group at all.
                builder.Property(x => x.grupoID)
                    .HasColumnName("grupoID")
                    .HasColumnType("nvarchar(8)")
                    .HasMaxLength(8)
                    .IsRequired(false);
                builder.Property(x => x.empresaID)
                    .HasColumnName("empresaID")
                    .HasColumnType("int")
                    .IsRequired();
            #endregion
            
            #region Relationships
                builder.HasOne(a => a.empresa)
                    .WithMany(b => b.presentacionpredef)
                    .HasForeignKey(c => c.empresaID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_presentacionpredef_empresa");
                // Because grupoID is nullable, ClientSetNull has a real effect here. When a grupo
                // is deleted through a context that tracks its presentacionpredef rows, EF sets
                // their grupoID to null before saving. Rows it does not track are left to the
                // database constraint, which has no cascade.
                builder.HasOne(a => a.grupo)
                    .WithMany(b => b.presentacionpredef)
                    .HasForeignKey(c => c.grupoID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_presentacionpredef_grupo");
            #endregion
        }
    }
}
