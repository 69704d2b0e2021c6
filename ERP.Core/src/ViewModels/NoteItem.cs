/*
 * Wraps a Note for display and looks up its author's name and profile picture in the
 * authentication database. The constructor starts _initialize without awaiting it, so the item can
 * be used at once while EmployeeName and EmployeeProfilePic are still empty. When the lookups
 * finish, change notifications for both are raised and the owner's callback is invoked.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class NoteItem : BaseViewModel
    {
        #region Properties

        public Note Note { get; set; }

        public string EmployeeName { get; set; }

        public string EmployeeProfilePic { get; set; }

        /// <summary>
        /// Without a session the note's UserId is compared with 0.
        /// </summary>
        public bool IsCurrentUser { get => Note.UserId == (SessionHandler.CurrentSession?.UserId ?? 0); }

        Action OnUserInfosLoaded { get; set; }
        #endregion

        #region
        public NoteItem(Note note, Action onUserInfosLoaded) : base(true)
        {
            Note = note;
            OnUserInfosLoaded = onUserInfosLoaded;

            _initialize();
        }
        #endregion

        #region DBBranch
        public async Task _initialize()
        {
            using (var dbContext = new AuthenticationDatabaseContainer())
            {
                var user = await dbContext.Users.Where(x => x.Id == Note.UserId).FirstOrDefaultAsync();
                // Finds the employee record linked to the user with a null DatabaseId;
                // DefaultIfEmpty(0) and GetValueOrDefault yield 0 when there is no link, and then
                // the employee lookup returns null.
                var employeeId = (await dbContext.AuthenticationEntities.Where(x => x.UserId == Note.UserId && x.DatabaseId == null).Select(x => x.TableRecordId).DefaultIfEmpty(0).FirstOrDefaultAsync()).GetValueOrDefault();

                var employee = await dbContext.Employees.Where(x => x.Id == employeeId).FirstOrDefaultAsync();
                // A missing employee leaves the name as a single space.
                EmployeeName = employee?.Name + " " + employee?.Surname;
                EmployeeProfilePic = user?.ProfilePic;

                // CurrentDispatcher belongs to whichever thread resumes after the awaits; Invoke
                // runs the notifications and the callback synchronously on it.
                Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
                {
                    NotifyPropertyChanged("EmployeeName");
                    NotifyPropertyChanged("EmployeeProfilePic");
                    OnUserInfosLoaded.Invoke();
                }));
            }
        }
        #endregion
    }
}
