/*
 * Maps the itcontab entity onto the dbo.itcontab SQL Server table for Entity Framework Core. It
 * sets column names and SQL types, which columns may be null, string length limits, the identity
 * key, a row-version concurrency token, nine relationships and a set of indexes. EF Core calls
 * Configure while it builds the model. InitializePartial runs last, so a companion partial class
 * can add rules that override anything set here.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public partial class itcontabMap : IEntityTypeConfiguration<ERP.Entities.itcontab>
    {
        	public void Configure(EntityTypeBuilder<ERP.Entities.itcontab> builder)
        	{
            builder.ToTable("itcontab", "dbo");
            // IsClustered is a SQL Server-specific setting that makes the primary key the
            // clustered index, so rows are stored in id order.
            builder.HasKey(x => x.id).IsClustered().HasName("PK_itcontab");
            // Identity seed 1 and step 1 mean the first inserted row gets id 1 and the next gets
            // id 2. EF omits id from the INSERT and reads back the value the database generated.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.documentID).HasColumnName("documentID").HasColumnType("int").IsRequired();
            builder.Property(x => x.orden).HasColumnName("orden").HasColumnType("int").IsRequired();
            builder.Property(x => x.cuentaID).HasColumnName("cuentaID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            // numeric(15,4) allows 15 digits with 4 after the point, so 11 before it, for example
            // 12345678901.2345. The (15,2) amounts below allow 13 integer digits.
            builder.Property(x => x.cantidad).HasColumnName("cantidad").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.debito).HasColumnName("debito").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.credito).HasColumnName("credito").HasColumnType("numeric(15,2)").IsRequired();
            // IsRequired(false) makes the column nullable. A null terceroID means the line has no
            // related tercero row.
            builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.ccostoID).HasColumnName("ccostoID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.docrelaID).HasColumnName("docrelaID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.cuotadocr).HasColumnName("cuotadocr").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired(false).HasMaxLength(35);
            builder.Property(x => x.bodegaID).HasColumnName("bodegaID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            // @base is the C# escape for the keyword base. The database column itself is named
            // plain base.
            builder.Property(x => x.@base).HasColumnName("base").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.detalle).HasColumnName("detalle").HasColumnType("nvarchar(300)").IsRequired(false).HasMaxLength(300);
            builder.Property(x => x.ref1).HasColumnName("ref1").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.ref2).HasColumnName("ref2").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.ref3).HasColumnName("ref3").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.auto).HasColumnName("auto").HasColumnType("bit").IsRequired();
            builder.Property(x => x.concilia).HasColumnName("concilia").HasColumnType("bit").IsRequired();
            // IsRowVersion makes this an 8-byte concurrency token that SQL Server sets on every
            // insert and update. EF puts the original value in the WHERE clause of each UPDATE and
            // DELETE. If no row matches, EF throws DbUpdateConcurrencyException instead of
            // overwriting another writer's change.
            builder.Property(x => x.versionfila).HasColumnName("versionfila").HasColumnType("timestamp(8)").IsFixedLength().IsRequired().HasMaxLength(8).IsRowVersion();
            builder.Property(x => x.presentacion).HasColumnName("presentacion").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.factorpres).HasColumnName("factorpres").HasColumnType("int").IsRequired();
            builder.Property(x => x.itemsID).HasColumnName("itemsID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.base2).HasColumnName("base2").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.nodeduc).HasColumnName("nodeduc").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.areadatosID).HasColumnName("areadatosID").HasColumnType("int").IsRequired();
            builder.Property(x => x.costerror).HasColumnName("costerror").HasColumnType("smallint").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.itfpagoID).HasColumnName("itfpagoID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.valorex).HasColumnName("valorex").HasColumnType("numeric(14,4)").IsRequired(false);
            builder.Property(x => x.tipoimpexogena).HasColumnName("tipoimpexogena").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            // ClientSetNull leaves the database constraint without cascade. On delete of a
            // principal, EF changes only the foreign keys of tracked dependents, and the database
            // rejects deletes that would orphan untracked rows. The same behavior is used for all
            // nine relationships.
            builder
                .HasOne(a => a.areadatos)
                .WithMany(b => b.itcontabs)
                .HasForeignKey(c => c.areadatosID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itcontab_areadatos");
            builder
                .HasOne(a => a.articulo)
                .WithMany(b => b.itcontabs)
                .HasForeignKey(c => c.articuloID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itcontab_articulo");
            builder
                .HasOne(a => a.bodega)
                .WithMany(b => b.itcontabs)
                .HasForeignKey(c => c.bodegaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itcontab_bodega");
            builder
                .HasOne(a => a.ccosto)
                .WithMany(b => b.itcontabs)
                .HasForeignKey(c => c.ccostoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itcontab_ccosto");
            builder
                .HasOne(a => a.cuenta)
                .WithMany(b => b.itcontabs)
                .HasForeignKey(c => c.cuentaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itcontab_cuenta");
            builder
                .HasOne(a => a.documento)
                .WithMany(b => b.itcontabs)
                .HasForeignKey(c => c.documentID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itcontab_document");
            // docrelaID is a second, optional link with its own inverse collection,
            // itcontabsdocrela. It stays distinct from the documentID relationship above.
            builder
                .HasOne(a => a.documentorela)
                .WithMany(b => b.itcontabsdocrela)
                .HasForeignKey(c => c.docrelaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itcontab_documentr");
            // The inverse collection on empresa is named itcontab, in the singular, unlike the
            // other inverse collections.
            builder
                .HasOne(a => a.empresa)
                .WithMany(b => b.itcontab)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itcontab_empresa");
            builder
                .HasOne(a => a.tercero)
                .WithMany(b => b.itcontabs)
                .HasForeignKey(c => c.terceroID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itcontab_tercero");
            // None of these indexes calls IsUnique, so each allows duplicate values.
            builder.HasIndex(x => x.articuloID).HasName("IX_articuloID");
            // In a composite index the first column leads. This index can serve lookups by
            // articuloID alone or by articuloID plus cuentaID, but not by cuentaID alone.
            builder.HasIndex(x => new { x.articuloID, x.cuentaID }).HasName("IX_articuloID_cuentaID");
            // This index supports filters on cuentaID, then terceroID, then ccostoID, in that
            // order of columns.
            builder.HasIndex(x => new { x.cuentaID, x.terceroID, x.ccostoID }).HasName("IX_cuen_terce_ccost");
            builder.HasIndex(x => x.cuentaID).HasName("IX_cuentaID");
            builder.HasIndex(x => x.documentID).HasName("IX_documentID_FK");
            builder.HasIndex(x => x.docrelaID).HasName("IX_itcontab_docrela2ID");
            // This index pairs docrelaID with documentID. It sits beside the single-column
            // docrelaID index on the line above.
            builder.HasIndex(x => new { x.docrelaID, x.documentID }).HasName("IX_itcontab_docrelaID");
            builder.HasIndex(x => x.ref1).HasName("IX_itcontab_ref1");
            builder.HasIndex(x => new { x.cuentaID, x.ref2 }).HasName("IX_itcontab_ref2");
            builder.HasIndex(x => new { x.terceroID, x.empresaID }).HasName("IX_terceroID");
        		// Called after every rule above, so settings made in InitializePartial take
        		// precedence over those made here.
        		this.InitializePartial(builder);
        }
        /// <summary>
        /// This is a partial method with no body here. If no other part of the class implements it,
        /// the compiler removes both the declaration and the call.
        /// </summary>
        partial void InitializePartial(EntityTypeBuilder<ERP.Entities.itcontab> builder);
    }
}
