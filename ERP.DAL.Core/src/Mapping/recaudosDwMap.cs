/*
 * Maps recaudosDw to dbo.recaudosDw for EF Core as a standalone table: a bigint identity key plus
 * required fecha, clienteID, docrelaID, cobradorID and valor columns, with no relationships
 * configured, so those ID columns carry no foreign keys from this model.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class recaudosDwMap : IEntityTypeConfiguration<recaudosDw>
    {
        public void Configure(EntityTypeBuilder<recaudosDw> builder)
        {
            builder.ToTable("recaudosDw", "dbo");
            builder.HasKey(x => x.id).HasName("PK_recaudosDw").IsClustered();
            // bigint IDENTITY key, so the id range exceeds that of int.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.fecha).HasColumnName("fecha").HasColumnType("date").IsRequired();
            builder.Property(x => x.clienteID).HasColumnName("clienteID").HasColumnType("nvarchar(22)").IsRequired().HasMaxLength(22);
            builder.Property(x => x.docrelaID).HasColumnName("docrelaID").HasColumnType("bigint").IsRequired();
            builder.Property(x => x.cobradorID).HasColumnName("cobradorID").HasColumnType("nvarchar(22)").IsRequired().HasMaxLength(22);
            // numeric(15,4) keeps 4 decimals and 11 integer digits, so 1234.56789 is stored as
            // 1234.5679.
            builder.Property(x => x.valor).HasColumnName("valor").HasColumnType("numeric(15,4)").IsRequired();
        }




    }
}
