/*
 * Represents one inventory record together with the reads taken against it, and turns those reads
 * and its own fields into display text. The constructor creates InventoryReadItems as an empty
 * ObservableCollection, so the reader-based getters can enumerate it at once. Those getters
 * recompute their result from the reads on every access, and none of them raises a change
 * notification. InventoryType and InventoryDescription pick a location form or a customer form
 * depending on whether DepositLocationId is set. StatusTranslated maps the numeric Status to a
 * localized string through the InventoryStatus enum name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace ERP.Database.Views
{
    public class InventoryItem : BaseViewItem
    {
        private int _id;
        private int _startingUserId;
        private int _depositId;
        /// <summary>
        /// Whether this is null decides the text returned by InventoryType and
        /// InventoryDescription.
        /// </summary>
        private int? _depositLocationId;
        private int _customerId;
        private int? _productionOrderRowId;
        private int? _orderId;
        private DateTime _dateTime;
        private string _depositCode;
        private string _depositDescription;
        private string _depositLocationCode;
        private string _depositLocationDescription;
        private string _customerCode;
        private string _customerName1;
        private string _customerName2;
        private string _customerName3;
        private string _order;
        private string _user;
        private bool _isClosed;
        private int? _productId;
        private DateTime? _orderDate;
        private string _productCode;
        private string _productDescription1;
        /// <summary>
        /// Holds the numeric value that StatusTranslated casts to InventoryStatus to build its
        /// resource key.
        /// </summary>
        private int _status;
        private bool _isReady;
        /// <summary>
        /// These commercial and sales-agent ids are non-nullable, so a missing assignment reads as
        /// 0.
        /// </summary>
        private int _commercial3Id;
        private int _commercial2Id;
        private int _commercialId;
        private int _salesAgentId;
        private int _salesAgent2Id;
        private bool _isModeLoad;

        /// <summary>
        /// Runs the base constructor first, then creates the empty read collection. A fresh
        /// instance can therefore serve ReadingUsers, ReadingUserIds and AllEmployees without a
        /// null check.
        /// </summary>
        public InventoryItem() : base()
        {
            InventoryReadItems = new ObservableCollection<InventoryReadItem>();
        }
        public override int Id
        {
            get => _id;
            set
            {
                _id = value;
            }
        }

        public int StartingUserId
        {
            get => _startingUserId;
            set
            {
                _startingUserId = value;
            }
        }

        public int DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
            }
        }

        public int? DepositLocationId
        {
            get => _depositLocationId;
            set
            {
                _depositLocationId = value;
            }
        }

        public int CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
            }
        }

        public int? ProductionOrderRowId
        {
            get => _productionOrderRowId;
            set
            {
                _productionOrderRowId = value;
            }
        }

        public int? OrderId
        {
            get => _orderId;
            set
            {
                _orderId = value;
            }
        }

        public DateTime DateTime
        {
            get => _dateTime;
            set
            {
                _dateTime = value;
            }
        }

        public string DepositCode
        {
            get => _depositCode;
            set
            {
                _depositCode = value;
            }
        }

        public string DepositDescription
        {
            get => _depositDescription;
            set
            {
                _depositDescription = value;
            }
        }

        public string DepositLocationCode
        {
            get => _depositLocationCode;
            set
            {
                _depositLocationCode = value;
            }
        }

        public string DepositLocationDescription
        {
            get => _depositLocationDescription;
            set
            {
                _depositLocationDescription = value;
            }
        }

        public string CustomerCode
        {
            get => _customerCode;
            set
            {
                _customerCode = value;
            }
        }

        public string CustomerName1
        {
            get => _customerName1;
            set
            {
                _customerName1 = value;
            }
        }

        public string CustomerName2
        {
            get => _customerName2;
            set
            {
                _customerName2 = value;
            }
        }

        public string CustomerName3
        {
            get => _customerName3;
            set
            {
                _customerName3 = value;
            }
        }

        public string Order
        {
            get => _order;
            set
            {
                _order = value;
            }
        }

        public string User
        {
            get => _user;
            set
            {
                _user = value;
            }
        }

        public bool IsClosed
        {
            get => _isClosed;
            set
            {
                _isClosed = value;
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
            }
        }

        public DateTime? OrderDate
        {
            get => _orderDate;
            set
            {
                _orderDate = value;
            }
        }

        public string ProductCode
        {
            get => _productCode;
            set
            {
                _productCode = value;
            }
        }

        public string ProductDescription1
        {
            get => _productDescription1;
            set
            {
                _productDescription1 = value;
            }
        }

        public int Status
        {
            get => _status;
            set
            {
                _status = value;
            }
        }

        public bool IsReady
        {
            get => _isReady;
            set
            {
                _isReady = value;
            }
        }

        public int Commercial3Id
        {
            get => _commercial3Id;
            set
            {
                _commercial3Id = value;
            }
        }

        public int Commercial2Id
        {
            get => _commercial2Id;
            set
            {
                _commercial2Id = value;
            }
        }

        public int CommercialId
        {
            get => _commercialId;
            set
            {
                _commercialId = value;
            }
        }

        public int SalesAgentId
        {
            get => _salesAgentId;
            set
            {
                _salesAgentId = value;
            }
        }

        public int SalesAgent2Id
        {
            get => _salesAgent2Id;
            set
            {
                _salesAgent2Id = value;
            }
        }

        public bool IsModeLoad
        {
            get => _isModeLoad;
            set
            {
                _isModeLoad = value;
            }
        }

        /// <summary>
        /// Virtual and publicly settable, so it can be swapped for another collection after
        /// construction. If it is set to null, the getters that call Select on it throw
        /// ArgumentNullException.
        /// </summary>
        public virtual ObservableCollection<InventoryReadItem> InventoryReadItems { get; set; }
        public string ReadingUsersString
        {
            // Joins the distinct reader names with ", ". For example, reads by users U1, U2 and U1
            // give "U1, U2", and no reads give an empty string. A null name contributes an empty
            // entry.
            get => string.Join(", ", ReadingUsers);
        }

        public List<string> ReadingUsers
        {
            // Distinct uses default string equality, so names that differ only in case or spacing
            // count as different readers. A new list is built on each get, so changing it does not
            // change the reads.
            get => InventoryReadItems.Select(x => x.User).Distinct().ToList();
        }

        public List<int> ReadingUserIds
        {
            // Distinct user ids across all reads, rebuilt on each access; no reads give an empty
            // list.
            get => InventoryReadItems.Select(x => x.UserId).Distinct().ToList();
        }

        public string InventoryType
        {
            get
            {
                // Any non-null value selects the by-location text, including 0.
                if (DepositLocationId != null)
                {
                    // ResourceManager.GetString returns null when the key has no resource, so a
                    // missing translation shows as null rather than as the key.
                    return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("ComboBoxes.InventoryTypes.Items.InventoryByLocation");
                }
                else
                {
                    return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("ComboBoxes.InventoryTypes.Items.InventoryByCustomer");
                }
            }
        }

        public string InventoryDescription
        {
            get
            {
                string text;
                if (DepositLocationId != null)
                {
                    // Produces "code - description", for example L01 and Shelf give "L01 - Shelf".
                    // A null part is interpolated as empty, so a missing code gives " - Shelf".
                    text = $"{DepositLocationCode} - {DepositLocationDescription}";
                }
                else
                {
                    // Only CustomerName1 is used; CustomerName2 and CustomerName3 never appear in
                    // this text.
                    text = $"{CustomerCode} - {CustomerName1}";
                }
                return text;
            }
        }

        public string AllEmployees
        {
            // Holds the same distinct names as ReadingUsers, but places one per line using
            // Environment.NewLine instead of a comma list.
            get => string.Join(Environment.NewLine, InventoryReadItems.Select(x => x.User).Distinct());
        }

        public string StatusTranslated
        {
            // The key is built from the enum member name. A Status with no matching member formats
            // as its digits, for example 7 gives "InventoryStatus.7", and GetString then returns
            // null unless that key exists.
            get => Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString($"InventoryStatus.{(InventoryStatus)Status}");
        }
    }
}
