using System;
using System.Diagnostics;

namespace TraceUtil
{
	/// <summary>
	/// Shows trace output in a TraceForm while that form is open. User functions run on a
	/// worker thread, so the text is handed to the form's own thread.
	/// </summary>
	public class FormTraceListener : TraceListener
	{
		private TraceForm traceForm = null;

		public TraceForm TraceForm
		{
			get { return traceForm; }
			set { traceForm = value; }
		}

		public override void Write(string message)
		{
			TraceForm form = traceForm;
			if (form != null && !form.IsDisposed && form.IsHandleCreated)
			{
				form.BeginInvoke(new AppendTextHandler(form.AppendText), new object[] { message });
			}
		}

		public override void WriteLine(string message)
		{
			Write(message + Environment.NewLine);
		}

		private delegate void AppendTextHandler(string text);
	}
}
