/*
 * Splits one pallet row (the base class's Model) into child pallet rows and, on save, puts those
 * children into the source editable list where the original row was. For a single split, the
 * constructor builds two children that copy the parent pallet's location, product, certification
 * and declaration data, each with half the quantity. Editing the first child then rewrites the
 * second, so together they still match the parent row's quantity. CanSave allows saving only when
 * every child is positive and the children sum to the parent row's quantity. Save relinks or
 * removes the original pallet, inserts the children, adds their pallets to the shared
 * App.DatabaseContext and drops the original row entity, while Cancel clears the children.
 */
namespace ERP.Core.ViewModels
{
    #region Using Directives

    using ERP.Core.Interfaces;
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Database;
    using ERP.Domain.Components.Exporter;
    using ERP.Domain.Components.Exporter.FormatExporter;
    using ERP.Domain.Utilities.MathExtensions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Diagnostics;
    #endregion

    /// <summary>
    /// Defines the <see cref="ProductTransactionRowPalletAddViewModel" />
    /// </summary>
    public class ProductTransactionRowPalletAddViewModel : BaseAddViewModel<ProductTransactionRowPalletModel,
                                                                            ProductTransactionRowPallet>
    {
        #region Properties

        /// <summary>
        /// Gets the SaveCommand
        /// </summary>
        private DelegateCommand _saveCommand;
        /// <summary>
        /// Created on first access and reused afterwards; Save is the action and CanSave is passed
        /// as the second delegate, so the command follows the quantity rules checked there.
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get
            {
                if (this._saveCommand == null)
                {
                    this._saveCommand = new DelegateCommand(
                        param => this.Save(),
                        param => this.CanSave());
                }
                return this._saveCommand;
            }
        }

        /// <summary>
        /// Gets the ActualQuantity
        /// </summary>
        public decimal ActualQuantity
        {
            // Sums the children's row quantities, not their pallet quantities; an empty list gives
            // 0, and children of 30 and 70 give 100.
            get
            {
                decimal actualQuantity = default;
                foreach (ProductTransactionRowPalletModel productTransactionRowPalletModel in this.ProductTransactionRowPalletModelList)
                {
                    actualQuantity += productTransactionRowPalletModel.Entity.Quantity;
                }
                return actualQuantity;
            }
        }

