/*
 * Holds one level of prototype history items and rotates them one step on command, rebuilding the
 * observable collection in the new order and setting each item's LevelIndex to its new position.
 */
using ERP.Core.Interfaces;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.Prototypes
{
    public class PrototypeHistoryItemLevel
    {
        private DelegateCommand _moveCommand;
        public DelegateCommand MoveCommand => _moveCommand ?? (_moveCommand = new DelegateCommand(param =>
        {
            Move((string)param);
        }));

        /// <summary>
        /// A negative parameter moves the first item to the end, while zero, a positive number or
        /// unparsable text (numeric stays 0) moves the last item to the front. With A, B, C and
        /// "-1" the result is B, C, A with LevelIndex 0, 1, 2. First and Last throw if the level is
        /// empty.
        /// </summary>
        private void Move(string paramObject)
        {
            int.TryParse(paramObject, out var numeric);
            var prototypeHistoryItems = PrototypeHistoryItems.ToList();
            if (numeric < 0)
            {
                var firstItem = prototypeHistoryItems.First();
                prototypeHistoryItems.RemoveAt(0);
                prototypeHistoryItems.Add(firstItem);
            }
            else
            {
                var lastItem = prototypeHistoryItems.Last();
                prototypeHistoryItems.RemoveAt(prototypeHistoryItems.Count - 1);
                prototypeHistoryItems.Insert(0, lastItem);
            }

            // Removing and re-appending each item in list order leaves the existing collection
            // instance in that order.
            foreach (var prototypeHistoryItem in prototypeHistoryItems)
            {
                PrototypeHistoryItems.Remove(prototypeHistoryItem);
                prototypeHistoryItem.LevelIndex = prototypeHistoryItems.IndexOf(prototypeHistoryItem);
                PrototypeHistoryItems.Add(prototypeHistoryItem);
            }
        }

        public int Level { get; set; }
        public ObservableCollection<PrototypeHistoryItem> PrototypeHistoryItems { get; set; }

        public PrototypeHistoryItemLevel(int level, List<PrototypeHistoryItem> prototypeHistoryItems)
        {
            this.Level = level;
            this.PrototypeHistoryItems = new ObservableCollection<PrototypeHistoryItem>(prototypeHistoryItems);
        }
    }
}
