/*
 * Deletes a user by first clearing the authentication entries tied to that user, together with
 * each entry's company links, saving those removals, and only then calling the base delete for the
 * user itself.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database.Authentication;
using ERP.Domain;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class UserDeleteViewModel : BaseDeleteViewModel<UserModel, User>
    {
        public UserDeleteViewModel(IEditableListViewModel<UserModel, User> editableListViewModel, UserModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            // This filtered query is enumerated twice: by the loop below and by RemoveRange after
            // it.
            var authenticationEntities =
                DatabaseContextManager.GetAuthentication().AuthenticationEntities.Where(x =>
                    x.UserId == Model.Entity.Id);

            // Each entry's company links are marked for removal before the entries themselves.
            foreach (var authenticationEntity in authenticationEntities)
            {
                var authenticationCompaniesEntities = DatabaseContextManager.GetAuthentication().CompaniesAuthenticationEntities
                    .Where(x => x.AuthenticationEntityId == authenticationEntity.Id);

                DatabaseContextManager.GetAuthentication().CompaniesAuthenticationEntities.RemoveRange(
                    authenticationCompaniesEntities);
            }

            DatabaseContextManager.GetAuthentication().AuthenticationEntities.RemoveRange(authenticationEntities);
            // A single SaveChanges commits both sets of removals before base.Delete runs.
            DatabaseContextManager.GetAuthentication().SaveChanges();

            base.Delete();
        }
    }
}
