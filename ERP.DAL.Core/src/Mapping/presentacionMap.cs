/*
 * Maps the presentacion entity to the dbo.presentacion table for Entity Framework Core. Configure
 * sets the clustered key, each column's SQL type and nullability, the links to articulo and
 * empresa, and a unique index over article and name. EF Core applies these settings while it
 * builds the model, so the column names and types here must match the real table or queries
 * against it fail.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class presentacionMap : IEntityTypeConfiguration<ERP.Entities.presentacion>
    {
        public void Configure(EntityTypeBuilder<ERP.Entities.presentacion> builder)
        {
            #region Table & Keys
                // The key is the single id column. It is named PK_presentacion and marked
                // clustered so the model agrees with the constraint in the database, and
                // migrations do not try to rename or rebuild it.
                builder.ToTable("presentacion", "dbo")   
                    .HasKey(x => new {x.id})
                    .HasName("PK_presentacion")
                    .IsClustered();
            #endregion

            #region Properties
                // SQL Server fills id as an identity starting at 1 and stepping by 1. New rows are
                // saved with id left at 0, and EF reads the generated value back after
                // SaveChanges.
                builder.Property(x => x.id)
                    .HasColumnName("id")
                    .HasColumnType("int")
                    .IsRequired()
                    .UseIdentityColumn(1, 1)
                    .ValueGeneratedOnAdd();
                // articuloID is the required string key into articulo. The value 35 sets both the
                // column size and the maximum length EF records for the property.
                builder.Property(x => x.articuloID)
                    .HasColumnName("articuloID")
                    .HasColumnType("nvarchar(35)")
                    .HasMaxLength(35)
                    .IsRequired();
                builder.Property(x => x.nombrepres)
                    .HasColumnName("nombrepres")
                    .HasColumnType("nvarchar(60)")
                    .HasMaxLength(60)
                    .IsRequired();
                builder.Property(x => x.factor)
                    .HasColumnName("factor")
                    .HasColumnType("int")
                    .IsRequired();
                builder.Property(x => x.esembalaje)
                    .HasColumnName("esembalaje")
                    .HasColumnType("bit")
                    .IsRequired();
                builder.Property(x => x.predet)
                    .HasColumnName("predet")
                    .HasColumnType("bit")
                    .IsRequired();
                // The columns creadopor, fcreo, modifipor and fupdate are all nullable, and
                // nothing in this mapping fills them.
                builder.Property(x => x.creadopor)
                    .HasColumnName("creadopor")
                    .HasColumnType("nvarchar(25)")
                    .HasMaxLength(25)
                    .IsRequired(false);
                builder.Property(x => x.fcreo)
                    .HasColumnName("fcreo")
                    .HasColumnType("datetime")
                    .IsRequired(false);
                builder.Property(x => x.modifipor)
                    .HasColumnName("modifipor")
                    .HasColumnType("nvarchar(25)")
                    .HasMaxLength(25)
                    .IsRequired(false);
                builder.Property(x => x.fupdate)
                    .HasColumnName("fupdate")
                    .HasColumnType("datetime")
                    .IsRequired(false);
                builder.Property(x => x.empresaID)
                    .HasColumnName("empresaID")
                    .HasColumnType("int")
                    .IsRequired();
            #endregion
            
            #region Relationships
                // No OnDelete is given here, and articuloID is required. EF's default for a
                // required relationship is cascade delete, so removing an articulo also removes
                // its presentacion rows, unlike the empresa link below.
                builder.HasOne(a => a.articulo)
                    .WithMany(b => b.presentaciones)
                    .HasForeignKey(c => c.articuloID)
                    .HasConstraintName("FK_presentacion_articulo");
                // ClientSetNull leaves the database constraint without a cascade action. A company
                // that still has presentacion rows cannot be deleted by the database alone.
                builder.HasOne(a => a.empresa)
                    .WithMany(b => b.presentaciones)
                    .HasForeignKey(c => c.empresaID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_presentacion_empresa");
            #endregion
            
            #region Indexing
                // No two presentations of the same article may share a name. A second row with
                // articuloID "A1" and nombrepres "Caja" is rejected with a unique-key violation,
                // while the same name under another article is allowed.
                builder.HasIndex(x => new { x.articuloID, x.nombrepres })
                    .HasName("IX_presentacion")
                    .IsUnique();
            #endregion
        }
    }
}
