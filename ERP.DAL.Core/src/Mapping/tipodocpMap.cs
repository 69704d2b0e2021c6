/*
 * Maps the tipodocp entity to the dbo.tipodocp table with EF Core. The empresaID column is both
 * the primary key and the foreign key to empresa, so each empresa can have at most one tipodocp
 * row. The three text columns are nullable and length-limited.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{ 
    public class tipodocpMap : IEntityTypeConfiguration<tipodocp>
    {
        public void Configure(EntityTypeBuilder<tipodocp> builder)
        {
            builder.ToTable("tipodocp", "dbo");

            builder.HasKey(x => x.empresaID);

            //COlumnas
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(2)").IsRequired(false).HasMaxLength(2);
            
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            
            builder.Property(x => x.codfut).HasColumnName("codfut").HasColumnType("nvarchar(2)").IsRequired(false).HasMaxLength(2);
            
            // ValueGeneratedNever makes EF send the empresaID set in code on insert, instead of
            // expecting the database to produce it, so it must point at an existing empresa before
            // saving.
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired(true).ValueGeneratedNever();
            

            // Because the foreign key is also the key, the link is one-to-one. ClientSetNull gives
            // the database constraint no cascading action.
            builder.HasOne(a => a.empresa)
            .WithOne(b => b.tipodocp)
            .HasForeignKey<tipodocp>(c => c.empresaID)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_tipodocp_empresa");
        }
    }
}
