using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace ERP.Core.ViewModels.Base
{
    /// <summary>
    /// Base ViewModel <see langword="abstract"/> for editing and showing information in a list.
    /// </summary>
    /// <typeparam name="EntityModel">Generic model extending <see cref="BaseModel{Entity}"/> to save the <paramref name="Entity"/> data in a list.</typeparam>
    /// <typeparam name="Entity">Generic entity extending <see cref="BaseDbMap"/>.</typeparam>
    public abstract class BaseListViewModel<EntityModel, Entity>
        : Base.BaseViewModel, Interfaces.ViewModels.Lists.IListViewModel<EntityModel, Entity>
            where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
            where Entity : BaseEntity
    {
        #region Attributes        

        private EntityModel _selectedModel;

        #endregion Attributes

        #region Properties

        /// <summary>
        /// <b>abstract</b>: Function defined in child to build a <paramref name="EntityModel"/> from a single <paramref name="Entity"/>.
        /// </summary>
        /// <param name="entity">Parameter with a single entity to build the model.</param>
        public abstract EntityModel ModelBuilder(Entity entity = null);

        /// <summary>
        /// Models list.
        /// </summary>
        public ObservableCollection<EntityModel> ModelsList { get; set; }

        /// <summary>
        /// Contains the Selected Model in the list.
        /// </summary>
        public EntityModel SelectedModel
        {
            get { return _selectedModel; }

            set
            {
                _selectedModel = value;

                NotifyPropertyChanged("SelectedModel");
            }
        }

        public IQueryBuilder<Entity> QueryBuilder { get; set; }

        #endregion Properties

        #region Constructors

        public BaseListViewModel() : base(shouldObserveErrors: true)
        {
            ApplicationFunctionalityString = "EditableList";
        }

        /// <summary>
        /// ModelBuilder is abstract and is called here before the subclass constructor body has
        /// run. Overrides must therefore not rely on fields the subclass sets in its constructor.
        /// </summary>
        public BaseListViewModel(ObservableCollection<Entity> entitiesList) : base(shouldObserveErrors: true)
        {
            ModelsList = new ObservableCollection<EntityModel>();

            foreach (var entity in entitiesList)
            {
                ModelsList.Add(ModelBuilder(entity));
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Base function to build a <see cref="IListViewModel{EntityModel, Entity}.ModelsList"/> to fill list in the view with property <see cref="ModelsList"/>.
        /// </summary>
        /// <param name="onResult">Action defined to execute on building to allow extensivity from child.</param>
        public void BuildList(Func<Entity, EntityModel> onResult)
        {
            // The loading indicator is only touched when there is a window. It assumes the
            // window's DataContext is a MainWindowViewModel.
            if (CurrentWindow != null)
            {
                (CurrentWindow.DataContext as MainWindowViewModel).IsLoading = true;
            }

            ModelsList = new ObservableCollection<EntityModel>();

            _buildList(onResult);

            if (CurrentWindow != null)
            {
                (CurrentWindow.DataContext as MainWindowViewModel).IsLoading = false;
            }
        }

        /// <summary>
        /// Despite the name, this method runs synchronously. Unlike BuildList it does not check
        /// CurrentWindow, so it needs a window whose DataContext is a MainWindowViewModel.
        /// </summary>
        public void BuildListAsync(Func<Entity, EntityModel> onResult)
        {
            ModelsList = new ObservableCollection<EntityModel>();

            (CurrentWindow.DataContext as MainWindowViewModel).IsLoading = true;

            _buildList(onResult);

            (CurrentWindow.DataContext as MainWindowViewModel).IsLoading = false;
        }

        private void _buildList(Func<Entity, EntityModel> onResult)
        {
            try
            {
                var entities = QueryBuilder.Query;

                // The results are built into a separate collection and swapped in all at once, so
                // the view sees one change rather than one per row.
                var modelsList = new ObservableCollection<EntityModel>();

                foreach (var entity in entities)
                {
                    modelsList.Add(onResult.Invoke(entity));
                }

                ModelsList = modelsList;

                // A notification is raised by hand because ModelsList is an auto-property.
                NotifyPropertyChanged(nameof(ModelsList));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion Methods		
    }
}
