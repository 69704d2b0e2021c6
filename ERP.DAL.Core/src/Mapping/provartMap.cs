/*
 * Maps the provart entity onto the dbo.provart table for Entity Framework Core, fixing each
 * column's name, SQL type, nullability and length. EF Core runs Configure while it builds the
 * model, so edits here change the model and any migrations made from it, not a single query. The
 * method also links provart to its articulo, empresa, tariva and tercero principals through named
 * foreign keys. It allows at most one row for any pair of articuloID and proveedorID.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class provartMap : IEntityTypeConfiguration<provart>
    {
        public void Configure(EntityTypeBuilder<provart> builder)
        {
            builder.ToTable("provart", "dbo");
            // The key is the clustered index, so rows are stored in id order.
            builder.HasKey(x => x.id)
                .IsClustered().HasName("PK_provart");
            // SQL Server fills id on insert, starting at 1 and adding 1 per row, so the first rows
            // get 1, 2, 3 and any value set before saving is not used.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            // HasMaxLength repeats the nvarchar length so EF knows the 35 and 20 character limits
            // for these key strings.
            builder.Property(x => x.articuloID).HasColumnName(@"articuloID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);
            builder.Property(x => x.proveedorID).HasColumnName(@"proveedorID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            builder.Property(x => x.refprovee).HasColumnName(@"refprovee").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.fecha).HasColumnName(@"fecha").HasColumnType("date").IsRequired(false);
            // Each numeric(15,2) column keeps two decimals and up to 13 integer digits, so its
            // largest value is 9999999999999.99; here the cost and discount columns may be null.
            builder.Property(x => x.vrcosto).HasColumnName(@"vrcosto").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.vrcosto2).HasColumnName(@"vrcosto2").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.pdtoc1).HasColumnName(@"pdtoc1").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.pdtoc2).HasColumnName(@"pdtoc2").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.pdtoc3).HasColumnName(@"pdtoc3").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.pdtof1).HasColumnName(@"pdtof1").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.pdtof2).HasColumnName(@"pdtof2").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.pdtof3).HasColumnName(@"pdtof3").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.fechadesde).HasColumnName(@"fechadesde").HasColumnType("date").IsRequired();
            builder.Property(x => x.fechahasta).HasColumnName(@"fechahasta").HasColumnType("date").IsRequired();
            builder.Property(x => x.activo).HasColumnName(@"activo").HasColumnType("bit").IsRequired();
            builder.Property(x => x.datosextra).HasColumnName(@"datosextra").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.despachodirecto).HasColumnName(@"despachodirecto").HasColumnType("bit").IsRequired();
            // Unlike the other costs, vrcostoflete is required, so a row always has a freight
            // cost, if only zero.
            builder.Property(x => x.vrcostoflete).HasColumnName(@"vrcostoflete").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.tarivafleteID).HasColumnName(@"tarivafleteID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            // No OnDelete is given and articuloID is required, so EF's default for a required
            // relationship, cascade delete, applies to provart rows when their articulo is
            // deleted.
            builder.HasOne(a => a.articulo).WithMany(b => b.provarts).HasForeignKey(c => c.articuloID).HasConstraintName(@"FK_provart_articulo");
            // ClientSetNull leaves the database constraint without a cascade and has EF null the
            // foreign key only on provart rows it is tracking when the principal is deleted.
            builder.HasOne(a => a.empresa).WithMany(b => b.provarts).HasForeignKey(c => c.empresaID).HasConstraintName(@"FK_provart_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tariva).WithMany(b => b.provarts).HasForeignKey(c => c.tarivafleteID).HasConstraintName(@"FK_provart_tariva").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tercero).WithMany(b => b.provarts).HasForeignKey(c => c.proveedorID).HasConstraintName(@"FK_provart_tercero").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasIndex(x => x.id).HasName("IX_provart");
            // This unique index rejects a second row with the same articuloID and proveedorID.
            builder.HasIndex(x => new { x.articuloID, x.proveedorID }).HasName("IXU_provart_articuloproveedor").IsUnique();
        }
    }
}
