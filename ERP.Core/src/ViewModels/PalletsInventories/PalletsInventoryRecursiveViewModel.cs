/*
 * Builds a tree of pallet-inventory groups by narrowing a Pallet query one grouping step at a
 * time, and tracks which leaf list the user is selecting pallets in. The constructor takes a queue
 * of grouping parameters. Each step reads a dotted navigation path from a ComboBoxItem, finds the
 * distinct related entities reached from the current query, and recursively builds one child per
 * entity with the query limited to that entity. When the queue is empty, the remaining pallets are
 * loaded as PalletModel rows. Commands bound from the view pass ListView controls to LoadList,
 * ExpanderChanged and SelectionChanged, which share static state across all nodes: the selected
 * node, the last-clicked pallet and the add view model to notify.
 */
#region Using Directives

using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Pallets;
using ERP.Core.ViewModels.Products;
using ERP.Database;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.Reflection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;

#endregion

namespace ERP.Core.ViewModels.PalletsInventories
{
    /// <summary>
    /// One instance is one node. The root has no Model, inner nodes hold one related entity's model
    /// plus child nodes, and leaf nodes hold the pallets left after every filter.
    /// </summary>
    public class PalletsInventoryRecursiveViewModel : INotifyPropertyChanged
    {
        #region Variables

        DelegateCommand _loadedCommand;
        DelegateCommand _selectionChangedCommand;
        DelegateCommand _expanderChangedCommand;

        /// <summary>
        /// Child nodes, one per non-null distinct related entity, filled by the constructor and
        /// empty for leaves.
        /// </summary>
        ObservableCollection<PalletsInventoryRecursiveViewModel> _nextLevelObservableCollection;
        /// <summary>
        /// Pallets of a leaf node; stays empty on any node built while the queue still had steps.
        /// </summary>
        ObservableCollection<PalletModel> _palletModelsObservableCollection;
        Table _table;
        /// <summary>
        /// Model of the related entity this node groups by, created by reflection in the parent's
        /// constructor.
        /// </summary>
        object _model;
        /// <summary>
        /// Number of grouping steps still pending when the node was built, so it counts down from
        /// the root to 0 at the leaves.
        /// </summary>
        int _level;
        #endregion

        #region Properties
        /// <summary>
        /// Static and shared by every node: the node whose ListView currently owns the selection,
        /// set by ExpanderChanged and SelectionChanged.
        /// </summary>
        public static PalletsInventoryRecursiveViewModel SelectedPalletsInventoryRecursiveViewModel;
        /// <summary>
        /// Must be assigned before ExpanderChanged or SelectionChanged runs, because both raise
        /// notifications on it without a null check.
        /// </summary>
        public static PalletsInventoryAddViewModel PalletsInventoryAddViewModel;
        /// <summary>
        /// Pallet most recently added to or removed from a selection; its IsLastSelected flag is
        /// toggled to mark its row.
        /// </summary>
        public static PalletModel LastSelectedPalletModel;
        System.Windows.Controls.ListView _listView;
        /// <summary>
        /// Created on first read and reused afterwards; the parameter is cast with as, so anything
        /// that is not a ListView reaches LoadList as null.
        /// </summary>
        public DelegateCommand LoadedCommand

        {
            get
            {
                if (_loadedCommand == null)
                {
                    _loadedCommand = new DelegateCommand(param => this.LoadList(param as System.Windows.Controls.ListView));
                }

                return _loadedCommand;
            }
        }
        /// <summary>
        /// Same lazy creation and cast, routed to SelectionChanged.
        /// </summary>
        public DelegateCommand SelectionChangedCommand

        {
            get
            {
                if (_selectionChangedCommand == null)
                {
                    _selectionChangedCommand = new DelegateCommand(param => this.SelectionChanged(param as System.Windows.Controls.ListView));
                }

                return _selectionChangedCommand;
            }
        }
        /// <summary>
        /// Same lazy creation and cast, routed to ExpanderChanged.
        /// </summary>
        public DelegateCommand ExpanderChangedCommand