        /// <summary>
        /// Set to false by the constructor; no member of this class reads it.
        /// </summary>
        public bool IsFromRowMaterialUsages { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsMultiple
        /// </summary>
        public bool IsMultiple { get; set; }

        /// <summary>
        /// Gets or sets the ProductTransactionRowPalletModelList
        /// </summary>
        public List<ProductTransactionRowPalletModel> ProductTransactionRowPalletModelList { get; set; }

        /// <summary>
        /// Gets or sets the SourceProductTransactionRowModel
        /// </summary>
        public ProductTransactionRowModel SourceProductTransactionRowModel { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductTransactionRowPalletAddViewModel"/> class.
        /// </summary>
        /// <param name="editableListViewModel">The editableListViewModel<see cref="IEditableListViewModel{ProductTransactionRowPalletModel, ProductTransactionRowPallet}"/></param>
        /// <param name="param">The param<see cref="List{object}"/></param>
        /// <param name="isMultiple">The isMultiple<see cref="bool"/></param>
        public ProductTransactionRowPalletAddViewModel(IEditableListViewModel<ProductTransactionRowPalletModel,
                                                                              ProductTransactionRowPallet> editableListViewModel,
                                                       List<object> param,
                                                       bool isMultiple)
            : base(editableListViewModel, param[0] as ProductTransactionRowPalletModel)
        {
            // param must hold at least two items: param[0] is passed to the base as the row being
            // split, and param[1] is the source transaction row; the as casts give null on a type
            // mismatch.
            this.IsFromRowMaterialUsages = false;
            this.SourceProductTransactionRowModel = param[1] as ProductTransactionRowModel;
            this.CommonConstructorBehaviours(isMultiple);
        }
        #endregion

        #region Methods

        /// <summary>
        /// The CommonConstructorBehaviours
        /// </summary>
        /// <param name="isMultiple">The isMultiple<see cref="bool"/></param>
        public void CommonConstructorBehaviours(bool isMultiple)
        {
            this.IsMultiple = isMultiple;
            // A fresh list is created on every call, so calling this again discards any children
            // already built.
            this.ProductTransactionRowPalletModelList = new List<ProductTransactionRowPalletModel>();

            // Marks the parent as in the middle of a split; Save and Cancel both set this back to
            // false.
            this.Model.IsPalletBeingSplitted = true;

            // With isMultiple set, no children are built here and the list stays empty, so
            // ActualQuantity is 0 until children are added.
            if (!isMultiple)
            {
                // Builds exactly two children per single split.
                for (int i = 0; i < 2; i++)
                {
                    var pallet = new Pallet();
                    // A parent pallet with a non-empty SSCC becomes the father; otherwise the
                    // children take the parent's own father, so a pallet without an SSCC is
                    // skipped as a level. Null and empty SSCC are treated alike.
                    if(this.Model.Entity.Pallet.Sscc != null && this.Model.Entity.Pallet.Sscc != "") {
                        pallet.FatherPallet = this.Model.Entity.Pallet;
                        pallet.FatherPalletId = this.Model.Entity.Pallet.Id;
                    } else {
                        pallet.FatherPallet = this.Model.Entity.Pallet.FatherPallet;
                        pallet.FatherPalletId = this.Model.Entity.Pallet.FatherPalletId;
                    }

                    
                    // SSCC and barcode are left blank instead of copied, so the children do not
                    // carry the parent's identifiers.
                    pallet.Sscc = "";
                    pallet.ExternalReference = this.Model.Entity.Pallet.ExternalReference;
                    pallet.Barcode = "";
                    pallet.DepositLocation = this.Model.Entity.Pallet.DepositLocation;
                    pallet.DepositLocationId = this.Model.Entity.Pallet.DepositLocationId;
                    pallet.ProductId = this.Model.Entity.Pallet.ProductId;
                    // Each child starts with half the parent pallet's quantity; a pallet of 100
                    // gives 50 and 50.
                    pallet.Quantity = this.Model.Entity.Pallet.Quantity / 2;
                    pallet.CertificationId = this.Model.Entity.Pallet.CertificationId;
                    pallet.DeclarationId = this.Model.Entity.Pallet.DeclarationId;

                    if (this.Model.Entity.Pallet.ProductionOrderRowId != null)
                    {
                        // Loads the production order row once by id and caches it on the parent,
                        // so the second pass reuses it; First throws if no row has that id.
                        if (this.Model.Entity.Pallet.ProductionOrderRow == null)
                        {
                            this.Model.Entity.Pallet.ProductionOrderRow = App.DatabaseContext.ProductionOrderRows.Where(x => x.Id == this.Model.Entity.Pallet.ProductionOrderRowId).First();
                        }

                        pallet.ProductionOrderRow = this.Model.Entity.Pallet.ProductionOrderRow;
                        pallet.ProductionOrderRowId = this.Model.Entity.Pallet.ProductionOrderRowId;
                    }

                    var productTransactionRowPallet = new ProductTransactionRowPallet();
                    productTransactionRowPallet.Pallet = pallet;
                    // The row quantity starts equal to the halved pallet quantity. CanSave
                    // compares row quantities with the parent row's quantity, so the initial
                    // halves pass only if the parent row holds the full pallet quantity.
                    productTransactionRowPallet.Quantity = pallet.Quantity;
                    // Only a nonzero id is looked up; with id 0 the navigation stays null and the
                    // children get a null transaction row.
                    if (this.Model.Entity.ProductTransactionRow == null && this.Model.Entity.ProductTransactionRowId != 0)
                    {
                        this.Model.Entity.ProductTransactionRow = App.DatabaseContext.ProductTransactionRows.Where(x => x.Id == this.Model.Entity.ProductTransactionRowId).First();
                    }
                    productTransactionRowPallet.ProductTransactionRow = this.Model.Entity.ProductTransactionRow;
                    productTransactionRowPallet.ProductTransactionRowId = this.Model.Entity.ProductTransactionRowId;

                    var productTransactionRowPalletModel = new ProductTransactionRowPalletModel(productTransactionRowPallet);
                    // Links each child to the row it came from; Save uses this link to relink
                    // children when the parent pallet is unsaved.
                    productTransactionRowPalletModel.SplittedFather = this.Model;

                    this.ProductTransactionRowPalletModelList.Add(productTransactionRowPalletModel);
                }

                // Only the first child is observed; the second is always derived from it.
                this.ProductTransactionRowPalletModelList[0].Entity.PropertyChanged += this.FirstModelPropertyChanged;
            }
        }

        /// <summary>
        /// The FirstModelPropertyChanged
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="System.ComponentModel.PropertyChangedEventArgs"/></param>
        private void FirstModelPropertyChanged(object sender,
                                               System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on the first child, not only Quantity, recomputes the second as
            // parent quantity minus first: parent 100 with first set to 30 gives 70.
            if (this.ProductTransactionRowPalletModelList.Count > 1)
            {
                this.ProductTransactionRowPalletModelList[1].Entity.Quantity = this.Model.Entity.Quantity - this.ProductTransactionRowPalletModelList[0].Entity.Quantity;
            }
        }

        /// <summary>
        /// The CancelAsync
        /// </summary>
        /// <returns>The <see cref="System.Threading.Tasks.Task"/></returns>
        public async override System.Threading.Tasks.Task CancelAsync()
        {
            // The dialog is closed synchronously on the UI thread before Cancel runs on a pool
            // thread.
            Application.Current.Dispatcher.Invoke(() => this.CloseDialog());
            await System.Threading.Tasks.Task.Run(() => this.Cancel());
        }

        /// <summary>
        /// The Cancel
        /// </summary>
        public override void Cancel()
        {
            this.Model.IsPalletBeingSplitted = false;
            // Removes from the last index down, leaving the list empty.
            for (int i = this.ProductTransactionRowPalletModelList.Count - 1; i >= 0; i--)
            {
                this.ProductTransactionRowPalletModelList.Remove(this.ProductTransactionRowPalletModelList[i]);
            }
        }

        /// <summary>
        /// The CanSave
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public override bool CanSave()
        {
            // Parent 100 with children 30/70 passes; 0/100 fails on the zero child, and 40/50
            // fails because the total is 90.
            return !this.ProductTransactionRowPalletModelList.Any(x => x.Entity.Quantity <= decimal.Zero) &&
                   this.ActualQuantity == this.Model.Entity.Quantity;
        }

        /// <summary>
        /// The Save
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public bool Save()
        {
          try
          {
            // The dialog closes before any work starts, so a failure is reported only through the
            // snackbar in the catch block.
            Application.Current.Dispatcher.Invoke(() => this.CloseDialog());
            int index;
            int i = 0;

            var state = this.Model.Entity.Pallet.HasBeenDownloaded;

            var changes = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != System.Data.Entity.EntityState.Unchanged).Select(x => x.Entity).ToList();

            // For a saved pallet, the matching row is found by PalletId and its position is left
            // in i. The row is unchecked and its pallet is marked downloaded, with the source row
            // as outbound row, and detached from the pallet's row collection. With no match, i
            // ends at the list count and the children are appended.
            if (this.Model.Entity.PalletId != 0)
            {
              foreach (var item in this.SourceEditableListViewModel.ModelsList)
              {
                if (item.Entity.PalletId == this.Model.Entity.PalletId)
                {
                  index = i;

                  this.SourceEditableListViewModel.ModelsList[i].IsChecked = false;
                  this.SourceEditableListViewModel.ModelsList[i].Entity.Pallet.HasBeenDownloaded = true;
                  this.SourceEditableListViewModel.ModelsList[i].Entity.Pallet.OutboundProductTransactionRow = this.SourceProductTransactionRowModel.Entity;
                  this.SourceEditableListViewModel.ModelsList[i].Entity.Pallet.OutboundProductTransactionRowId = this.SourceProductTransactionRowModel.Entity.Id;
                  this.SourceEditableListViewModel.ModelsList[i].Entity.Pallet.ProductTransactionRowPallets.Remove(this.SourceEditableListViewModel.ModelsList[i].Entity);
                  break;
                }
                i++;
              }
            } else {
              // Here the parent's PalletId is 0, so every child's father is the unsaved Model;
              // each child is relinked to Model's own SplittedFather, which is null if it had
              // none.
              foreach (var productTransactionRowPalletModel in this.ProductTransactionRowPalletModelList.Where(x => x.SplittedFather.Entity.PalletId == 0)) {
                productTransactionRowPalletModel.SplittedFather = productTransactionRowPalletModel.SplittedFather.SplittedFather;
              }
              
              foreach (var item in this.SourceEditableListViewModel.ModelsList)
              {
                // An unsaved pallet has Id 0, so the row is matched by the pallet's hash code
                // instead of by id.
                if (item.Entity.Pallet.GetHashCode() == this.Model.Entity.Pallet.GetHashCode())
                {
                  index = i;
                  // A pallet created by an earlier split and still unsaved is removed from the
                  // context as well as replaced in the list.
                  if(this.Model.HasJustBeenSplitted)
                    App.DatabaseContext.Pallets.Remove(this.Model.Entity.Pallet);
                  break;
                }
                i++;
              }
            }
                changes = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != System.Data.Entity.EntityState.Unchanged).Select(x => x.Entity).ToList();
                // Removing the original shifts later rows up, so inserting at i with i incremented
                // puts the children in order where it stood: an original at index 3 yields
                // children at 3 and 4.
                this.SourceEditableListViewModel.ModelsList.Remove(this.Model);

                foreach (var productTransactionRowPalletModel in this.ProductTransactionRowPalletModelList)
          {
            productTransactionRowPalletModel.IsChecked = false;
            // Marks the children so that, if one is split again before saving, its pallet is
            // removed from the context by the branch above.
            productTransactionRowPalletModel.HasJustBeenSplitted = true;
            // Quantities are edited on the row, so the pallet quantity is copied from it here.
            productTransactionRowPalletModel.Entity.Pallet.Quantity = productTransactionRowPalletModel.Entity.Quantity;
            // The children become inbound pallets of the source row, and any outbound link copied
            // from the parent is cleared.
            productTransactionRowPalletModel.Entity.Pallet.InboundProductTransactionRow = this.SourceProductTransactionRowModel.Entity;
            productTransactionRowPalletModel.Entity.Pallet.InboundProductTransactionRowId = this.SourceProductTransactionRowModel.Entity.Id;
            productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRow = null;
            this.SourceEditableListViewModel.ModelsList.Insert(i,productTransactionRowPalletModel);
            i++;
          }

          changes = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != System.Data.Entity.EntityState.Unchanged).Select(x => x.Entity).ToList();

                // Only adds the pallets to the context; nothing in this method calls SaveChanges.
                App.DatabaseContext.Pallets.AddRange(this.ProductTransactionRowPalletModelList.Select(x => x.Entity.Pallet));

                   changes = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != System.Data.Entity.EntityState.Unchanged).Select(x => x.Entity).ToList();

