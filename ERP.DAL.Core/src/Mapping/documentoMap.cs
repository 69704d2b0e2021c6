#pragma warning disable CS8981

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public partial class documentoMap : IEntityTypeConfiguration<ERP.Entities.documento>
    {
        /// <summary>
        /// Everything is declared against the builder and nothing touches the database here; the
        /// table name, column types and constraint names only reach SQL Server through migrations
        /// or generated scripts. A wrong column type still breaks queries at run time, because EF
        /// Core builds SQL and parameters from these settings.
        /// </summary>
        public void Configure(EntityTypeBuilder<ERP.Entities.documento> builder)
        {
            // Table and schema are given explicitly, so the table name comes from here, not from a
            // DbSet property name or the default schema.
            builder.ToTable("documento", "dbo");
            // The key constraint is named PK_document, not after the table, so a generated schema
            // matches the existing constraint name and no rename is scripted. Queries and Find use
            // id as the identity of each row.
            builder.HasKey(x => x.id).HasName("PK_document");

            // On insert EF Core leaves id out of the INSERT and reads the value SQL Server
            // generated back into the entity. With seed 1 and increment 1, the first row gets 1
            // and the next 2. Gaps can appear after rolled-back inserts.
            builder.Property(x => x.id).IsRequired().ValueGeneratedOnAdd().HasColumnName("id").HasColumnType("int").UseIdentityColumn(1, 1);
            // tipo is required and also serves as the foreign key to tipodoc further down, and as
            // the first column of the unique (tipo, numero) index. Its length must stay equal to
            // the key column it points at. HasColumnType fixes the SQL type, and HasMaxLength
            // gives EF Core the length it uses for this string's facets.
            builder.Property(x => x.tipo).IsRequired().HasMaxLength(4).HasColumnName("tipo").HasColumnType("nvarchar(4)");
            // The document number is stored as text of up to 10 characters, not as an integer. It
            // sorts as a string, so "10" comes before "9" unless values are padded.
            builder.Property(x => x.numero).IsRequired().HasMaxLength(10).HasColumnName("numero").HasColumnType("nvarchar(10)");
            // The SQL date type keeps no time of day, so a DateTime written here comes back with
            // its time set to midnight.
            builder.Property(x => x.fecha).IsRequired().HasColumnName("fecha").HasColumnType("date");
            builder.Property(x => x.anulado).IsRequired().HasColumnName("anulado").HasColumnType("bit");
            // nvarchar(max) has no HasMaxLength on purpose, because it has no length limit to
            // declare.
            builder.Property(x => x.observac).IsRequired(false).HasColumnName("observac").HasColumnType("nvarchar(max)");
            builder.Property(x => x.numexterno).IsRequired(false).HasMaxLength(20).HasColumnName("numexterno").HasColumnType("nvarchar(20)");
            builder.Property(x => x.vendedorID).IsRequired(false).HasMaxLength(20).HasColumnName("vendedorID").HasColumnType("nvarchar(20)");
            builder.Property(x => x.cobradorID).IsRequired(false).HasMaxLength(20).HasColumnName("cobradorID").HasColumnType("nvarchar(20)");
            builder.Property(x => x.terceroID1).IsRequired(false).HasMaxLength(20).HasColumnName("terceroID1").HasColumnType("nvarchar(20)");
            // Money amounts use numeric(15,2): at most 13 digits before the point and 2 after, so
            // the largest value is 9,999,999,999,999.99. Amounts with more decimals cannot be
            // stored exactly and lose digits on the way to the column.
            builder.Property(x => x.vrtotal).IsRequired().HasColumnName("vrtotal").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vriva).IsRequired().HasColumnName("vriva").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrretef).IsRequired().HasColumnName("vrretef").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrretei).IsRequired().HasColumnName("vrretei").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrreteic).IsRequired().HasColumnName("vrreteic").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrfletes).IsRequired().HasColumnName("vrfletes").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vripocon).IsRequired().HasColumnName("vripocon").HasColumnType("numeric(15,2)");
            // pretefte keeps three decimals while its siblings keep two, so a value such as 2.125
            // survives here but would not in preteiva or preteica.
            builder.Property(x => x.pretefte).IsRequired().HasColumnName("pretefte").HasColumnType("numeric(15,3)");
            builder.Property(x => x.preteiva).IsRequired().HasColumnName("preteiva").HasColumnType("numeric(15,2)");
            builder.Property(x => x.preteica).IsRequired().HasColumnName("preteica").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrsubtotal).IsRequired().HasColumnName("vrsubtotal").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrexcento).IsRequired().HasColumnName("vrexcento").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrgravado).IsRequired().HasColumnName("vrgravado").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrdto).IsRequired().HasColumnName("vrdto").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrbomberil).IsRequired().HasColumnName("vrbomberil").HasColumnType("numeric(15,2)");
            // Both docrela IDs point back at other rows of this same table; the self-relationships
            // are set up further down.
            builder.Property(x => x.docrela1ID).IsRequired(false).HasColumnName("docrela1ID").HasColumnType("int");
            builder.Property(x => x.docrela2ID).IsRequired(false).HasColumnName("docrela2ID").HasColumnType("int");
            builder.Property(x => x.fecha1).IsRequired(false).HasColumnName("fecha1").HasColumnType("date");
            builder.Property(x => x.fecha2).IsRequired(false).HasColumnName("fecha2").HasColumnType("date");
            builder.Property(x => x.logusucreo).IsRequired(false).HasMaxLength(25).HasColumnName("logusucreo").HasColumnType("nvarchar(25)");
            builder.Property(x => x.logfecreo).IsRequired(false).HasColumnName("logfecreo").HasColumnType("datetime");
            builder.Property(x => x.logpcname).IsRequired(false).HasMaxLength(25).HasColumnName("logpcname").HasColumnType("nvarchar(25)");
            // As a row version this column is written by SQL Server on every insert and update,
            // and EF Core never sends it. EF Core adds its original value to the WHERE clause of
            // each UPDATE and DELETE. If another writer changed the row since it was read, no row
            // matches and SaveChanges throws DbUpdateConcurrencyException instead of overwriting
            // that change.
            builder.Property(x => x.versionfila).IsRequired().IsRowVersion().HasMaxLength(8).IsFixedLength().HasColumnName("versionfila").HasColumnType("timestamp(8)");
            builder.Property(x => x.logusumodi).IsRequired(false).HasMaxLength(25).HasColumnName("logusumodi").HasColumnType("nvarchar(25)");
            builder.Property(x => x.logpcnamemodi).IsRequired(false).HasMaxLength(25).HasColumnName("logpcnamemodi").HasColumnType("nvarchar(25)");
            builder.Property(x => x.logfemodi).IsRequired(false).HasColumnName("logfemodi").HasColumnType("datetime");
            builder.Property(x => x.imputado).IsRequired().HasColumnName("imputado").HasColumnType("bit");
            builder.Property(x => x.ccostoID).IsRequired(false).HasMaxLength(6).HasColumnName("ccostoID").HasColumnType("nvarchar(6)");
            builder.Property(x => x.bodegaID).IsRequired(false).HasMaxLength(6).HasColumnName("bodegaID").HasColumnType("nvarchar(6)");
            builder.Property(x => x.bodega2ID).IsRequired(false).HasMaxLength(6).HasColumnName("bodega2ID").HasColumnType("nvarchar(6)");
            builder.Property(x => x.taricaID).IsRequired(false).HasMaxLength(3).HasColumnName("taricaID").HasColumnType("nvarchar(3)");
            // Unlike the other amounts above, vrsaldo allows NULL, so code reading it has to
            // handle a missing balance as well as zero.
            builder.Property(x => x.vrsaldo).IsRequired(false).HasColumnName("vrsaldo").HasColumnType("numeric(15,2)");
            // ctacontrap has no ID suffix but is a foreign key all the same; it points at cuenta
            // in the relationship list below.
            builder.Property(x => x.ctacontrap).IsRequired(false).HasMaxLength(15).HasColumnName("ctacontrap").HasColumnType("nvarchar(15)");
            builder.Property(x => x.zonaID).IsRequired(false).HasMaxLength(3).HasColumnName("zonaID").HasColumnType("nvarchar(3)");
            builder.Property(x => x.ciudadID).IsRequired(false).HasMaxLength(8).HasColumnName("ciudadID").HasColumnType("nvarchar(8)");
            builder.Property(x => x.tareteID).IsRequired(false).HasMaxLength(3).HasColumnName("tareteID").HasColumnType("nvarchar(3)");
            builder.Property(x => x.tarete_ivaID).IsRequired(false).HasMaxLength(3).HasColumnName("tarete_ivaID").HasColumnType("nvarchar(3)");
            builder.Property(x => x.fecharecibe).IsRequired(false).HasColumnName("fecharecibe").HasColumnType("datetime");
            builder.Property(x => x.fechaentrega).IsRequired(false).HasColumnName("fechaentrega").HasColumnType("datetime");
            builder.Property(x => x.fechaconfirma).IsRequired(false).HasColumnName("fechaconfirma").HasColumnType("date");
            builder.Property(x => x.sincronizado).IsRequired().HasColumnName("sincronizado").HasColumnType("bit");
            builder.Property(x => x.tiponumero).IsRequired(false).HasMaxLength(15).HasColumnName("tiponumero").HasColumnType("nvarchar(15)");
            builder.Property(x => x.costeado).IsRequired(false).HasColumnName("costeado").HasColumnType("bit");
            builder.Property(x => x.itcconitem).IsRequired(false).HasColumnName("itcconitem").HasColumnType("bit");
            builder.Property(x => x.conceptoID).IsRequired(false).HasMaxLength(3).HasColumnName("conceptoID").HasColumnType("nvarchar(3)");
            builder.Property(x => x.grupovendID).IsRequired(false).HasMaxLength(8).HasColumnName("grupovendID").HasColumnType("nvarchar(8)");
            builder.Property(x => x.grupocobraID).IsRequired(false).HasMaxLength(8).HasColumnName("grupocobraID").HasColumnType("nvarchar(8)");
            builder.Property(x => x.observac2).IsRequired(false).HasMaxLength(1000).HasColumnName("observac2").HasColumnType("nvarchar(1000)");
            builder.Property(x => x.logfecreopkt).IsRequired(false).HasColumnName("logfecreopkt").HasColumnType("datetime");
            builder.Property(x => x.revisado).IsRequired(false).HasColumnName("revisado").HasColumnType("bit");
            // numimpre is required, so inserts must supply a value; a plain int property does that
            // with 0 when it is left unset.
            builder.Property(x => x.numimpre).IsRequired().HasColumnName("numimpre").HasColumnType("int");
            builder.Property(x => x.apropedcomer).IsRequired(false).HasColumnName("apropedcomer").HasColumnType("bit");
            builder.Property(x => x.apropedcarte).IsRequired(false).HasColumnName("apropedcarte").HasColumnType("bit");
            builder.Property(x => x.periodonomiID).IsRequired(false).HasColumnName("periodonomiID").HasColumnType("int");
            builder.Property(x => x.repvendID).IsRequired(false).HasMaxLength(20).HasColumnName("repvendID").HasColumnType("nvarchar(20)");
            builder.Property(x => x.msjreqaprobcomer).IsRequired(false).HasMaxLength(250).HasColumnName("msjreqaprobcomer").HasColumnType("nvarchar(250)");
            builder.Property(x => x.estadofludoc).IsRequired(false).HasMaxLength(30).HasColumnName("estadofludoc").HasColumnType("nvarchar(30)");
            // These totals carry four decimals, unlike the two of the money columns, so 1.2345 is
            // kept as is.
            builder.Property(x => x.totalcajas).IsRequired(false).HasColumnName("totalcajas").HasColumnType("numeric(15,4)");
            builder.Property(x => x.totalvarios).IsRequired(false).HasColumnName("totalvarios").HasColumnType("numeric(15,4)");
            builder.Property(x => x.jaula).IsRequired(false).HasMaxLength(20).HasColumnName("jaula").HasColumnType("nvarchar(20)");
            builder.Property(x => x.fila).IsRequired(false).HasMaxLength(20).HasColumnName("fila").HasColumnType("nvarchar(20)");
            builder.Property(x => x.fechafludoc).IsRequired(false).HasColumnName("fechafludoc").HasColumnType("datetime");
            builder.Property(x => x.tasacambioID).IsRequired(false).HasMaxLength(10).HasColumnName("tasacambioID").HasColumnType("nvarchar(10)");
            // numeric(12,5) gives 7 integer and 5 decimal digits, so the largest rate is
            // 9,999,999.99999.
            builder.Property(x => x.tasacambiof).IsRequired(false).HasColumnName("tasacambiof").HasColumnType("numeric(12,5)");
            builder.Property(x => x.copropiedadID).IsRequired(false).HasColumnName("copropiedadID").HasColumnType("int");
            builder.Property(x => x.autorizaestratecomer).IsRequired(false).HasColumnName("autorizaestratecomer").HasColumnType("bit");
            builder.Property(x => x.msjautorizaestratecomer).IsRequired(false).HasMaxLength(250).HasColumnName("msjautorizaestratecomer").HasColumnType("nvarchar(250)");
            // In SQL Server decimal and numeric are the same type, so decimal(15,3) behaves like
            // numeric(15,3).
            builder.Property(x => x.peso).IsRequired(false).HasColumnName("peso").HasColumnType("decimal(15,3)");
            builder.Property(x => x.devolcausalID).IsRequired(false).HasColumnName("devolcausalID").HasColumnType("int");
            builder.Property(x => x.taretecreeID).IsRequired(false).HasMaxLength(3).HasColumnName("taretecreeID").HasColumnType("nvarchar(3)");
            // This amount is narrower than the other money columns: numeric(12,2) tops out at
            // 9,999,999,999.99.
            builder.Property(x => x.vrretecree).IsRequired().HasColumnName("vrretecree").HasColumnType("numeric(12,2)");
            builder.Property(x => x.legaliza1).IsRequired(false).HasMaxLength(2).HasColumnName("legaliza1").HasColumnType("nvarchar(2)");
            builder.Property(x => x.observalegaliza).IsRequired(false).HasMaxLength(500).HasColumnName("observalegaliza").HasColumnType("nvarchar(500)");
            builder.Property(x => x.transportaID).IsRequired(false).HasMaxLength(20).HasColumnName("transportaID").HasColumnType("nvarchar(20)");
            builder.Property(x => x.codeudorID).IsRequired(false).HasMaxLength(20).HasColumnName("codeudorID").HasColumnType("nvarchar(20)");
            // The cash-shift key is a uniqueidentifier, not an int or a string, and it is the
            // foreign key for turnocaja below.
            builder.Property(x => x.turnocajaID).IsRequired(false).HasColumnName("turnocajaID").HasColumnType("uniqueidentifier");
            // areadatosID, and empresaID further down, are required foreign keys, so each new row
            // must name an existing areadatos and empresa, or SQL Server rejects the insert.
            builder.Property(x => x.areadatosID).IsRequired().HasColumnName("areadatosID").HasColumnType("int");
            builder.Property(x => x.puntos).IsRequired().HasColumnName("puntos").HasColumnType("int");
            builder.Property(x => x.geocoordenadas).IsRequired(false).HasMaxLength(50).HasColumnName("geocoordenadas").HasColumnType("nvarchar(50)");
            builder.Property(x => x.sincfox).IsRequired(false).HasColumnName("sincfox").HasColumnType("bit");
            // The foreign-currency total keeps five decimals in decimal(12,5), so its integer part
            // is limited to 7 digits.
            builder.Property(x => x.vrtotalextranjero).IsRequired().HasColumnName("vrtotalextranjero").HasColumnType("decimal(12,5)");
            builder.Property(x => x.monedaext).IsRequired(false).HasMaxLength(5).HasColumnName("monedaext").HasColumnType("nvarchar(5)");
            builder.Property(x => x.empresaID).IsRequired().HasColumnName("empresaID").HasColumnType("int");
            builder.Property(x => x.vrbono).IsRequired(false).HasColumnName("vrbono").HasColumnType("decimal(12,2)");
            builder.Property(x => x.tercero2ID).IsRequired(false).HasMaxLength(20).HasColumnName("tercero2ID").HasColumnType("nvarchar(20)");
            // Debit, credit and difference totals use numeric(20,5): 15 integer and 5 decimal
            // digits, wider than any other amount column in this mapping.
            builder.Property(x => x.vrdifcontabmanual).IsRequired().HasColumnName("vrdifcontabmanual").HasColumnType("numeric(20,5)");
            builder.Property(x => x.vrtotaldebito).IsRequired().HasColumnName("vrtotaldebito").HasColumnType("numeric(20,5)");
            builder.Property(x => x.vrtotalcredito).IsRequired().HasColumnName("vrtotalcredito").HasColumnType("numeric(20,5)");
            builder.Property(x => x.canastas).IsRequired(false).HasMaxLength(100).HasColumnName("canastas").HasColumnType("nvarchar(100)");
            builder.Property(x => x.bolsas).IsRequired().HasColumnName("bolsas").HasColumnType("int");
            builder.Property(x => x.periodoID).IsRequired(false).HasColumnName("periodoID").HasColumnType("int");
            // The postal-address and contact keys are bigint, so the matching entity keys must be
            // 64-bit for the four relationships below to line up.
            builder.Property(x => x.direccionpostalenvioID).IsRequired(false).HasColumnName("direccionpostalenvioID").HasColumnType("bigint");
            builder.Property(x => x.direccionpostalcobroID).IsRequired(false).HasColumnName("direccionpostalcobroID").HasColumnType("bigint");
            builder.Property(x => x.infocontactoenvioID).IsRequired(false).HasColumnName("infocontactoenvioID").HasColumnType("bigint");
            builder.Property(x => x.infocontactocobroID).IsRequired(false).HasColumnName("infocontactocobroID").HasColumnType("bigint");
            // estado, estadoproceso, estadofe and estadofactuprog are stored as smallint, so any
            // value written to them must fit in the range -32,768 to 32,767.
            builder.Property(x => x.estado).IsRequired().HasColumnName("estado").HasColumnType("smallint");
            builder.Property(x => x.estadohistorico).IsRequired(false).HasMaxLength(200).HasColumnName("estadohistorico").HasColumnType("nvarchar(200)");
            builder.Property(x => x.estadoproceso).IsRequired().HasColumnName("estadoproceso").HasColumnType("smallint");
            builder.Property(x => x.despachodirecto).IsRequired().HasColumnName("despachodirecto").HasColumnType("bit");
            builder.Property(x => x.fechaestado).IsRequired(false).HasColumnName("fechaestado").HasColumnType("datetime");
            // datosextra has no length limit and is nullable, so any amount of text, or none, can
            // be stored.
            builder.Property(x => x.datosextra).IsRequired(false).HasColumnName("datosextra").HasColumnType("nvarchar(max)");
            builder.Property(x => x.idexterno).IsRequired(false).HasColumnName("idexterno").HasColumnType("bigint");
            builder.Property(x => x.separacionconfirmada).IsRequired().HasColumnName("separacionconfirmada").HasColumnType("bit");
            builder.Property(x => x.vrimpbolsa).IsRequired().HasColumnName("vrimpbolsa").HasColumnType("numeric(15,2)");
            // balanceado is produced by the database on insert and on update. EF Core never writes
            // it and reads it back after each SaveChanges that touches the row, so a value set in
            // code is not persisted and is replaced by the database's value.
            builder.Property(x => x.balanceado).IsRequired().ValueGeneratedOnAddOrUpdate().HasColumnName("balanceado").HasColumnType("int");
            builder.Property(x => x.listprecioID).IsRequired(false).HasMaxLength(6).HasColumnName("listprecioID").HasColumnType("nvarchar(6)");
            builder.Property(x => x.planientregaID).IsRequired(false).HasColumnName("planientregaID").HasColumnType("int");
            builder.Property(x => x.clasedocrecepcionordencompra).IsRequired(false).HasColumnName("clasedocrecepcionordencompra").HasColumnType("smallint");
            builder.Property(x => x.inventariado).IsRequired().HasColumnName("inventariado").HasColumnType("bit");
            // cufe is optional text of up to 200 characters; no index or uniqueness is declared on
            // it here.
            builder.Property(x => x.cufe).IsRequired(false).HasMaxLength(200).HasColumnName("cufe").HasColumnType("nvarchar(200)");
            builder.Property(x => x.tipocontabilizacion).IsRequired().HasColumnName("tipocontabilizacion").HasColumnType("int");
            builder.Property(x => x.estadofe).IsRequired().HasColumnName("estadofe").HasColumnType("smallint");
            builder.Property(x => x.ebdocumentid).IsRequired(false).HasMaxLength(100).HasColumnName("ebdocumentid").HasColumnType("nvarchar(100)");
            builder.Property(x => x.ebloteid).IsRequired(false).HasColumnName("ebloteid").HasColumnType("int");
            // vrdtoglobal is required like the other required amounts, so inserts must supply a
            // value; an unset decimal property sends 0.
            builder.Property(x => x.vrdtoglobal).IsRequired().HasColumnName("vrdtoglobal").HasColumnType("numeric(15,2)");
            builder.Property(x => x.fechavalidacionfe).IsRequired(false).HasColumnName("fechavalidacionfe").HasColumnType("datetime");
            builder.Property(x => x.facturaobsequio).IsRequired().HasColumnName("facturaobsequio").HasColumnType("bit");
            builder.Property(x => x.vringresoredepunto).IsRequired().HasColumnName("vringresoredepunto").HasColumnType("numeric(15,2)");
            builder.Property(x => x.fideprogramaID).IsRequired(false).HasColumnName("fideprogramaID").HasColumnType("int");
            builder.Property(x => x.estadofactuprog).IsRequired().HasColumnName("estadofactuprog").HasColumnType("smallint");
            builder.Property(x => x.vrcambioefectivo).IsRequired().HasColumnName("vrcambioefectivo").HasColumnType("numeric(15,2)");
            builder.Property(x => x.vrbillete).IsRequired().HasColumnName("vrbillete").HasColumnType("numeric(15,2)");
            builder.Property(x => x.preconiva).IsRequired().HasColumnName("preconiva").HasColumnType("bit");
            // vribuaicui is the last scalar column; every relationship below reuses one of the
            // columns declared above as its foreign key, so those declarations come first.
            builder.Property(x => x.vribuaicui).IsRequired().HasColumnName("vribuaicui").HasColumnType("numeric(15,2)");

            // Each relationship gives the navigation on documento, the inverse collection on the
            // other entity, the foreign-key column and the constraint name. ClientSetNull leaves
            // the database constraint with no cascade action. When a principal is deleted, EF Core
            // sets the key to null only on documents it already tracks. For required keys such as
            // areadatosID, that null cannot be stored.
            builder.HasOne(a => a.areadatos).WithMany(b => b.documentos).HasForeignKey(c => c.areadatosID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_areadatos");
            // bodega and bodega2 both point at the same principal type. Each needs its own inverse
            // collection, documentos_bodegaID and documentos_bodega2ID, so that EF Core pairs each
            // foreign key with exactly one navigation instead of failing to work out which one
            // belongs to which.
            builder.HasOne(a => a.bodega).WithMany(b => b.documentos_bodegaID).HasForeignKey(c => c.bodegaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_bodega");
            builder.HasOne(a => a.bodega2).WithMany(b => b.documentos_bodega2ID).HasForeignKey(c => c.bodega2ID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_bodega1");
            builder.HasOne(a => a.ccosto).WithMany(b => b.documentos).HasForeignKey(c => c.ccostoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_ccosto");
            builder.HasOne(a => a.ciudad).WithMany(b => b.documentos).HasForeignKey(c => c.ciudadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_ciudad");
            // Cobrador and vendedor further down follow the same pattern: separate inverse
            // collections keep the two foreign keys from being merged into one relationship.
            builder.HasOne(a => a.cobrador).WithMany(b => b.documentos_cobradorID).HasForeignKey(c => c.cobradorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_cobradorID");
            builder.HasOne(a => a.codeudor).WithMany(b => b.documentos_codeudorID).HasForeignKey(c => c.codeudorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_codeudor");
            builder.HasOne(a => a.concepto).WithMany(b => b.documentos).HasForeignKey(c => c.conceptoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_concepto");
            builder.HasOne(a => a.copropiedad).WithMany(b => b.documentos).HasForeignKey(c => c.copropiedadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_copropiedad");
            // No principal key is given, so ctacontrap is matched against cuenta's primary key;
            // both must hold the same kind of value and length.
            builder.HasOne(a => a.cuenta).WithMany(b => b.documentos).HasForeignKey(c => c.ctacontrap).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_cuenta");
            builder.HasOne(a => a.devolcausal).WithMany(b => b.documentos).HasForeignKey(c => c.devolcausalID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_devolcausal");
            builder.HasOne(a => a.direccionpostalcobro).WithMany(b => b.documentos_direccionpostalcobroID).HasForeignKey(c => c.direccionpostalcobroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_direccionpostalcobro");
            builder.HasOne(a => a.direccionpostalenvio).WithMany(b => b.documentos_direccionpostalenvioID).HasForeignKey(c => c.direccionpostalenvioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_direccionpostalenvio");
            // docrela1 and docrela2 link a document to other documents in the same table.
            // docrelahijos1 and docrelahijos2 list, on the referenced document, the documents that
            // point at it. Deleting a referenced document nulls docrela1ID or docrela2ID only on
            // tracked children, and untracked children still block the delete in the database.
            builder.HasOne(a => a.docrela1).WithMany(b => b.docrelahijos1).HasForeignKey(c => c.docrela1ID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_docrela1");
            builder.HasOne(a => a.docrela2).WithMany(b => b.docrelahijos2).HasForeignKey(c => c.docrela2ID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_docrela2");
            // empresaID is required, so every document belongs to exactly one empresa, and the
            // composite indexes below include it to narrow queries by that value.
            builder.HasOne(a => a.empresa).WithMany(b => b.documentos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_empresa");
            builder.HasOne(a => a.fideprograma).WithMany(b => b.documentos).HasForeignKey(c => c.fideprogramaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_fideprograma");
            builder.HasOne(a => a.grupocobra).WithMany(b => b.documentos_grupocobraID).HasForeignKey(c => c.grupocobraID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_grupotercobra");
            builder.HasOne(a => a.grupovend).WithMany(b => b.documentos_grupovendID).HasForeignKey(c => c.grupovendID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_grupotervende");
            builder.HasOne(a => a.infocontactocobro).WithMany(b => b.documentos_infocontactocobroID).HasForeignKey(c => c.infocontactocobroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_infocontactocobro");
            builder.HasOne(a => a.infocontactoenvio).WithMany(b => b.documentos_infocontactoenvioID).HasForeignKey(c => c.infocontactoenvioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_infocontactoenvio");
            builder.HasOne(a => a.listprecio).WithMany(b => b.documentos).HasForeignKey(c => c.listprecioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_listprecio");
            builder.HasOne(a => a.periodonomi).WithMany(b => b.documentos).HasForeignKey(c => c.periodonomiID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_periodonomi");
            builder.HasOne(a => a.planientrega).WithMany(b => b.documentos).HasForeignKey(c => c.planientregaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_planientrega");
            // repvend is declared with its own inverse collection, as is every other relationship
            // whose principal has more than one link to documento.
            builder.HasOne(a => a.repvend).WithMany(b => b.documentos_repvendID).HasForeignKey(c => c.repvendID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_tercerorepvend");
            builder.HasOne(a => a.tarete).WithMany(b => b.documentos_tareteID).HasForeignKey(c => c.tareteID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_tarete");
            builder.HasOne(a => a.taretecree).WithMany(b => b.documentos_taretecreeID).HasForeignKey(c => c.taretecreeID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_taretecree");
            builder.HasOne(a => a.tareteiva).WithMany(b => b.documentos_tarete_ivaID).HasForeignKey(c => c.tarete_ivaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_tarete_iva");
            builder.HasOne(a => a.tarica).WithMany(b => b.documentos).HasForeignKey(c => c.taricaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_tarica");
            // The navigation is named tercero, but its key property is terceroID1, which is also
            // the leading column of the IX_terceroID1 index below.
            builder.HasOne(a => a.tercero).WithMany(b => b.documentos_terceroID1).HasForeignKey(c => c.terceroID1).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_tercero");
            builder.HasOne(a => a.tercero2).WithMany(b => b.documentos_tercero2ID).HasForeignKey(c => c.tercero2ID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_tercero2ID");
            // The document type code in tipo is both this foreign key and part of several indexes
            // below, so changing its length or type affects all of them.
            builder.HasOne(a => a.tipodoc).WithMany(b => b.documentos).HasForeignKey(c => c.tipo).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_tipodoc");
            builder.HasOne(a => a.transporta).WithMany(b => b.documentos_transportaID).HasForeignKey(c => c.transportaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_transporta");
            // turnocaja uses the uniqueidentifier key declared above, so a document with no shift
            // simply leaves turnocajaID null.
            builder.HasOne(a => a.turnocaja).WithMany(b => b.documentos).HasForeignKey(c => c.turnocajaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_documento_turnocaja");
            builder.HasOne(a => a.vendedor).WithMany(b => b.documentos_vendedorID).HasForeignKey(c => c.vendedorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_vendedorID");
            // zonaID is nullable like most foreign keys here, so a document without a zona is
            // allowed and the constraint only checks non-null values.
            builder.HasOne(a => a.zona).WithMany(b => b.documentos).HasForeignKey(c => c.zonaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_document_zona");

            // These indexes are part of the model only for schema generation; EF Core does not
            // pick indexes itself, SQL Server does. Each name is set explicitly so that migrations
            // match the existing index names.
            builder.HasIndex(x => x.anulado).HasDatabaseName("IX_anulado_doc");
            builder.HasIndex(x => x.ccostoID).HasDatabaseName("IX_ccostoID");
            // Column order in a composite index matters. With anulado first, a query filtering on
            // anulado, or on anulado and empresaID, can seek on it; a query filtering on costeado
            // alone cannot.
            builder.HasIndex(x => new { x.anulado, x.empresaID, x.costeado }).HasDatabaseName("IX_costeado");
            builder.HasIndex(x => x.docrela1ID).HasDatabaseName("IX_docrela1");
            builder.HasIndex(x => x.docrela2ID).HasDatabaseName("IX_docrela2");
            // A lookup for non-void documents of one type, company and process state can be
            // answered by a seek over all four columns in this order.
            builder.HasIndex(x => new { x.anulado, x.tipo, x.empresaID, x.estadoproceso }).HasDatabaseName("IX_documento_estadoproceso");
            builder.HasIndex(x => x.inventariado).HasDatabaseName("IX_documento_inventariado");
            builder.HasIndex(x => x.estadofludoc).HasDatabaseName("IX_estadofludoc");
            builder.HasIndex(x => x.fecha).HasDatabaseName("IX_fecha_cluster");
            // This composite index leads with fecha and also carries anulado, so date-range
            // queries that exclude voided documents can use it.
            builder.HasIndex(x => new { x.fecha, x.anulado }).HasDatabaseName("IX_fecha_doc");
            builder.HasIndex(x => x.imputado).HasDatabaseName("IX_imputado");
            builder.HasIndex(x => x.periodonomiID).HasDatabaseName("IX_periodonomiID");
            // Documents of one tercero filtered by anulado can seek on both columns. Rows whose
            // terceroID1 is null are still indexed.
            builder.HasIndex(x => new { x.terceroID1, x.anulado }).HasDatabaseName("IX_terceroID1");
            builder.HasIndex(x => x.tipo).HasDatabaseName("IX_tipo");
            // Five columns in this order let queries filtered by tipo and then date seek, with the
            // remaining columns narrowing the rows inside the index.
            builder.HasIndex(x => new { x.tipo, x.fecha, x.logfecreo, x.sincronizado, x.empresaID }).HasDatabaseName("ix_tipo_fecha");
            // The same tipo and numero pair can appear only once. Saving a second ("FV", "100")
            // fails with a DbUpdateException from SQL Server, while ("FV", "100") next to ("NC",
            // "100") is allowed. Because the index is in the database, this also holds against
            // concurrent inserts.
            builder.HasIndex(x => new { x.tipo, x.numero }).IsUnique().HasDatabaseName("ix_tipo_numero");
            builder.HasIndex(x => x.tipo).HasDatabaseName("IX_tipodoc");

            // The hook runs after every setting above, so code implementing it can add mappings or
            // override any column, relationship or index defined here.
            InitializePartial(builder);
        }
        /// <summary>
        /// A partial method with no body and a void return is optional in C#. When no
        /// implementation exists, both this declaration and the call at the end of Configure are
        /// removed and cost nothing.
        /// </summary>
        partial void InitializePartial(EntityTypeBuilder<ERP.Entities.documento> builder);
    }
}
