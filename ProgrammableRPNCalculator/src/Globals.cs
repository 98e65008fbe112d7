namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// References shared by the program's classes.
	/// </summary>
	public sealed class Globals
	{
		private Globals()
		{
		}

		/// <summary>
		/// Set by the MainForm constructor; read when the stack is drawn and when user code runs.
		/// </summary>
		public static MainForm TheMainForm;
	}
}
