/*
 * Maps coddiancatalogonombrevalor rows. Each row belongs to a coddian row and a company, may link
 * to a formatodian, and carries a name, a code and a date range. Both dates are plain date
 * columns, so any time of day is dropped on save.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class coddiancatalogonombrevalorMap : IEntityTypeConfiguration<coddiancatalogonombrevalor>
    {
        public void Configure(EntityTypeBuilder<coddiancatalogonombrevalor> builder)
        {
            builder.ToTable("coddiancatalogonombrevalor", "dbo");
            builder.HasKey(x => x.id).HasName("PK_coddiancatalogonombrevalor").IsClustered();

            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            // codigo allows up to ten characters, wider than the four-character coddian.codigo.
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
            builder.Property(x => x.coddianID).HasColumnName("coddianID").HasColumnType("int").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.formatoID).HasColumnName("formatoID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.grupo).HasColumnName("grupo").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(150)").IsRequired().HasMaxLength(150);
            builder.Property(x => x.fechadesde).HasColumnName("fechadesde").HasColumnType("date").IsRequired();
            builder.Property(x => x.fechahasta).HasColumnName("fechahasta").HasColumnType("date").IsRequired();

            // coddianID is required and uses ClientSetNull. EF cannot null this key on tracked
            // catalog rows, so those rows must be removed before their coddian is deleted.
            builder.HasOne(a => a.coddian).WithMany(b => b.coddiancatalogonombrevalores).HasForeignKey(c => c.coddianID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_coddiancatalogonombrevalor_coddian");
            builder.HasOne(a => a.empresa).WithMany(b => b.coddiancatalogonombrevalores).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_coddiancatalogonombrevalor_empresa");
            builder.HasOne(a => a.formatodian).WithMany(b => b.coddiancatalogonombrevalores).HasForeignKey(c => c.formatoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_coddiancatalogonombrevalor_formatodian");
            // Only the full eight-column tuple is unique. The same codigo and nombre under one
            // coddian may appear again when any other column differs, such as a different
            // fechadesde or grupo.
            builder.HasIndex(x => new { x.coddianID, x.empresaID, x.formatoID, x.grupo, x.nombre, x.fechadesde, x.fechahasta, x.codigo }).HasName("IX_coddiancatalogonombrevalor").IsUnique();
        }
    }
}
