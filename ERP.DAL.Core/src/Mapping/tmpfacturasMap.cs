/*
 * Maps the tmpfacturas entity onto the SQL Server table dbo.tmpfacturas for Entity Framework Core:
 * its key, the column name, SQL type, length and nullability of every property, and its required
 * link to empresa. Configure is the single entry point. It applies each setting to the shared
 * builder in order, then passes the builder to the InitializePartial hook as its last step, so
 * anything that hook sets is applied after the generated mappings.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public partial class tmpfacturasMap : IEntityTypeConfiguration<tmpfacturas>
    {
        /// <summary>
        /// Runs when this configuration is applied to a ModelBuilder. Each fluent call records
        /// metadata on the builder rather than touching data, so the order of the property calls
        /// does not affect the resulting model.
        /// </summary>
        public void Configure(EntityTypeBuilder<tmpfacturas> builder)
        {
            // Table & Column Mappings
            builder.ToTable("tmpfacturas", "dbo");
            // The key is named and clustered explicitly so the model agrees with the constraint
            // already in the database; the clustered flag is specific to the SQL Server provider.
            builder.HasKey(x => x.id).HasName("PK_tmpfacturas").IsClustered();
            // UseIdentityColumn(1, 1) gives seed 1 and increment 1, so the first row gets id 1 and
            // the next gets 2. ValueGeneratedOnAdd keeps id out of INSERT statements, and EF reads
            // the value the database generated back into the entity.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            // Each text column's nvarchar length and HasMaxLength use the same number, here 4.
            // Change both together, or the model and the column types it describes will disagree.
            builder.Property(x => x.tipo).HasColumnName(@"tipo").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.numero).HasColumnName(@"numero").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.numexterno).HasColumnName(@"numexterno").HasColumnType("nvarchar(30)").IsRequired(false).HasMaxLength(30);
            builder.Property(x => x.terceroID1).HasColumnName(@"terceroID1").HasColumnType("nvarchar(255)").IsRequired(false).HasMaxLength(255);
            builder.Property(x => x.bancoID).HasColumnName(@"bancoID").HasColumnType("nvarchar(255)").IsRequired(false).HasMaxLength(255);
            // The date type stores no time of day, so any time part of the value is not kept in
            // the column.
            builder.Property(x => x.fecha).HasColumnName(@"fecha").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.vendedorID).HasColumnName(@"vendedorID").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            // The float columns are approximate binary doubles. The numeric(15,2) columns further
            // down store exact values with two decimals, so the two groups can round the same
            // amount differently.
            builder.Property(x => x.vrsubtotal).HasColumnName(@"vrsubtotal").HasColumnType("float").IsRequired(false);
            builder.Property(x => x.vriva).HasColumnName(@"vriva").HasColumnType("float").IsRequired(false);
            builder.Property(x => x.vrcosto).HasColumnName(@"vrcosto").HasColumnType("float").IsRequired(false);
            builder.Property(x => x.vrtotal).HasColumnName(@"vrtotal").HasColumnType("float").IsRequired(false);
            builder.Property(x => x.observac).HasColumnName(@"observac").HasColumnType("nvarchar(255)").IsRequired(false).HasMaxLength(255);
            builder.Property(x => x.anulado).HasColumnName(@"anulado").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.fpago).HasColumnName(@"fpago").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.nchequeautoriza).HasColumnName(@"nchequeautoriza").HasColumnType("nvarchar(100)").IsRequired(false).HasMaxLength(100);
            builder.Property(x => x.cuotas).HasColumnName(@"cuotas").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.areadatosID).HasColumnName(@"areadatosID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.adorigenID).HasColumnName(@"adorigenID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.addestinoID).HasColumnName(@"addestinoID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.fecheque).HasColumnName(@"fecheque").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.articulo).HasColumnName(@"articulo").HasColumnType("nvarchar(255)").IsRequired(false).HasMaxLength(255);
            builder.Property(x => x.cantidad).HasColumnName(@"cantidad").HasColumnType("float").IsRequired(false);
            builder.Property(x => x.bodegaID).HasColumnName(@"bodegaID").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.vrprecio).HasColumnName(@"vrprecio").HasColumnType("float").IsRequired(false);
            builder.Property(x => x.presentacion).HasColumnName(@"presentacion").HasColumnType("nvarchar(255)").IsRequired(false).HasMaxLength(255);
            builder.Property(x => x.articuloID).HasColumnName(@"articuloID").HasColumnType("nvarchar(35)").IsRequired(false).HasMaxLength(35);
            // Besides id and empresaID, archivo is the only column marked required, so saving a
            // row with a null archivo fails.
            builder.Property(x => x.archivo).HasColumnName(@"archivo").HasColumnType("nvarchar(150)").IsRequired().HasMaxLength(150);
            builder.Property(x => x.nombrefactura).HasColumnName(@"nombrefactura").HasColumnType("nvarchar(150)").IsRequired(false).HasMaxLength(150);
            // numeric(15,2) keeps 13 digits before the point and 2 after, so the largest value it
            // can hold is 9999999999999.99.
            builder.Property(x => x.vrcheque).HasColumnName(@"vrcheque").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.vrfpago).HasColumnName(@"vrfpago").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.fechaven).HasColumnName(@"fechaven").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.hoja).HasColumnName(@"hoja").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.debito).HasColumnName(@"debito").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.credito).HasColumnName(@"credito").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.cuentaID).HasColumnName(@"cuentaID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            // The @ prefix lets the C# keyword base be used as a property name, and the column
            // itself is named plain base.
            builder.Property(x => x.@base).HasColumnName(@"base").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.bodega2ID).HasColumnName(@"bodega2ID").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.ccostoID).HasColumnName(@"ccostoID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            // This column is the foreign key of the empresa relationship configured after the
            // column mappings. Its ClientSetNull delete behaviour gives the database constraint no
            // delete action, so the effect of deleting an empresa comes only from what EF does to
            // tracked rows.
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.tareteID).HasColumnName(@"tareteID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.vrretef).HasColumnName(@"vrretef").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.vrunit).HasColumnName(@"vrunit").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.tarivaID).HasColumnName(@"tarivaID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.piva).HasColumnName(@"piva").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.taretecreeID).HasColumnName(@"taretecreeID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            // vrretecree uses numeric(12,2), narrower than the other exact amounts, so its largest
            // value is 9999999999.99.
            builder.Property(x => x.vrretecree).HasColumnName(@"vrretecree").HasColumnType("numeric(12,2)").IsRequired(false);
            builder.Property(x => x.docrelaID).HasColumnName(@"docrelaID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.devolcausalID).HasColumnName(@"devolcausalID").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
        
            // Foreign Keys
            builder.HasOne(a => a.empresa).WithMany(b => b.tmpfacturas).HasForeignKey(c => c.empresaID).HasConstraintName("FK_tmpfacturas_empresa").OnDelete(DeleteBehavior.ClientSetNull);

            // Called last so that a body for the hook can add to or replace any setting made
            // above, because a later fluent call on the same property wins.
            InitializePartial(builder);
        }

        /// <summary>
        /// The partial method is declared without a body. Another declaration of this partial class
        /// can supply one, and if none does, the language removes the call, so it costs nothing.
        /// </summary>
        partial void InitializePartial(EntityTypeBuilder<tmpfacturas> builder);
    }
}
