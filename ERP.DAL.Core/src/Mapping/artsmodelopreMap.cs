/*
 * Maps the artsmodelopre entity to dbo.artsmodelopre for Entity Framework Core. Each row ties a
 * modeloprecio to two numeric factors, two flags and optional references to articulo, grupo,
 * linea, marca, bodega, listprecio and areadatos. A unique index over modelopreID and the six code
 * columns allows only one row per combination within a model; areadatosID is not part of that
 * index. The required link to modeloprecio deletes on cascade, while every optional link uses
 * ClientSetNull.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class artsmodelopreMap : IEntityTypeConfiguration<artsmodelopre>
    {
        public void Configure(EntityTypeBuilder<artsmodelopre> builder)
        {    
            builder.ToTable("artsmodelopre", "dbo");
            builder.HasKey(x => x.id).HasName("PK_artsmodelopre").IsClustered();
            // The database assigns id through an identity column on insert, so new entities should
            // leave it unset.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.modelopreID).HasColumnName(@"modelopreID").HasColumnType("int").IsRequired();
            // numeric(8,2) keeps two decimal places and at most six integer digits, so factor and
            // factor2 cannot hold values beyond 999999.99 in magnitude.
            builder.Property(x => x.factor).HasColumnName(@"factor").HasColumnType("numeric(8,2)").IsRequired();
            // The columns from here through listprecioID are nullable, so a row can leave any of
            // them unset; each is capped at the length declared for it.
            builder.Property(x => x.articuloID).HasColumnName(@"articuloID").HasColumnType("nvarchar(35)").IsRequired(false).HasMaxLength(35);
            builder.Property(x => x.grupoID).HasColumnName(@"grupoID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.lineaID).HasColumnName(@"lineaID").HasColumnType("nvarchar(7)").IsRequired(false).HasMaxLength(7);
            builder.Property(x => x.marcaID).HasColumnName(@"marcaID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.bodegaID).HasColumnName(@"bodegaID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.listprecioID).HasColumnName(@"listprecioID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            // excluir and tomarputilidadprecio are required bit columns, so every row must store a
            // value for each.
            builder.Property(x => x.excluir).HasColumnName(@"excluir").HasColumnType("bit").IsRequired();
            builder.Property(x => x.factor2).HasColumnName(@"factor2").HasColumnType("numeric(8,2)").IsRequired();
            // areadatosID is an optional int key with its own relationship below, but it does not
            // take part in the unique index.
            builder.Property(x => x.areadatosID).HasColumnName(@"areadatosID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.tomarputilidadprecio).HasColumnName(@"tomarputilidadprecio").HasColumnType("bit").IsRequired();


            // Indexes
            builder.HasIndex(x => new { x.modelopreID, x.articuloID, x.bodegaID, x.grupoID, x.lineaID, x.marcaID, x.listprecioID }).IsUnique(true).HasName("IX_artsmodelopre");


            // Relationships
            builder.HasOne(a => a.areadatos).WithMany(b => b.artsmodelopres).HasForeignKey(c => c.areadatosID).HasConstraintName("FK_artsmodelopre_areadatos").OnDelete(DeleteBehavior.ClientSetNull);
            // On these optional links, ClientSetNull gives the database constraint no cascade
            // action, and EF sets the key to null only on dependents it is tracking when the
            // referenced row is deleted.
            builder.HasOne(a => a.articulo).WithMany(b => b.artsmodelopres).HasForeignKey(c => c.articuloID).HasConstraintName("FK_artsmodelopre_articulo").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.bodega).WithMany(b => b.artsmodelopres).HasForeignKey(c => c.bodegaID).HasConstraintName("FK_artsmodelopre_bodega").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.grupo).WithMany(b => b.artsmodelopres).HasForeignKey(c => c.grupoID).HasConstraintName("FK_artsmodelopre_grupo").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.linea).WithMany(b => b.artsmodelopres).HasForeignKey(c => c.lineaID).HasConstraintName("FK_artsmodelopre_linea").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.listprecio).WithMany(b => b.artsmodelopres).HasForeignKey(c => c.listprecioID).HasConstraintName("FK_artsmodelopre_listprecio").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.marca).WithMany(b => b.artsmodelopres).HasForeignKey(c => c.marcaID).HasConstraintName("FK_artsmodelopre_marca").OnDelete(DeleteBehavior.ClientSetNull);
            // No OnDelete is set, so the EF Core default for a required foreign key applies:
            // cascade, meaning that deleting a modeloprecio deletes its artsmodelopre rows.
            builder.HasOne(a => a.modeloprecio).WithMany(b => b.artsmodelopres).HasForeignKey(c => c.modelopreID).HasConstraintName("FK_artsmodelopre_modeloprecio");
        }
    }
}
