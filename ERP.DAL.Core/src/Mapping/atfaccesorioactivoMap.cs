/*
 * Configures how Entity Framework Core maps the atfaccesorioactivo entity, an accessory attached
 * to an asset, onto the dbo.atfaccesorioactivo table. Configure runs while EF Core builds its
 * model. It declares the column types and which columns are nullable, links each row to an asset
 * and a company, and enforces two uniqueness rules through database indexes.
 */
namespace ERP.DAL.Core.Mapping
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using ERP.Entities;

    public class atfaccesorioactivoMap : IEntityTypeConfiguration<atfaccesorioactivo>
    {
        public void Configure(EntityTypeBuilder<atfaccesorioactivo> builder)
        {
            builder.ToTable("atfaccesorioactivo", "dbo");
            builder.HasKey(x => x.id).HasName("PK_atfaccesorioactivo").IsClustered();

            // The id is a bigint identity seeded at 1 with a step of 1, so the database generates
            // it on insert.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.activoID).HasColumnName(@"activoID").HasColumnType("bigint").IsRequired();
            builder.Property(x => x.numaccesorio).HasColumnName(@"numaccesorio").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            builder.Property(x => x.aumentavidautil).HasColumnName(@"aumentavidautil").HasColumnType("bit").IsRequired();
            builder.Property(x => x.añomodelo).HasColumnName(@"añomodelo").HasColumnType("int").IsRequired(false);
            // numeric(12,2) holds up to 10 digits before the decimal point and 2 after, for
            // example 9999999999.99 at most; larger values fail when saved.
            builder.Property(x => x.cantidad).HasColumnName(@"cantidad").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.vrcostounit).HasColumnName(@"vrcostounit").HasColumnType("numeric(12,2)").IsRequired();
            // The total is stored as its own required column, and nothing in this mapping derives
            // it from cantidad and vrcostounit.
            builder.Property(x => x.vrcostototal).HasColumnName(@"vrcostototal").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.codigobarras).HasColumnName(@"codigobarras").HasColumnType("nvarchar(22)").IsRequired(false).HasMaxLength(22);
            builder.Property(x => x.fabricante).HasColumnName(@"fabricante").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            // The date column type keeps only the calendar day, so any time of day on the property
            // is not stored.
            builder.Property(x => x.fechaadquisicion).HasColumnName(@"fechaadquisicion").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.modelo).HasColumnName(@"modelo").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.ultinventariofisico).HasColumnName(@"ultinventariofisico").HasColumnType("date").IsRequired(false);
            // nvarchar(max) has no length limit, which is why no HasMaxLength is set here.
            builder.Property(x => x.observacion).HasColumnName(@"observacion").HasColumnType("nvarchar(max)").IsRequired(false);

            // ClientSetNull leaves delete handling to the application: EF nulls the key only on
            // tracked accessories and the database cascades nothing.
            builder.HasOne(a => a.atfactivo).WithMany(b => b.atfaccesorioactivos).HasForeignKey(c => c.activoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfaccesorioactivo_atfactivo");
            builder.HasOne(a => a.empresa).WithMany(b => b.atfaccesorioactivos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfaccesorioactivo_empresa");

            // A barcode may appear only once per company.
            builder.HasIndex(x => new { x.codigobarras, x.empresaID }).IsUnique().HasName("IX_atfaccesorioactivo_codigobarras");
            // Accessory numbers need only be unique within one asset and company, so the same
            // number can repeat on a different asset.
            builder.HasIndex(x => new { x.numaccesorio, x.activoID, x.empresaID }).IsUnique().HasName("IX_atfaccesorioactivo_numaccesorio");
        }
    }
}
