/*
 * Row view model for one component of a multi-BOM job. Its main job is to configure the BOM search
 * list used to create a new component BOM. BeforeAdd fixes the father multi-BOM code if needed,
 * then derives the new BOM's code and copies header data from the father model. When the job
 * already has more than one component, it also clones the first component's BOM details, routings
 * and materials. OnAddDbContextGet then copies that template BOM's notes and attachments through
 * the caller's context. BomId changes and every read of the search list refresh the job's
 * ProductFormat and ToolFormat.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Boms;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class MultiBomComponentCollectionItemViewModel : BaseCollectionItemViewModel<MultiBomComponentModel, MultiBomComponent>
    {
        private BomsDynaSearchListViewModel _bomsDynaSearchListViewModel;
        /// <summary>
        /// Created on first read with adding allowed. The two delegates are attached once, but the
        /// job notifications below run on every read.
        /// </summary>
        public BomsDynaSearchListViewModel BomsDynaSearchListViewModel
        {
            get
            {
                if (_bomsDynaSearchListViewModel == null)
                {
                    _bomsDynaSearchListViewModel = new BomsDynaSearchListViewModel(Window);
                    _bomsDynaSearchListViewModel.CanAddPermission = true;

                    // Runs with its own connection on the selected connection string, separate
                    // from the context passed to this view model. Its SaveChanges commits only the
                    // father code.
                    _bomsDynaSearchListViewModel.BeforeAdd = delegate (BomModel bomModel)
                    {
                        using(ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)){
                            // A code of seven '#' marks a multi-BOM without an assigned code.
                            // SetMultiBomCode tries to assign one, and the change is saved only if
                            // the code actually changed.
                            if (FatherModel.Entity.Code == "#######")
                            {
                                FatherModel.SetMultiBomCode(db);
                                if (FatherModel.Entity.Code != "#######")
                                    db.SaveChanges();
                            }
                            // Without a real code the new BOM keeps whatever code it already had.
                            if (FatherModel.Entity.Code != "#######" && !string.IsNullOrEmpty(FatherModel.Entity.Code))
                            {
                                string newCode = FatherModel.Entity.Code + ".";
                                string newGroupCode = newCode + "G";
                                // Counts existing child BOMs named "code.NN" while skipping group
                                // codes "code.G…". With code MB100 and BOMs MB100.01, MB100.02 and
                                // MB100.G01, the count is 2, so the number is 3.
                                int bomNumber = db.Boms.Where(x => x.Code.StartsWith(newCode) && !x.Code.StartsWith(newGroupCode)).Count() + 1;
                                // The format pads to at least two digits, so 3 gives "MB100.03"
                                // while 100 gives "MB100.100".
                                bomModel.Entity.Code = string.Format("{0}{1:00}", newCode, bomNumber);
                            }
                            // Header fields are always taken from the father multi-BOM, whether or
                            // not a template is cloned.
                            bomModel.CustomerId = FatherModel.Entity.CustomerId;
                            bomModel.Description1 = FatherModel.BomModel.Description1;
                            bomModel.ProductCategoryId = FatherModel.BomModel.ProductCategoryId;
                            bomModel.Entity.BomDetail.ProductLineId = FatherModel.BomModel.Entity.BomDetail.ProductLineId;
                            bomModel.Entity.BomDetail.BomStatusId = FatherModel.BomModel.Entity.BomDetail.BomStatusId;
                            // With more than one component item, the BOM of the first item is used
                            // as the template.
                            if (this.MultiBomJob.MultiBomComponentCollectionItemViewModels.Count > 1)
                            {
                                int bomId = MultiBomJob.MultiBomComponentCollectionItemViewModels.First().Model.Entity.BomId;
                                // Loaded without tracking, so its components and routings can be
                                // re-keyed and attached to the new BOM as new rows.
                                var cloneBom = db.Boms.Where(x => x.Id == bomId).Include("BomDetail").Include("BomComponents.BomRouting.BomRoutingMaterials").AsNoTracking().FirstOrDefault();

                                if (cloneBom != null)
                                {
                                    // A missing request quality becomes 0.
                                    bomModel.RequestQualityId = cloneBom.BomDetail.RequestQualityId ?? 0;
                                    bomModel.ProductionQualityId = cloneBom.BomDetail.ProductionQualityId;
                                    bomModel.SheetWidth = cloneBom.BomDetail.SheetWidth;
                                    bomModel.SheetLength = cloneBom.BomDetail.SheetLength;
                                    bomModel.ToolWidth = cloneBom.BomDetail.ToolWidth;
                                    bomModel.ToolLength = cloneBom.BomDetail.ToolLength;
                                    bomModel.Entity.BomDetail.FefcoBoxId = cloneBom.BomDetail.FefcoBoxId;
                                    // Highest routing sequence among live routed components, or 0
                                    // when there are none. For sequences 1, 2 and 3 it is 3.
                                    int producingCartoonSequence = cloneBom.BomComponents.Where(x => !x.IsDeleted && x.BomRoutingId != null).Select(x => x.BomRouting.RoutingSequence).DefaultIfEmpty(0).Max();
                                    // Folding-carton materials are removed only from the routing
                                    // at the highest sequence, and only when that sequence is not
                                    // 1.
                                    bool hasToRemoveProductMaterial = producingCartoonSequence != 1;
                                    foreach (BomComponent item in cloneBom.BomComponents.Where(x => !x.IsDeleted && x.BomRoutingId != null).OrderBy(x => x.BomRouting.Sequence))
                                    {
                                        // Zeroed keys and cleared foreign keys make these rows
                                        // insert as new records under the new BOM instead of
                                        // pointing at the template's rows.
                                        item.Id = 0;
                                        item.ProductId = null;
                                        item.BomRoutingId = null;
                                        item.BomId = 0;
                                        item.Bom = bomModel.Entity;
                                        item.FatherBomComponentId = null;
                                        // BomRoutingId was cleared above, but the loaded
                                        // navigation object is still present and is re-keyed here.
                                        if (item.BomRouting != null)
                                        {
                                            item.BomRouting.Id = 0;
                                            // Iterates over a copy, so removing materials from the
                                            // routing's collection inside the loop is allowed.
                                            var newAux = item.BomRouting?.BomRoutingMaterials.ToList();
                                            foreach (var itemRoutingMaterial in newAux) {
                                                itemRoutingMaterial.Id = 0;
                                                itemRoutingMaterial.BomRoutingId = 0;

                                                // The folding-carton type id comes from application
                                                // settings, not from the data.
                                                if (itemRoutingMaterial.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:FoldingCarton"))
                                                {
                                                    // The template's carton product is not carried over
                                                    // to the copy.
                                                    itemRoutingMaterial.ProductId = 0;
                                                    if (hasToRemoveProductMaterial && producingCartoonSequence == item.BomRouting.RoutingSequence)
                                                    {
                                                        item.BomRouting?.BomRoutingMaterials.Remove(itemRoutingMaterial);
                                                    }
                                                    
                                                }
                                            }
                                        }
                                        // Components are added in routing Sequence order.
                                        bomModel.Entity.BomComponents.Add(item);

                                    }
                                }
                            }
                        }
                        
                    };
                    // Receives the caller's context, so notes and attachments are added within the
                    // same unit of work that adds the BOM.
                    _bomsDynaSearchListViewModel.OnAddDbContextGet = delegate (BomModel bomModel, ErpDatabaseContainer db)
                    {
                            // Same template rule as in BeforeAdd: the first item's BOM, and only
                            // when the job has more than one component item.
                            if (MultiBomJob.MultiBomComponentCollectionItemViewModels.Count > 1)
                            {
                                int bomId = MultiBomJob.MultiBomComponentCollectionItemViewModels.First().Model.Entity.BomId;
                                var cloneBom = db.Boms.Where(x => x.Id == bomId).Include("BomDetail").Include("BomComponents.BomRouting.BomRoutingMaterials").AsNoTracking().FirstOrDefault();

                                if (cloneBom != null)
                                {
                                    //Note
                                    List<Note> notes = db.Notes.Where(x => x.TableRecordId == cloneBom.Id && x.NoteUsage.EntityName == "Bom" && !x.IsDeleted).ToList();
                                    foreach (Note item in notes)
                                    {
                                        bomModel.AddNote(db, NoteModel.Build(item.Text, item.UsageId));
                                    }
                                    //Attachment
                                    var attachments = db.Attachments.Where(x => x.TableRecordId == cloneBom.Id && x.AttachmentType.EntityName == "Bom" && !x.IsDeleted).AsNoTracking().ToList();
                                    foreach (var item in attachments)
                                    {
                                        // Id 0 makes each untracked attachment insert as a new
                                        // row; its record id is replaced before AddAttachment
                                        // links it to the new BOM.
                                        item.Id = 0;
                                        item.TableRecordId = -1;
                                        bomModel.AddAttachment(db, item);
                                    }

                                }
                            }
                    };
                }
                // Raised on every read, so binding to this property also refreshes the job's
                // formats.
                MultiBomJob.NotifyPropertyChanged("ProductFormat");
                MultiBomJob.NotifyPropertyChanged("ToolFormat");
                return _bomsDynaSearchListViewModel;
            }
        }
        public int BomId
        {
            get
            {
                return Model.BomId;
            }
            set
            {
                // Changing the BOM changes the formats the job shows, so both are refreshed along
                // with BomId.
                Model.BomId = value;
                NotifyPropertyChanged("BomId");
                MultiBomJob.NotifyPropertyChanged("ProductFormat");
                MultiBomJob.NotifyPropertyChanged("ToolFormat");
            }
        }
        private MultiBomModel FatherModel { get; set; }
        private MultiBomJob MultiBomJob { get; set; }

        public MultiBomComponentCollectionItemViewModel(MultiBomComponentModel model, DynaWindow window, ErpDatabaseContainer dbContext, MultiBomModel fatherModel, MultiBomJob multiBomJob) : base(model, window, dbContext)
        {
            FatherModel = fatherModel;
            MultiBomJob = multiBomJob;

            // Only a row that already has a BOM sets the job's component product id; a missing
            // product id becomes 0.
            if (!MathExtensions.IsNullOrZero(model.BomId))
            {
                multiBomJob.BomComponentProductId = model.Entity.ProductId ?? 0;
            }
        }
    }
}
