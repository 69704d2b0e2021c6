/*
 * Maps reglaart onto dbo.reglaart. Each row ties a regla and an empresa to an optional mix of
 * articulo, grupo, linea, tercero (through proveedorID), marca, bodega and meta, and carries a
 * nullable excluir bit. Each optional key is a nullable column with a fixed length, so a row can
 * set any combination of them. Every relationship uses ClientSetNull, so the database never
 * cascades deletes into reglaart.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class reglaartMap : IEntityTypeConfiguration<reglaart>
    {
         
        public void Configure(EntityTypeBuilder<reglaart> builder)
        {
            //primary key
            builder.ToTable("reglaart", "dbo");
            // As in the other mappings, the key is a clustered identity starting at 1 and stepping
            // by 1.
            builder.HasKey(x => x.id)
                .HasName("PK_reglaart")
                .IsClustered(true);
            // Property
            builder.Property(x => x.id)
                .UseIdentityColumn(1, 1)
                .ValueGeneratedOnAdd()
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired();
            // reglaID and empresaID are the only required foreign keys. A row with just those two
            // set, and every other key null, is valid for the model.
            builder.Property(x => x.reglaID)
                .HasColumnName("reglaID")
                .HasColumnType("int")
                .IsRequired();
            // Type and max length agree here and on each string key below (35, 8, 7, 20, 8 and 6).
            // EF uses the length when it generates the schema, and a longer key will not fit its
            // column.
            builder.Property(x => x.articuloID)
                .HasColumnName("articuloID")
                .HasColumnType("nvarchar(35)")
                .HasMaxLength(35)
                .IsRequired(false);
            builder.Property(x => x.grupoID)
                .HasColumnName("grupoID")
                .HasColumnType("nvarchar(8)")
                .HasMaxLength(8)
                .IsRequired(false);
            builder.Property(x => x.lineaID)
                .HasColumnName("lineaID")
                .HasColumnType("nvarchar(7)")
                .HasMaxLength(7)
                .IsRequired(false);
            builder.Property(x => x.proveedorID)
                .HasColumnName("proveedorID")
                .HasColumnType("nvarchar(20)")
                .HasMaxLength(20)
                .IsRequired(false);
            builder.Property(x => x.marcaID)
                .HasColumnName("marcaID")
                .HasColumnType("nvarchar(8)")
                .HasMaxLength(8)
                .IsRequired(false);
            builder.Property(x => x.bodegaID)
                .HasColumnName("bodegaID")
                .HasColumnType("nvarchar(6)")
                .HasMaxLength(6)
                .IsRequired(false);
            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired();
            // Because excluir is a nullable bit, it has three states, and code reading it sees
            // null as distinct from false.
            builder.Property(x => x.excluir)
                .HasColumnName("excluir")
                .HasColumnType("bit")
                .IsRequired(false);
            // metaID is a nullable int, which matches the optional meta relationship below.
            builder.Property(x => x.metaID)
                .HasColumnName("metaID")
                .HasColumnType("int")
                .IsRequired(false);
            //relationship(s)
            builder.HasOne(a => a.articulo)
                .WithMany(b => b.reglaarts)
                .HasForeignKey(c => c.articuloID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_reglaart_articulo");
            builder.HasOne(a => a.bodega)
                .WithMany(b => b.reglaarts)
                .HasForeignKey(c => c.bodegaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_reglaart_bodega");
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.reglaarts)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_reglaart_empresa");
            builder.HasOne(a => a.grupo)
                .WithMany(b => b.reglaarts)
                .HasForeignKey(c => c.grupoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_reglaart_grupo");
            builder.HasOne(a => a.linea)
                .WithMany(b => b.reglaarts)
                .HasForeignKey(c => c.lineaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_reglaart_linea");
            builder.HasOne(a => a.marca)
                .WithMany(b => b.reglaarts)
                .HasForeignKey(c => c.marcaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_reglaart_marca");
            // When EF deletes a tracked meta or other optional principal, it nulls the matching
            // key on the reglaart rows it tracks. Untracked rows are left to the database
            // constraint, which takes no cascade action.
            builder.HasOne(a => a.meta)
                .WithMany(b => b.reglaarts)
                .HasForeignKey(c => c.metaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_reglaart_meta");
            // The constraint for the regla relationship is named FK_reglaart_promocion, so
            // database errors on reglaID report that name.
            builder.HasOne(a => a.regla)
                .WithMany(b => b.reglaarts)
                .HasForeignKey(c => c.reglaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_reglaart_promocion");
            // proveedorID is the key of the tercero navigation, so the supplier row is loaded
            // through tercero.
            builder.HasOne(a => a.tercero)
                .WithMany(b => b.reglaarts)
                .HasForeignKey(c => c.proveedorID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_reglaart_terceroProveedor");
        }
    }
}
