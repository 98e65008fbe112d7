using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using GlobalConfig;
using Programmable_RPN_Calculator;

namespace CalculatorTests
{
	/// <summary>
	/// Runs every test body on one long-lived UI thread, and answers the modal dialogs the
	/// program opens (message boxes included) from a timer on that thread.
	/// </summary>
	public static class Ui
	{
		static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
		static readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
		static readonly HashSet<Form> handled = new HashSet<Form>();
		public static readonly List<string> Dialogs = new List<string>();
		public static readonly string Dir = Path.GetDirectoryName(Application.ExecutablePath);
		public static readonly string DefaultFuncs = File.ReadAllText(Path.Combine(Dir, "Funcs.cs"));

		static Ui()
		{
			Thread thread = new Thread(() =>
			{
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 50;
				timer.Tick += delegate { AnswerDialogs(); };
				timer.Start();
				foreach (Action action in work.GetConsumingEnumerable())
					action();
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start();
		}

		public static void Run(Action test)
		{
			Exception error = null;
			using (ManualResetEventSlim done = new ManualResetEventSlim())
			{
				work.Add(() =>
				{
					answers.Clear();
					Dialogs.Clear();
					try { test(); }
					catch (Exception e) { error = e; }
					finally { done.Set(); }
				});
				done.Wait();
			}
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
		}

		/// <summary>The next modal dialog is handed to this action; unanswered ones are closed.</summary>
		public static void Answer(Action<Form> answer)
		{
			answers.Enqueue(answer);
		}

		static void AnswerDialogs()
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
			{
				if (!form.Modal || !form.Visible || handled.Contains(form))
					continue;
				handled.Add(form);
				FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				Dialogs.Add(text != null ? (string) text.GetValue(form) : form.GetType().Name);
				// The answer runs from the dialog's own message loop, where the timer keeps
				// answering the dialogs it opens in turn.
				Action<Form> answer = answers.Count > 0 ? answers.Dequeue() : f => f.Close();
				form.BeginInvoke(answer, form);
			}
		}

		/// <summary>Pumps messages until the condition holds or the time runs out.</summary>
		public static void WaitFor(Func<bool> condition, int milliseconds = 10000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (!condition() && DateTime.Now < end)
			{
				Application.DoEvents();
				Application.RaiseIdle(EventArgs.Empty);
				Thread.Sleep(20);
			}
		}

		/// <summary>
		/// Runs the form in Application.Run, as Main does (typed keys are pre-processed there, not
		/// in DoEvents), until the condition holds; then closes it, so the condition reads what is to be checked.
		/// </summary>
		public static void RunUntil(Form form, Func<bool> condition)
		{
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
			{
				DateTime end = DateTime.Now.AddSeconds(10);
				timer.Interval = 50;
				timer.Tick += delegate { if (condition() || DateTime.Now > end) { timer.Stop(); form.Close(); } };
				timer.Start();
				Application.Run(form);
			}
		}

		public static T Field<T>(object owner, string name)
		{
			return (T) owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		public static object Call(object owner, string name, params object[] arguments)
		{
			return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(owner, arguments);
		}

		/// <summary>Writes default settings (or the given ones) where the program reads them.</summary>
		public static void WriteSettings(Configuration settings = null)
		{
			using (FileStream file = File.Create(Path.Combine(Dir, "GlobalConfig.dat")))
				new BinaryFormatter().Serialize(file, settings ?? new Configuration());
		}
	}

	/// <summary>
	/// The main window as Main builds it (the idle pass included), on fresh settings and the given
	/// function source.
	/// </summary>
	public sealed class Calc : IDisposable
	{
		public readonly MainForm Form;
		readonly EventHandler onIdle;

		public Calc(string funcs = null, Configuration settings = null, bool keepSettingsFile = false)
		{
			if (!keepSettingsFile)
				Ui.WriteSettings(settings);
			File.WriteAllText(Path.Combine(Ui.Dir, "Funcs.cs"), funcs ?? Ui.DefaultFuncs);
			Form = new MainForm();
			onIdle = (EventHandler) Delegate.CreateDelegate(typeof(EventHandler), Form, "OnIdle");
			Application.Idle += onIdle;
			Form.Show();
			Idle();
		}

		public Control Find(string name)
		{
			return Form.Controls.Find(name, true).Single();
		}

		public Button Key(string name)
		{
			return (Button) Find(name + "Button");
		}

		/// <summary>Clicks the named keys in turn; a disabled key does nothing, as for a user.</summary>
		public void Click(params string[] names)
		{
			foreach (string name in names)
			{
				Key(name).PerformClick();
				Idle();
			}
		}

		public void Menu(string field)
		{
			Ui.Field<MenuItem>(Form, field).PerformClick();
			Idle();
		}

		public void Type(Keys key)
		{
			Ui.Call(Form, "MainForm_KeyDown", Form, new KeyEventArgs(key));
			Idle();
		}

		/// <summary>Lets the window settle, then runs an idle pass.</summary>
		public void Idle()
		{
			Application.DoEvents();
			Application.RaiseIdle(EventArgs.Empty);
		}

		public string Entry
		{
			get { return Find("ValueText").Text; }
			set { Find("ValueText").Text = value; Idle(); }
		}

		public StackListBox StackBox
		{
			get { return (StackListBox) Find("stackListBox"); }
		}

		public string Stack
		{
			get { return string.Join(" ", StackBox.Items.Cast<object>().Select(o => o.ToString())); }
		}

		public TabControl Tabs
		{
			get { return (TabControl) Find("TheTabControl"); }
		}

		/// <summary>The programmable button with that text, its page brought to the front.</summary>
		public ProgrammableButton Function(string text)
		{
			ProgrammableButton button = Tabs.TabPages.Cast<TabPage>().SelectMany(p => p.Controls[0].Controls.Cast<Control>())
				.OfType<ProgrammableButton>().Single(b => b.Text == text);
			Tabs.SelectedTab = (TabPage) button.Parent.Parent;
			Idle();
			return button;
		}

		public void Dispose()
		{
			Application.Idle -= onIdle;
			Form.Close();
			Form.Dispose();
			File.WriteAllText(Path.Combine(Ui.Dir, "Funcs.cs"), Ui.DefaultFuncs);
		}
	}
}
