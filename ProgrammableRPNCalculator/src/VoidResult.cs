namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// This class exists only to indicate to the calling application that a
	/// void call was succesful.
	/// </summary>
	public class VoidResult
	{
		/// <summary>
		/// Returned for void methods, unlike Null, which marks a null return.
		/// </summary>
		public VoidResult()
		{
		}
	}
}
