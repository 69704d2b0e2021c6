/*
 * Tells EF Core how promotion entities map onto the SQL Server table dbo.promocion: the key, each
 * column's SQL type, length and nullability, and two required links to empresa and grupopromo.
 * Once this configuration is applied to the model, every query and save of promocion uses these
 * settings, so a column change here has to match the database schema.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class promocionMap : IEntityTypeConfiguration<ERP.Entities.promocion>
    {
        public void Configure(EntityTypeBuilder<ERP.Entities.promocion> builder)
        {
            // Primary Key
            builder.ToTable("promocion", schema: "dbo");
            // The key constraint gets the fixed name PK_promocion and becomes the clustered index.
            // id is a SQL Server identity starting at 1 and stepping by 1, so a new promotion
            // leaves id at 0 and receives the next identity value on save.
            builder.HasKey(x => x.id).HasName("PK_promocion").IsClustered();

            // Columns
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.grupopromoID).HasColumnName(@"grupopromoID").HasColumnType("int").IsRequired();
            builder.Property(x => x.activa).HasColumnName(@"activa").HasColumnType("bit").IsRequired();
            builder.Property(x => x.acumulable).HasColumnName(@"acumulable").HasColumnType("bit").IsRequired();
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100);
            // HasColumnType sets the SQL type, and HasMaxLength gives the model the same limit, so
            // tipobeneficio holds exactly one character on both sides.
            builder.Property(x => x.tipobeneficio).HasColumnName(@"tipobeneficio").HasColumnType("nvarchar(1)").IsRequired().HasMaxLength(1);
            // There are seven required bit flags, one for each weekday from lun to dom, so every
            // promotion stores true or false for each day.
            builder.Property(x => x.lun).HasColumnName(@"lun").HasColumnType("bit").IsRequired();
            builder.Property(x => x.mar).HasColumnName(@"mar").HasColumnType("bit").IsRequired();
            builder.Property(x => x.mie).HasColumnName(@"mie").HasColumnType("bit").IsRequired();
            builder.Property(x => x.jue).HasColumnName(@"jue").HasColumnType("bit").IsRequired();
            builder.Property(x => x.vie).HasColumnName(@"vie").HasColumnType("bit").IsRequired();
            builder.Property(x => x.sab).HasColumnName(@"sab").HasColumnType("bit").IsRequired();
            builder.Property(x => x.dom).HasColumnName(@"dom").HasColumnType("bit").IsRequired();
            // The date range and the time-of-day range are kept in separate date and time columns,
            // and any of the four may be null.
            builder.Property(x => x.fdesde).HasColumnName(@"fdesde").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.fhasta).HasColumnName(@"fhasta").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.hdesde).HasColumnName(@"hdesde").HasColumnType("time").IsRequired(false);
            builder.Property(x => x.hhasta).HasColumnName(@"hhasta").HasColumnType("time").IsRequired(false);
            builder.Property(x => x.codautoriza).HasColumnName(@"codautoriza").HasColumnType("nvarchar(10)").IsRequired(false).HasMaxLength(10);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            // The last four columns are optional: two user strings of up to 25 characters and two
            // datetime values.
            builder.Property(x => x.creadopor).HasColumnName(@"creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fcreo).HasColumnName(@"fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName(@"modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fupdate).HasColumnName(@"fupdate").HasColumnType("datetime").IsRequired(false);

            // Relationships
            builder.HasOne(a => a.empresa).WithMany(b => b.promociones).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_promocion_empresa");
            // Both foreign keys are required ints. With ClientSetNull, the database does not
            // cascade deletes of an empresa or grupopromo to their promotions.
            builder.HasOne(a => a.grupopromo).WithMany(b => b.promociones).HasForeignKey(c => c.grupopromoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_promocion_grupopromo");
        }
    }
}
