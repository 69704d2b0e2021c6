/*
 * Maps the empresa entity onto the dbo.empresa SQL Server table for Entity Framework Core. It sets
 * the table name, a clustered identity key, each column's store type, length and nullability, a
 * row-version concurrency column, and fifteen optional many-to-one relationships. EF Core runs
 * Configure when this configuration is applied to a model builder. The resulting model drives both
 * query translation and the DDL that migrations generate. The model is built once and cached, so
 * edits here only matter for a new model build, and column names, types and constraint names must
 * stay in step with the existing schema.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Holds no fields or state, so one instance can be applied to any number of model builders
    /// without side effects between them.
    /// </summary>
    public class empresaMap : IEntityTypeConfiguration<empresa>
    {
        /// <summary>
        /// Every call below mutates the same builder in place and returns a builder for chaining;
        /// nothing is read back or validated until EF finalizes the model.
        /// </summary>
        public void Configure(EntityTypeBuilder<empresa> builder)
        {
            // Table & Column Mappings
            builder.ToTable("empresa", "dbo");
            // Names the primary-key constraint explicitly and makes it clustered, so the physical
            // row order of dbo.empresa follows id; a migration would otherwise generate its own
            // conventional name and compare it against this one.
            builder.HasKey(x => x.id).HasName("PK_Empresa_1").IsClustered();
            // EF never sends id on insert and reads the generated value back after SaveChanges.
            // With seed 1 and increment 1, the first row gets 1 and the next gets 2, and values
            // consumed by failed inserts are not reused by SQL Server.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            // The date store type drops any time-of-day part on save. IsRequired(false) on a value
            // type only builds if the entity property is nullable (DateTime?); otherwise EF throws
            // while building the model.
            builder.Property(x => x.fecha).HasColumnName(@"fecha").HasColumnType("date").IsRequired(false);
            // The column type and HasMaxLength both say 50 and should be changed together. EF does
            // not trim or check the length before saving, so a longer string reaches the server
            // and the insert or update fails there.
            builder.Property(x => x.nombrec).HasColumnName(@"nombrec").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.nit).HasColumnName(@"nit").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            // A single-character nvarchar column; any string of more than one character is
            // rejected by the database when saved.
            builder.Property(x => x.digver).HasColumnName(@"digver").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
            // Optional int, so the entity property must be int? for the model to build.
            builder.Property(x => x.tipopuc).HasColumnName(@"tipopuc").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.direccion).HasColumnName(@"direccion").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            // Also the foreign key for the ciudad navigation configured further down; its string
            // type and length must be compatible with the primary key of the principal entity.
            builder.Property(x => x.ciudadID).HasColumnName(@"ciudadID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.telefono1).HasColumnName(@"telefono1").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.telefono2).HasColumnName(@"telefono2").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.telmovil).HasColumnName(@"telmovil").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.replegal).HasColumnName(@"replegal").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.ccreplegal).HasColumnName(@"ccreplegal").HasColumnType("nvarchar(12)").IsRequired(false).HasMaxLength(12);
            builder.Property(x => x.contador).HasColumnName(@"contador").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.cccontador).HasColumnName(@"cccontador").HasColumnType("nvarchar(12)").IsRequired(false).HasMaxLength(12);
            builder.Property(x => x.tpcontador).HasColumnName(@"tpcontador").HasColumnType("nvarchar(12)").IsRequired(false).HasMaxLength(12);
            builder.Property(x => x.revfiscal).HasColumnName(@"revfiscal").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.ccrevfiscal).HasColumnName(@"ccrevfiscal").HasColumnType("nvarchar(12)").IsRequired(false).HasMaxLength(12);
            builder.Property(x => x.tprevfiscal).HasColumnName(@"tprevfiscal").HasColumnType("nvarchar(12)").IsRequired(false).HasMaxLength(12);
            builder.Property(x => x.tipoempresa).HasColumnName(@"tipoempresa").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
            builder.Property(x => x.cod_td_nsa).HasColumnName(@"cod_td_nsa").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.urlrs).HasColumnName(@"urlrs").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.rutainformers).HasColumnName(@"rutainformers").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            // IsRowVersion makes this a concurrency token that the server generates on every
            // insert and update. EF adds the originally loaded value to the WHERE clause of each
            // UPDATE and DELETE. If another writer changed the row in between, zero rows match and
            // SaveChanges throws DbUpdateConcurrencyException instead of overwriting.
            builder.Property(x => x.versionfila).HasColumnName(@"versionfila").HasColumnType("timestamp(8)").IsRequired().HasMaxLength(8).IsFixedLength().IsRowVersion();
            builder.Property(x => x.creadopor).HasColumnName(@"creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            // The datetime store type keeps roughly three-millisecond precision, so a value read
            // back can differ slightly from the CLR DateTime that was saved.
            builder.Property(x => x.fcreo).HasColumnName(@"fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName(@"modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fupdate).HasColumnName(@"fupdate").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.usuariors).HasColumnName(@"usuariors").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.passwordrs).HasColumnName(@"passwordrs").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.cod_td_nsd).HasColumnName(@"cod_td_nsd").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            // This string column doubles as the foreign key to tercero configured at the end of
            // the method.
            builder.Property(x => x.nitdian).HasColumnName(@"nitdian").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            // A plain column with no relationship attached; the actiecon_actieconID navigation is
            // keyed by actieconID further down.
            builder.Property(x => x.actiecon).HasColumnName(@"actiecon").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            // Required string mapped to NOT NULL. EF does not stop a null here on save; the
            // database rejects the row and SaveChanges surfaces a DbUpdateException.
            builder.Property(x => x.regimen).HasColumnName(@"regimen").HasColumnType("nvarchar(1)").IsRequired().HasMaxLength(1);
            // Required bit columns map to non-nullable bool, so a newly created entity writes 0
            // for every flag that was not set explicitly; the same holds for the long run of flags
            // that follows.
            builder.Property(x => x.grancontr).HasColumnName(@"grancontr").HasColumnType("bit").IsRequired();
            builder.Property(x => x.agenret).HasColumnName(@"agenret").HasColumnType("bit").IsRequired();
            builder.Property(x => x.autorete).HasColumnName(@"autorete").HasColumnType("bit").IsRequired();
            builder.Property(x => x.taricaID).HasColumnName(@"taricaID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.reteica).HasColumnName(@"reteica").HasColumnType("bit").IsRequired();
            builder.Property(x => x.modpiva).HasColumnName(@"modpiva").HasColumnType("bit").IsRequired();
            builder.Property(x => x.modpivav).HasColumnName(@"modpivav").HasColumnType("bit").IsRequired();
            builder.Property(x => x.utjorfis).HasColumnName(@"utjorfis").HasColumnType("bit").IsRequired();
            builder.Property(x => x.listpreciopos).HasColumnName(@"listpreciopos").HasColumnType("bit").IsRequired();
            builder.Property(x => x.fletecom).HasColumnName(@"fletecom").HasColumnType("bit").IsRequired();
            builder.Property(x => x.acostcomp).HasColumnName(@"acostcomp").HasColumnType("bit").IsRequired();
            builder.Property(x => x.dtofin_com).HasColumnName(@"dtofin_com").HasColumnType("bit").IsRequired();
            builder.Property(x => x.dtofccom).HasColumnName(@"dtofccom").HasColumnType("bit").IsRequired();
            builder.Property(x => x.favnega).HasColumnName(@"favnega").HasColumnType("bit").IsRequired();
            builder.Property(x => x.favnegab).HasColumnName(@"favnegab").HasColumnType("bit").IsRequired();
            builder.Property(x => x.favmprecos).HasColumnName(@"favmprecos").HasColumnType("bit").IsRequired();
            builder.Property(x => x.favmprecos2).HasColumnName(@"favmprecos2").HasColumnType("bit").IsRequired();
            builder.Property(x => x.inveperio).HasColumnName(@"inveperio").HasColumnType("bit").IsRequired();
            builder.Property(x => x.inveperiox).HasColumnName(@"inveperiox").HasColumnType("bit").IsRequired();
            builder.Property(x => x.faventa_plazo1).HasColumnName(@"faventa_plazo1").HasColumnType("bit").IsRequired();
            builder.Property(x => x.faventa_plazo2).HasColumnName(@"faventa_plazo2").HasColumnType("bit").IsRequired();
            builder.Property(x => x.faventa_ver_3_dtos).HasColumnName(@"faventa_ver_3_dtos").HasColumnType("bit").IsRequired();
            builder.Property(x => x.tarete_ivaID).HasColumnName(@"tarete_ivaID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.sum_impocon_inve).HasColumnName(@"sum_impocon_inve").HasColumnType("bit").IsRequired();
            builder.Property(x => x.porcerenta).HasColumnName(@"porcerenta").HasColumnType("bit").IsRequired();
            builder.Property(x => x.modificarPrecioSugeridoFV).HasColumnName(@"modificarPrecioSugeridoFV").HasColumnType("bit").IsRequired();
            builder.Property(x => x.modificarVrtotalFV).HasColumnName(@"modificarVrtotalFV").HasColumnType("bit").IsRequired();
            // Required int, so an unset property is saved as 0 rather than NULL.
            builder.Property(x => x.NumDecimalesCant).HasColumnName(@"NumDecimalesCant").HasColumnType("int").IsRequired();
            builder.Property(x => x.VerColumnDtoFP).HasColumnName(@"VerColumnDtoFP").HasColumnType("bit").IsRequired();
            builder.Property(x => x.RedondeoPrecioAuto).HasColumnName(@"RedondeoPrecioAuto").HasColumnType("bit").IsRequired();
            // numeric(5,2) allows five digits with two after the point, giving a range up to
            // 999.99. For example, 12.5 is stored as 12.50, while 1000 has four integer digits and
            // is rejected when saved.
            builder.Property(x => x.FactorRedondPrecio).HasColumnName(@"FactorRedondPrecio").HasColumnType("numeric(5,2)").IsRequired();
            builder.Property(x => x.FactorRedondVrTotalFacturacion).HasColumnName(@"FactorRedondVrTotalFacturacion").HasColumnType("numeric(5,2)").IsRequired();
            // Unlike the other text columns this is non-Unicode char(1) with fixed length;
            // IsUnicode(false) makes EF send a varchar parameter so the comparison does not force
            // a conversion on the column.
            builder.Property(x => x.FormatoTiquetePOS).HasColumnName(@"FormatoTiquetePOS").HasColumnType("char(1)").IsUnicode(false).IsRequired(false).HasMaxLength(1).IsFixedLength();
            builder.Property(x => x.ImpVrDtoTotalPOS).HasColumnName(@"ImpVrDtoTotalPOS").HasColumnType("bit").IsRequired();
            builder.Property(x => x.RedondearIva).HasColumnName(@"RedondearIva").HasColumnType("bit").IsRequired();
            builder.Property(x => x.UtilizaPreciosPOS).HasColumnName(@"UtilizaPreciosPOS").HasColumnType("bit").IsRequired();
            builder.Property(x => x.sum_impocon_ultcosto).HasColumnName(@"sum_impocon_ultcosto").HasColumnType("bit").IsRequired();
            builder.Property(x => x.urlrs2).HasColumnName(@"urlrs2").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.servidorssas).HasColumnName(@"servidorssas").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            // One of the few nullable bit columns, so its property must be bool? and can hold
            // three states, unlike the required flags around it.
            builder.Property(x => x.verlogo).HasColumnName(@"verlogo").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.servidororigendatos1).HasColumnName(@"servidororigendatos1").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.servidororigendatos2).HasColumnName(@"servidororigendatos2").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.tipocalcdtofin).HasColumnName(@"tipocalcdtofin").HasColumnType("int").IsRequired(false);
            // numeric(15,2) leaves thirteen digits before the point, so the largest storable value
            // is 9999999999999.99; the column is NOT NULL, so an unset property is saved as 0.
            builder.Property(x => x.maxfacturarclientesv).HasColumnName(@"maxfacturarclientesv").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.autorefreshinf).HasColumnName(@"autorefreshinf").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.servidorsas2).HasColumnName(@"servidorsas2").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.mayusencat).HasColumnName(@"mayusencat").HasColumnType("bit").IsRequired();
            builder.Property(x => x.fornacio).HasColumnName(@"fornacio").HasColumnType("bit").IsRequired();
            builder.Property(x => x.forciudad).HasColumnName(@"forciudad").HasColumnType("bit").IsRequired();
            builder.Property(x => x.forsegnom).HasColumnName(@"forsegnom").HasColumnType("bit").IsRequired();
            builder.Property(x => x.fordir8).HasColumnName(@"fordir8").HasColumnType("bit").IsRequired();
            builder.Property(x => x.fortel).HasColumnName(@"fortel").HasColumnType("bit").IsRequired();
            builder.Property(x => x.servidorsmtp).HasColumnName(@"servidorsmtp").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            // Kept as text rather than int; any TCP port number fits within the five-character
            // limit.
            builder.Property(x => x.puertosmtp).HasColumnName(@"puertosmtp").HasColumnType("nvarchar(5)").IsRequired(false).HasMaxLength(5);
            builder.Property(x => x.usuremite).HasColumnName(@"usuremite").HasColumnType("nvarchar(40)").IsRequired(false).HasMaxLength(40);
            builder.Property(x => x.pwdremite).HasColumnName(@"pwdremite").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            // Nullable bit, unlike the required for-flags just above it, so the entity property
            // must be bool?.
            builder.Property(x => x.forclaseter).HasColumnName(@"forclaseter").HasColumnType("bit").IsRequired(false);
            // Required int, saved as 0 when the property is never assigned.
            builder.Property(x => x.plazomaxcobrocgn).HasColumnName(@"plazomaxcobrocgn").HasColumnType("int").IsRequired();
            builder.Property(x => x.recaudarfactuconmasmora).HasColumnName(@"recaudarfactuconmasmora").HasColumnType("bit").IsRequired();
            // Foreign key for the periodo navigation; being optional, an empresa row can exist
            // with no periodo.
            builder.Property(x => x.periodoID).HasColumnName(@"periodoID").HasColumnType("int").IsRequired(false);
            // Foreign key for the actiecon_actieconID relationship below, separate from the
            // actiecon column mapped earlier.
            builder.Property(x => x.actieconID).HasColumnName(@"actieconID").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.perjuridica).HasColumnName(@"perjuridica").HasColumnType("bit").IsRequired();
            builder.Property(x => x.paisID).HasColumnName(@"paisID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.autocreeID).HasColumnName(@"autocreeID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            // This and the next line key two separate relationships, cuentadtofincli and
            // cuentadtofinprov, each with its own inverse collection.
            builder.Property(x => x.ctadtofinancliID).HasColumnName(@"ctadtofinancliID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.ctadtofinanprovID).HasColumnName(@"ctadtofinanprovID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            // This and the next three nvarchar(3) columns are foreign keys for the
            // retention-related navigations configured below.
            builder.Property(x => x.reteivadescontID).HasColumnName(@"reteivadescontID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.reteicadescontID).HasColumnName(@"reteicadescontID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.reteftedescontID).HasColumnName(@"reteftedescontID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.reteftepagarID).HasColumnName(@"reteftepagarID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.email).HasColumnName(@"email").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.url).HasColumnName(@"url").HasColumnType("nvarchar(200)").IsRequired(false).HasMaxLength(200);
            // Self-referencing foreign key: it points at another row of this same table, and NULL
            // means the row has no parent.
            builder.Property(x => x.empresapadreID).HasColumnName(@"empresapadreID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.digverreplegal).HasColumnName(@"digverreplegal").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
            builder.Property(x => x.claseidreplegal).HasColumnName(@"claseidreplegal").HasColumnType("nvarchar(2)").IsRequired(false).HasMaxLength(2);
            builder.Property(x => x.nombre2replegal).HasColumnName(@"nombre2replegal").HasColumnType("nvarchar(40)").IsRequired(false).HasMaxLength(40);
            builder.Property(x => x.apellido1replegal).HasColumnName(@"apellido1replegal").HasColumnType("nvarchar(40)").IsRequired(false).HasMaxLength(40);
            builder.Property(x => x.apellido2replegal).HasColumnName(@"apellido2replegal").HasColumnType("nvarchar(40)").IsRequired(false).HasMaxLength(40);
            // datetime, not date, so unlike fecha this column keeps the time of day.
            builder.Property(x => x.fechamatriculamercantil).HasColumnName(@"fechamatriculamercantil").HasColumnType("datetime").IsRequired(false);
            // At 2000 characters this stays below the nvarchar limit of 4000, so it is a bounded
            // column and not nvarchar(max).
            builder.Property(x => x.conexfactuelectro).HasColumnName(@"conexfactuelectro").HasColumnType("nvarchar(2000)").IsRequired(false).HasMaxLength(2000);
            builder.Property(x => x.emailnotificador).HasColumnName(@"emailnotificador").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.nombreemailnotificador).HasColumnName(@"nombreemailnotificador").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.notificacionesactiva).HasColumnName(@"notificacionesactiva").HasColumnType("bit").IsRequired();
            // Bounded at 700 characters; a longer value fails at the database like the other
            // length-limited strings.
            builder.Property(x => x.firmaelectronica).HasColumnName(@"firmaelectronica").HasColumnType("nvarchar(700)").IsRequired(false).HasMaxLength(700);

            // Foreign keys
            builder.HasOne(a => a.actiecon_actieconID).WithMany(b => b.empresas).HasForeignKey(c => c.actieconID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_actiecon");
            // WithMany names the collection on the principal type that EF pairs with this
            // reference; renaming either navigation means editing this line, and the constraint
            // name given is what migrations emit and what server errors report.
            builder.HasOne(a => a.autocree).WithMany(b => b.empresas_autocreeID).HasForeignKey(c => c.autocreeID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_taretecree");
            builder.HasOne(a => a.ciudad).WithMany(b => b.empresas).HasForeignKey(c => c.ciudadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_ciudad");
            builder.HasOne(a => a.cuentadtofincli).WithMany(b => b.empresas_ctadtofinancliID).HasForeignKey(c => c.ctadtofinancliID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_cuentadtofincli");
            builder.HasOne(a => a.cuentadtofinprov).WithMany(b => b.empresas_ctadtofinanprovID).HasForeignKey(c => c.ctadtofinanprovID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_cuentadtofinprov");
            // Parent and children are both empresa rows. Deleting a tracked parent nulls
            // empresapadreID on its tracked children, while children not loaded block the delete
            // through FK_empresa_empresapadre.
            builder.HasOne(a => a.empresapadre).WithMany(b => b.empresashijas).HasForeignKey(c => c.empresapadreID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_empresapadre");
            builder.HasOne(a => a.pais).WithMany(b => b.empresas).HasForeignKey(c => c.paisID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_pais");
            // Optional link to the periodo principal through periodoID; the inverse collection on
            // periodo is named empresas.
            builder.HasOne(a => a.periodo).WithMany(b => b.empresas).HasForeignKey(c => c.periodoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_periodos");
            builder.HasOne(a => a.reteftedescon).WithMany(b => b.empresas_reteftedescontID).HasForeignKey(c => c.reteftedescontID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_reteftedescon");
            builder.HasOne(a => a.reteftepagar).WithMany(b => b.empresas_reteftepagarID).HasForeignKey(c => c.reteftepagarID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_reteftepagar");
            builder.HasOne(a => a.reteicadescon).WithMany(b => b.empresas_reteicadescontID).HasForeignKey(c => c.reteicadescontID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_taricadescon");
            builder.HasOne(a => a.reteivadescon).WithMany(b => b.empresas_reteivadescontID).HasForeignKey(c => c.reteivadescontID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_tareteivadescon");
            // Keyed by tarete_ivaID, mapped earlier among the flag columns rather than with the
            // other foreign keys.
            builder.HasOne(a => a.tareteiva).WithMany(b => b.empresas_tarete_ivaID).HasForeignKey(c => c.tarete_ivaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_tarete_iva");
            builder.HasOne(a => a.tarica).WithMany(b => b.empresas_taricaID).HasForeignKey(c => c.taricaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_tarica");
            // With no HasPrincipalKey call, nitdian references the primary key of tercero, so that
            // key must have a matching string type. A nitdian value with no tercero row is
            // rejected by the constraint on save.
            builder.HasOne(a => a.tercero).WithMany(b => b.empresas).HasForeignKey(c => c.nitdian).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_empresa_tercero");
        }
    }
}
