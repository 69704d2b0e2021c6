/*
 * Maps the pediprov entity to dbo.pediprov for Entity Framework Core. It covers its identity key,
 * dates, flags and numeric settings, two optional-cascade relationships and a unique index on
 * nombre. EF Core applies Configure while building the model, and the column types declared here
 * are the ones generated migrations create. Only tipo, nombre, fecha, the bit flags, the int
 * settings and empresaID are NOT NULL; every other mapped column accepts null.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;


namespace ERP.DAL.Core.Mapping
{
    public class pediprovMap : IEntityTypeConfiguration<pediprov>
    {
        public void Configure(EntityTypeBuilder<pediprov> builder)
        {


            #region PrimaryKey
            builder.ToTable("pediprov", "dbo");
            // The clustered primary key orders the table physically by the identity id, which
            // starts at 1 and increases by 1 per insert.
            builder.HasKey(x => x.id).HasName("PK_pediprov").IsClustered();
            #endregion

            #region Columns

            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(seed: 1, increment: 1);
            builder.Property(x => x.fecha).HasColumnName("fecha").HasColumnType("date").IsRequired();
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(80)").IsRequired().HasMaxLength(80);
            builder.Property(x => x.primeravez).HasColumnName("primeravez").HasColumnType("bit").IsRequired();
            // The column is nullable, so a pediprov row may have no tercero at all. When it is
            // set, it must match a tercero key through FK_pediprov_tercero below.
            builder.Property(x => x.proveedorID).HasColumnName("proveedorID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.permuestradesde).HasColumnName("permuestradesde").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.permuestrahasta).HasColumnName("permuestrahasta").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.fsaldocanthasta).HasColumnName("fsaldocanthasta").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.metodosuge).HasColumnName("metodosuge").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.diaspronostico).HasColumnName("diaspronostico").HasColumnType("int").IsRequired();
            builder.Property(x => x.restarsaldoalsugerido).HasColumnName("restarsaldoalsugerido").HasColumnType("bit").IsRequired();
            builder.Property(x => x.calcmin).HasColumnName("calcmin").HasColumnType("int").IsRequired();
            builder.Property(x => x.calcmax).HasColumnName("calcmax").HasColumnType("int").IsRequired();
            // The varbinary(max) column has no length cap and may be null when nothing has been
            // saved.
            builder.Property(x => x.diseñogrid).HasColumnName("diseñogrid").HasColumnType("varbinary(max)").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("nvarchar(2)").IsRequired().HasMaxLength(2);
            builder.Property(x => x.datosextra).HasColumnName("datosextra").HasColumnType("nvarchar(max)").IsRequired(false);
            #endregion
            
            #region Relationships
            // ClientSetNull adds no cascade in the database. Deleting an empresa or tercero nulls
            // this foreign key only on pediprov rows the context is tracking.
            builder.HasOne(a => a.empresa).WithMany(b => b.pediprov)
                   .HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_pediprov_empresa");

            builder.HasOne(a => a.tercero).WithMany(b => b.pediprov)
                   .HasForeignKey(c => c.proveedorID).OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_pediprov_tercero");
            #endregion

            #region Indexes
            // The unique index rejects a second row with the same nombre, and SaveChanges then
            // fails with a DbUpdateException.
            builder.HasIndex(x => new {  x.nombre }).HasName("IX_pediprov_nombre").IsUnique();
            #endregion
        }
    }
}
