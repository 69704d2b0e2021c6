/*
 * Copies menu permission rows (SensibleUserMenuItems) from a source user or role to a target user
 * or role. The four id properties are bound to combo boxes filled from users and roles not marked
 * isDeleted, and each setter asks CopyCommand to check CanCopy again. Copy deletes all rows of the
 * target, adds clones of the source's rows that are not marked IsDeleted under the target, saves,
 * and closes the window if anything was written.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.SensibleUserMenuItems
{
    public class SensibleUserMenuItemsCopiesViewModel : BaseViewModel
    {
        private DelegateCommand _copyCommand;

        private int? _oldUserId;

        private int? _newUserId;

        private int? _oldRoleId;

        private int? _newRoleId;

        public DelegateCommand CopyCommand
        {
            get
            {
                if (_copyCommand == null)
                {
                    _copyCommand = new DelegateCommand(param =>
                    {
                        Copy();
                    }, param =>
                    {
                        return CanCopy();
                    });
                }

                return _copyCommand;
            }
        }

        public int? OldUserId
        {
            get => _oldUserId;
            set
            {
                _oldUserId = value;
                CopyCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(OldUserId));
            }
        }
        /// <summary>
        /// Item selecionado no combo box
        /// </summary>
        public int? NewUserId
        {
            get => _newUserId;
            set
            {
                _newUserId = value;
                CopyCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(NewUserId));
            }
        }

        /// <summary>
        /// Item selecionado no combo box
        /// </summary>
        public int? OldRoleId
        {
            get => _oldRoleId;
            set
            {
                _oldRoleId = value;
                CopyCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(OldRoleId));
            }
        }

        /// <summary>
        /// Item selecionado no combo box
        /// </summary>
        public int? NewRoleId
        {
            get => _newRoleId;
            set
            {
                _newRoleId = value;
                CopyCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(NewRoleId));
            }
        }


        private Dictionary<int, string> _userComboItems;
        public Dictionary<int, string> UserComboItems
        {
            get 
            {
                if(_userComboItems == null)
                {
                    using(var userComboItems = new UserModel())
                    {
                        // Usernames that are null are shown as an empty string; the Role
                        // navigation is loaded with each user.
                        _userComboItems = userComboItems.GetEntities(x => !x.isDeleted, new List<string> { nameof(User.Role)}).Select(x => new { Key = x.Id, Value = x.Username ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _userComboItems;
                
            }
        }
        private Dictionary<int, string> _rolesComboItems;
        public Dictionary<int, string> RolesComboItems
        {
            get 
            {
                if(_rolesComboItems == null)
                {
                    using(var rolesModel = new RoleModel())
                    {
                        _rolesComboItems = rolesModel.GetEntities(x => !x.isDeleted).Select(x => new { Key = x.Id, Value = x.Name ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _rolesComboItems;
               
            }
        }
        public SensibleUserMenuItemsCopiesViewModel() : base(false)
        {
        }
        #region Aux
        /// <summary>
        /// Returns true when any source and target pair is set: old and new user, old and new role,
        /// old role with new user, or old user with new role. Example: OldUserId 5 and NewRoleId 2
        /// with the rest null fails the first three tests and returns true from the last.
        /// </summary>
        private bool CanCopy()
        {
            if (MathExtensions.IsNullOrZero(NewUserId) || MathExtensions.IsNullOrZero(OldUserId))
            {
                if (MathExtensions.IsNullOrZero(OldRoleId) || MathExtensions.IsNullOrZero(NewRoleId))
                {
                    if (MathExtensions.IsNullOrZero(OldRoleId) || MathExtensions.IsNullOrZero(NewUserId))
                    {
                        return !MathExtensions.IsNullOrZero(OldUserId) && !MathExtensions.IsNullOrZero(NewRoleId);
                    }
                }
            }
            return true;
        }
        private void Copy()
        {

            // A set NewUserId makes the user the target even when NewRoleId is also set. All of
            // the target's rows are removed, including those already marked IsDeleted.
            if (!MathExtensions.IsNullOrZero(NewUserId))
            {
                DbContext.SensibleUserMenuItems.RemoveRange(DbContext.SensibleUserMenuItems.Where(x => x.UserId == NewUserId));
            }
            else
            {
                DbContext.SensibleUserMenuItems.RemoveRange(DbContext.SensibleUserMenuItems.Where(x => x.RoleId == NewRoleId));
            }

            List<SensibleUserMenuItem> sensibleUserMenuItemCopies;
            // OldUserId takes priority over OldRoleId as the source.
            if (!MathExtensions.IsNullOrZero(OldUserId))
            {
                // AsNoTracking keeps the loaded rows detached, so editing them below changes no
                // source row and Add inserts them as new rows.
                sensibleUserMenuItemCopies = DbContext.SensibleUserMenuItems.Where(x => x.UserId == OldUserId && !x.IsDeleted).AsNoTracking().ToList();
            }
            else
            {
                sensibleUserMenuItemCopies = DbContext.SensibleUserMenuItems.Where(x => x.RoleId == OldRoleId && !x.IsDeleted).AsNoTracking().ToList();
            }



            foreach (var item in sensibleUserMenuItemCopies)
            {
                // The key is cleared so each Add inserts a new row instead of reusing the source
                // key.
                item.Id = 0;
                if (!MathExtensions.IsNullOrZero(NewUserId))
                {
                    // When an OldRoleId is chosen, the copy's RoleId is cleared so the row belongs
                    // to the new user alone.
                    if (!MathExtensions.IsNullOrZero(OldRoleId))
                    {
                        item.RoleId = null;
                    }
                    item.UserId = NewUserId;

                }
                else
                {
                    // When an OldUserId is chosen, the copy's UserId is cleared so the row belongs
                    // to the new role alone.
                    if (!MathExtensions.IsNullOrZero(OldUserId))
                    {
                        item.UserId = null;
                    }
                    item.RoleId = NewRoleId;
                }
                DbContext.SensibleUserMenuItems.Add(item);
            }
            // When the target had no rows and the source has none, nothing is written, the count
            // is 0, and the window stays open.
            bool wasSaveSuccessfull = DbContext.SaveChanges() > 0;

            if (wasSaveSuccessfull)
            {
                Window.Close();
            }
        }
        #endregion



    }
}
