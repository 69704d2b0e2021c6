/*
 * Holds one recorded price update of sales catalog rows: its percentage, date, user and updated
 * rows. The attachment and the user name are loaded on first read, each from its own short-lived
 * database context, and then cached on the instance.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Database.Authentication;
using ERP.Core.UserControls.SalesCatalogRows;

namespace ERP.Core.ViewModels.SalesCatalogRowUpdates
{
    public class SalesCatalogRowUpdateItem: BaseViewModel
    {
        #region Propriedades
        public int Id { get; set; }

        /// <summary>
        /// Cache for the getter below; it stays null when no matching attachment exists, so each
        /// read then queries again.
        /// </summary>
        private Attachment _attachment;
        public Attachment Attachment
        {
            get
            {
                if( _attachment == null )
                {
                    // Opens a new context on the currently selected connection string for this
                    // single lookup and disposes it right after, so the item does not depend on
                    // any caller's context.
                    using( var dbContext = new ErpDatabaseContainer( Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString ) )
                    {
                        // Picks the first non-deleted attachment whose record id equals Id and
                        // whose type belongs to the "SalesCatalogRowUpdate" entity, so Id must be
                        // set before the first read.
                        _attachment = dbContext.Attachments
                            .Where( y => !y.IsDeleted )
                            .Where( y => y.TableRecordId == Id )
                            .Where( y => y.AttachmentType.EntityName == "SalesCatalogRowUpdate" )
                            .FirstOrDefault();
                    }
                }
                return _attachment;
            }
            set
            {
                _attachment = value;
                NotifyPropertyChanged( "Attachment" );
            }
        }

        public decimal IncrementPercentage { get; set; }

        public DateTime Date { get; set; }


        public int UserId { get; set; }

        private string _userName;
        public string UserName
        {
            get
            {
                // Skips the lookup while UserId is 0, and caches the name only once a non-blank
                // one is found; a blank or missing username is looked up again on every read.
                if( UserId != default && string.IsNullOrWhiteSpace( _userName ) )
                {
                    // User names come from the separate authentication database, not from the ERP
                    // context.
                    using( var dbContext = new AuthenticationDatabaseContainer() )
                    {
                        _userName = dbContext.Users
                            .Where( x => x.Id == UserId )
                            .Select( x => x.Username )
                            .FirstOrDefault();
                    }
                }

                return _userName;
            }
        }

        public List<SalesCatalogRowUpdateRowItem> SalesCatalogRowUpdateRowItems { get; set; }
        #endregion Propriedades
        #region Construtores
        public SalesCatalogRowUpdateItem(  ) : base( true )
        {
        }
        #endregion Construtores
    }
}
