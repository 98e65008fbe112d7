using System;

namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// The result of a method run
	/// </summary>
	public class RunResult
	{
		/// <summary>
		/// Init constructor
		/// </summary>
		/// <param name="result">Value returned from a method</param>
		/// <param name="errorMessage">Error message if an error occurred</param>
		/// <param name="theException">Input exception object</param>
		public RunResult(object result, string errorMessage, Exception theException)
		{
			// After a successful run Result is never null: a null return becomes Null and a void
			// method gives VoidResult. After a failure Result is null and TheException holds the
			// cause.
			this.result = result;
			this.errorMessage = errorMessage;
			this.theException = theException;
		}

		/// <summary>
		/// Run-time result (must store a value, hence why we have Null and
		/// not null)
		/// </summary>
		private object result;

		public object Result
		{
			get { return this.result; }
		}

		/// <summary>
		/// Error message is stored here
		/// </summary>
		private string errorMessage;

		public string ErrorMessage
		{
			get { return this.errorMessage; }
		}
		/// <summary>
		/// Exception object is stored here for reporting
		/// </summary>
		private Exception theException;

		public Exception TheException
		{
			get { return this.theException; }
		}
	}
}
