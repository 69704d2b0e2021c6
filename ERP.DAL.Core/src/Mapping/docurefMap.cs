/*
 * Maps the docuref entity to the dbo.docuref table through EF Core's fluent API. Each row holds a
 * name, type and URL with the reference columns reftabla, refid and refstrid, a company key and an
 * orden value.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class docurefMap : IEntityTypeConfiguration<docuref>
    {
        public void Configure(EntityTypeBuilder<docuref> builder)
        {
            builder.ToTable("docuref", "dbo");

            // SQL Server generates the key as an identity that starts at 1 and steps by 1. New
            // rows leave id unset, and EF Core reads the value back after SaveChanges.
            builder.HasKey(x => x.id).IsClustered(true).HasName("PK_docuref");
            builder.Property(x => x.id).IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1).HasColumnName("id").HasColumnType("bigint");
            builder.Property(x => x.empresaID).IsRequired().HasColumnName("empresaID").HasColumnType("int");
            builder.Property(x => x.reftabla).IsRequired().HasColumnName("reftabla").HasColumnType("int");
            builder.Property(x => x.refid).IsRequired().HasColumnName("refid").HasColumnType("bigint");
            builder.Property(x => x.refstrid).IsRequired(false).HasMaxLength(50).HasColumnName("refstrid").HasColumnType("nvarchar(50)");
            builder.Property(x => x.nombre).IsRequired(false).HasMaxLength(50).HasColumnName("nombre").HasColumnType("nvarchar(50)");
            builder.Property(x => x.tipo).IsRequired(false).HasMaxLength(50).HasColumnName("tipo").HasColumnType("nvarchar(50)");
            builder.Property(x => x.url).IsRequired(false).HasMaxLength(1000).HasColumnName("url").HasColumnType("nvarchar(1000)");
            builder.Property(x => x.orden).IsRequired().HasColumnName("orden").HasColumnType("int");

            // ClientSetNull puts no cascade on the database foreign key. Deleting a company that
            // still has docuref rows is left for the database to reject.
            builder.HasOne(a => a.empresa).WithMany(b => b.docuref).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_docuref_empresa");

            // The unique index covers all six columns, so one name can repeat for the same
            // referenced record and company only with a different orden.
            builder.HasIndex(x => new { x.refstrid, x.refid, x.reftabla, x.nombre, x.empresaID, x.orden }).IsUnique().HasName("IX_docuref_ref_rec_nom");
        }
    }
}
