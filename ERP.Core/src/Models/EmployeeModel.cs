/*
 * Models an employee stored in the authentication database, with display helpers, signature image
 * handling and persistence. The signature is kept on the entity as a Base64 string. Setting Path
 * loads an image file, resizes it and stores that string, and SignatureImage decodes it back for
 * display. Username maps the employee to a login through authentication entities whose record
 * lives in the authentication database. Delete and Save work on a context passed in by the caller,
 * while GetEntity and GetEntities open their own.
 */
using System.Collections;
using System.Windows.Media.Imaging;
using ERP.Database.Authentication;
using ERP.Database;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Domain.Utilities.Images;
using System.Security.Policy;
using System.Windows.Media;
using System;
using ERP.Domain.Components;
using ERP.Domain;
using ValidationException = FluentValidation.ValidationException;

namespace ERP.Core.Models
{
    public class EmployeeModel  : ERP.Domain.BaseModel<ERP.Database.Authentication.Employee, ERP.Database.IGenericTable<ERP.Database.ITableField>>
    {
        #region Properties
        /// <summary>
        /// Trims name and surname and joins the non-empty parts with a space, so Name " Anna " with
        /// a null Surname gives "Anna". A part that is only whitespace becomes empty after trimming
        /// and is dropped.
        /// </summary>
        public string FullName
        {
            get
            {

                var fullName = new string[] { Entity.Name?.Trim(), Entity.Surname?.Trim() };
                return string.Join(" ", fullName.Where(component => component != null && component != ""));
            }


        }
        public string Username
        {
            get
            {

                using var authDb = DatabaseContextManager.GetAuthentication();
                // A null DatabaseId keeps only records in the authentication database, where
                // employees live, and TableRecordId matches the employee's id. Distinct and
                // FirstOrDefault then pick one user id, or the default value when none links here.
                var userId = authDb.AuthenticationEntities.Where(x => x.DatabaseId == null && x.TableRecordId == Entity.Id).Select(x => x.UserId).Distinct().FirstOrDefault();
                if (userId == default)
                {
                    return string.Empty;
                }
                // SessionHandler resolves the user record for the id that was found.
                return SessionHandler.GetUser(userId).Username;

            }

        }
        private BitmapImage _signatureImage;
        public BitmapImage SignatureImage
        {
            get
            {
                // While the entity holds a signature, each read decodes it again and overwrites
                // the field. A value assigned through the setter is therefore returned only while
                // Signature is null.
                if (Entity.Signature is not null)
                {
                    _signatureImage = Images.ConvertFromBase64(Entity.Signature);
                }
                return _signatureImage;
            }
            set
            {
                _signatureImage = value;
                NotifyPropertyChanged();
            }
        }
        private string _path;
        public string Path
        {
            get => _path;
            set
            {
                // An empty string is ignored and leaves both the path and the signature unchanged.
                if (value != "")
                {
                    _path = value;
                    System.Drawing.Image sourceImage = System.Drawing.Image.FromFile(_path);
                    // The image is resized to 450 by 150 before encoding, and the Base64 result
                    // replaces Entity.Signature.
                    System.Drawing.Image img = Images.ResizeImage(sourceImage, new System.Drawing.Size(450, 150));
                    Entity.Signature = Images.ConvertToBase64(img);
                    // Notifying SignatureImage makes bound views call its getter, which decodes
                    // the new Signature.
                    NotifyPropertyChanged("SignatureImage");
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion
        #region Constructors
        public EmployeeModel()
        {
        }
        /// <summary>
        /// Loads the employee through the caller's context, so the entity is tracked there; First
        /// throws when the id is not found.
        /// </summary>
        public EmployeeModel(int employeeId, AuthenticationDatabaseContainer dbContext)
        {
            Entity = dbContext.Employees.Where(x => x.Id == employeeId).First();
            this.InitializeModel();
        }

        public EmployeeModel(Employee entity = null) : base(entity ?? new Employee())
        {
            // New employees start with a preset phone number prefix.
            if(Entity.IsNew)
            {
                Entity.PhoneNumber = "+39";
            }
        }

        #endregion
        #region Methods
        public bool Delete(AuthenticationDatabaseContainer dbContext)
        {
            return Delete(this.Entity.Id, dbContext);
        }

        public bool Delete(int id, AuthenticationDatabaseContainer dbContext)
        {
            // Loads the employee together with its department and deposit links; First throws when
            // the id is missing.
            var entity = dbContext.Employees.Include("EmployeeDepartments").Include("EmployeeDeposits").Where(x => x.Id == id).First();

            // The link rows are removed before the employee itself. ToList snapshots each
            // collection, because removing a link can change the navigation collection being
            // looped over.
            foreach (var department in entity.EmployeeDepartments.ToList())
            {
                dbContext.EmployeesDepartments.Remove(department);
            }
            foreach (var deposit in entity.EmployeeDeposits.ToList())
            {
                dbContext.EmployeesDeposits.Remove(deposit);
            }
            dbContext.Employees.Remove(entity);
            var response = dbContext.SaveChanges();
            // SaveChanges counts every row it affects, including removed department or deposit
            // links, so any positive count means the delete succeeded.
            if (response > 0)
            {
                return true;
            }
            return false;

            
        }

        public Employee Save(AuthenticationDatabaseContainer dbContext)
        {
            // A detached entity is added as new, while one already tracked by this context is
            // saved with whatever changes it tracks.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.Employees.Add(Entity);
            }
            var response = dbContext.SaveChanges();
            // Success means exactly one affected row; any other count, including zero, returns
            // null.
            if (response == 1)
            {
                return Entity;
            }
            return null;
        }
        public override Employee GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using var dbContext = new AuthenticationDatabaseContainer();
            IQueryable<Employee> collection = dbContext.Employees;
            if (defaultIncludes is not null)
            {
                foreach (var include in defaultIncludes)
                {
                    collection = collection.Include(include);
                }
            }
            return collection.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
        }

        public override IEnumerable<Employee> GetEntities(System.Linq.Expressions.Expression<Func<Employee, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using var dbContext = new AuthenticationDatabaseContainer();
            IQueryable<Employee> collection = dbContext.Employees;
            if (defaultIncludes is not null)
            {
                foreach (var include in defaultIncludes)
                {
                    collection = collection.Include(include);
                }
            }
            return collection.Where(predicate).AsNoTracking().ToList().AsEnumerable();
        }

        /// <summary>
        /// Creates the EmployeeValidator on first use, then defers to the base validation.
        /// </summary>
        public override bool Validate()
        {
            if(Validator == null)
            {
                Validator = new EmployeeValidator();
            }
            return base.Validate();
        }

        #endregion
    }
}
