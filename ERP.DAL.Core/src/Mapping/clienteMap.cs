/*
 * Maps the cliente entity to the dbo.cliente table for Entity Framework Core. It fixes each
 * column's SQL type, length and nullability, the clustered primary key and the foreign keys to the
 * related entities. EF Core calls Configure once while building the model, and these settings then
 * shape queries, saves and migrations.
 */
using ERP.Constants;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping
{
    public class clienteMap : IEntityTypeConfiguration<cliente>
    {
        public void Configure(EntityTypeBuilder<cliente> builder)
        {
            builder.ToTable( "cliente", "dbo");

            builder.HasKey(x => x.id).IsClustered().HasName("PK_cliente");

            // The database never generates this key, so every new cliente must be given its id
            // before SaveChanges. The same value is also the foreign key to tercero further down.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20).ValueGeneratedNever();
			builder.Property(x => x.zonaID).HasColumnName("zonaID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
			builder.Property(x => x.listprecioID).HasColumnName("listprecioID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
			builder.Property(x => x.plazo).HasColumnName("plazo").HasColumnType("int").IsRequired();
			// numeric(15,2) keeps 13 integer digits and 2 decimals, so the largest cupo that fits
			// is 9999999999999.99.
			builder.Property(x => x.cupo).HasColumnName("cupo").HasColumnType("numeric(15,2)").IsRequired();
			builder.Property(x => x.califica).HasColumnName("califica").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
			builder.Property(x => x.ultventa).HasColumnName("ultventa").HasColumnType("date").IsRequired(false);
			builder.Property(x => x.cupo2).HasColumnName("cupo2").HasColumnType("int").IsRequired();
			builder.Property(x => x.canalventaID).HasColumnName("canalventaID").HasColumnType("nvarchar(2)").IsRequired(false).HasMaxLength(2);
			builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);
			builder.Property(x => x.cambiaprecio).HasColumnName("cambiaprecio").HasColumnType("bit").IsRequired();
			builder.Property(x => x.expiracupo).HasColumnName("expiracupo").HasColumnType("date").IsRequired(false);
			builder.Property(x => x.permcartvencidatmp).HasColumnName("permcartvencidatmp").HasColumnType("bit").IsRequired();
			builder.Property(x => x.saludo).HasColumnName("saludo").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
			builder.Property(x => x.origencontactoID).HasColumnName("origencontactoID").HasColumnType("int").IsRequired(false);
			builder.Property(x => x.referidopor).HasColumnName("referidopor").HasColumnType("nvarchar(150)").IsRequired(false).HasMaxLength(150);
			builder.Property(x => x.campanaID).HasColumnName("campanaID").HasColumnType("int").IsRequired(false);
			builder.Property(x => x.nodeseado).HasColumnName("nodeseado").HasColumnType("bit").IsRequired();
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

			// numeric(8,2) caps pdtoccial at 999999.99, and a value such as 12.5 comes back as
			// 12.50.
			builder.Property(x => x.pdtoccial).HasColumnName("pdtoccial").HasColumnType("numeric(8,2)").IsRequired();

			builder.Property(x => x.aplicafactorprecio).HasColumnName("aplicafactorprecio").HasColumnType("bit").IsRequired();

			// ClientSetNull gives the database constraint no cascade action. When the related
			// campana is deleted, only entities the context already tracks have this foreign key
			// cleared.
			builder.HasOne(a => a.campana).WithMany(b => b.clientes).HasForeignKey(c => c.campanaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_cliente_campana");

			builder.HasOne(a => a.canalventa).WithMany(b => b.clientes).HasForeignKey(c => c.canalventaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_cliente_canalventa");

			builder.HasOne(a => a.empresa).WithMany(b => b.clientes).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_cliente_empresa");

			builder.HasOne(a => a.listprecio).WithMany(b => b.clientes).HasForeignKey(c => c.listprecioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_cliente_listprecio");

			builder.HasOne(a => a.origencontacto).WithMany(b => b.clientes).HasForeignKey(c => c.origencontactoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_cliente_origencontacto");

			// This is a one-to-one relationship through a shared key: cliente.id is both the
			// primary key and the foreign key to tercero, so a cliente row needs an existing
			// tercero with the same id. No OnDelete is set, so EF Core's default delete behavior
			// for this relationship applies, unlike the other relationships in this map.
			builder.HasOne(a => a.tercero).WithOne(b => b.cliente).HasForeignKey<cliente>(c => c.id).HasConstraintName("FK_cliente_tercero");

			builder.HasOne(a => a.zona).WithMany(b => b.clientes).HasForeignKey(c => c.zonaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_cliente_zona");



        }
    }
}
