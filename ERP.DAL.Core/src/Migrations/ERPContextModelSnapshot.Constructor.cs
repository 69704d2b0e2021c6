/*
 * Declares the part of the EF Core model snapshot class that holds its explicit parameterless
 * constructor.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using System.ComponentModel.DataAnnotations.Schema;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    internal partial class ERPContextModelSnapshot : ModelSnapshot
    {
        #region Constructors

        /// <summary>
        /// The body is empty, so construction runs only the implicit ModelSnapshot base
        /// constructor.
        /// </summary>
        public ERPContextModelSnapshot()
                    {
        }

        #endregion
    }
}
