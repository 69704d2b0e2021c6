/*
 * Maps rptdef to dbo.rptdef with an identity key, a required unbounded definicion text, a required
 * aliasx and predet flag, several optional descriptive columns, and two links, to empresa and to
 * tipodoc. Both links use nullable foreign keys, so a row can exist without either.
 */
using System.Data.Common;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class rptdefMap : IEntityTypeConfiguration<rptdef>
    {
        public void Configure(EntityTypeBuilder<rptdef> builder)
        {
            builder.ToTable(nameof(rptdef), "dbo");
            //Keys
            builder.HasKey(x => x.id).HasName("PK_rptdef").IsClustered(true);
            //Properties
            builder.Property(x => x.id).IsRequired(true).HasColumnName(nameof(rptdef.id)).HasColumnType(typeName: "int").ValueGeneratedOnAdd().UseIdentityColumn(1,1);
            // Unlike the other mappings shown here, empresaID is nullable, so a row may belong to
            // no company.
            builder.Property(x => x.empresaID).IsRequired(false).HasColumnName(nameof(rptdef.empresaID)).HasColumnType(typeName: "int");
            builder.Property(x => x.definicion).IsRequired(true).HasColumnName(nameof(rptdef.definicion)).HasColumnType(typeName: "nvarchar(max)");
            // tipodocID is a string of at most 4 characters and serves as the foreign key to
            // tipodoc, so its values must fit that key's type.
            builder.Property(x => x.tipodocID).IsRequired(false).HasMaxLength(4).HasColumnType(typeName: "nvarchar(4)").HasColumnName(nameof(rptdef.tipodocID));
            builder.Property(x => x.nombre).IsRequired(false).HasMaxLength(80).HasColumnType(typeName: "nvarchar(80)").HasColumnName(nameof(rptdef.nombre));
            builder.Property(x => x.infbase).IsRequired(false).HasMaxLength(30).HasColumnType(typeName: "nvarchar(30)").HasColumnName(nameof(rptdef.infbase));
            builder.Property(x => x.grupo).IsRequired(false).HasMaxLength(2).HasColumnType(typeName: "nvarchar(2)").HasColumnName(nameof(rptdef.grupo));
            // aliasx and predet are required, so every row needs an alias of up to 20 characters
            // and an explicit bit. No index here keeps predet unique per group or tipodoc.
            builder.Property(x => x.aliasx).IsRequired(true).HasMaxLength(20).HasColumnType(typeName: "nvarchar(20)").HasColumnName(nameof(rptdef.aliasx));
            builder.Property(x => x.predet).IsRequired(true).HasColumnName(nameof(rptdef.predet)).HasColumnType(typeName: "bit");

            //Relationships
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.rptdef).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_rptdef_empresa");
            // With ClientSetNull, deleting a tracked empresa or tipodoc makes EF Core set
            // empresaID or tipodocID to null on the tracked rptdef rows. The database constraints
            // themselves do not cascade.
            builder.HasOne(a => a.tipodoc)
                .WithMany(b => b.rptdef).HasForeignKey(c => c.tipodocID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_rptdef_tipodoc");
        }
    }
}
