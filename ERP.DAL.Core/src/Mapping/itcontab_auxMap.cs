/*
 * Maps the itcontab_aux entity onto the dbo.itcontab_aux table for Entity Framework Core. It sets
 * column names and SQL types, nullability, the identity key and a row-version concurrency token.
 * It also ties the row to nine related entities and indexes the documentID column. Everything is
 * declared inside Configure, which EF Core calls while building the model once this configuration
 * is applied to a context.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

namespace ERP.DAL.Core.Mapping
{//mapeando el onjeto itcontab_aux
    public class itcontab_auxMap : IEntityTypeConfiguration<itcontab_aux>
    {

        /// <summary>
        /// Each builder call only records metadata, so the order of calls does not change the
        /// model; the key and properties could be declared in any order before the relationships
        /// that reuse them.
        /// </summary>
        public void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<itcontab_aux> builder)
        {
            builder.ToTable("itcontab_aux", "dbo");
            // The primary key is named PK_itcontab_aux and marked clustered, so SQL Server stores
            // rows in id order.
            builder.HasKey(x => x.id).HasName("PK_itcontab_aux").IsClustered();
            // The database generates id on insert, so a new entity keeps its default id until
            // SaveChanges reads back the identity value.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().UseIdentityColumn().ValueGeneratedOnAdd();
            builder.Property(x => x.documentID).HasColumnName("documentID").HasColumnType("int").IsRequired();
            builder.Property(x => x.orden).HasColumnName("orden").HasColumnType("int").IsRequired();
            builder.Property(x => x.cuentaID).HasColumnName("cuentaID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            // numeric(15,4) allows 11 digits before the point and 4 after, so a quantity such as
            // 12.34567 is stored with four decimals, as 12.3457.
            builder.Property(x => x.cantidad).HasColumnName("cantidad").HasColumnType("numeric(15,4)").IsRequired();
            // Debit, credit and both base columns use numeric(15,2): 13 integer digits and cents,
            // so 1234.567 is stored as 1234.57.
            builder.Property(x => x.debito).HasColumnName("debito").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.credito).HasColumnName("credito").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.ccostoID).HasColumnName("ccostoID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.docrelaID).HasColumnName("docrelaID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.cuotadocr).HasColumnName("cuotadocr").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired(false).HasMaxLength(35);
            builder.Property(x => x.bodegaID).HasColumnName("bodegaID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            // The @ prefix lets the C# keyword base be used as the property name; the column
            // itself is plain "base".
            builder.Property(x => x.@base).HasColumnName("base").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.detalle).HasColumnName("detalle").HasColumnType("nvarchar(300)").IsRequired(false).HasMaxLength(300);
            builder.Property(x => x.ref1).HasColumnName("ref1").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.ref2).HasColumnName("ref2").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.ref3).HasColumnName("ref3").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.auto).HasColumnName("auto").HasColumnType("bit").IsRequired();
            builder.Property(x => x.concilia).HasColumnName("concilia").HasColumnType("bit").IsRequired();
            // As a row version, versionfila is set by SQL Server on every write and is added to
            // the WHERE clause of EF updates and deletes; if another writer changed the row first,
            // SaveChanges throws DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila).HasColumnName("versionfila").HasColumnType("timestamp(8)").IsRequired().IsFixedLength().HasMaxLength(8).IsRowVersion();
            builder.Property(x => x.presentacion).HasColumnName("presentacion").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.factorpres).HasColumnName("factorpres").HasColumnType("int").IsRequired();
            // Unlike base, base2 and nodeduc may be NULL, so their entity properties must be
            // nullable types to hold that state.
            builder.Property(x => x.base2).HasColumnName("base2").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.nodeduc).HasColumnName("nodeduc").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.areadatosID).HasColumnName("areadatosID").HasColumnType("int").IsRequired();
            builder.Property(x => x.tdr).HasColumnName("tdr").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.numdocr).HasColumnName("numdocr").HasColumnType("nvarchar(10)").IsRequired(false).HasMaxLength(10);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            // ClientSetNull gives the database constraint no cascade action; EF Core only clears
            // the foreign key on dependents it is tracking when the principal is deleted.
            builder.HasOne(a => a.areadatos).WithMany(b => b.itcontab_aux).HasForeignKey(c => c.areadatosID).HasConstraintName("FK_itcontab_aux_areadatos").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.articulo).WithMany(b => b.itcontab_aux).HasForeignKey(c => c.articuloID).HasConstraintName("FK_itcontab_aux_articulo").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.bodega).WithMany(b => b.itcontab_aux).HasForeignKey(c => c.bodegaID).HasConstraintName("FK_itcontab_aux_bodega").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.ccosto).WithMany(b => b.itcontab_aux).HasForeignKey(c => c.ccostoID).HasConstraintName("FK_itcontab_aux_ccosto").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.cuenta).WithMany(b => b.itcontab_aux).HasForeignKey(c => c.cuentaID).HasConstraintName("FK_itcontab_aux_cuenta").OnDelete(DeleteBehavior.ClientSetNull);
            // Two separate links reach documents: docrelaID is an optional reference through the
            // documento navigation, while the required documentID below belongs to documento_aux.
            builder.HasOne(a => a.documento).WithMany(b => b.itcontab_aux).HasForeignKey(c => c.docrelaID).HasConstraintName("FK_itcontab_aux_documentr").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.documento_aux).WithMany(b => b.itcontab_aux).HasForeignKey(c => c.documentID).HasConstraintName("FK_itcontab_aux_document").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.itcontab_aux).HasForeignKey(c => c.empresaID).HasConstraintName("FK_itcontab_aux_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tercero).WithMany(b => b.itcontab_aux).HasForeignKey(c => c.terceroID).HasConstraintName("FK_itcontab_aux_tercero").OnDelete(DeleteBehavior.ClientSetNull);
            // The non-unique index supports fetching all lines of one document by documentID; many
            // rows may share the same value.
            builder.HasIndex(x => x.documentID).HasName("IX_itcontab_aux_documentID");
        }

    }
}
