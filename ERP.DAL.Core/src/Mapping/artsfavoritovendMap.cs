/*
 * Maps the artsfavoritovend entity to dbo.artsfavoritovend for Entity Framework Core: Configure
 * declares the clustered primary key, the column types and lengths, and three required links to
 * articulo, empresa and the vendedor tercero, which it reaches through vendedorID.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class artsfavoritovendMap : IEntityTypeConfiguration<artsfavoritovend>
    {
        public void Configure(EntityTypeBuilder<artsfavoritovend> builder)
        {    
            builder.ToTable("artsfavoritovend", "dbo");
            builder.HasKey(x => x.id).HasName("PK_artsfavoritovend").IsClustered();
            // The database does not generate id, so each new row must be given a unique id before
            // it is saved.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.vendedorID).HasColumnName(@"vendedorID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            builder.Property(x => x.articuloID).HasColumnName(@"articuloID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();


            // Relationships
            builder.HasOne(a => a.articulo).WithMany(b => b.artsfavoritovend).HasForeignKey(c => c.articuloID).HasConstraintName("FK_artsfavoritovend_articulo").OnDelete(DeleteBehavior.ClientSetNull);
            // ClientSetNull, used on all three links, gives the database constraints no cascade
            // action, so deleting a referenced row does not delete its favourite rows in the
            // database.
            builder.HasOne(a => a.empresa).WithMany(b => b.artsfavoritovend).HasForeignKey(c => c.empresaID).HasConstraintName("FK_artsfavoritovend_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tercero).WithMany(b => b.artsfavoritovend).HasForeignKey(c => c.vendedorID).HasConstraintName("FK_artsfavoritovend_tercerovendedor").OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
