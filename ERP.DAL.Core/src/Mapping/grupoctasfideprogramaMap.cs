/*
 * Maps grupoctasfideprograma onto dbo.grupoctasfideprograma for Entity Framework Core, linking an
 * empresa, a grupoctas and a fideprograma to two account references. A surrogate identity id is
 * the key, while a unique index over the five business columns stops the same combination from
 * being stored twice.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class grupoctasfideprogramaMap : IEntityTypeConfiguration<grupoctasfideprograma>
    {
        public void Configure(EntityTypeBuilder<grupoctasfideprograma> builder)
        {
            // Table & Column Mappings
            builder.ToTable("grupoctasfideprograma", "dbo");
            builder.HasKey(x => x.id).HasName("PK_grupoctasfideprograma").IsClustered();

            // UseIdentityColumn(1, 1) makes id a SQL Server identity that starts at 1 and rises by
            // 1, so the first row gets 1 and the next gets 2. ValueGeneratedOnAdd tells EF to
            // leave id unset on insert and read the generated value back after SaveChanges.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().UseIdentityColumn(1, 1).ValueGeneratedOnAdd();
            // empresaID leads the unique index IXU_grupoctasfideprograma_grupoctasprograma
            // declared below. A second row with the same empresaID, grupoctasID, programaID and
            // both account IDs is rejected by the database, but changing just one account makes a
            // distinct row that is allowed.
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.grupoctasID).HasColumnName("grupoctasID").HasColumnType("nvarchar(6)").IsRequired().HasMaxLength(6);
            builder.Property(x => x.programaID).HasColumnName("programaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.ctacostoinventariotransitoID).HasColumnName("ctacostoinventariotransitoID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            builder.Property(x => x.ctacostoventaprovisionadoID).HasColumnName("ctacostoventaprovisionadoID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired();

            // Relationships
            builder.HasOne(a => a.ctacostoinventariotransito).WithMany(b => b.grupoctasfideprogramas_ctacostoinventariotransitoID).HasForeignKey(c => c.ctacostoinventariotransitoID).HasConstraintName("FK_grupoctasfideprograma_costoinventariotransito").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.ctacostoventaprovisionado).WithMany(b => b.grupoctasfideprogramas_ctacostoventaprovisionadoID).HasForeignKey(c => c.ctacostoventaprovisionadoID).HasConstraintName("FK_grupoctasfideprograma_costoventaprovisionado").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.grupoctasfideprogramas).HasForeignKey(c => c.empresaID).HasConstraintName("FK_grupoctasfideprograma_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            // The fideprograma navigation uses programaID as its foreign key, the one relationship
            // here whose key name differs from its navigation's name.
            builder.HasOne(a => a.fideprograma).WithMany(b => b.grupoctasfideprogramas).HasForeignKey(c => c.programaID).HasConstraintName("FK_grupoctasfideprograma_fideprograma").OnDelete(DeleteBehavior.ClientSetNull);
            // Every relationship uses ClientSetNull with required keys, so the database enforces
            // them without cascading. Deleting a referenced row that this table still points to
            // fails.
            builder.HasOne(a => a.grupoctas).WithMany(b => b.grupoctasfideprogramas).HasForeignKey(c => c.grupoctasID).HasConstraintName("FK_grupoctasfideprograma_grupoctas").OnDelete(DeleteBehavior.ClientSetNull);

            // Indices
            builder.HasIndex(x => new { x.empresaID, x.grupoctasID, x.programaID, x.ctacostoinventariotransitoID, x.ctacostoventaprovisionadoID }).IsUnique().HasName("IXU_grupoctasfideprograma_grupoctasprograma");
        }
    }
}
