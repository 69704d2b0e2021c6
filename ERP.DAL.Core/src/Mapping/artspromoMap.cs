/*
 * Maps the artspromo entity onto the dbo.artspromo table for Entity Framework Core, which calls
 * Configure while it builds its model. Each row ties a promocion to optional filter keys (article,
 * group, line, supplier, brand, warehouse, price list, presentation) and to required company and
 * article-base-variant keys. Column types and nullability declared here drive the SQL that EF Core
 * generates and the schema its migrations produce. A unique index over the promotion and six
 * filter keys allows one row per combination.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class artspromoMap : IEntityTypeConfiguration<artspromo>
    {
        /// <summary>
        /// Properties are declared first and relationships after, each relationship reusing a
        /// property configured above as its foreign key, so renaming a property means updating both
        /// places.
        /// </summary>
        public void Configure(EntityTypeBuilder<artspromo> builder)
        {
            builder.ToTable("artspromo", "dbo");
            // The constraint name is built as "PK_" plus the table name, giving "PK_artspromo".
            builder.HasKey(x => x.id).IsClustered().HasName("PK_" + "artspromo");

            // Identity with seed 1 and increment 1, so the database assigns 1, 2, 3 and so on, and
            // EF Core reads the generated value back after insert.
            builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1, 1)
                ;
            builder.Property(x => x.promocionID)
                .HasColumnName(@"promocionID")
                .HasColumnType("int")
                .IsRequired()
                ;
            // The nvarchar size and HasMaxLength state the same limit, 35 here, so changing one
            // without the other leaves the model and the column out of step.
            builder.Property(x => x.articuloID)
                .HasColumnName(@"articuloID")
                .HasColumnType("nvarchar(35)")
                .IsRequired(false)
                .HasMaxLength(35)
                ;
            builder.Property(x => x.grupoID)
                .HasColumnName(@"grupoID")
                .HasColumnType("nvarchar(8)")
                .IsRequired(false)
                .HasMaxLength(8)
                ;
            builder.Property(x => x.lineaID)
                .HasColumnName(@"lineaID")
                .HasColumnType("nvarchar(7)")
                .IsRequired(false)
                .HasMaxLength(7)
                ;
            builder.Property(x => x.proveedorID)
                .HasColumnName(@"proveedorID")
                .HasColumnType("nvarchar(20)")
                .IsRequired(false)
                .HasMaxLength(20)
                ;
            builder.Property(x => x.marcaID)
                .HasColumnName(@"marcaID")
                .HasColumnType("nvarchar(8)")
                .IsRequired(false)
                .HasMaxLength(8)
                ;
            builder.Property(x => x.bodegaID)
                .HasColumnName(@"bodegaID")
                .HasColumnType("nvarchar(6)")
                .IsRequired(false)
                .HasMaxLength(6)
                ;
            // A non-null bit column, so a row cannot be saved without a value here.
            builder.Property(x => x.excluir)
                .HasColumnName(@"excluir")
                .HasColumnType("bit")
                .IsRequired()
                ;
            // numeric(15,4) keeps four decimal places and at most 11 digits before the point, so
            // 12.5 is stored as 12.5000 and 10^11 does not fit.
            builder.Property(x => x.cantidad)
                .HasColumnName(@"cantidad")
                .HasColumnType("numeric(15,4)")
                .IsRequired()
                ;
            builder.Property(x => x.listprecioID)
                .HasColumnName(@"listprecioID")
                .HasColumnType("nvarchar(6)")
                .IsRequired(false)
                .HasMaxLength(6)
                ;
            builder.Property(x => x.empresaID)
                .HasColumnName(@"empresaID")
                .HasColumnType("int")
                .IsRequired()
                ;
            // Unlike the other reference keys this one is a required bigint, so every row needs an
            // article-base variant even when articuloID is null.
            builder.Property(x => x.articulobasevarianteID)
                .HasColumnName(@"articulobasevarianteID")
                .HasColumnType("bigint")
                .IsRequired()
                ;
            builder.Property(x => x.creadopor)
                .HasColumnName(@"creadopor")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25)
                ;
            // Audit columns are nullable and get no default or generated value from this mapping.
            builder.Property(x => x.fcreo)
                .HasColumnName(@"fcreo")
                .HasColumnType("datetime")
                .IsRequired(false)
                ;
            builder.Property(x => x.modifipor)
                .HasColumnName(@"modifipor")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25)
                ;
            builder.Property(x => x.fupdate)
                .HasColumnName(@"fupdate")
                .HasColumnType("datetime")
                .IsRequired(false)
                ;
            builder.Property(x => x.solopresentacionbase)
                .HasColumnName(@"solopresentacionbase")
                .HasColumnType("bit")
                .IsRequired()
                ;
            builder.Property(x => x.presentacionID)
                .HasColumnName(@"presentacionID")
                .HasColumnType("int")
                .IsRequired(false)
                ;

            // Foreign keys
            builder.HasOne(a => a.articulo).WithMany(b => b.artspromos).HasForeignKey(c => c.articuloID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_" + "artspromo_articulo");
            // ClientSetNull leaves the database constraint without a cascade action; EF Core nulls
            // the key only on tracked dependents, and required keys such as this one, empresaID
            // and promocionID cannot be nulled, so dependents must be removed or repointed before
            // their principal is deleted.
            builder.HasOne(a => a.articulobase).WithMany(b => b.artspromos).HasForeignKey(c => c.articulobasevarianteID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_" + "artspromo_articulobasevariante");
            builder.HasOne(a => a.bodega).WithMany(b => b.artspromos).HasForeignKey(c => c.bodegaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_" + "artspromo_bodega");
            builder.HasOne(a => a.empresa).WithMany(b => b.artspromos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_" + "artspromo_empresa");
            builder.HasOne(a => a.grupo).WithMany(b => b.artspromos).HasForeignKey(c => c.grupoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_" + "artspromo_grupo");
            builder.HasOne(a => a.linea).WithMany(b => b.artspromos).HasForeignKey(c => c.lineaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_" + "artspromo_linea");
            builder.HasOne(a => a.listprecio).WithMany(b => b.artspromos).HasForeignKey(c => c.listprecioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_" + "artspromo_listprecio");
            builder.HasOne(a => a.marca).WithMany(b => b.artspromos).HasForeignKey(c => c.marcaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_" + "artspromo_marca");
            builder.HasOne(a => a.presentacion).WithMany(b => b.artspromos).HasForeignKey(c => c.presentacionID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_" + "artspromo_presentacion");
            builder.HasOne(a => a.promocion).WithMany(b => b.artspromos).HasForeignKey(c => c.promocionID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_" + "artspromo_promocion");
            // The navigation is named tercero while its key is proveedorID. The unique index that
            // follows covers promocionID, articuloID, bodegaID, grupoID, lineaID, proveedorID and
            // marcaID, so a promotion may list article "A1" at warehouse "B1" and at "B2", but not
            // twice at "B1" with the same other keys; listprecioID and presentacionID are outside
            // it.
            builder.HasOne(a => a.tercero).WithMany(b => b.artspromos).HasForeignKey(c => c.proveedorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_" + "artspromo_terceroProveedor");
            // Indexes
            builder.HasIndex(x => new { x.promocionID, x.articuloID, x.bodegaID, x.grupoID, x.lineaID, x.proveedorID, x.marcaID }).IsUnique(true).HasName("IX_" + "artspromo");
        }
    }
}
