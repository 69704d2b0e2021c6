/*
 * Holds one spotlight search entry: an integer key, display text, a type descriptor (name,
 * resource key, icon) and a callback that opens a window; executing its command calls that
 * callback with the item's key.
 */
using ERP.Core.Interfaces;
using MaterialDesignThemes.Wpf;
using System;

namespace ERP.Core.ViewModels.Windows
{
    public class DynaSpotlightItem
    {
		private DelegateCommand _openWindowCommand;
		public DelegateCommand OpenWindowCommand
		{
			get
			{
				// The command is created on first read and reused; its lambda reads Key and
				// OpenWindow only when run, so later changes to either take effect.
				if (_openWindowCommand == null)
					_openWindowCommand = new DelegateCommand(param => OpenWindow(Key));

				return _openWindowCommand;
			}
		}

		public DynaSpotlightItemType DynaSpotlightItemType { get; set; }
		public int Key { get; set; }
		public string Value { get; set; }

		public Action<int> OpenWindow { get; set; }

		public DynaSpotlightItem(int key, string value, DynaSpotlightItemType dynaSpotlightItemType, Action<int> openWindow)
		{
			Key = key;
			Value = value;
			OpenWindow = openWindow;

			DynaSpotlightItemType = dynaSpotlightItemType;
		}
	}

	public class DynaSpotlightItemType
	{
		public string Name { get; set; }
		public string NameResourceKey { get; set; }
		public PackIconKind PackIconKind { get; set; }
	}
}
