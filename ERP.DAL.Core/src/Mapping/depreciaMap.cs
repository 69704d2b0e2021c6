/*
 * Maps the deprecia entity onto the dbo.deprecia SQL Server table for Entity Framework Core. It
 * sets explicit column names, store types, lengths and nullability, an identity key and a
 * row-version concurrency token. It also declares twelve foreign-key relationships with named
 * constraints and two indexes. EF Core calls Configure while building the model for a context that
 * registers this configuration, so the names and types given here must match the existing schema.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class depreciaMap : IEntityTypeConfiguration<deprecia>
    {
        public void Configure(EntityTypeBuilder<deprecia> builder)
        {
            builder.ToTable("deprecia", "dbo");
            // IsClustered is a SQL Server setting, so the table rows are physically ordered by id.
            builder.HasKey(x => x.id).HasName("PK_deprecia").IsClustered(true);
            // The database assigns id on insert, starting at 1 and adding 1 per row. EF inserts
            // new entities without a value and reads the generated one back after SaveChanges.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired(true).UseIdentityColumn(seed: 1, increment: 1).ValueGeneratedOnAdd();
            // This is the only required account column, so every row must name a fixed-asset
            // account. It also leads the unique index at the end of Configure.
            builder.Property(x => x.ctaactivofijoID).HasColumnName("ctaactivofijoID").HasColumnType("nvarchar(15)").IsRequired(true).HasMaxLength(15);
            builder.Property(x => x.ctaajuID).HasColumnName("ctaajuID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.ctadepID).HasColumnName("ctadepID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.ctagastoID).HasColumnName("ctagastoID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.ctagasto2ID).HasColumnName("ctagasto2ID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.ctaajudepID).HasColumnName("ctaajudepID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.meses).HasColumnName("meses").HasColumnType("int").IsRequired(true);
            // A precision of 15 and scale of 2 leave 13 digits before the decimal point.
            builder.Property(x => x.vrsalva).HasColumnName("vrsalva").HasColumnType("numeric(15,2)").IsRequired(true);
            // Precision 6 with scale 2 allows at most four integer digits, so the largest value is
            // 9999.99; porcegas2 below has the same limit.
            builder.Property(x => x.psalva).HasColumnName("psalva").HasColumnType("numeric(6,2)").IsRequired(true);
            builder.Property(x => x.porcegas2).HasColumnName("porcegas2").HasColumnType("numeric(6,2)").IsRequired(true);
            builder.Property(x => x.ajusxter).HasColumnName("ajusxter").HasColumnType("bit").IsRequired(true);
            builder.Property(x => x.creadopor).HasColumnName("creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fcreo).HasColumnName("fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName("modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);
            // SQL Server changes this value on every update of the row. EF adds it to the WHERE
            // clause of updates and deletes, so a row changed by someone else since it was read
            // makes SaveChanges throw DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila).HasColumnName("versionfila").HasColumnType("timestamp(8)").IsRequired(true).IsFixedLength(true).HasMaxLength(8).IsRowVersion();
            builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.ccostoID).HasColumnName("ccostoID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.areadatosID).HasColumnName("areadatosID").HasColumnType("int").IsRequired(true);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired(true);
            builder.Property(x => x.metododeprecia).HasColumnName("metododeprecia").HasColumnType("int").IsRequired(true);
            builder.Property(x => x.librodepreciaID).HasColumnName("librodepreciaID").HasColumnType("bigint").IsRequired(true);
            // The nullable bigint makes the factor-consumption relationship optional.
            builder.Property(x => x.factorconsumoID).HasColumnName("factorconsumoID").HasColumnType("bigint").IsRequired(false);
            // Scale 4 keeps four decimal places, for example 1250.7500.
            builder.Property(x => x.consumoestimado).HasColumnName("consumoestimado").HasColumnType("numeric(15,4)").IsRequired(true);
            // With ClientSetNull the database constraint gets no cascade action; EF only nulls the
            // key on dependents it is tracking. For required keys such as areadatosID, empresaID
            // and librodepreciaID the key cannot be nulled, so the dependents must be removed or
            // reassigned before deleting the principal.
            builder.HasOne(a => a.areadatos).WithMany(b => b.deprecias).HasForeignKey(c => c.areadatosID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_deprecia_areadatos");
            builder.HasOne(a => a.atffactorconsumo).WithMany(b => b.deprecias).HasForeignKey(c => c.factorconsumoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_deprecia_atffactorconsumo");
            builder.HasOne(a => a.atflibrodeprecia).WithMany(b => b.deprecias).HasForeignKey(c => c.librodepreciaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_deprecia_atflibrodeprecia");
            builder.HasOne(a => a.ccosto).WithMany(b => b.deprecias).HasForeignKey(c => c.ccostoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_deprecia_ccosto");
            // Six relationships point at account entities, each with its own inverse collection,
            // so EF can keep them apart; sharing one collection would make them ambiguous.
            builder.HasOne(a => a.ctaactivofijo).WithMany(b => b.deprecias_ctaactivofijoID).HasForeignKey(c => c.ctaactivofijoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_deprecia_ctaactivofijoID");
            builder.HasOne(a => a.ctaaju).WithMany(b => b.deprecias_ctaajuID).HasForeignKey(c => c.ctaajuID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_deprecia_ctaajuID");
            builder.HasOne(a => a.ctaajudep).WithMany(b => b.deprecias_ctaajudepID).HasForeignKey(c => c.ctaajudepID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_deprecia_ctaajudepID");
            builder.HasOne(a => a.ctadep).WithMany(b => b.deprecias_ctadepID).HasForeignKey(c => c.ctadepID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_deprecia_ctadepID");
            builder.HasOne(a => a.ctagasto).WithMany(b => b.deprecias_ctagastoID).HasForeignKey(c => c.ctagastoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_deprecia_ctagastoID");
            builder.HasOne(a => a.ctagasto2).WithMany(b => b.deprecias_ctagasto2ID).HasForeignKey(c => c.ctagasto2ID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_deprecia_ctagasto2ID");
            builder.HasOne(a => a.empresa).WithMany(b => b.deprecias).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_deprecia_empresa");
            builder.HasOne(a => a.tercero).WithMany(b => b.deprecias).HasForeignKey(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_deprecia_tercero");
            // This index is not unique, so many rows may share one depreciation account.
            builder.HasIndex(x => x.ctadepID).HasName("IX_deprecia_ctadepID");
            // A fixed-asset account can appear at most once per depreciation book. Saving a second
            // row with the same ctaactivofijoID and librodepreciaID pair fails with a unique-key
            // violation.
            builder.HasIndex(x => new { x.ctaactivofijoID, x.librodepreciaID }).HasName("IX_deprecia_cuentaID").IsUnique(unique: true);
        }
    }
}
