/*
 * Tells Entity Framework Core how pdatipodocgrupo rows are stored in dbo.pdatipodocgrupo,
 * including the key, three foreign-key columns, their relationships and a composite unique index.
 * EF Core runs Configure while it builds the model, and both query translation and generated
 * migrations read these settings.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;


namespace ERP.DAL.Core.Mapping
{
    public class pdatipodocgrupoMap : IEntityTypeConfiguration<pdatipodocgrupo>
    {
        public void Configure(EntityTypeBuilder<pdatipodocgrupo> builder)
        {


            #region PrimaryKey
            builder.ToTable("pdatipodocgrupo", "dbo");
            builder.HasKey(x => x.id).HasName("PK_pdatipodocgrupo").IsClustered();
            #endregion

            #region Columns

            // The identity starts at 1 and steps by 1, so the database assigns ids 1, 2, 3 and so
            // on, and EF reads each value back after the insert.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(seed: 1, increment: 1);
            builder.Property(x => x.pdaID).HasColumnName("pdaID").HasColumnType("nvarchar(4)").IsRequired().HasMaxLength(4);
            builder.Property(x => x.tipodocgrupoID).HasColumnName("tipodocgrupoID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            #endregion
            
            #region Relationships
            // With ClientSetNull the database constraint has no cascade. When the principal is
            // deleted, EF only nulls the foreign key on dependents it is already tracking.
            builder.HasOne(a => a.empresa).WithMany(b => b.pdatipodocgrupos)
                   .HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_pdatipodocgrupo_empresa");

            builder.HasOne(a => a.pda).WithMany(b => b.pdatipodocgrupos)
                   .HasForeignKey(c => c.pdaID).OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_pdatipodocgrupo_pda");

            builder.HasOne(a => a.tipodocgrupo).WithMany(b => b.pdatipodocgrupos)
                   .HasForeignKey(c => c.tipodocgrupoID).OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_pdatipodocgrupo_tipodocgrupo");
            #endregion

            #region Indexes
            // Because tipodocgrupoID is nullable, the SQL Server provider filters this unique
            // index to non-null values. One pda may therefore have several rows with no group, but
            // each pda and group pair can appear only once.
            builder.HasIndex(x => new {  x.pdaID, x.tipodocgrupoID }).HasName("IX_pdatipodocgrupo").IsUnique();
            #endregion
        }
    }
}
