using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ERP.Domain.Interfaces
{
	/// <summary>
	/// Extention of the Interface INotifyPropertyChanged
	/// that adds a method to raise the PropertyChanged event
	/// </summary>
	public interface INotifyPropertyChangedExtension : INotifyPropertyChanged
	{
		/// <summary>
		/// Notifies the PropertyChanged observer of the propertyName modifications
		/// </summary>
		/// <param name="propertyName"></param>
		void NotifyPropertyChanged([CallerMemberName] string propertyName = "");
	}
}