         // Removed only when the context's local cache holds it, because EF's Remove throws for an
         // entity the context does not track.
         if (App.DatabaseContext.ProductTransactionRowPallets.Local.Where(x => x == this.Model.Entity).Any())
         {
            App.DatabaseContext.ProductTransactionRowPallets.Remove(this.Model.Entity);
          }

                   changes = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != System.Data.Entity.EntityState.Unchanged).Select(x => x.Entity).ToList();
          // Raising ModelsList refreshes bindings on the source list, and the first child becomes
          // its last selected row; the casts through object assume those concrete list types.
          this.Model.IsPalletBeingSplitted = false;
          ((BaseEditableListViewModel<ProductTransactionRowPalletModel, ProductTransactionRowPallet>)(object)this.SourceEditableListViewModel).NotifyPropertyChanged("ModelsList");
         ((ProductTransactionRowPalletsEditableListViewModel)(object)this.SourceEditableListViewModel).LastSelectedProductTransationRowPalletModel = ProductTransactionRowPalletModelList[0];
          return true;
        }
        catch (Exception e)
        {
          // Any exception is written to the console and shown as a resource-based snackbar on the
          // UI thread. Changes already made to the list and context stay in place.
          Console.WriteLine(e);
          Application.Current.Dispatcher.Invoke(()=>MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")));

          return false;
        }
      }

        /// <summary>
        /// Declared async void, so callers cannot await it or observe its exceptions.
        /// </summary>
        public async void ExportToPDF(IEnumerable<ProductTransactionRowPalletModel> productTransactionRowPalletModels)
        {
            PdfExporter<ProductTransactionRowPallet> pdfExporter = new PdfExporter<ProductTransactionRowPallet>();
            // Uses the first PDF template whose type item carries this entity's name.
            PdfTemplate item = App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransactionRowPallet");
            PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(item);
            var dynaModel = new List<DynaInboundProductTransactionRowPalletModel>();
            // Each row entity is wrapped in the model type the exporter binds to.
            foreach (var dynaTransactionRowPallet in productTransactionRowPalletModels.ToList().Select(x => new DynaInboundProductTransactionRowPalletModel(x.Entity)))
            {
                dynaModel.Add(dynaTransactionRowPallet);
            }

            pdfExporter.DataSource = dynaModel;
            // The export returns the output file path, which is opened with Process.Start at the
            // end.
            var path = await Exporter.ExportTask(pdfExporter, pdfTemplateModel, null, null, new System.Progress<int>(), false, true);

            foreach(var rowpallet in productTransactionRowPalletModels)
            {
                // Saved pallets are flagged through a fresh query by id, where First throws if
                // none matches. Unsaved ones are flagged through their navigation property when it
                // is set.
                if (!((int?)rowpallet.Entity.PalletId).IsNullOrZero())
                {
                    App.DatabaseContext.Pallets.Where(x => x.Id == rowpallet.Entity.PalletId).First().HasBeenPrinted = true;
                }
                else
                {
                    if (rowpallet.Entity.Pallet != null)
                    {
                        rowpallet.Entity.Pallet.HasBeenPrinted = true;
                    }
                }
            }
            // Commits every pending change in the shared context, not only the printed flags,
            // including any split that has not been persisted yet.
            App.DatabaseContext.SaveChanges();
            Process.Start(path);
        }
        #endregion
    }
}
