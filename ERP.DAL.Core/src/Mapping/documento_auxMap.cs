/*
 * Maps the documento_aux entity onto the SQL Server table dbo.documento_aux for Entity Framework
 * Core. It sets the exact column types, nullability and lengths, and an identity primary key. It
 * also sets a row-version column that EF uses as a concurrency check. Twenty-two optional or
 * required references to other entities are declared, each with its own inverse collection and
 * named constraint. Three indexes finish the mapping, one of them unique over tipo and numero.
 * None of this runs per query: EF applies these fluent calls when it builds the model for a
 * context that registers this configuration.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

/// <summary>
/// Holds no state; it only implements IEntityTypeConfiguration, so its Configure method receives
/// the builder for documento_aux.
/// </summary>
public class documento_auxMap : IEntityTypeConfiguration<documento_aux>
    {
		/// <summary>
		/// The property block comes first, then relations, then indexes. Each call adds to the same
		/// builder, and EF checks the whole model only after Configure returns.
		/// </summary>
		public void Configure(EntityTypeBuilder<documento_aux> builder)
        {  
			#region DBPROPERTIES
			          // The schema is given explicitly, so the mapping stays on dbo even if a
			          // context sets a different default schema.
			          builder.ToTable("documento_aux", "dbo");
            // The key constraint has its own explicit name, so generated migrations use this name
            // instead of the PK_ convention based on the table name.
            builder.HasKey(x => x.id).HasName("PK_document_aux");
            // The identity starts at 1 and increments by 1. Because the value is generated on add,
            // EF leaves id out of the INSERT and reads the new value back into the entity after
            // SaveChanges.
            builder.Property(x => x.id).IsRequired().HasColumnName("id").HasColumnType("int").UseIdentityColumn(1, 1)
                .ValueGeneratedOnAdd();
            // tipo is also the foreign key to tipodoc and the first column of the unique index at
            // the end, so its 4-character limit applies to all three uses.
            builder.Property(x => x.tipo).IsRequired().HasColumnName("tipo").HasColumnType("nvarchar(4)").HasMaxLength(4);
            builder.Property(x => x.numero).IsRequired().HasColumnName("numero").HasColumnType("nvarchar(10)").HasMaxLength(10);
            // Mapped as date, so only the calendar date is stored and any time of day on the
            // property is lost on save.
            builder.Property(x => x.fecha).IsRequired().HasColumnName("fecha").HasColumnType("date");
            builder.Property(x => x.anulado).IsRequired().HasColumnName("anulado").HasColumnType("bit");
            // observac has no HasMaxLength, to match nvarchar(max); observac2 further down is
            // capped at 1000.
            builder.Property(x => x.observac).IsRequired(false).HasColumnName("observac").HasColumnType("nvarchar(max)");
            builder.Property(x => x.numexterno).IsRequired(false).HasColumnName("numexterno").HasColumnType("nvarchar(20)").HasMaxLength(20);
            builder.Property(x => x.vendedorID).IsRequired(false).HasColumnName("vendedorID").HasColumnType("nvarchar(20)").HasMaxLength(20);
            builder.Property(x => x.cobradorID).IsRequired(false).HasColumnName("cobradorID").HasColumnType("nvarchar(20)").HasMaxLength(20);
            builder.Property(x => x.terceroID1).IsRequired(false).HasColumnName("terceroID1").HasColumnType("nvarchar(20)").HasMaxLength(20);
            // numeric(15,2) allows 13 digits before the point and 2 after, so the largest value is
            // 9,999,999,999,999.99; the same type is used through vrbomberil.
            builder.Property(x => x.vrtotal).IsRequired().HasColumnName("vrtotal").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vriva).IsRequired().HasColumnName("vriva").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrretef).IsRequired().HasColumnName("vrretef").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrretei).IsRequired().HasColumnName("vrretei").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrreteic).IsRequired().HasColumnName("vrreteic").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrfletes).IsRequired().HasColumnName("vrfletes").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vripocon).IsRequired().HasColumnName("vripocon").HasColumnType("numeric(15,2)");
            builder.Property(x => x.pretefte).IsRequired().HasColumnName("pretefte").HasColumnType("numeric(15,2)");
            builder.Property(x => x.preteiva).IsRequired().HasColumnName("preteiva").HasColumnType("numeric(15,2)");
            builder.Property(x => x.preteica).IsRequired().HasColumnName("preteica").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrsubtotal).IsRequired().HasColumnName("vrsubtotal").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrexcento).IsRequired().HasColumnName("vrexcento").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrgravado).IsRequired().HasColumnName("vrgravado").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrdto).IsRequired().HasColumnName("vrdto").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrbomberil).IsRequired().HasColumnName("vrbomberil").HasColumnType("numeric(15,2)");
            // docrela1ID and docrela2ID are nullable ints that back the docrela1 and docrela2
            // relations declared below.
            builder.Property(x => x.docrela1ID).IsRequired(false).HasColumnName("docrela1ID").HasColumnType("int");
            builder.Property(x => x.docrela2ID).IsRequired(false).HasColumnName("docrela2ID").HasColumnType("int");
            builder.Property(x => x.fecha1).IsRequired(false).HasColumnName("fecha1").HasColumnType("date");
            builder.Property(x => x.fecha2).IsRequired(false).HasColumnName("fecha2").HasColumnType("date");
            builder.Property(x => x.logusucreo).IsRequired(false).HasColumnName("logusucreo").HasColumnType("nvarchar(25)").HasMaxLength(25);
            // The log columns use datetime, unlike the date-only fecha columns, so they keep the
            // time of day.
            builder.Property(x => x.logfecreo).IsRequired(false).HasColumnName("logfecreo").HasColumnType("datetime");
            builder.Property(x => x.logpcname).IsRequired(false).HasColumnName("logpcname").HasColumnType("nvarchar(25)").HasMaxLength(25);
            // As a row version, SQL Server fills this 8-byte value on every insert and update. EF
            // adds the original value to the WHERE clause of each UPDATE and DELETE. If no row
            // matches because another writer changed it, SaveChanges throws
            // DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila).IsRequired().IsRowVersion().IsFixedLength().HasColumnName("versionfila").HasColumnType("timestamp(8)").HasMaxLength(8);
            builder.Property(x => x.logusumodi).IsRequired(false).HasColumnName("logusumodi").HasColumnType("nvarchar(25)").HasMaxLength(25);
            builder.Property(x => x.logpcnamemodi).IsRequired(false).HasColumnName("logpcnamemodi").HasColumnType("nvarchar(25)").HasMaxLength(25);
            builder.Property(x => x.logfemodi).IsRequired(false).HasColumnName("logfemodi").HasColumnType("datetime");
            builder.Property(x => x.imputado).IsRequired().HasColumnName("imputado").HasColumnType("bit");
            builder.Property(x => x.ccostoID).IsRequired(false).HasColumnName("ccostoID").HasColumnType("nvarchar(6)").HasMaxLength(6);
            builder.Property(x => x.bodegaID).IsRequired(false).HasColumnName("bodegaID").HasColumnType("nvarchar(6)").HasMaxLength(6);
            builder.Property(x => x.bodega2ID).IsRequired(false).HasColumnName("bodega2ID").HasColumnType("nvarchar(6)").HasMaxLength(6);
            builder.Property(x => x.zonaID).IsRequired(false).HasColumnName("zonaID").HasColumnType("nvarchar(3)").HasMaxLength(3);
            builder.Property(x => x.tareteID).IsRequired(false).HasColumnName("tareteID").HasColumnType("nvarchar(3)").HasMaxLength(3);
            builder.Property(x => x.tarete_ivaID).IsRequired(false).HasColumnName("tarete_ivaID").HasColumnType("nvarchar(3)").HasMaxLength(3);
            builder.Property(x => x.taricaID).IsRequired(false).HasColumnName("taricaID").HasColumnType("nvarchar(3)").HasMaxLength(3);
            builder.Property(x => x.fecharecibe).IsRequired(false).HasColumnName("fecharecibe").HasColumnType("datetime");
            builder.Property(x => x.fechaentrega).IsRequired(false).HasColumnName("fechaentrega").HasColumnType("datetime");
            builder.Property(x => x.fechaconfirma).IsRequired(false).HasColumnName("fechaconfirma").HasColumnType("date");
            // sincronizado is a required bit, while costeado and revisado are nullable bits, so
            // their properties can hold null as a third state.
            builder.Property(x => x.sincronizado).IsRequired().HasColumnName("sincronizado").HasColumnType("bit");
            builder.Property(x => x.costeado).IsRequired(false).HasColumnName("costeado").HasColumnType("bit");
            builder.Property(x => x.conceptoID).IsRequired(false).HasColumnName("conceptoID").HasColumnType("nvarchar(3)").HasMaxLength(3);
            builder.Property(x => x.grupovendID).IsRequired(false).HasColumnName("grupovendID").HasColumnType("nvarchar(8)").HasMaxLength(8);
            builder.Property(x => x.grupocobraID).IsRequired(false).HasColumnName("grupocobraID").HasColumnType("nvarchar(8)").HasMaxLength(8);
            builder.Property(x => x.observac2).IsRequired(false).HasColumnName("observac2").HasColumnType("nvarchar(1000)").HasMaxLength(1000);
            builder.Property(x => x.logfecreopkt).IsRequired(false).HasColumnName("logfecreopkt").HasColumnType("datetime");
            builder.Property(x => x.revisado).IsRequired(false).HasColumnName("revisado").HasColumnType("bit");
            builder.Property(x => x.repvendID).IsRequired(false).HasColumnName("repvendID").HasColumnType("nvarchar(20)").HasMaxLength(20);
            builder.Property(x => x.msjreqaprobcomer).IsRequired(false).HasColumnName("msjreqaprobcomer").HasColumnType("nvarchar(250)").HasMaxLength(250);
            builder.Property(x => x.transportaID).IsRequired(false).HasColumnName("transportaID").HasColumnType("nvarchar(20)").HasMaxLength(20);
            builder.Property(x => x.codeudorID).IsRequired(false).HasColumnName("codeudorID").HasColumnType("nvarchar(20)").HasMaxLength(20);
            builder.Property(x => x.taretecreeID).IsRequired(false).HasColumnName("taretecreeID").HasColumnType("nvarchar(3)").HasMaxLength(3);
            // vrretecree uses numeric(12,2), smaller than the other amounts: its largest value is
            // 9,999,999,999.99.
            builder.Property(x => x.vrretecree).IsRequired().HasColumnName("vrretecree").HasColumnType("numeric(12,2)");
            // areadatosID, empresaID and tipo are the only non-nullable foreign keys. A row can't
            // be saved without valid values for them, and they can't be set to null when their
            // principal is deleted.
            builder.Property(x => x.areadatosID).IsRequired().HasColumnName("areadatosID").HasColumnType("int");
            builder.Property(x => x.numimpre).IsRequired().HasColumnName("numimpre").HasColumnType("int");
            builder.Property(x => x.geocoordenadas).IsRequired(false).HasColumnName("geocoordenadas").HasColumnType("nvarchar(50)").HasMaxLength(50);
            builder.Property(x => x.empresaID).IsRequired().HasColumnName("empresaID").HasColumnType("int");

			#endregion

			#region RELATIONS
			 
            // Each relation uses ClientSetNull, so the database constraint has no cascade action.
            // For tracked dependents with a nullable key, EF sets the key to null before deleting
            // the principal. Rows here with a required key must be reassigned or removed first.
            builder.HasOne(a => a.areadatos).WithMany(b => b.documento_aux).HasForeignKey(c => c.areadatosID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_aux_areadatos");
            // bodegaID and bodega2ID are two separate relationships, each with its own inverse
            // collection. That keeps EF from merging them into one relationship.
            builder.HasOne(a => a.bodega_bodegaID).WithMany(b => b.documento_aux_bodegaID).HasForeignKey(c => c.bodegaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_bodega");
            builder.HasOne(a => a.bodega2).WithMany(b => b.documento_aux_bodega2ID).HasForeignKey(c => c.bodega2ID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_bodega1");
            builder.HasOne(a => a.ccosto).WithMany(b => b.documento_aux).HasForeignKey(c => c.ccostoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_ccosto");
            // cobrador, and vendedor further down, each have their own inverse collection on the
            // principal side, so the two references stay distinct.
            builder.HasOne(a => a.cobrador).WithMany(b => b.documento_aux_cobradorID).HasForeignKey(c => c.cobradorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_cobradorID");
            builder.HasOne(a => a.codeudor).WithMany(b => b.documento_aux_codeudorID).HasForeignKey(c => c.codeudorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_aux_codeudor");
            builder.HasOne(a => a.concepto).WithMany(b => b.documento_aux).HasForeignKey(c => c.conceptoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_concepto");
            // The two related-document references follow the same pattern as the two bodega ones,
            // each paired with its own collection.
            builder.HasOne(a => a.docrela1).WithMany(b => b.documento_aux_docrela1ID).HasForeignKey(c => c.docrela1ID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_docrela1");
            builder.HasOne(a => a.docrela2).WithMany(b => b.documento_aux_docrela2ID).HasForeignKey(c => c.docrela2ID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_docrela2");
            builder.HasOne(a => a.empresa).WithMany(b => b.documento_aux).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_aux_empresa");
            // grupocobra and grupovend likewise map to separate collections on the principal, with
            // constraint names kept exactly as given here.
            builder.HasOne(a => a.grupocobra).WithMany(b => b.documento_aux_grupocobraID).HasForeignKey(c => c.grupocobraID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_grupotercobra");
            builder.HasOne(a => a.grupovend).WithMany(b => b.documento_aux_grupovendID).HasForeignKey(c => c.grupovendID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_grupotervende");
            builder.HasOne(a => a.repvend).WithMany(b => b.documento_aux_repvendID).HasForeignKey(c => c.repvendID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_tercerorepvend");
            // The withholding-type references tarete_iva, tarete_tareteID, taretecree and tarica
            // are all optional and keyed by 3-character codes.
            builder.HasOne(a => a.tarete_iva).WithMany(b => b.documento_aux_tarete_ivaID).HasForeignKey(c => c.tarete_ivaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_tarete_iva");
            builder.HasOne(a => a.tarete_tareteID).WithMany(b => b.documento_aux_tareteID).HasForeignKey(c => c.tareteID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_tarete");
            builder.HasOne(a => a.taretecree).WithMany(b => b.documento_aux_taretecreeID).HasForeignKey(c => c.taretecreeID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_aux_taretecree");
            builder.HasOne(a => a.tarica).WithMany(b => b.documento_aux).HasForeignKey(c => c.taricaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_tarica");
            // The navigation tercero_terceroID1 is keyed by the column terceroID1.
            builder.HasOne(a => a.tercero_terceroID1).WithMany(b => b.documento_aux_terceroID1).HasForeignKey(c => c.terceroID1).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_tercero");
            // The key here is a string: tipo must match the principal key of tipodoc in type and
            // length for the constraint to hold.
            builder.HasOne(a => a.tipodoc).WithMany(b => b.documento_aux).HasForeignKey(c => c.tipo).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_tipodoc");
            builder.HasOne(a => a.transporta).WithMany(b => b.documento_aux_transportaID).HasForeignKey(c => c.transportaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_aux_transporta");
            builder.HasOne(a => a.vendedor).WithMany(b => b.documento_aux_vendedorID).HasForeignKey(c => c.vendedorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_vendedorID");
            // Last relation; zonaID is a 3-character optional key like conceptoID.
            builder.HasOne(a => a.zona).WithMany(b => b.documento_aux).HasForeignKey(c => c.zonaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_aux_zona");

			#endregion
			
			#region INDEXES 
			
			// A non-unique index on the creation timestamp; because the column is nullable, many
			// rows may share a null value.
			builder.HasIndex(x => x.logfecreo).HasName("cluster_logfecreo");
            // A non-unique index on the bit column sincronizado.
            builder.HasIndex(x => x.sincronizado).HasName("IX_sincronizado");
            // The database rejects a second row with the same pair. For example, inserting tipo
            // "AB" with numero "7" when that pair exists fails in SaveChanges with a
            // DbUpdateException. The same tipo with numero "8" is accepted.
            builder.HasIndex(x => new {x.tipo, x.numero}).HasName("IX_tipo_numero").IsUnique(true);
			
			#endregion
		}

    }