        {
            get
            {
                if (_expanderChangedCommand == null)
                {
                    _expanderChangedCommand = new DelegateCommand(param => this.ExpanderChanged(param as System.Windows.Controls.ListView));
                }

                return _expanderChangedCommand;
            }
        }

        public ObservableCollection<PalletsInventoryRecursiveViewModel> NextLevelObservableCollection
        {
            get
            {
                if (_nextLevelObservableCollection == null)
                {
                    _nextLevelObservableCollection = new ObservableCollection<PalletsInventoryRecursiveViewModel>();
                }

                return _nextLevelObservableCollection;
            }
            set
            {

                _nextLevelObservableCollection = value;
                NotifyPropertyChanged("NextLevelObservableCollection");
            }
        }

        public ObservableCollection<PalletModel> PalletModelsObservableCollection
        {
            get
            {
                if (_palletModelsObservableCollection == null)
                {
                    _palletModelsObservableCollection = new ObservableCollection<PalletModel>();
                }

                return _palletModelsObservableCollection;
            }
            set
            {
                _palletModelsObservableCollection = value;
                NotifyPropertyChanged("PalletModelsObservableCollection");
            }
        }

        public Table Table
        {
            get
            {
                return _table;
            }
            set
            {
                _table = value;
                NotifyPropertyChanged("Table");
            }
        }
        public object Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
                NotifyPropertyChanged("Model");
            }
        }
        public int Level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
                NotifyPropertyChanged("Level");
            }
        }

        /// <summary>
        /// Reads the label from the model by reflection, preferring a PalletInventoryFullName
        /// property and falling back to FullName. The model type must expose one of them, and a
        /// non-string value gives null. With no model the label is empty.
        /// </summary>
        public string FullName
        {
            get
            {
                if (Model != null)
                {
                    PropertyInfo FullNameProperty = Model.GetType().GetProperty("PalletInventoryFullName");
                    if (FullNameProperty == null)
                    {
                        return Model.GetType().GetProperty("FullName").GetValue(Model, null) as string;
                    }
                    else
                    {
                        return Model.GetType().GetProperty("PalletInventoryFullName").GetValue(Model, null) as string;
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        string _fullNamesPath = "";
        /// <summary>
        /// Newline-separated labels from the first level below the root down to this node. When the
        /// root gets an empty path, a child labelled X gets "X" and its child labelled Y gets
        /// "X\nY".
        /// </summary>
        public string FullNamesPath
        {
            get
            {
                return _fullNamesPath;
            }
            set
            {
                _fullNamesPath = value;
                NotifyPropertyChanged(nameof(FullNamesPath));
            }
        }

        /// <summary>
        /// Counts the loaded pallets, so only leaf nodes report more than zero.
        /// </summary>
        public int PalletNumber
        {
            get
            {
                return PalletModelsObservableCollection.Count();
            }
        }

        /// <summary>
        /// True when the node was built without a model, which marks the root.
        /// </summary>
        public bool IsFirstLevel
        {
            get
            {
                return this.Model == null;
            }
        }
        /// <summary>
        /// True when no child was built. That happens either because the queue was empty, or
        /// because no non-null related entity was found, in which case the node also has no
        /// pallets.
        /// </summary>
        public bool IsLastLevel
        {
            get
            {
                return !NextLevelObservableCollection.Any();
            }
        }
        bool _isExpanderExpanded;
        public bool IsExpanderExpanded
        {
            get
            {
                return _isExpanderExpanded;
            }
            set
            {
                _isExpanderExpanded = value;
                NotifyPropertyChanged(nameof(IsExpanderExpanded));
            }
        }

        public static bool IsIconsListActive
        {
            get
            {
                return true;
            }
        }
        public System.Windows.Controls.ListView ListView
        {
            get
            {
                return _listView;
            }
            set
            {

                _listView = value;
                NotifyPropertyChanged(nameof(ListView));
            }
        }

        /// <summary>
        /// Private auto-property with a field-style name that backs OldSelectedPalletModels.
        /// </summary>
        List<PalletModel> _oldSelectedPalletModels { get; set; }
        /// <summary>
        /// Snapshot of the ListView selection after the last SelectionChanged, compared with the
        /// new selection to find the pallet that was clicked.
        /// </summary>
        public List<PalletModel> OldSelectedPalletModels
        {
            get
            {
                if (_oldSelectedPalletModels == null)
                {
                    _oldSelectedPalletModels = new List<PalletModel>();
                }
                return _oldSelectedPalletModels;
            }
            set
            {

                _oldSelectedPalletModels = value;
                NotifyPropertyChanged(nameof(OldSelectedPalletModels));
            }
        }

        /// <summary>
        /// Static re-entry guard. Clearing another node's SelectedItems inside SelectionChanged
        /// raises that list's own selection change, and this flag makes the nested call return at
        /// once.
        /// </summary>
        public static bool IsUsingSelectionChanged;

        int _currentWidth;
        /// <summary>
        /// Passed to children reduced by 60 per level, e.g. 800 at the root gives 740 and then 680.
        /// </summary>
        public int CurrentWidth
        {
            get
            {
                return _currentWidth;
            }
            set
            {
                _currentWidth = value;
                NotifyPropertyChanged(nameof(CurrentWidth));
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Builds this node and, recursively, its whole subtree, running database queries for each
        /// level. The queue holds the remaining grouping steps, and queryUntilNow is the Pallet
        /// query already narrowed by every ancestor.
        /// </summary>
        public PalletsInventoryRecursiveViewModel(ObservableCollection<PalletsInventoryAddFilterParam> queue, Table table, object model, IQueryable queryUntilNow, string fullNamesPath, int currentWidth)
        {
            this.Table = table;
            this.Model = model;
            // The first label starts the path with no leading newline; later labels are appended
            // after one.
            this.FullNamesPath = fullNamesPath == "" ? FullName : fullNamesPath + "\n" + FullName;
            this.CurrentWidth = currentWidth;
            Table palletsTable = App.DatabaseContext.Tables.First(x => x.Name == "Pallets");
            // Set from the incoming queue before its first step is removed, so a node with one
            // step left has Level 1 and its children have Level 0.
            this.Level = queue.Count();
            if (queue.Any())
            {
                // Works on a copy because the same nextQueue object is passed to every sibling.
                // Each child copies it again before removing its first step, so all siblings see
                // the same remaining steps.
                ObservableCollection<PalletsInventoryAddFilterParam> nextQueue = this.RegenerateQueue(queue);
                PalletsInventoryAddFilterParam nextQueueElement = nextQueue.First();
                nextQueue.Remove(nextQueue.First());

                // The item's Name is a dotted navigation path from Pallet, e.g. "A.B.C". Its last
                // part is the entity name of the table this level groups by.
                ComboBoxItem comboBoxItem = App.DatabaseContext.ComboBoxItems.First(x => x.Id == nextQueueElement.ComboBoxItemId);
                List<string> pathParts = comboBoxItem.Name.Split('.').ToList();
                string nextTableName = pathParts.Last();

                Table nextTable = App.DatabaseContext.Tables.First(x => x.EntityName == nextTableName);

                // Model class for that entity, loaded by name from the ERP.Core assembly and later
                // constructed with the entity as its only argument.
                Type nextModel = CachedLoader.LoadType("ERP.Core.Models." + nextTable.EntityName + "Model", "ERP.Core");


                // Member access over Pallet for the whole path. Its ReturnType, read by
                // reflection, is the related entity type used to close the generic Select and
                // Distinct methods.
                System.Linq.Expressions.Expression expr = comboBoxItem.Name.BuildMemberAccessExpression<Pallet>();

                Type returnType = CachedLoader.LoadProperty(expr, "ReturnType").GetValue(expr) as Type;

                MethodInfo selectMethod = typeof(System.Linq.Queryable).GetMethods().First(method => method.Name == "Select").MakeGenericMethod(typeof(Pallet), returnType);
                MethodInfo distinctMethod = typeof(System.Linq.Queryable).GetMethods().First(method => method.Name == "Distinct").MakeGenericMethod(returnType);
                // Select and Distinct are invoked through reflection because the result type is
                // only known at run time. The as-cast to IQueryable<BaseEntity> only succeeds when
                // that type is a BaseEntity.
                var relatedQuery = selectMethod.Invoke(queryUntilNow, new object[] { queryUntilNow, expr });
                IQueryable<BaseEntity> relatedEntities = distinctMethod.Invoke(relatedQuery, new object[] { relatedQuery }) as IQueryable<BaseEntity>;

                // For multi-part paths, each intermediate foreign key that allows nulls adds a
                // not-null filter to queryUntilNow. relatedEntities was built from the earlier
                // query object, so these filters narrow only the child queries and the leaf
                // pallets.
                if (pathParts.Count() > 1)
                {
                    MethodInfo whereMethod = typeof(System.Linq.Queryable).GetMethods().First(method => method.Name == "Where").MakeGenericMethod(typeof(Pallet));

                    // Walks every part but the last. For "A.B.C", partIndex 0 checks key "AId" on
                    // Pallets, and partIndex 1 builds the path "A.BId" and looks the key up in A's
                    // table.
                    for (int partIndex = 0; partIndex < pathParts.Count() - 1; partIndex++)
                    {
                        string result = "";
                        int ii = 0;
                        // Joins the parts before partIndex. After the loop, ii equals partIndex
                        // and result is the path prefix, which is empty for the first part.
                        for (; ii < partIndex; ii++)
                        {
                            result += (result == "" ? "" : ".") + pathParts[ii];
                        }

                        string nextpartialTableEntityName = pathParts[ii];
                        TableField previousTablenavigationKey = new TableField();

                        if (ii > 0)
                        {
                            string previousTablePath = pathParts[ii - 1];
                            // Looks up the previous part as a table name. When none matches, the
                            // part is treated as a Pallets foreign-key name, and the table that
                            // key points to is used instead.
                            Table previousTable = App.DatabaseContext.Tables.FirstOrDefault(x => x.Name == previousTablePath);
                            if (previousTable == null)
                            {
                                if (!App.DatabaseContext.Tables.Any(x => x.Name == previousTablePath))
                                {

                                    int foreignKeyTableId = App.DatabaseContext.TableFields.First(xx => xx.Table.Name == "Pallets" && xx.Name == previousTablePath + "Id").ForeignKeyTableId.GetValueOrDefault();

                                    previousTable = App.DatabaseContext.Tables.First(x => x.Id == foreignKeyTableId);
                                    previousTablePath = previousTable.Name;
                                }
                            }

                            // Prefers a field named after the part plus "Id" in the previous
                            // table. Otherwise it takes that table's first field whose foreign key
                            // targets the part's entity table.
                            previousTablenavigationKey = App.DatabaseContext.TableFields.FirstOrDefault(xx => xx.Name == nextpartialTableEntityName + "Id" && xx.Table.Name == previousTablePath);
                            if (previousTablenavigationKey == null)
                            {
                                Table nextpartialTableName = App.DatabaseContext.Tables.First(x => x.EntityName == nextpartialTableEntityName);
                                previousTablenavigationKey = App.DatabaseContext.TableFields.First(x => x.Table.Id == previousTable.Id && x.ForeignKeyTableId == nextpartialTableName.Id);
                            }
                        }
                        else
                        {
                            // First part: the key is the Pallets field named after the part plus
                            // "Id".
                            previousTablenavigationKey = App.DatabaseContext.TableFields.First(xx => xx.Name == nextpartialTableEntityName + "Id" && xx.Table.Name == "Pallets");
                        }

                        if (result != "")
                        {
                            result += ".";
                        }

                        result = result + pathParts[partIndex] + "Id";
                        // Only a nullable key can hold null, so only then is a Where(p =>
                        // p.<result> != null) filter added. A non-nullable key adds nothing.
                        if (previousTablenavigationKey.isNullable)

                        {
                            // default(int?) is null, the value the key is compared against.
                            int? Default = default(int?);
                            var palletParameter = ExpressionMethods.Parameter(typeof(Pallet));
                            var bin = ExpressionMethods.NotEquals(palletParameter, result, Default);
                            LambdaExpression conditionLambda = ExpressionMethods.Lambda(bin, palletParameter);

                            var filteredQuery = whereMethod.Invoke(queryUntilNow, new object[] { queryUntilNow, conditionLambda });

                            queryUntilNow = filteredQuery as IQueryable<Pallet>;
                        }
                    }
                }

                // Logs this node with the pallet count of queryUntilNow after the not-null
                // filters; the Count runs its own query.
                ConsolePrint(queryUntilNow as IQueryable<Pallet>);
                // OrderBy executes the distinct query, so children appear in Id order. Null
                // entries in the distinct set get no child.
                foreach (var relatedEntity in relatedEntities.OrderBy(x => x.Id))
                {
                    if (relatedEntity != null)
                    {
                        // Wraps the entity in its model, which becomes the child's Model and label
                        // source.
                        object nextModelObject = Activator.CreateInstance(nextModel, relatedEntity);

                        MethodInfo whereMethod = typeof(System.Linq.Queryable).GetMethods().First(method => method.Name == "Where").MakeGenericMethod(typeof(Pallet));

                        // Id read by reflection; entityId is null when the value is not an int.
                        int? entityId = relatedEntity.GetType().GetProperty("Id").GetValue(relatedEntity, null) as int?;

                        TableField lastpartialTablenavigationKey = new TableField();
                        string lastpartialTableEntityName = pathParts[pathParts.Count - 1];
                        IQueryable<Pallet> nextQuery;

                        // Finds the foreign key leading to the last part inside the table of the
                        // part before it. When that part is not an entity name, its table is
                        // reached through the key named after it in the part before that, or in
                        // the Pallet table for a two-part path.
                        if (pathParts.Count() > 1)
                        {
                            string beforelastpartialTableEntityName = pathParts[pathParts.Count - 2];
                            Table beforelastpartialTable = App.DatabaseContext.Tables.FirstOrDefault(x => x.EntityName == beforelastpartialTableEntityName);

                            if (beforelastpartialTable == null)
                            {
                                string beforebeforelastpartialTableEntityName = "";
                                if (pathParts.Count - 2 > 0)
                                {
                                    beforebeforelastpartialTableEntityName = pathParts[pathParts.Count - 3];
                                }
                                else
                                {
                                    beforebeforelastpartialTableEntityName = "Pallet";
                                }
                                Table beforelastpartialTmpTable = App.DatabaseContext.Tables.FirstOrDefault(x => x.EntityName == beforebeforelastpartialTableEntityName);
                                TableField beforelastpartialTablenavigationKey = App.DatabaseContext.TableFields.First(x => x.TableId == beforelastpartialTmpTable.Id && x.Name == beforelastpartialTableEntityName + "Id");
                                beforelastpartialTable = App.DatabaseContext.Tables.First(x => x.Id == beforelastpartialTablenavigationKey.ForeignKeyTableId);
                            }

                            // Same name-then-foreign-key fallback as for the intermediate parts.
                            lastpartialTablenavigationKey = App.DatabaseContext.TableFields.FirstOrDefault(x => x.Name == lastpartialTableEntityName + "Id" && x.Table.Id == beforelastpartialTable.Id);

                            if (lastpartialTablenavigationKey == null)
                            {
                                Table lastpartialTableName = App.DatabaseContext.Tables.First(x => x.EntityName == lastpartialTableEntityName);

                                lastpartialTablenavigationKey = App.DatabaseContext.TableFields.First(x => x.Table.Id == beforelastpartialTable.Id && x.ForeignKeyTableId == lastpartialTableName.Id);
                            }
                        }
                        else
                        {
                            // Single-part path: the key is the Pallets field named after the part
                            // plus "Id".
                            lastpartialTablenavigationKey = App.DatabaseContext.TableFields.First(xx => xx.Name == lastpartialTableEntityName + "Id" && xx.Table.Name == "Pallets");
                        }


                        // A nullable key is compared through the full path plus "Id" on its final
                        // part, e.g. "A.B.CId" == entityId. A non-nullable key is compared through
                        // the key field's real name, e.g. "A.B.<key name>".
                        if (lastpartialTablenavigationKey.isNullable)


                        {
                            var parameter = ExpressionMethods.Parameter(typeof(Pallet));
                            BinaryExpression binaryExpression = ExpressionMethods.Equals(parameter, comboBoxItem.Name + "Id", entityId);

                            LambdaExpression conditionLambda = ExpressionMethods.Lambda(binaryExpression, parameter);

                            var filteredQuery = whereMethod.Invoke(queryUntilNow, new object[] { queryUntilNow, conditionLambda });

                            nextQuery = filteredQuery as IQueryable<Pallet>;
                        }
                        else
                        {
                            List<string> keyPathParts = comboBoxItem.Name.Split('.').ToList();
                            keyPathParts.Remove(keyPathParts.Last());
                            keyPathParts.Add(lastpartialTablenavigationKey.Name);

                            string keyPath = string.Join(".", keyPathParts);
                            // GetValueOrDefault turns a missing Id into 0 before it is boxed back
                            // into int? for the comparison.
                            int? entityIdValue = entityId.GetValueOrDefault();

                            var parameter = ExpressionMethods.Parameter(typeof(Pallet));
                            BinaryExpression binaryExpression = ExpressionMethods.Equals(parameter, keyPath, entityIdValue);

                            LambdaExpression conditionLambda = ExpressionMethods.Lambda(binaryExpression, parameter);

                            var filteredQuery = whereMethod.Invoke(queryUntilNow, new object[] { queryUntilNow, conditionLambda });

                            nextQuery = filteredQuery as IQueryable<Pallet>;
                        }

                        // The child gets the remaining steps, this level's table and model, the
                        // pallet query limited to this entity, this node's label path and 60 less
                        // width. Its constructor builds its own subtree before it is added here.
                        PalletsInventoryRecursiveViewModel nextPalletsInventoryRecursiveViewModel = new PalletsInventoryRecursiveViewModel(nextQueue, nextTable, nextModelObject, nextQuery, this.FullNamesPath, currentWidth - 60);


                        this.NextLevelObservableCollection.Add(nextPalletsInventoryRecursiveViewModel);
                    }
                }
            }
            else
            {
                // Logs the leaf's count, which runs a Count query before the pallets themselves
                // are loaded.
                ConsolePrint(queryUntilNow as IQueryable<Pallet>);
                // Leaf: enumerating the query loads the remaining pallets from the database, and
                // each one becomes a PalletModel row.
                foreach (Pallet item1 in queryUntilNow)
                {
                    PalletModel palletModel = new PalletModel(item1);
                    this.PalletModelsObservableCollection.Add(palletModel);
                }
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Only leaf nodes react. The expanded leaf becomes the shared selected node, the previous
        /// node's selection is cleared, and the add view model is told to refresh its counts and
        /// path.
        /// </summary>
        public void ExpanderChanged(System.Windows.Controls.ListView listView)
        {
            if (this.IsLastLevel)
            {
                if (!Object.ReferenceEquals(this, SelectedPalletsInventoryRecursiveViewModel))
                {
                    if (SelectedPalletsInventoryRecursiveViewModel != null)
                    {
                        // Assumes the previously selected node already holds its ListView, set by
                        // LoadList or an earlier call.
                        SelectedPalletsInventoryRecursiveViewModel.ListView.SelectedItems.Clear();
                    }
                    SelectedPalletsInventoryRecursiveViewModel = this;
                    PalletsInventoryAddViewModel.NotifyPropertyChanged("SelectedListPalletsCount");
                    PalletsInventoryAddViewModel.NotifyPropertyChanged("SelectedListSelectedPalletsCount");
                    PalletsInventoryAddViewModel.NotifyPropertyChanged("SelectedLisFullPath");
                }

                // The given ListView replaces the stored one when none is stored or when the hash
                // codes differ.
                if (SelectedPalletsInventoryRecursiveViewModel.ListView == null || (listView.GetHashCode() != SelectedPalletsInventoryRecursiveViewModel.ListView.GetHashCode()))
                {
                    SelectedPalletsInventoryRecursiveViewModel.ListView = listView;
                }

            }
        }
        /// <summary>
        /// Stores the list control once the view has loaded, so the selection handlers can read and
        /// clear its SelectedItems.
        /// </summary>
        public void LoadList(System.Windows.Controls.ListView listView)
        {
            this.ListView = listView;
        }
        /// <summary>
        /// Makes this node the selected one, works out which pallet the click added or removed,
        /// moves the row highlight to it, stores the new selection and notifies the add view model.
        /// </summary>
        public void SelectionChanged(System.Windows.Controls.ListView listView)
        {
            if (!IsUsingSelectionChanged)
            {
                IsUsingSelectionChanged = true;
                if (!Object.ReferenceEquals(this, SelectedPalletsInventoryRecursiveViewModel))
                {
                    if (SelectedPalletsInventoryRecursiveViewModel != null)
                    {
                        // Clearing the previous list fires its own selection change, which returns
                        // at once because the guard is already set.
                        SelectedPalletsInventoryRecursiveViewModel.ListView.SelectedItems.Clear();
                    }
                    SelectedPalletsInventoryRecursiveViewModel = this;
                }

                // After the block above, the selected node is this one, so its ListView must
                // already be set, normally by LoadList, for this comparison.
                if (listView.GetHashCode() != SelectedPalletsInventoryRecursiveViewModel.ListView.GetHashCode())
                {
                    SelectedPalletsInventoryRecursiveViewModel.ListView = listView;
                }


                // Copies the current selection; every selected item must be a PalletModel, or Cast
                // throws.
                List<PalletModel> newSelectedPalletModels = new List<PalletModel>(SelectedPalletsInventoryRecursiveViewModel.ListView.SelectedItems.Cast<PalletModel>().ToList());

                // Switch BackGround Row of last click
                SwitchLastSelectedPalletModelRowBackGround();

                // The first toggle above unmarks the previous last-clicked row. If the selection
                // shrank, the first pallet no longer selected becomes the last one; if it grew,
                // the first newly selected one does. For example, old {p1, p2} and new {p2} gives
                // p1. With equal counts the pallet is unchanged, so the two toggles cancel out.
                if (SelectedPalletsInventoryRecursiveViewModel.OldSelectedPalletModels.Count() > newSelectedPalletModels.Count())
                {
                    LastSelectedPalletModel = OldSelectedPalletModels.Except(newSelectedPalletModels).First();

                }
                else if (OldSelectedPalletModels.Count() < newSelectedPalletModels.Count())
                {
                    LastSelectedPalletModel = newSelectedPalletModels.Except(OldSelectedPalletModels).First();
                }

                // Switch BackGround Row of last click
                SwitchLastSelectedPalletModelRowBackGround();

                // Saved on the selected node, which is this node at this point, for the next
                // comparison.
                SelectedPalletsInventoryRecursiveViewModel.OldSelectedPalletModels = newSelectedPalletModels;
                PalletsInventoryAddViewModel.NotifyPropertyChanged("SelectedPalletsInventoryRecursiveViewModel");
                PalletsInventoryAddViewModel.NotifyPropertyChanged("SelectedPalletModel");
                PalletsInventoryAddViewModel.NotifyPropertyChanged("SelectedListPalletsCount");
                PalletsInventoryAddViewModel.NotifyPropertyChanged("SelectedListSelectedPalletsCount");
                PalletsInventoryAddViewModel.NotifyPropertyChanged("SelectedLisFullPath");

                // Cleared so the next user selection change is handled.
                IsUsingSelectionChanged = false;
            }
        }
        /// <summary>
        /// Flips the highlight flag of the last-clicked pallet; does nothing before any pallet has
        /// been recorded.
        /// </summary>
        public static void SwitchLastSelectedPalletModelRowBackGround()
        {
            if (LastSelectedPalletModel != null)
            {
                LastSelectedPalletModel.IsLastSelected = !LastSelectedPalletModel.IsLastSelected;
            }
        }


        /// <summary>
        /// Shallow copy: a new collection holding the same parameter objects, so removing from it
        /// leaves the caller's queue intact.
        /// </summary>
        public ObservableCollection<PalletsInventoryAddFilterParam> RegenerateQueue(ObservableCollection<PalletsInventoryAddFilterParam> queue)
        {
            ObservableCollection<PalletsInventoryAddFilterParam> myQueue = new ObservableCollection<PalletsInventoryAddFilterParam>();
            foreach (PalletsInventoryAddFilterParam item in queue)
            {
                myQueue.Add(item);
            }
            return myQueue;
        }
        /// <summary>
        /// Uses this node's own label.
        /// </summary>
        public void ConsolePrint(IQueryable<Pallet> queryable)
        {
            ConsolePrint(queryable, FullName);
        }
        /// <summary>
        /// The root prints a separator line. Other nodes print an indented entity name and label
        /// padded to 120 characters, followed by the pallet count right-aligned in 5; the Count
        /// runs a query.
        /// </summary>
        public void ConsolePrint(IQueryable<Pallet> queryable, string fullName)
        {
            if (this.IsFirstLevel)
            {
                Console.WriteLine("-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-");
            }
            else
            {
                string start = this.StartingString() + " " + this.Table.EntityName + " - ";
                string sd = this.FilledFullName(start + fullName, 120, false);
                string ss = "Pallets : " + this.FilledFullName(queryable.Count().ToString(), 5, true);
                Console.WriteLine(sd + ss);
            }
        }
        /// <summary>
        /// Prints the pallet's SSCC two columns further in than its node's line.
        /// </summary>
        public void ConsolePalletPrint(PalletModel palletModel, Table palletsTable)
        {
            string start = "  " + this.StartingString() + " " + palletsTable.EntityName + " - ";
            Console.WriteLine(start + palletModel.Entity.Sscc);
        }
        /// <summary>
        /// Ten spaces lose two characters per level before "└" is appended, e.g. Level 0 gives ten
        /// spaces and Level 2 gives six, so leaves are indented most. From Level 5 the Remove index
        /// would be -1, which String.Remove rejects.
        /// </summary>
        public string StartingString()
        {
            string starting = "          ";
            for (int i = this.Level; i > 0; i--)
            {
                starting = starting.Remove(starting.Length - 3, 2);
            }
            starting = starting + "└";
            return starting;
        }
        /// <summary>
        /// Pads with spaces on the right, or on the left when isReverse is set, until the length is
        /// reached. Longer strings come back unchanged, e.g. "12" with 5 and isReverse gives "
        /// 12".
        /// </summary>
        public string FilledFullName(string fullName, int lenght, bool isReverse)
        {
            while (fullName.Length < lenght)
            {
                if (isReverse)
                {
                    fullName = " " + fullName;
                }
                else
                {
                    fullName = fullName + " ";
                }

            }
            return fullName;
        }
        #endregion
        #region Events
        // Raise the PropertyChanged event
        public virtual void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional call does nothing when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
