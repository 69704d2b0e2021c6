/*
 * Maps the logtransac entity to the dbo.logtransac table. It sets an identity bigint key, fixed
 * column types and lengths, a required link to empresa and two non-unique lookup indexes. EF Core
 * runs Configure when it builds the model, so edits here change the mapping and any migration
 * generated from it.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class logtransacMap : IEntityTypeConfiguration<logtransac>
    {

        public void Configure(EntityTypeBuilder<logtransac> builder)
        {
            builder.ToTable("logtransac", "dbo")
           .HasKey(x => x.id).HasName("PK_logtransac").IsClustered(true);
            // The database assigns id on insert, starting at 1 and adding 1 per row, so new
            // entities should leave it at its default value.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd()
            .UseIdentityColumn(seed: 1, increment: 1);
            // The string lengths are column limits enforced by SQL Server when saving, not checked
            // by EF beforehand, so a 26-character usuario fails at SaveChanges.
            builder.Property(x => x.usuario).HasColumnName(@"usuario").HasColumnType("nvarchar(25)").IsRequired().HasMaxLength(25);
            builder.Property(x => x.fechaoper).HasColumnName(@"fechaoper").HasColumnType("datetime").IsRequired();
            // Apart from id, only usuario, fechaoper, tipooper, empresaID and iserror are
            // required; every other column accepts null.
            builder.Property(x => x.tipooper).HasColumnName(@"tipooper").HasColumnType("nvarchar(2)").IsRequired().HasMaxLength(2);
            builder.Property(x => x.tipo).HasColumnName(@"tipo").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.numero).HasColumnName(@"numero").HasColumnType("nvarchar(10)").IsRequired(false).HasMaxLength(10);
            builder.Property(x => x.fechadoc).HasColumnName(@"fechadoc").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.terceroID).HasColumnName(@"terceroID").HasColumnType("nvarchar(12)").IsRequired(false).HasMaxLength(12);
            builder.Property(x => x.articuloID).HasColumnName(@"articuloID").HasColumnType("nvarchar(35)").IsRequired(false).HasMaxLength(35);
            builder.Property(x => x.logpcname).HasColumnName(@"logpcname").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.observa).HasColumnName(@"observa").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.iserror).HasColumnName(@"iserror").HasColumnType("bit").IsRequired();
            // ClientSetNull creates the foreign key without cascade, so the database does not
            // delete logtransac rows when their empresa is deleted.
            builder.HasOne(a => a.empresa).WithMany(b => b.logtransacs).HasConstraintName("FK_logtransac_empresa").HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull);
            // Column order matters: empresaID leads, so this index serves filters on company alone
            // or on company plus iserror, but not on iserror alone.
            builder.HasIndex(x => new { empresaID= x.empresaID, iserror = x.iserror }).HasName("IX_logtransac_iserror");
            // Non-unique, so many rows may share the same tipo and numero pair.
            builder.HasIndex(x => new { tipo = x.tipo, numero = x.numero }).HasName("IX_logtransac_tiponumero");
        }
    }
}
