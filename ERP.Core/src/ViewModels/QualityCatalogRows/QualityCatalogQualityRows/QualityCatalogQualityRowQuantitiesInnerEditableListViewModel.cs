/*
 * Lists and edits the quantity lots of one quality catalog row inside that row's editor.
 * ModelsList is rebuilt from FatherCollection on every read. Callers refresh the grid by raising a
 * change for "ModelsList", as the quantity edit view model's SaveAsync and Delete do. Add builds a
 * new entity tied to the father row and opens an add dialog, while Edit opens an edit dialog on an
 * existing model. Both pass this list to the dialog, which reaches FatherCollection and the
 * context through it.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaDeposits;
using ERP.Database;
using Humanizer;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRows
{
    public class QualityCatalogQualityRowQuantitiesInnerEditableListViewModel : BaseInnerEditableListViewModel<QualityCatalogQualityRowQuantityModel, QualityCatalogQualityRowQuantity>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the class <see cref="QualityCatalogQualityRowQuantitiesInnerEditableListViewModel"/>
        /// </summary>
        /// <param name="fatherCollection">The father collection</param>
        /// <param name="dbContext">The database context</param>
        /// <param name="fatherModel">The father model</param>
        public QualityCatalogQualityRowQuantitiesInnerEditableListViewModel(ObservableCollection<QualityCatalogQualityRowQuantity> fatherCollection, ErpDatabaseContainer dbContext, QualityCatalogQualityRowModel fatherModel)
            : base(fatherCollection, dbContext)
        {
            // FatherModel must be set here, because Add and QuantityString dereference it without
            // a null check.
            FatherModel = fatherModel;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the elements models list
        /// </summary>
        public ObservableCollection<QualityCatalogQualityRowQuantityModel> ModelsList
        {
            get
            {
                // Each read filters with the base Predicate, orders by QuantityM2 ascending and
                // wraps every entity in a new model, so model instances are never reused between
                // reads.
                var collection = new ObservableCollection<QualityCatalogQualityRowQuantityModel>(FatherCollection.Where(Predicate).OrderBy(p => p.QuantityM2).Select(child => ModelBuilder(child)));

                return collection;
            }
        }

        private QualityCatalogQualityRowModel _fatherModel;

        /// <summary>
        /// Gets or sets the father model
        /// </summary>
        /// <value>the father model</value>
        public QualityCatalogQualityRowModel FatherModel
        {
            get { return _fatherModel; }
            set
            {
                _fatherModel = value;

                NotifyPropertyChanged("FatherModel");
            }
        }

        private MeasureUnit _qualityCatalogMU;
        /// <summary>
        /// Gets or sets the quality catalog measure unit
        /// </summary>
        /// <value>the quality catalog measure unit</value>
        public MeasureUnit QualityCatalogMU
        {
            get { return _qualityCatalogMU; }
            set
            {
                _qualityCatalogMU = value;

                NotifyPropertyChanged("QualityCatalogMU");
            }
        }

        private string _priceString;

        /// <summary>
        /// Gets or sets the row Price string
        /// </summary>
        /// <value>the row Price string</value>
        public string PriceString
        {
            get { return _priceString; }
            set
            {
                _priceString = value;

                NotifyPropertyChanged("PriceString");
            }
        }

        /// <summary>
        /// Gets the quantity label with the father's measure unit code
        /// </summary>
        public string QuantityString
        {
            get
            {
                // The null-conditional leaves the parentheses empty when the father row has no
                // measure unit.
                return Properties.Resources.Entities_Default_Properties_Quantity_Label + " (" + FatherModel.MeasureUnit?.Code + ")";
            }
        }

        #endregion

        public override void Add(object param)
        {
            // The new entity references the father row's entity but is not added to
            // FatherCollection here.
            var modelEntity = new QualityCatalogQualityRowQuantity() { QualityCatalogQualityRow = FatherModel.Entity };
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(new AddWindow(new Core.UserControls.QualityCatalogRows.QualityCatalogQualityRowQuantities.QualityCatalogQualityRowQuantityAdd(this, new QualityCatalogQualityRowQuantityModel(modelEntity))), Window, "SalesCatalogRowLots.SalesCatalogRowLotAdd.Title.Label");
        }

        /// <summary>
        /// This does nothing. The quantity edit view model's Delete removes the entity from
        /// FatherCollection and, unless it is detached, from the context, then refreshes
        /// ModelsList.
        /// </summary>
        public override void Delete(QualityCatalogQualityRowQuantityModel model) { }

        public override void Edit(QualityCatalogQualityRowQuantityModel model)
        {
            WindowsManager.OpenWindowDialog(new EditWindow(new Core.UserControls.QualityCatalogRows.QualityCatalogQualityRowQuantities.QualityCatalogQualityRowQuantityEdit(this, model)), Window, "SalesCatalogRowLots.SalesCatalogRowLotEdit.Title.Label");
        }

        /// <summary>
        /// Called by ModelsList for every entity on each read.
        /// </summary>
        public override QualityCatalogQualityRowQuantityModel ModelBuilder(QualityCatalogQualityRowQuantity entity)
        {
            return new QualityCatalogQualityRowQuantityModel(entity);
        }
    }
}
