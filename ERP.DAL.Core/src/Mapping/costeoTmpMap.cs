/*
 * Maps costeoTmp to the costeoTmp table in the dbo schema. It has an identity key, required
 * documentID, articuloID and empresaID columns, two nullable numeric(12,2) cost columns, an index
 * on documentID and a required link to empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class costeoTmpMap : IEntityTypeConfiguration<costeoTmp>
    {
        public void Configure(EntityTypeBuilder<costeoTmp> builder)
        {
            // table
            builder.ToTable("costeoTmp", "dbo");

            // PK
            builder
                .HasKey(x => x.id)
                .IsClustered()
                .HasName("PK_costeoTmp");

            builder
                .Property(x => x.id)
                .UseIdentityColumn()
                .HasColumnType("int")
                .HasColumnName("id")
                .IsRequired();

            // documentID is a plain required int with no relationship configured here. The
            // non-unique IX_documentID index declared below lets many rows share one document and
            // supports lookups by it.
            builder
                .Property(x => x.documentID)
                .HasColumnType("int")
                .HasColumnName("documentID")
                .IsRequired();

            builder
                .Property(x => x.articuloID)
                .HasColumnType("nvarchar(35)")
                .HasColumnName("articuloID")
                .IsRequired()
                .HasMaxLength(35);

            // numeric(12,2) allows 10 integer digits and 2 decimals, so the largest value is
            // 9999999999.99. Both cost columns are nullable, so a row may hold neither value.
            builder
                .Property(x => x.costopromanterior)
                .HasColumnType("numeric(12,2)")
                .HasColumnName("costopromanterior")
                .IsRequired(false);

            builder
                .Property(x => x.costopromnuevo)
                .HasColumnType("numeric(12,2)")
                .HasColumnName("costopromnuevo")
                .IsRequired(false);

            // Since empresaID is required and ClientSetNull adds no cascade to
            // FK_costeoTmp_empresa, an empresa cannot be deleted while costeoTmp rows still
            // reference it.
            builder
                .Property(x => x.empresaID)
                .HasColumnType("int")
                .HasColumnName("empresaID")
                .IsRequired();

            // indexes
            builder
                .HasIndex(x => x.documentID)
                .HasName("IX_documentID");

            // foreign keys
            builder
                .HasOne(a => a.empresa)
                .WithMany(b => b.costeotmps)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_costeoTmp_empresa");

        }
    }
}
