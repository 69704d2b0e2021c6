using System.Collections.Generic;
using System.ComponentModel;
using FluentValidation.Results;

namespace ERP.Domain
{
    /// <summary>
    /// Extention of the Interface INotifyDataErrorInfo
    /// that allows modifying the Errors
    /// property's value
    /// </summary>
    public interface INotifyDataErrorInfoExtension : INotifyDataErrorInfo
    {
        /// <summary>
        /// Return true if there exist any property contain error.
        /// </summary>
        bool HasErrors { get; }


        /// <summary>
        /// Keep all the property and appropriate error message.
        /// </summary>
        IEnumerable<ValidationFailure> Errors { get; set; }

        /// <summary>
        /// Raises the ErrorsChanged event to indicate that
        /// the Errors property's value has been changed
        /// </summary>
        /// <param name="propertyName">Usually we aren't using this parameter
        ///     but in certain cases as in the IModel we need to pass the
        ///     property names for which to raise the error
        /// </param>
        void RaiseErrorsChanged(string propertyName);

        /// <summary>
        /// Removes all errors
        /// </summary>
        void ClearErrors();

        /// <summary>
        /// Removes all errors for the specified property or entity
        /// </summary>
        /// <param name="propertyName">Name of the property or
        ///     cross-property - "[crossProperty]". Cross-property
        ///     name is used to indicate an entity (i.e. the combination
        ///     of two or more properties) error e.g.
        ///         When more than one selected rows exist for a given
        ///         date and shift
        /// </param>
        void ClearErrors(string propertyName);

        /// <summary>
        /// Add error for property
        /// </summary>
        /// <param name="propertyName">Name of the property or
        ///     cross-property - "[crossProperty]". Cross-property
        ///     name is used to indicate an entity (i.e. the combination
        ///     of two or more properties) error e.g.
        ///         When more than one selected rows exist for a given
        ///         date and shift
        /// </param>
        /// <param name="error">Error description</param>
        void AddError(string propertyName, string error);

        /// <summary>
        /// Raise error for specified property or entity
        /// </summary>
        /// <param name="propertyName">Name of the property or
        ///     cross-property - "[crossProperty]". Cross-property
        ///     name is used to indicate an entity (i.e. the combination
        ///     of two or more properties) error e.g.
        ///         When more than one selected rows exist for a given
        ///         date and shift
        /// </param>
        /// <param name="isEntity">If true the ErrorsChanged event
        ///     will be raised for cross-property "[crossProperty]"
        ///     in contrast to a normal error that is raised for the
        ///     property that cause the error
        /// </param>
        void RaiseError(string propertyName, bool isEntity);
    }
}
