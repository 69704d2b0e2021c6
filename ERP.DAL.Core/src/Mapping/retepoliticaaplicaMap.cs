/*
 * Maps the retepoliticaaplica entity to table th.retepoliticaaplica in Entity Framework Core,
 * setting column types, a database-generated key, required links to empresa and tercero, and a
 * lookup index.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
 
namespace ERP.DAL.Core.Mapping
{
    public class retepoliticaaplicaMap : IEntityTypeConfiguration<retepoliticaaplica>
    {
        public void Configure(EntityTypeBuilder<retepoliticaaplica> builder)
        {
            builder.ToTable("retepoliticaaplica", "th");
		    builder.HasKey(x => x.id).HasName("PK_retepoliticaaplica").IsClustered();

		    // Identity seeded at 1 with step 1, so the database numbers new rows 1, 2, 3 on
		    // insert.
		    builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
		    builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired(); 
            builder.Property(x => x.terceroID).HasColumnName(@"terceroID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20); 
            builder.Property(x => x.fechainicio).HasColumnName(@"fechainicio").HasColumnType("date").IsRequired(); 
            // This is the only nullable column, so a row can be saved without an end date.
            builder.Property(x => x.fechafin).HasColumnName(@"fechafin").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.procedimiento).HasColumnName(@"procedimiento").HasColumnType("int").IsRequired(); 

            builder.HasOne(a => a.empresa).WithMany(b => b.retepoliticaaplicas).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_retepoliticaaplica_empresa");
            // ClientSetNull gives the database constraint no delete action, so the database
            // refuses to delete a tercero that rows here still reference.
            builder.HasOne(a => a.tercero).WithMany(b => b.retepoliticaaplicas).HasForeignKey(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_retepoliticaaplica_tercero");
            // The index is not unique, and terceroID leads it, so queries that filter on tercero
            // alone can also use it.
            builder.HasIndex(x => new { x.terceroID, x.fechainicio, x.fechafin, x.procedimiento }).HasDatabaseName("IX_retepoliticaaplica_terceroID");
        }
    }
}
