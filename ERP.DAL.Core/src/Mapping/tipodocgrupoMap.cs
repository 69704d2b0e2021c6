/*
 * Maps the tipodocgrupo entity to the dbo.tipodocgrupo SQL Server table for Entity Framework Core,
 * with a six-character code supplied by the caller, a required name, a required empresa link and
 * four optional audit columns.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class tipodocgrupoMap : IEntityTypeConfiguration<tipodocgrupo>
    {
        public void Configure(EntityTypeBuilder<tipodocgrupo> builder)
        {
            builder.ToTable("tipodocgrupo", "dbo");
            builder.HasKey(x => x.codigo)
                .HasName("PK_tipodocgrupo")
                .IsClustered(true);

            // The nvarchar(6) type and HasMaxLength(6) state the same limit, so change both
            // together to keep the schema and EF Core's length checks in agreement.
            builder.Property(x => x.codigo)
                .HasColumnName("codigo")
                .HasColumnType("nvarchar(6)")
                .IsRequired()
                .HasMaxLength(6)
                .ValueGeneratedNever();

            builder.Property(x => x.nombre)
                .HasColumnName("nombre")
                .HasColumnType("nvarchar(50)")
                .IsRequired()
                .HasMaxLength(50);

            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired();

            // The creadopor/fcreo and modifipor/fupdate pairs are all nullable, and nothing in
            // this mapping fills them, so rows can be saved without them.
            builder.Property(x => x.creadopor)
                .HasColumnName("creadopor")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25);

            // datetime is the older SQL Server type, so stored times are rounded to its precision
            // of about 3 milliseconds.
            builder.Property(x => x.fcreo)
                .HasColumnName("fcreo")
                .HasColumnType("datetime")
                .IsRequired(false);

            builder.Property(x => x.modifipor)
                .HasColumnName("modifipor")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25);

            builder.Property(x => x.fupdate)
                .HasColumnName("fupdate")
                .HasColumnType("datetime")
                .IsRequired(false);

            // As in the tipocont mapping, the FK_tipodocgrupo_empresa constraint does not cascade
            // deletes in the database.
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.tipodocgrupos)
                .HasForeignKey(c => c.empresaID)
                .HasConstraintName("FK_tipodocgrupo_empresa")
                .OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
