/*
 * Configures how Entity Framework Core maps the resulcomidet entity onto the dbo.resulcomidet SQL
 * Server table. It sets the identity primary key, the column names, SQL types, lengths and
 * nullability, and a many-to-one link from each row to an empresa through empresaID, named
 * FK_resulcomidet_empresa and given ClientSetNull delete behavior. After all of these rules,
 * Configure passes the same builder to the OnConfigurePartial hook, so another part of this
 * partial class can add to or override them without changing this code.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore.Metadata.Builders;    
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public partial class resulcomidetMap : IEntityTypeConfiguration<resulcomidet>
    {
        /// <summary>
        /// Later calls on the same property or key replace earlier settings, so the order inside
        /// this method decides which rule wins. OnConfigurePartial is called last for that reason.
        /// </summary>
        public void Configure(EntityTypeBuilder<resulcomidet> builder)
        {

            // The explicit "dbo" schema keeps the mapping fixed instead of relying on the model's
            // default schema.
            builder.ToTable("resulcomidet", "dbo");
            // The constraint name and clustered flag only matter when migrations create or compare
            // the table schema. Renaming PK_resulcomidet would show up as a key change in the next
            // migration.
            builder.HasKey(x => x.id).HasName("PK_resulcomidet").IsClustered();
            // With the identity seed 1 and step 1, rows get ids 1, 2, 3 and so on. On insert, EF
            // leaves id to the database and reads the generated value back into the entity.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1,1);
            // A date column stores no time of day, so any time part of the value is lost on save.
            builder.Property(x => x.fecha).HasColumnName(@"fecha").HasColumnType("date").IsRequired();
            // Text lengths are not checked on the client. SQL Server rejects a string longer than
            // nvarchar(4) when the changes are saved, and does not silently cut it.
            builder.Property(x => x.tipo).HasColumnName(@"tipo").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.numero).HasColumnName(@"numero").HasColumnType("nvarchar(10)").IsRequired(false).HasMaxLength(10);
            builder.Property(x => x.articuloID).HasColumnName(@"articuloID").HasColumnType("nvarchar(35)").IsRequired(false).HasMaxLength(35);
            // numeric(15,4) holds up to 11 digits before the decimal point and 4 after it. For
            // example, 12.34567 is stored with only four decimals.
            builder.Property(x => x.cantidad).HasColumnName(@"cantidad").HasColumnType("numeric(15,4)").IsRequired(false);
            // Money values such as this one keep 2 decimals, unlike the cost and total columns
            // further down, which keep 4. Arithmetic that mixes them can differ in the last
            // places.
            builder.Property(x => x.vrunit).HasColumnName(@"vrunit").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.vrsubtotal).HasColumnName(@"vrsubtotal").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.vrdto).HasColumnName(@"vrdto").HasColumnType("numeric(15,2)").IsRequired(false);
            // numeric(7,2) allows at most 99999.99, so a value of 100000 or more fails when saved.
            builder.Property(x => x.putilitem).HasColumnName(@"putilitem").HasColumnType("numeric(7,2)").IsRequired(false);
            builder.Property(x => x.prentaitem).HasColumnName(@"prentaitem").HasColumnType("numeric(7,2)").IsRequired(false);
            builder.Property(x => x.vrcomision).HasColumnName(@"vrcomision").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.factura).HasColumnName(@"factura").HasColumnType("nvarchar(14)").IsRequired(false).HasMaxLength(14);
            builder.Property(x => x.saldo).HasColumnName(@"saldo").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.vrabono).HasColumnName(@"vrabono").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.clasedoc).HasColumnName(@"clasedoc").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.clienteID).HasColumnName(@"clienteID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.dias).HasColumnName(@"dias").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.fechafactura).HasColumnName(@"fechafactura").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.fechavencefactura).HasColumnName(@"fechavencefactura").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.formula).HasColumnName(@"formula").HasColumnType("nvarchar(300)").IsRequired(false).HasMaxLength(300);
            builder.Property(x => x.reglaID).HasColumnName(@"reglaID").HasColumnType("int").IsRequired(false);
            // bigint maps to a 64-bit integer, which is wider than the int used for reglaID.
            builder.Property(x => x.idreg).HasColumnName(@"idreg").HasColumnType("bigint").IsRequired(false);
            builder.Property(x => x.nomart).HasColumnName(@"nomart").HasColumnType("nvarchar(200)").IsRequired(false).HasMaxLength(200);
            builder.Property(x => x.nombreregla).HasColumnName(@"nombreregla").HasColumnType("nvarchar(200)").IsRequired(false).HasMaxLength(200);
            builder.Property(x => x.nomcliente).HasColumnName(@"nomcliente").HasColumnType("nvarchar(150)").IsRequired(false).HasMaxLength(150);
            builder.Property(x => x.nomtercomi).HasColumnName(@"nomtercomi").HasColumnType("nvarchar(200)").IsRequired(false).HasMaxLength(200);
            builder.Property(x => x.pcomi).HasColumnName(@"pcomi").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.pdto).HasColumnName(@"pdto").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.precaudo).HasColumnName(@"precaudo").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.prentaempresa).HasColumnName(@"prentaempresa").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.putilempresa).HasColumnName(@"putilempresa").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.tercomiID).HasColumnName(@"tercomiID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.tervendID).HasColumnName(@"tervendID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.tipocomision).HasColumnName(@"tipocomision").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.vendedoresgrupo).HasColumnName(@"vendedoresgrupo").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.vrcostototal).HasColumnName(@"vrcostototal").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrcostouni).HasColumnName(@"vrcostouni").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrcxcvendedor).HasColumnName(@"vrcxcvendedor").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrdtofactura).HasColumnName(@"vrdtofactura").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrivafactura).HasColumnName(@"vrivafactura").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrmentagralventas).HasColumnName(@"vrmentagralventas").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrmetavendventas).HasColumnName(@"vrmetavendventas").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrrecaudoempresa).HasColumnName(@"vrrecaudoempresa").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrrecaudovend).HasColumnName(@"vrrecaudovend").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrsubtfactura).HasColumnName(@"vrsubtfactura").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrtotal).HasColumnName(@"vrtotal").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrtotfactura).HasColumnName(@"vrtotfactura").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrtotventa).HasColumnName(@"vrtotventa").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrtotventaneta).HasColumnName(@"vrtotventaneta").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrventasempresa).HasColumnName(@"vrventasempresa").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrventasvendedor).HasColumnName(@"vrventasvendedor").HasColumnType("numeric(15,4)").IsRequired(false);
            // fechacomi is NOT NULL, while fechafactura and fechavencefactura are optional, so
            // every row must carry this date.
            builder.Property(x => x.fechacomi).HasColumnName(@"fechacomi").HasColumnType("date").IsRequired();
            builder.Property(x => x.nomvendedor).HasColumnName(@"nomvendedor").HasColumnType("nvarchar(150)").IsRequired(false).HasMaxLength(150);
            // Required because the empresa relationship below uses it as its foreign key. Each row
            // must reference an empresa row.
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.listprecioID).HasColumnName(@"listprecioID").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            // This column and the next three are among the few non-key NOT NULL columns, so a save
            // with no value for them is refused by the database.
            builder.Property(x => x.antiguedadcliente).HasColumnName(@"antiguedadcliente").HasColumnType("int").IsRequired();
            builder.Property(x => x.valorfacturacontado).HasColumnName(@"valorfacturacontado").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.valorfacturacredito).HasColumnName(@"valorfacturacredito").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.diasmora).HasColumnName(@"diasmora").HasColumnType("int").IsRequired(false);
            // nvarchar(300) has the same limit as formula. A longer value is rejected by the
            // server when saved.
            builder.Property(x => x.codigosfpagoaplicadas).HasColumnName(@"codigosfpagoaplicadas").HasColumnType("nvarchar(300)").IsRequired(false).HasMaxLength(300);
            // vrrete is NOT NULL, unlike most other numeric(15,4) columns in this table.
            builder.Property(x => x.vrrete).HasColumnName(@"vrrete").HasColumnType("numeric(15,4)").IsRequired();

            // Foreign keys

            builder.HasOne(a => a.empresa).WithMany(b => b.resulcomidets).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_resulcomidet_empresa");
            // The call runs after all of the settings above, so a partial implementation can
            // override any of them. If no part of the class implements the hook, the call does
            // nothing.
            OnConfigurePartial(builder);
        }

        /// <summary>
        /// A partial void method has no body here and must return void, which is why it can only
        /// add configuration and never return a result.
        /// </summary>
        partial void OnConfigurePartial(EntityTypeBuilder<resulcomidet> builder);
    }
}
