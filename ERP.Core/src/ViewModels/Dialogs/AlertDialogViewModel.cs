/*
 * Holds the title and message for an alert dialog. It has no commands, turns on the base class's
 * dynamic culture binding, and handles culture changes with an empty method.
 */
using ERP.Core.Helpers;
using ERP.Core.ViewModels.Base;
using System.ComponentModel;
using System.Resources;
using System.Windows;

namespace ERP.Core.ViewModels.Dialogs
{
	public class AlertDialogViewModel : BaseViewModel
	{
		#region Properties

		public string Title { get; set; }
		public string Message { get; set; }

		#endregion Properties

		#region Methods

		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
		{
		}

		#endregion Methods

		#region Constructor

		public AlertDialogViewModel() : base(dynamicCulturePropertyBinding: true)
		{ }

		#endregion Constructor
	}
}
