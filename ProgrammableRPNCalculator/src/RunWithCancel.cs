using System;
using System.Threading;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using ICSPCAPI;


namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// Runs a method optionally allowing the user to cancel.
	/// </summary>
	public class RunWithCancel
	{
		/// <summary>
		/// This keeps track of whether user code is running.  Note setting is
		/// synchronized below.
		/// </summary>
		private static bool programIsActive = true;

		/// <summary>
		/// Storage for the method arguments
		/// </summary>
		private object [] arguments;

		/// <summary>
		/// Storage for the method information
		/// </summary>
		private MethodInfo methodInfo;

		/// <summary>
		/// The thread of execution
		/// </summary>
		private Thread thread = null;

		/// <summary>
		/// Storage for the run-time result
		/// </summary>
		private RunResult result;

		/// <summary>
		/// Determines if user has cancelled
		/// </summary>
		bool cancelled;

		/// <summary>
		/// Virtual key code for the Escape key
		/// </summary>
		private readonly int VK_ESCAPE = (int) Keys.Escape;

		/// <summary>
		/// A reference to the external function that can determine if the
		/// Esc key is down.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		private static extern short GetAsyncKeyState(int vKey);

		/// <summary>
		/// Is user code running.  Accessor is synchronized.
		/// </summary>
		public static bool ProgramIsActive
		{
			// Synchronized on a static accessor locks on the type, so the UI thread and the worker
			// never read and write the flag at once.
			[MethodImpl(MethodImplOptions.Synchronized)]
			get { return RunWithCancel.programIsActive; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { RunWithCancel.programIsActive = value; }
		}

		/// <summary>
		/// Initializing constructor
		/// </summary>
		public RunWithCancel()
		{
			cancelled = false;
		}

		/// <summary>
		/// Run the method on a separate thread and handle exceptions here.
		/// </summary>
		public void Run()
		{
			// Reset on every run because the same instance can run again.
			cancelled = false;

			// Trap exceptions here
			string errorMessage = "";
			Exception exception = null;
			object value;
			try
			{
				// Create an instance of the user's class, running the method
				// as a member of the instance
				Object classObject = Activator.CreateInstance(
					methodInfo.DeclaringType);

				// Does the user's class want to see calculator internals?
				if (classObject is IAPIUser)
				{
					IAPIUser apiUser = (IAPIUser) classObject;
					// The user's object receives the main form before its method is invoked.
					apiUser.SaveAPI(Globals.TheMainForm);
				}

				// Run the method
				if (methodInfo.ReturnType != typeof(void))
					value = methodInfo.Invoke(classObject, arguments);
				else
				{
					methodInfo.Invoke(classObject, arguments);
					// VoidResult marks a successful void call, keeping it apart from a method that
					// returned null, which becomes Null below.
					value = new VoidResult();
				}
			}
			catch (ArgumentException exceptionParam)
			{
				// Invoke throws ArgumentException when an argument's type does not match its
				// parameter.
				errorMessage = "One or more of the stack value types did not " +
					"match the corresponding argument types expected by method " +
					methodInfo.Name + ".";
				value = null;	// shut up compiler
				exception = exceptionParam;
			}
			catch (TargetInvocationException exceptionParam)
			{
				errorMessage = exceptionParam.Message;
				// Invoke wraps exceptions thrown by user code; the inner message is shown unless
				// it is empty.
				if (exceptionParam.InnerException != null &&
					exceptionParam.InnerException.Message.Length > 0)
					errorMessage = exceptionParam.InnerException.Message;

				value = null;	// shut up compiler
				exception = exceptionParam;
			}
			catch (Exception exceptionParam)
			{
				errorMessage = exceptionParam.Message;
				value = null;	// shut up compiler
				exception = exceptionParam;
			}

			// If cancelled then no result
			if (cancelled)
			{
				this.result = null;
				return;
			}

			// If we didn't have a return value that means the function returned
			// void and we didn't have an exception
			if (value == null && exception == null)
			{
				// Reached when the method returned null; the stack needs a value, so Null stands
				// in.
				value = new Null();
			}

			this.result = new RunResult(value, errorMessage, exception);
		}

		/// <summary>
		/// Run the method with cancel feature.
		/// </summary>
		/// <param name="methodInfo">Method to execute</param>
		/// <param name="arguments">Arguments to pass to the method</param>
		/// <returns>The run-time result</returns>
		public RunResult Run(MethodInfo methodInfo, object [] arguments)
		{
			// All these values retrieved for use in Run function
			this.methodInfo = methodInfo;
			this.arguments = arguments;
			// A run that is cancelled leaves no result, also on an instance that has run before.
			this.result = null;

			// Action on separate thread so we can cancel user code
			thread = new Thread(new ThreadStart(this.Run));
			// User code runs on its own thread so this loop can keep the UI painting and poll Esc.
			thread.Start();

			// Flush internal Esc keystroke queue (from KeyUp event)
			GetAsyncKeyState(VK_ESCAPE);

			// Wait...
			do
			{
				// let method thread run
				System.Threading.Thread.Sleep(100);

				// let message loop service events, 
				// like MenuItem update events and Paint events
				Application.DoEvents();

				// keep mouse cursor in wait state during method execution
				if (Form.ActiveForm == Globals.TheMainForm)
					Cursor.Current = Cursors.WaitCursor;

				// Cancel pressed?
				if (GetAsyncKeyState(VK_ESCAPE) != 0)
				{
					// GetAsyncKeyState is nonzero when Esc is down or was pressed since the last
					// call, so a press between the 100 ms polls is still caught. Esc is ignored
					// while ProgramIsActive is false.
					if (ProgramIsActive)
						// yes, ask user if they want to cancel
						if (MessageBox.Show("Cancel this function?",
							Application.ProductName,
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
							DialogResult.Yes)
						{
							// yes, abort thread
							thread.Abort();
							cancelled = true;
							// Leaves without waiting for the aborted thread to finish.
							break;
						}
						else
						{
							// no, return to function
							Application.DoEvents();
							// keep mouse cursor in wait state during execution
							Cursor.Current = Cursors.WaitCursor;
						}
				}
			} while (thread.IsAlive);

			return result;
		}
	}
}
