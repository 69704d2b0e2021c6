namespace ERP.Core.ViewModels
{
    using System.Windows.Input;
    using ERP.Core.Models;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Commands;
    using ERP.Domain.Components.Queries;
    using ERP.Domain.Components.Sorter;

    /// <summary>
    /// Class that represents the main view model for the TripRowsEditableList.
    /// </summary>
    public class TripRowsEditableListViewModel : BaseEditableListViewModel<TripRowModel, TripRow>
    {
        /// <summary>
        /// The trip model.
        /// </summary>
        /// <value>
        /// The trip model.
        /// </value>
        public TripModel TripModel { get; set; }

        #region Facade Pattern

        /// <summary>
        /// The move up command.
        /// </summary>
        private ICommand _moveUpCommand;

        /// <summary>
        /// Gets the move up command.
        /// </summary>
        /// <value>
        /// The move up command.
        /// </value>
        public ICommand MoveUpCommand
        {
            get
            {
                // Built once and cached, so the binding always gets the same command instance.
                if (_moveUpCommand == null)
                {
                    // The parameter is the bound row; anything that is not a TripRowModel becomes
                    // null, and the can-execute check then turns it down.
                    _moveUpCommand = new RelayCommand(
                                                        param => MoveUp(param as TripRowModel),
                                                        param => CanMoveUp(param as TripRowModel));
                }

                return _moveUpCommand;
            }
        }

        /// <summary>
        /// Checks if the TripRowModel can be moved upwards within the ModelsList collection.
        /// </summary>
        /// <param name="tripRowModel">The model to check for movement capability.</param>
        /// <returns>True if the tripRowModel can be moved upwards; otherwise, false.</returns>
        private bool CanMoveUp(TripRowModel tripRowModel)
        {
            // Check if the null model can't be moved
            if (tripRowModel == null)
            {
                // Also covers a parameter that was not a TripRowModel, since the as cast gives
                // null.
                return false;
            }

            // The model can be moved upwards if it's not the first model in the collection
            return ModelsList.IndexOf(tripRowModel) > 0;
        }

        /// <summary>
        /// Moves a trip row model up in the ModelsList.
        /// </summary>
        /// <param name="tripRowModel">The trip row model to be moved up.</param>
        private void MoveUp(TripRowModel tripRowModel)
        {
            // Get the current index of the tripRowModel in the ModelsList.
            int currentIndex = ModelsList.IndexOf(tripRowModel);

            // Move the tripRowModel one position up in the ModelsList.
            ModelsList.Move(currentIndex, currentIndex - 1);
            // Move raises the collection's own change event; the property notice also refreshes
            // bindings on the whole list. Sequence is not changed here.
            NotifyPropertyChanged(nameof(ModelsList));
        }

        /// <summary>
        /// The move down command.
        /// </summary>
        private ICommand _moveDownCommand;

        /// <summary>
        /// Gets the move down command.
        /// </summary>
        /// <value>
        /// The move down command.
        /// </value>
        public ICommand MoveDownCommand
        {
            get
            {
                // Created lazily once, like the move up command.
                if (_moveDownCommand == null)
                {
                    _moveDownCommand = new RelayCommand(
                                                        param => MoveDown(param as TripRowModel),
                                                        param => CanMoveDown(param as TripRowModel));
                }

                return _moveDownCommand;
            }
        }

        /// <summary>
        /// Checks if the specified TripRowModel can be moved down in the list.
        /// </summary>
        /// <param name="tripRowModel">The TripRowModel to check.</param>
        /// <returns>True if the TripRowModel can be moved down, False otherwise.</returns>
        private bool CanMoveDown(TripRowModel tripRowModel)
        {
            // A row missing from the list gives IndexOf -1, which passes the check below, so only
            // null is turned away here.
            if (tripRowModel == null)
            {
                // If the TripRowModel is null, it can't be moved down
                return false;
            }

            // Check if the TripRowModel is not the last element in the list
            return ModelsList.IndexOf(tripRowModel) < ModelsList.Count - 1;
        }

        /// <summary>
        /// Moves the specified TripRowModel down in the ModelsList.
        /// </summary>
        /// <param name="tripRowModel">The TripRowModel to be moved down.</param>
        private void MoveDown(TripRowModel tripRowModel)
        {
            // Get the current index of the TripRowModel in the ModelsList.
            int currentIndex = ModelsList.IndexOf(tripRowModel);

            // Move the TripRowModel down in the ModelsList by one position.
            ModelsList.Move(currentIndex, currentIndex + 1);
            // Only the in-memory order changes; nothing here writes Sequence or saves.
            NotifyPropertyChanged(nameof(ModelsList));
        }

        #endregion Facade Pattern

        /// <summary>
        /// Initializes a new instance of the <see cref="TripRowsEditableListViewModel" /> class.
        /// </summary>
        /// <param name="shouldPaginate">if set to <c>true</c> [should paginate].</param>
        public TripRowsEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            // Initialize the query builder.
            var queryBuilder = new QueryBuilder<TripRow>(DbSet);

            // Rows come 15 to a page and are sorted by Sequence, so reordering persists only when
            // Sequence is changed.
            Paginator = new Domain.Components.Paginator.Paginator<TripRow>(
                                                                                queryBuilder: queryBuilder,
                                                                                pageSize: 15,
                                                                                pagesDisplayLimit: 7,
                                                                                sorter: new Sorter<TripRow>(
                                                                                                            new System.Collections.Generic.List<Domain.Components.Sorter.SortableField<TripRow>>
                                                                                                            {
                                                                                                                    new Domain.Components.Sorter.SortableField<TripRow>(entity => entity.Sequence),
                                                                                                            }));
        }

        /// <summary>
        /// Builds a TripRowModel from a TripRow entity.
        /// </summary>
        /// <param name="entity">The TripRow entity.</param>
        /// <returns>A new TripRowModel instance representing the provided entity.</returns>
        public override TripRowModel ModelBuilder(TripRow entity)
        {
            // Used by the base list to wrap each loaded entity.
            return new TripRowModel(entity);
        }

        /// <summary>
        /// Adds the specified item to the TripRow collection. Does nothing.
        /// </summary>
        /// <param name="param">The item to be added. This item is of an unknown type and is not used within this method.</param>
        public override void Add(object param)
        {
        }

        /// <summary>
        /// Edits the specified trip row model. Does nothing.
        /// </summary>
        /// <param name="model">The trip row model to be edited. Unused in this implementation.</param>
        public override void Edit(TripRowModel model)
        {
        }

        /// <summary>
        /// Deletes the specified trip row model. Does nothing.
        /// </summary>
        /// <param name="model">The trip row model to be deleted. Unused in this implementation.</param>
        public override void Delete(TripRowModel model)
        {
        }
    }
}
