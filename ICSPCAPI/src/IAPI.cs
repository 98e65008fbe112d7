using System.Windows.Forms;

namespace ICSPCAPI
{
	/// <summary>
	/// The calculator members that user-written functions may use. The main form implements
	/// this interface and hands itself to every class that implements IAPIUser.
	/// </summary>
	public interface IAPI
	{
		/// <summary>
		/// Format of the stack items, e.g. "#,###.00"; empty for unformatted.
		/// </summary>
		string DisplayFormat { get; set; }

		/// <summary>
		/// DisplayFormat wrapped for String.Format, e.g. "{0:#,###.00}", or "{0}".
		/// </summary>
		string FullDisplayFormat { get; }

		/// <summary>
		/// The calculator's main window.
		/// </summary>
		Form TheMainForm { get; }
	}
}
