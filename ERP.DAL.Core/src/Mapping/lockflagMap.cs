/*
 * Maps dbo.lockflag, whose only column is an identity key starting at 1 and rising by 1, so an
 * inserted row holds nothing but the number the database assigns.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Metadata;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class lockflagMap : IEntityTypeConfiguration<lockflag>
    {
       public void Configure(EntityTypeBuilder<lockflag> builder)
       {
		    builder.ToTable("lockflag", "dbo");
		    builder.HasKey(x => x.id).IsClustered().HasName("PK_lockflag");
		
			builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);


       }
    }
}
