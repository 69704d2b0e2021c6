/*
 * Holds one carrier location row as a plain data object: a code, a description, a sequence number
 * and four yes/no flags, each kept in a private field behind a get/set property. The four *String
 * properties turn each flag into localized Yes or No text for display, looking the text up on
 * every read instead of caching it. None of the setters raises a change notification, so a bound
 * view sees new values only when it reads the properties again.
 */
using System.Text;

namespace ERP.Database.Views
{
    public class CarrierLocationItem : BaseViewItem
    {
		private int _id;
		private string _code;
		private string _description;
		private int _sequence;
		private bool _canLoadTruck;
		private bool _mustApplySeal;
		private bool _isStartLoading;
		private bool _isEndLoading;
		public override int Id
		{
			get => _id;
			set => _id = value;
		}
		public string Code
		{
			get => _code;
			set => _code = value;
		}
		public string Description
		{
			get => _description;
			set => _description = value;
		}
		public int Sequence
		{
			get => _sequence;
			set => _sequence = value;
		}
		public bool CanLoadTruck
		{
			get => _canLoadTruck;
			set => _canLoadTruck = value;
		}
		public bool MustApplySeal
		{
			get => _mustApplySeal;
			set => _mustApplySeal = value;
		}
		public bool IsStartLoading
		{
			get => _isStartLoading;
			set => _isStartLoading = value;
		}
		public bool IsEndLoading
		{
			get => _isEndLoading;
			set => _isEndLoading = value;
		}

		/// <summary>
		/// Looks up the Yes or No button text by resource key on each read, so the result follows
		/// the resource manager's current UI culture; the three properties below repeat the same
		/// pattern for their own flag.
		/// </summary>
		public string CanLoadTruckString => CanLoadTruck
			? Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text")
			: Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");
		public string MustApplySealString => MustApplySeal
			? Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text")
			: Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");
		public string IsStartLoadingString => IsStartLoading
			? Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text")
			: Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");
		public string IsEndLoadingString => IsEndLoading
			? Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text")
			: Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");
	}
}
