/*
 * Maps nomina to the table nomina in the th schema rather than dbo, keyed by a short code that the
 * caller supplies. Each row links to up to six other entities: empresa, periocidadnomina and
 * tercero are required, while areacosto, grupoctas and ccosto are optional. None of these
 * constraints cascade deletes in the database.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping{
    public class nominaMap : IEntityTypeConfiguration<nomina>
    {
        public void Configure(EntityTypeBuilder<nomina> builder)
        {
            builder.ToTable("nomina", "th");
            builder.HasKey(x => x.codigo).HasName("PK_nomina").IsClustered(true);
            // ValueGeneratedNever makes EF send the key exactly as set, so every new row needs its
            // own code of at most three characters, such as "001"; a repeated code is rejected by
            // the primary key.
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(3)").ValueGeneratedNever().HasMaxLength(3).IsRequired();
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(50)").HasMaxLength(50).IsRequired();
            // String foreign key into tercero, so the value must match an existing tercero key and
            // fit in 20 characters.
            builder.Property(x => x.patronalID).HasColumnName("patronalID").HasColumnType("nvarchar(20)").HasMaxLength(20).IsRequired();
            builder.Property(x => x.periocidadnominaID).HasColumnName("periocidadnominaID").HasColumnType("int").IsRequired();
            // Holds a single character; this mapping does not restrict which characters are
            // allowed.
            builder.Property(x => x.estado).HasColumnName("estado").HasColumnType("nvarchar(1)").HasMaxLength(1).IsRequired();
            // This key and the next two accept null, so a nomina can be saved without an
            // areacosto, grupoctas or ccosto.
            builder.Property(x => x.areacostoID).HasColumnName("areacostoID").HasColumnType("nvarchar(6)").HasMaxLength(6).IsRequired(false);
            builder.Property(x => x.grupoctasID).HasColumnName("grupoctasID").HasColumnType("nvarchar(6)").HasMaxLength(6).IsRequired(false);
            builder.Property(x => x.ccostoID).HasColumnName("ccostoID").HasColumnType("nvarchar(6)").HasMaxLength(6).IsRequired(false);
            builder.Property(x => x.grupo).HasColumnName("grupo").HasColumnType("nvarchar(30)").HasMaxLength(30).IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.HasOne(a => a.areacosto).WithMany(b => b.nominas).HasForeignKey(c => c.areacostoID).HasConstraintName("FK_nomina_areacosto").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.ccosto).WithMany(b => b.nominas).HasForeignKey(c => c.ccostoID).HasConstraintName("FK_nomina_ccosto").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.nominas).HasForeignKey(c => c.empresaID).HasConstraintName("FK_nomina_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.grupoctas).WithMany(b => b.nominas).HasForeignKey(c => c.grupoctasID).HasConstraintName("FK_nomina_grupoctas").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.periocidadnomina).WithMany(b => b.nominas).HasForeignKey(c => c.periocidadnominaID).HasConstraintName("FK_nomina_periocidadnomina").OnDelete(DeleteBehavior.ClientSetNull);
            // Links through patronalID rather than a column named after tercero, and ClientSetNull
            // means a tercero still referenced here cannot be deleted in the database.
            builder.HasOne(a => a.tercero).WithMany(b => b.nominas).HasForeignKey(c => c.patronalID).HasConstraintName("FK_nomina_tercero").OnDelete(DeleteBehavior.ClientSetNull);
            // Unique on nombre alone, without empresaID, so two companies cannot each have a
            // nomina with the same name; the second insert fails.
            builder.HasIndex(x => x.nombre).HasName("IX_nombre").IsUnique();
        }
    }
}
