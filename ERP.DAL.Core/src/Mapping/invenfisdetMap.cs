/*
 * Maps invenfisdet onto dbo.invenfisdet for Entity Framework Core. Each row belongs to one
 * invenfis, one articulo and one empresa, and optionally to one bodega. Quantities use fixed-point
 * numeric columns, and two of them are written by the database rather than by EF. Non-unique
 * indexes on articuloID and invenfisID allow many rows per articulo and per invenfis.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;

namespace ERP.DAL.Core.Mapping
{
    public class invenfisdetMap : IEntityTypeConfiguration<invenfisdet>
    {
        public void Configure(EntityTypeBuilder<invenfisdet> builder)
        {
             builder.ToTable("invenfisdet", "dbo");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_invenfisdet");
		    builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
		    builder.Property(x => x.invenfisID).HasColumnName(@"invenfisID").HasColumnType("int").IsRequired();
		    // String key of the related articulo, at most 35 characters; it must match an existing
		    // articulo row or the FK_invenfisdet_articulo constraint rejects the insert.
		    builder.Property(x => x.articuloID).HasColumnName(@"articuloID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);
		    builder.Property(x => x.presentacion).HasColumnName(@"presentacion").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
		    // numeric(15,4) keeps four decimals and up to 11 integer digits, so the largest value
		    // is 99999999999.9999.
		    builder.Property(x => x.cantidadpres).HasColumnName(@"cantidadpres").HasColumnType("numeric(15,4)").IsRequired();
		    builder.Property(x => x.factorpres).HasColumnName(@"factorpres").HasColumnType("int").IsRequired();
		    // ValueGeneratedOnAddOrUpdate: EF leaves cantidad out of INSERT and UPDATE statements
		    // and reloads it after saving, so a value set in code is not stored.
		    builder.Property(x => x.cantidad).HasColumnName(@"cantidad").HasColumnType("numeric(15,4)").IsRequired(false).ValueGeneratedOnAddOrUpdate();
		    builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
		    builder.Property(x => x.cantidadund).HasColumnName(@"cantidadund").HasColumnType("numeric(15,4)").IsRequired();
		    // Same handling as cantidad: the database supplies cantidadtot and EF reads it back.
		    builder.Property(x => x.cantidadtot).HasColumnName(@"cantidadtot").HasColumnType("numeric(15,4)").IsRequired(false).ValueGeneratedOnAddOrUpdate();
		    // Two decimals here, unlike the numeric(15,4) quantities, so a unit cost keeps two
		    // decimal places.
		    builder.Property(x => x.costounit).HasColumnName(@"costounit").HasColumnType("numeric(15,2)").IsRequired();
		    builder.Property(x => x.existencia).HasColumnName(@"existencia").HasColumnType("numeric(15,4)").IsRequired();
		    // Optional: a null bodegaID leaves the row without a bodega, and the bodega
		    // relationship is then unset.
		    builder.Property(x => x.bodegaID).HasColumnName(@"bodegaID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
		    builder.Property(x => x.impre).HasColumnName(@"impre").HasColumnType("bit").IsRequired();
		    builder.Property(x => x.cantfalta).HasColumnName(@"cantfalta").HasColumnType("numeric(15,4)").IsRequired();
		    builder.Property(x => x.cantsobra).HasColumnName(@"cantsobra").HasColumnType("numeric(15,4)").IsRequired();
		    builder.Property(x => x.cantdif).HasColumnName(@"cantdif").HasColumnType("numeric(15,4)").IsRequired();
            // Foreign keys
            builder.HasOne(a => a.articulo).WithMany(b => b.invenfisdets).HasForeignKey(c => c.articuloID).HasConstraintName("FK_invenfisdet_articulo").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.bodega).WithMany(b => b.invenfisdets).HasForeignKey(c => c.bodegaID).HasConstraintName("FK_invenfisdet_bodega").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.invenfisdets).HasForeignKey(c => c.empresaID).HasConstraintName("FK_invenfisdet_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.invenfis).WithMany(b => b.invenfisdets).HasForeignKey(c => c.invenfisID).HasConstraintName("FK_invenfisdet_invenfis").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasIndex(x => x.articuloID).HasName("IX_articuloID");
            builder.HasIndex(x => x.invenfisID).HasName("IX_invenfisID");
        }
    }

}
