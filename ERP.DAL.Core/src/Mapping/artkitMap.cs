/*
 * Maps artkit onto dbo.artkit. Each row places an article inside a kit with a quantity and a
 * value, and also links a base variant, an optional presentation and the company. Configure
 * declares the columns and then five relationships, and every one of them except the kit
 * relationship uses ClientSetNull.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
	public class artkitMap : IEntityTypeConfiguration<artkit>
    {
        #region Configure
        public void Configure(EntityTypeBuilder<artkit> builder)
        {
            builder.ToTable("artkit", "dbo");
            builder.HasKey(x => x.id).HasName("PK_artkit").IsClustered();
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").UseIdentityColumn().IsRequired().ValueGeneratedOnAdd();
            builder.Property(x => x.kitID).HasColumnName("kitID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);
            builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);
            // decimal(15,4) keeps 11 integer digits and 4 decimals, so a quantity of 12.34567 is
            // stored as 12.3457; valor, at decimal(12,2), keeps 10 integer digits and 2 decimals.
            builder.Property(x => x.cantidad).HasColumnName("cantidad").HasColumnType("decimal(15,4)").IsRequired();
            builder.Property(x => x.descripcion).HasColumnName("descripcion").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.presentacionID).HasColumnName("presentacionID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.valor).HasColumnName("valor").HasColumnType("decimal(12,2)").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.articulobasevarianteID).HasColumnName("articulobasevarianteID").HasColumnType("bigint").IsRequired();
            // These last four columns are nullable, two nvarchar(25) texts and two datetime
            // values, so a row can be saved without any of them.
            builder.Property(x => x.creadopor).HasColumnName("creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fcreo).HasColumnName("fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName("modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);

            builder.HasOne(a => a.articulo).WithMany(b => b.artkits_articuloID).HasForeignKey(c => c.articuloID).HasConstraintName("FK_artkit_articulo").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.articulobase).WithMany(b => b.artkits).HasForeignKey(c => c.articulobasevarianteID).HasConstraintName("FK_artkit_articulobasevariante").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.artkits).HasForeignKey(c => c.empresaID).HasConstraintName("FK_artkit_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            // No OnDelete is given here, so EF's default for a required foreign key applies:
            // cascade, which means deleting the kit article also deletes its artkit rows.
            builder.HasOne(a => a.kit).WithMany(b => b.artkits_kitID).HasForeignKey(c => c.kitID).HasConstraintName("FK_artkit_kit");
            // presentacionID is a nullable int, so this relationship is optional, and
            // ClientSetNull clears it on tracked rows when their presentation is deleted.
            builder.HasOne(a => a.presentacion).WithMany(b => b.artkits).HasForeignKey(c => c.presentacionID).HasConstraintName("FK_artkit_presentacion").OnDelete(DeleteBehavior.ClientSetNull);
        }
        #endregion
    }
}
