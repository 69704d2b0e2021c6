/*
 * Supplies the employee list's quick filter: four text predicates over name, surname, phone number
 * and email. Each one matches when its field contains the current mixed filter string. It also
 * supplies an EmployeesFilterModel to the base class. Both are built on first read and cached
 * afterwards, and the filter callback given to the constructor goes straight to the base class.
 */
using ERP.Core.Models.Filter;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class EmployeesFilterViewModel : BaseFilterViewModel<Models.EmployeeModel, Employee>
    {
        private List<FilterableField<Employee>> _filterableFields;
        public override List<FilterableField<Employee>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {

                    EmployeesFilterModel filterModel = FilterModel as EmployeesFilterModel;

                    // Built once. Each lambda reads MixedFilterString when it is evaluated, not
                    // when the list is built, so the cached predicates follow later changes to the
                    // filter text. The labels, by contrast, are fetched from resources only here,
                    // on first read.
                    _filterableFields = new List<FilterableField<Employee>>
                    {
                        new FilterableField<Employee>(employee => employee.Name.Contains(MixedFilterString),App.Resources.GetByKey("Entities.Default.Properties.Name.Label")),
                        new FilterableField<Employee>(employee => employee.Surname.Contains(MixedFilterString),App.Resources.GetByKey("Entities.Persons.Properties.Surname.Text")),
                        new FilterableField<Employee>(employee => employee.PhoneNumber.Contains(MixedFilterString),App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label")),
                        new FilterableField<Employee>(employee => employee.Email.Contains(MixedFilterString),App.Resources.GetByKey("Entities.Customer.Properties.Email.Label"))
                    };
                }
                return _filterableFields;
            }
        }
        private ERP.Domain.BaseFilterModel<Employee, ERP.Database.IGenericTable<ERP.Database.ITableField>> _filterModel;
        public override ERP.Domain.BaseFilterModel<Employee, ERP.Database.IGenericTable<ERP.Database.ITableField>> FilterModel
        {
            get
            {
                // Created on first read; every later read returns that same instance.
                if (_filterModel == null)
                {
                    _filterModel = new EmployeesFilterModel();
                }
                return _filterModel;
            }
        }


        /// <summary>
        /// The callback is only handed to the base class; this class keeps no reference to it.
        /// </summary>
        public EmployeesFilterViewModel(System.Action filter) : base(filter)
        {
        }
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
        }
    }
}
