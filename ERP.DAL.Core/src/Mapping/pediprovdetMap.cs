/*
 * Maps the pediprovdet entity, one detail line of a pediprov, to dbo.pediprovdet for Entity
 * Framework Core. It fixes the fixed-point precision of its quantities and costs and links it to
 * articulo, empresa, pediprov and tariva. EF Core calls Configure during model building, and the
 * types set here decide how values are rounded and stored. The link to pediprov is the only one
 * that cascades on delete; the other three are declared ClientSetNull.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;


namespace ERP.DAL.Core.Mapping
{
    public class pediprovdetMap : IEntityTypeConfiguration<pediprovdet>
    {
        public void Configure(EntityTypeBuilder<pediprovdet> builder)
        {


            #region PrimaryKey
            builder.ToTable("pediprovdet", "dbo");
            builder.HasKey(x => x.id).HasName("PK_pediprovdet").IsClustered();
            #endregion

            #region Columns

            // Identity column seeded at 1 with increment 1; the database generates the value and
            // EF reads it back after the insert.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(seed: 1, increment: 1);
            builder.Property(x => x.pediprovID).HasColumnName("pediprovID").HasColumnType("int").IsRequired();
            builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);
            builder.Property(x => x.presentacion).HasColumnName("presentacion").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.factorpres).HasColumnName("factorpres").HasColumnType("int").IsRequired();
            // numeric(15,4) keeps 11 digits before the point and 4 after, so a value such as
            // 12345678901.1234 fits. A fifth decimal is rounded by SQL Server when stored.
            builder.Property(x => x.cantidadpres).HasColumnName("cantidadpres").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.cantidadpressugerida).HasColumnName("cantidadpressugerida").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.minimo).HasColumnName("minimo").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.maximo).HasColumnName("maximo").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.cantpromvta).HasColumnName("cantpromvta").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.cantventaneta).HasColumnName("cantventaneta").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.saldocant).HasColumnName("saldocant").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            // numeric(12,2) allows 10 integer digits and 2 decimals, for example 9999999999.99.
            // The same precision is used for vrcostoflete.
            builder.Property(x => x.vrcostounit).HasColumnName("vrcostounit").HasColumnType("numeric(12,2)").IsRequired();
            // bodegaID, proveedorID, presentaembalajeID and presentacionID get no relationship in
            // this method, so only their type, length and nullability are configured here.
            builder.Property(x => x.bodegaID).HasColumnName("bodegaID").HasColumnType("nvarchar(6)").IsRequired().HasMaxLength(6);
            builder.Property(x => x.presentaembalajeID).HasColumnName("presentaembalajeID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.saldocantembalaje).HasColumnName("saldocantembalaje").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.proveedorID).HasColumnName("proveedorID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            builder.Property(x => x.datosextra).HasColumnName("datosextra").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.despachodirecto).HasColumnName("despachodirecto").HasColumnType("bit").IsRequired();
            builder.Property(x => x.presentacionID).HasColumnName("presentacionID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.vrcostoflete).HasColumnName("vrcostoflete").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.tarivafleteID).HasColumnName("tarivafleteID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            #endregion
            
            #region Relationships
            // With ClientSetNull the database constraint takes no action on delete. EF only clears
            // the foreign key on tracked dependents when the articulo, empresa or tariva is
            // removed.
            builder.HasOne(a => a.articulo).WithMany(b => b.pediprovdets)
                   .HasForeignKey(c => c.articuloID).OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_pediprovdet_articulo");

            builder.HasOne(a => a.empresa).WithMany(b => b.pediprovdets)
                   .HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_pediprovdet_empresa");

            // No OnDelete is given and pediprovID is a required int, so EF Core's default for a
            // required relationship applies: Cascade. Deleting a pediprov therefore also deletes
            // its pediprovdet rows.
            builder.HasOne(a => a.pediprov).WithMany(b => b.pediprovdets)
                   .HasForeignKey(c => c.pediprovID)
                   .HasConstraintName("FK_pediprovdet_pediprov");

            // The tariva navigation is keyed by the optional tarivafleteID column, so a line with
            // no freight tax rate simply leaves it null.
            builder.HasOne(a => a.tariva).WithMany(b => b.pediprovdets)
                   .HasForeignKey(c => c.tarivafleteID).OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_pediprovdet_tarivaID");
            #endregion
        }
    }
}
