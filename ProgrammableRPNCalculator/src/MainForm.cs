using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.IO;
using System.Reflection;
using System.CodeDom.Compiler;
using StringLiterals;
using GlobalConfig;
using ICSPCAPI;
using DynamicCode;
using CSPCUtil;
using TraceUtil;
using System.Runtime.InteropServices;
namespace Programmable_RPN_Calculator
{
	public class MainForm : System.Windows.Forms.Form, IAPI
	{
		private CalculatorButton DropButton;
		private CalculatorButton SwapButton;
		private CalculatorButton ChangeSignButton;
		private CalculatorButton SquareButton;
		private CalculatorButton RaiseButton;
		private CalculatorButton Digit7Button;
		private CalculatorButton Digit8Button;
		private CalculatorButton Digit9Button;
		private CalculatorButton DivideButton;
		private CalculatorButton MultiplyButton;
		private CalculatorButton Digit6Button;
		private CalculatorButton Digit5Button;
		private CalculatorButton Digit4Button;
		private CalculatorButton SubtractButton;
		private CalculatorButton Digit3Button;
		private CalculatorButton Digit2Button;
		private CalculatorButton Digit1Button;
		private CalculatorButton AddButton;
		private CalculatorButton BackspaceButton;
		private CalculatorButton DecimalPointButton;
		private CalculatorButton Digit0Button;
		private CalculatorButton SquareRootButton;
		private CalculatorButton EnterButton;
		private CalculatorButton ReciprocalButton;
		private CalculatorButton ClearAllButton;
		private CalculatorButton ClearEntryButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private StackListBox stackListBox;
		private System.Windows.Forms.TabControl TheTabControl;
		private System.Windows.Forms.Button EditCodeButton;
		private System.Windows.Forms.TextBox ValueText;
		private CalculatorButton RecriprocalButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.MainMenu TheMainMenu;
		private System.Windows.Forms.MenuItem FileMenuItem;
		private System.Windows.Forms.MenuItem FileExitMenuItem;
		private System.Windows.Forms.MenuItem EditMenuItem;
		private System.Windows.Forms.MenuItem EditCopyEntryMenuItem;
		private System.Windows.Forms.MenuItem EditCopyAllMenuItem;
		private System.Windows.Forms.MenuItem HelpMenuItem;
		private System.Windows.Forms.MenuItem HelpAboutMenuItem;
		private System.Windows.Forms.MenuItem EditPasteMenuItem;
		private System.Windows.Forms.MenuItem VisitOurWebsiteMenuItem;
		private System.Windows.Forms.MenuItem menuItem2;
		private CalculatorButton EnterHexButton;
		private CalculatorButton Hex2DecButton;
		private CalculatorButton Dec2HexButton;
		private System.Windows.Forms.MenuItem HelpTopicsMenuItem;
		private System.Windows.Forms.MenuItem FilePageSetupMenuItem;
		private System.Windows.Forms.MenuItem FilePrintPreviewMenuItem;
		private System.Windows.Forms.MenuItem FilePrintMenuItem;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.Button PreviousTabButton;
		private System.Windows.Forms.Button NextTabButton;
		private System.Windows.Forms.Button fixErrorsButton;
		private System.Windows.Forms.MenuItem optionsMenuItem;
		private System.Windows.Forms.MenuItem settingsMenuItem;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.MenuItem viewMenuItem;
		private System.Windows.Forms.MenuItem traceWindowMenuItem;
		private System.Windows.Forms.MenuItem cSharpLanguageHelpMenuItem;
		private System.Windows.Forms.MenuItem dotNetHelpMenuItem;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem downloadSampleSourceCode;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.ComponentModel.IContainer components;
		private NumLockStatusBar theStatusBar;
		private System.Windows.Forms.ImageList toolbarImageList;
		private System.Windows.Forms.ToolBarButton printToolBarButton;
		private System.Windows.Forms.ToolBarButton aboutToolBarButton;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton copyToolbarButton;
		private System.Windows.Forms.ToolBarButton pasteToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		// Directly read and write C# source code to allow user to change the calculator's
		// behaviour and appearance during design time or run time.
		private CSPCInMemoryCompiler inMemoryCompiler;
		// Windows API used to signal warning messages to the user
		[DllImport("user32.dll", EntryPoint = "MessageBeep", SetLastError = true)]
		public static extern bool MessageBeep(uint uType);
		public NumLockStatusBar TheStatusBar
		{
			get { return theStatusBar; }
		}
		// Instance of a listener that shows trace messages in a trace form.
		private FormTraceListener formTraceListener = new FormTraceListener();
		private SourceCode sourceCode = new SourceCode("Funcs");
		// When a button is pressed, some types of forms call time-consuming code
		// (e.g.  PrintPreview, PrintDialog).  When the user returns, we don't want our
		// form to regain focus (Activated method is called). That would normally take
		// keystrokes away from the edit-length-limited fields, and cause keystrokes to
		// go to the main form instead.  We intercept the WndProc method and don't let
		// buttons regain focus as a result of such icky, intervening operations.
		private bool InterceptMessages = true;
		// Used to retain changes to any setting in PageSetupDialog
		private PageSetupDialog PageSetupDialog = new PageSetupDialog();
		// Setup everything so that we can run user-written code
		public MainForm()
		{
			// The global reference is set before the controls are built, so code reached from
			// InitializeComponent can already find this form.
			Globals.TheMainForm = this;
			inMemoryCompiler = new DynamicCode.CSPCInMemoryCompiler();
			InitializeComponent();
			PageSetupDialog.PageSettings = new System.Drawing.Printing.PageSettings();
			// This has to come after InitializeComponent, because the stack list box and the entry
			// box must both exist before they are linked.
			stackListBox.SetTextBox(ValueText);
			this.Text = Application.ProductName;
			// Trace output goes to a listener whose window is opened from the View menu.
			Trace.Listeners.Add(formTraceListener);
		}

		// Examples of code within functions or within "get" segments of properties
		// use these properties to retrieve values shown to the user, and used by the
		// code.  Suggested values are "{0}" for unformatted, "{0:#,###.##}" for
		// formatted.  You can replace these values with values in the range:  "#,###.00"
		// for formatted, or "00.000000E+00" for unformatted.  For more information
		// on format suggestions, refer to the section in the Help file on the topic:
		// 
		// "Frequently Encountered Programming Errors ... Formatting of strings"
		public string DisplayFormat
		{
			get {return SerializeConfiguration.Settings.displayFormat;}
			set {SerializeConfiguration.Settings.displayFormat = value;}
		}
		public string FullDisplayFormat
		{
			get
			{
				string FullDisplayFormat = "{0}";
				if (SerializeConfiguration.Settings.displayFormat.Length > 0)
					FullDisplayFormat = "{0:" + SerializeConfiguration.Settings.displayFormat + "}";
				// With an empty setting the format is "{0}". Otherwise the setting is wrapped:
				// "#,###.00" becomes "{0:#,###.00}".
				return FullDisplayFormat;
			}
		}
		public Form TheMainForm
		{
			get {return this;}
		}
		// Windows Form Designer told us to do this - just call the "Form.Dispose"
		// overridable and get cute when the user tries to dispose of the main form.
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.DropButton = new CalculatorButton();
			this.SwapButton = new CalculatorButton();
			this.ClearAllButton = new CalculatorButton();
			this.ChangeSignButton = new CalculatorButton();
			this.SquareRootButton = new CalculatorButton();
			this.SquareButton = new CalculatorButton();
			this.EnterButton = new CalculatorButton();
			this.RecriprocalButton = new CalculatorButton();
			this.RaiseButton = new CalculatorButton();
			this.ClearEntryButton = new CalculatorButton();
			this.EnterHexButton = new CalculatorButton();
			this.Hex2DecButton = new CalculatorButton();
			this.Dec2HexButton = new CalculatorButton();
			this.Digit7Button = new CalculatorButton();
			this.Digit8Button = new CalculatorButton();
			this.Digit9Button = new CalculatorButton();
			this.DivideButton = new CalculatorButton();
			this.MultiplyButton = new CalculatorButton();
			this.Digit6Button = new CalculatorButton();
			this.Digit5Button = new CalculatorButton();
			this.Digit4Button = new CalculatorButton();
			this.SubtractButton = new CalculatorButton();
			this.Digit3Button = new CalculatorButton();
			this.Digit2Button = new CalculatorButton();
			this.Digit1Button = new CalculatorButton();
			this.AddButton = new CalculatorButton();
			this.BackspaceButton = new CalculatorButton();
			this.DecimalPointButton = new CalculatorButton();
			this.Digit0Button = new CalculatorButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ValueText = new System.Windows.Forms.TextBox();
			this.stackListBox = new StackListBox();
			this.TheTabControl = new System.Windows.Forms.TabControl();
			this.EditCodeButton = new System.Windows.Forms.Button();
			this.ReciprocalButton = new CalculatorButton();
			this.label1 = new System.Windows.Forms.Label();
			this.TheMainMenu = new System.Windows.Forms.MainMenu();
			this.FileMenuItem = new System.Windows.Forms.MenuItem();
			this.FilePageSetupMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.FilePrintPreviewMenuItem = new System.Windows.Forms.MenuItem();
			this.FilePrintMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.FileExitMenuItem = new System.Windows.Forms.MenuItem();
			this.EditMenuItem = new System.Windows.Forms.MenuItem();
			this.EditCopyEntryMenuItem = new System.Windows.Forms.MenuItem();
			this.EditCopyAllMenuItem = new System.Windows.Forms.MenuItem();
			this.EditPasteMenuItem = new System.Windows.Forms.MenuItem();
			this.optionsMenuItem = new System.Windows.Forms.MenuItem();
			this.settingsMenuItem = new System.Windows.Forms.MenuItem();
			this.viewMenuItem = new System.Windows.Forms.MenuItem();
			this.traceWindowMenuItem = new System.Windows.Forms.MenuItem();
			this.HelpMenuItem = new System.Windows.Forms.MenuItem();
			this.HelpTopicsMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.cSharpLanguageHelpMenuItem = new System.Windows.Forms.MenuItem();
			this.dotNetHelpMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.downloadSampleSourceCode = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.VisitOurWebsiteMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.HelpAboutMenuItem = new System.Windows.Forms.MenuItem();
			this.PreviousTabButton = new System.Windows.Forms.Button();
			this.NextTabButton = new System.Windows.Forms.Button();
			this.fixErrorsButton = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.theStatusBar = new NumLockStatusBar();
			this.toolbarImageList = new System.Windows.Forms.ImageList(this.components);
			this.printToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.aboutToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.copyToolbarButton = new System.Windows.Forms.ToolBarButton();
			this.pasteToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// DropButton
			// 
			this.DropButton.Enabled = false;
			this.DropButton.Location = new System.Drawing.Point(8, 256);
			this.DropButton.Name = "DropButton";
			this.DropButton.StatusBarText = "Removes the topmost stack item";
			this.DropButton.TabIndex = 2;
			this.DropButton.Text = "D&rop";
			this.DropButton.Click += new System.EventHandler(this.DropButton_Click);
			// 
			// SwapButton
			// 
			this.SwapButton.Enabled = false;
			this.SwapButton.Location = new System.Drawing.Point(102, 256);
			this.SwapButton.Name = "SwapButton";
			this.SwapButton.StatusBarText = "Exchanges the topmost two stack items";
			this.SwapButton.TabIndex = 3;
			this.SwapButton.Text = "&Swap";
			this.SwapButton.Click += new System.EventHandler(this.SwapButton_Click);
			// 
			// ClearAllButton
			// 
			this.ClearAllButton.Enabled = false;
			this.ClearAllButton.Location = new System.Drawing.Point(196, 288);
			this.ClearAllButton.Name = "ClearAllButton";
			this.ClearAllButton.StatusBarText = "Removes all stack items and clears the number entry area";
			this.ClearAllButton.TabIndex = 7;
			this.ClearAllButton.Text = "Clear &All";
			this.ClearAllButton.Click += new System.EventHandler(this.ClearAllButton_Click);
			// 
			// ChangeSignButton
			// 
			this.ChangeSignButton.Enabled = false;
			this.ChangeSignButton.Location = new System.Drawing.Point(8, 288);
			this.ChangeSignButton.Name = "ChangeSignButton";
			this.ChangeSignButton.StatusBarText = "Changes the sign of the topmost stack item (i.e. multiplies it by -1).  Use this button to enter negative numbers";
			this.ChangeSignButton.TabIndex = 5;
			this.ChangeSignButton.Text = "Ch Si&gn";
			this.ChangeSignButton.Click += new System.EventHandler(this.ChangeSignButton_Click);
			// 
			// SquareRootButton
			// 
			this.SquareRootButton.Enabled = false;
			this.SquareRootButton.Location = new System.Drawing.Point(102, 288);
			this.SquareRootButton.Name = "SquareRootButton";
			this.SquareRootButton.StatusBarText = "Replaces the topmost stack item with its square root";
			this.SquareRootButton.TabIndex = 6;
			this.SquareRootButton.Text = "S&qrt";
			this.SquareRootButton.Click += new System.EventHandler(this.SquareRootButton_Click);
			// 
			// SquareButton
			// 
			this.SquareButton.Enabled = false;
			this.SquareButton.Location = new System.Drawing.Point(196, 320);
			this.SquareButton.Name = "SquareButton";
			this.SquareButton.StatusBarText = "Replaces the topmost stack item with its square";
			this.SquareButton.TabIndex = 10;
			this.SquareButton.Text = "&X ^ 2";
			this.SquareButton.Click += new System.EventHandler(this.SquareButton_Click);
			// 
			// EnterButton
			// 
			this.EnterButton.Location = new System.Drawing.Point(8, 320);
			this.EnterButton.Name = "EnterButton";
			this.EnterButton.StatusBarText = "Moves the number from the number entry area to the stack or duplicates the item on top of stack";
			this.EnterButton.TabIndex = 8;
			this.EnterButton.Text = "E&nter";
			this.EnterButton.Click += new System.EventHandler(this.EnterButton_Click);
			// 
			// RecriprocalButton
			// 
			this.RecriprocalButton.Enabled = false;
			this.RecriprocalButton.Location = new System.Drawing.Point(102, 280);
			this.RecriprocalButton.Name = "RecriprocalButton";
			this.RecriprocalButton.StatusBarText = "";
			this.RecriprocalButton.TabIndex = 36;
			// 
			// RaiseButton
			// 
			this.RaiseButton.Enabled = false;
			this.RaiseButton.Location = new System.Drawing.Point(196, 352);
			this.RaiseButton.Name = "RaiseButton";
			this.RaiseButton.StatusBarText = "Raises the next-to-topmost stack item to the power of the topmost stack item";
			this.RaiseButton.TabIndex = 15;
			this.RaiseButton.Text = "&Y ^ X";
			this.RaiseButton.Click += new System.EventHandler(this.RaiseButton_Click);
			// 
			// ClearEntryButton
			// 
			this.ClearEntryButton.Enabled = false;
			this.ClearEntryButton.Location = new System.Drawing.Point(196, 256);
			this.ClearEntryButton.Name = "ClearEntryButton";
			this.ClearEntryButton.StatusBarText = "Clears the number entry area";
			this.ClearEntryButton.TabIndex = 4;
			this.ClearEntryButton.Text = "C&lear Ent";
			this.ClearEntryButton.Click += new System.EventHandler(this.ClearEntryButton_Click);
			// 
			// EnterHexButton
			// 
			this.EnterHexButton.Location = new System.Drawing.Point(196, 384);
			this.EnterHexButton.Name = "EnterHexButton";
			this.EnterHexButton.StatusBarText = "Prompts the user for a hexadecimal (base 16) number";
			this.EnterHexButton.TabIndex = 20;
			this.EnterHexButton.Text = "En&t Hex...";
			this.EnterHexButton.Click += new System.EventHandler(this.EnterHexButton_Click);
			// 
			// Hex2DecButton
			// 
			this.Hex2DecButton.Location = new System.Drawing.Point(196, 416);
			this.Hex2DecButton.Name = "Hex2DecButton";
			this.Hex2DecButton.StatusBarText = "Converts the topmost stack item from hexadecimal (base 16) format to decimal (base 10) format";
			this.Hex2DecButton.TabIndex = 25;
			this.Hex2DecButton.Text = "Hex2&Dec";
			this.Hex2DecButton.Click += new System.EventHandler(this.Hex2DecButton_Click);
			// 
			// Dec2HexButton
			// 
			this.Dec2HexButton.Location = new System.Drawing.Point(196, 448);
			this.Dec2HexButton.Name = "Dec2HexButton";
			this.Dec2HexButton.StatusBarText = "Converts the topmost stack item from decimal (base 10) format to hexadecimal (base 16) format";
			this.Dec2HexButton.TabIndex = 30;
			this.Dec2HexButton.Text = "De&c2Hex";
			this.Dec2HexButton.Click += new System.EventHandler(this.Dec2HexButton_Click);
			// 
			// Digit7Button
			// 
			this.Digit7Button.Location = new System.Drawing.Point(8, 352);
			this.Digit7Button.Name = "Digit7Button";
			this.Digit7Button.Size = new System.Drawing.Size(32, 23);
			this.Digit7Button.StatusBarText = "Appends this digit to the right of the number entry area";
			this.Digit7Button.TabIndex = 11;
			this.Digit7Button.Text = "7";
			this.Digit7Button.Click += new System.EventHandler(this.Digit7Button_Click);
			// 
			// Digit8Button
			// 
			this.Digit8Button.Location = new System.Drawing.Point(48, 352);
			this.Digit8Button.Name = "Digit8Button";
			this.Digit8Button.Size = new System.Drawing.Size(32, 23);
			this.Digit8Button.StatusBarText = "Appends this digit to the right of the number entry area";
			this.Digit8Button.TabIndex = 12;
			this.Digit8Button.Text = "8";
			this.Digit8Button.Click += new System.EventHandler(this.Digit8Button_Click);
			// 
			// Digit9Button
			// 
			this.Digit9Button.Location = new System.Drawing.Point(88, 352);
			this.Digit9Button.Name = "Digit9Button";
			this.Digit9Button.Size = new System.Drawing.Size(32, 23);
			this.Digit9Button.StatusBarText = "Appends this digit to the right of the number entry area";
			this.Digit9Button.TabIndex = 13;
			this.Digit9Button.Text = "9";
			this.Digit9Button.Click += new System.EventHandler(this.Digit9Button_Click);
			// 
			// DivideButton
			// 
			this.DivideButton.Enabled = false;
			this.DivideButton.Location = new System.Drawing.Point(145, 352);
			this.DivideButton.Name = "DivideButton";
			this.DivideButton.Size = new System.Drawing.Size(32, 23);
			this.DivideButton.StatusBarText = "Divides the second-to-topmost stack item by the topmost stack item";
			this.DivideButton.TabIndex = 14;
			this.DivideButton.Text = "/";
			this.DivideButton.Click += new System.EventHandler(this.DivideButton_Click);
			// 
			// MultiplyButton
			// 
			this.MultiplyButton.Enabled = false;
			this.MultiplyButton.Location = new System.Drawing.Point(145, 384);
			this.MultiplyButton.Name = "MultiplyButton";
			this.MultiplyButton.Size = new System.Drawing.Size(32, 23);
			this.MultiplyButton.StatusBarText = "Multiplies the second-to-topmost stack item by the topmost stack item";
			this.MultiplyButton.TabIndex = 19;
			this.MultiplyButton.Text = "*";
			this.MultiplyButton.Click += new System.EventHandler(this.MultiplyButton_Click);
			// 
			// Digit6Button
			// 
			this.Digit6Button.Location = new System.Drawing.Point(88, 384);
			this.Digit6Button.Name = "Digit6Button";
			this.Digit6Button.Size = new System.Drawing.Size(32, 23);
			this.Digit6Button.StatusBarText = "Appends this digit to the right of the number entry area";
			this.Digit6Button.TabIndex = 18;
			this.Digit6Button.Text = "6";
			this.Digit6Button.Click += new System.EventHandler(this.Digit6Button_Click);
			// 
			// Digit5Button
			// 
			this.Digit5Button.Location = new System.Drawing.Point(48, 384);
			this.Digit5Button.Name = "Digit5Button";
			this.Digit5Button.Size = new System.Drawing.Size(32, 23);
			this.Digit5Button.StatusBarText = "Appends this digit to the right of the number entry area";
			this.Digit5Button.TabIndex = 17;
			this.Digit5Button.Text = "5";
			this.Digit5Button.Click += new System.EventHandler(this.Digit5Button_Click);
			// 
			// Digit4Button
			// 
			this.Digit4Button.Location = new System.Drawing.Point(8, 384);
			this.Digit4Button.Name = "Digit4Button";
			this.Digit4Button.Size = new System.Drawing.Size(32, 23);
			this.Digit4Button.StatusBarText = "Appends this digit to the right of the number entry area";
			this.Digit4Button.TabIndex = 16;
			this.Digit4Button.Text = "4";
			this.Digit4Button.Click += new System.EventHandler(this.Digit4Button_Click);
			// 
			// SubtractButton
			// 
			this.SubtractButton.Enabled = false;
			this.SubtractButton.Location = new System.Drawing.Point(145, 416);
			this.SubtractButton.Name = "SubtractButton";
			this.SubtractButton.Size = new System.Drawing.Size(32, 23);
			this.SubtractButton.StatusBarText = "Subtracts the topmost stack item from the second-to-topmost stack item";
			this.SubtractButton.TabIndex = 24;
			this.SubtractButton.Text = "-";
			this.SubtractButton.Click += new System.EventHandler(this.SubtractButton_Click);
			// 
			// Digit3Button
			// 
			this.Digit3Button.Location = new System.Drawing.Point(88, 416);
			this.Digit3Button.Name = "Digit3Button";
			this.Digit3Button.Size = new System.Drawing.Size(32, 23);
			this.Digit3Button.StatusBarText = "Appends this digit to the right of the number entry area";
			this.Digit3Button.TabIndex = 23;
			this.Digit3Button.Text = "3";
			this.Digit3Button.Click += new System.EventHandler(this.Digit3Button_Click);
			// 
			// Digit2Button
			// 
			this.Digit2Button.Location = new System.Drawing.Point(48, 416);
			this.Digit2Button.Name = "Digit2Button";
			this.Digit2Button.Size = new System.Drawing.Size(32, 23);
			this.Digit2Button.StatusBarText = "Appends this digit to the right of the number entry area";
			this.Digit2Button.TabIndex = 22;
			this.Digit2Button.Text = "2";
			this.Digit2Button.Click += new System.EventHandler(this.Digit2Button_Click);
			// 
			// Digit1Button
			// 
			this.Digit1Button.Location = new System.Drawing.Point(8, 416);
			this.Digit1Button.Name = "Digit1Button";
			this.Digit1Button.Size = new System.Drawing.Size(32, 23);
			this.Digit1Button.StatusBarText = "Appends this digit to the right of the number entry area";
			this.Digit1Button.TabIndex = 21;
			this.Digit1Button.Text = "1";
			this.Digit1Button.Click += new System.EventHandler(this.Digit1Button_Click);
			// 
			// AddButton
			// 
			this.AddButton.Enabled = false;
			this.AddButton.Location = new System.Drawing.Point(145, 448);
			this.AddButton.Name = "AddButton";
			this.AddButton.Size = new System.Drawing.Size(32, 23);
			this.AddButton.StatusBarText = "Adds the second-to-topmost stack item to the topmost stack item";
			this.AddButton.TabIndex = 29;
			this.AddButton.Text = "+";
			this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
			// 
			// BackspaceButton
			// 
			this.BackspaceButton.Location = new System.Drawing.Point(88, 448);
			this.BackspaceButton.Name = "BackspaceButton";
			this.BackspaceButton.Size = new System.Drawing.Size(32, 23);
			this.BackspaceButton.StatusBarText = "Removes the rightmost character from the number entry area";
			this.BackspaceButton.TabIndex = 28;
			this.BackspaceButton.Text = "<--";
			this.BackspaceButton.Click += new System.EventHandler(this.BackspaceButton_Click);
			// 
			// DecimalPointButton
			// 
			this.DecimalPointButton.Location = new System.Drawing.Point(48, 448);
			this.DecimalPointButton.Name = "DecimalPointButton";
			this.DecimalPointButton.Size = new System.Drawing.Size(32, 23);
			this.DecimalPointButton.StatusBarText = "Appends the decimal point to the right of the number entry area";
			this.DecimalPointButton.TabIndex = 27;
			this.DecimalPointButton.Text = ".";
			this.DecimalPointButton.Click += new System.EventHandler(this.DecimalPointButton_Click);
			// 
			// Digit0Button
			// 
			this.Digit0Button.Location = new System.Drawing.Point(8, 448);
			this.Digit0Button.Name = "Digit0Button";
			this.Digit0Button.Size = new System.Drawing.Size(32, 23);
			this.Digit0Button.StatusBarText = "Appends this digit to the right of the number entry area";
			this.Digit0Button.TabIndex = 26;
			this.Digit0Button.Text = "0";
			this.Digit0Button.Click += new System.EventHandler(this.Digit0Button_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.ValueText);
			this.groupBox1.Controls.Add(this.stackListBox);
			this.groupBox1.Location = new System.Drawing.Point(8, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(264, 208);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// ValueText
			// 
			this.ValueText.BackColor = System.Drawing.SystemColors.Window;
			this.ValueText.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ValueText.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ValueText.Location = new System.Drawing.Point(8, 16);
			this.ValueText.Name = "ValueText";
			this.ValueText.ReadOnly = true;
			this.ValueText.Size = new System.Drawing.Size(248, 22);
			this.ValueText.TabIndex = 0;
			this.ValueText.Text = "";
			this.ValueText.WordWrap = false;
			// 
			// stackListBox
			// 
			this.stackListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.stackListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.stackListBox.HorizontalScrollbar = true;
			this.stackListBox.ItemHeight = 16;
			this.stackListBox.Location = new System.Drawing.Point(8, 48);
			this.stackListBox.Name = "stackListBox";
			this.stackListBox.Size = new System.Drawing.Size(248, 148);
			this.stackListBox.TabIndex = 1;
			// 
			// TheTabControl
			// 
			this.TheTabControl.Location = new System.Drawing.Point(288, 64);
			this.TheTabControl.Name = "TheTabControl";
			this.TheTabControl.SelectedIndex = 0;
			this.TheTabControl.Size = new System.Drawing.Size(520, 360);
			this.TheTabControl.TabIndex = 34;
			// 
			// EditCodeButton
			// 
			this.EditCodeButton.Location = new System.Drawing.Point(288, 432);
			this.EditCodeButton.Name = "EditCodeButton";
			this.EditCodeButton.Size = new System.Drawing.Size(120, 39);
			this.EditCodeButton.TabIndex = 35;
			this.EditCodeButton.Text = "Ed&it Functions...";
			this.EditCodeButton.Click += new System.EventHandler(this.EditCodeButton_Click);
			// 
			// ReciprocalButton
			// 
			this.ReciprocalButton.Location = new System.Drawing.Point(102, 320);
			this.ReciprocalButton.Name = "ReciprocalButton";
			this.ReciprocalButton.StatusBarText = "Replaces the topmost stack item with its reciprocal (i.e. divides 1 by it)";
			this.ReciprocalButton.TabIndex = 9;
			this.ReciprocalButton.Text = "Reci&p";
			this.ReciprocalButton.Click += new System.EventHandler(this.ReciprocalButton_Click);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.label1.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.label1.Location = new System.Drawing.Point(440, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(216, 24);
			this.label1.TabIndex = 32;
			this.label1.Text = "Right-click function button to edit";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// TheMainMenu
			// 
			this.TheMainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.FileMenuItem,
				this.EditMenuItem,
				this.optionsMenuItem,
				this.viewMenuItem,
				this.HelpMenuItem});
			// 
			// FileMenuItem
			// 
			this.FileMenuItem.Index = 0;
			this.FileMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.FilePageSetupMenuItem,
				this.menuItem1,
				this.FilePrintPreviewMenuItem,
				this.FilePrintMenuItem,
				this.menuItem5,
				this.FileExitMenuItem});
			this.FileMenuItem.Text = "&File";
			// 
			// FilePageSetupMenuItem
			// 
			this.FilePageSetupMenuItem.Index = 0;
			this.FilePageSetupMenuItem.Text = "Page &Setup...";
			this.FilePageSetupMenuItem.Click += new System.EventHandler(this.FilePageSetupMenuItem_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			// 
			// FilePrintPreviewMenuItem
			// 
			this.FilePrintPreviewMenuItem.Index = 2;
			this.FilePrintPreviewMenuItem.Text = "Print Pre&view...";
			this.FilePrintPreviewMenuItem.Click += new System.EventHandler(this.FilePrintPreviewMenuItem_Click);
			// 
			// FilePrintMenuItem
			// 
			this.FilePrintMenuItem.Index = 3;
			this.FilePrintMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.FilePrintMenuItem.Text = "&Print...";
			this.FilePrintMenuItem.Click += new System.EventHandler(this.FilePrintMenuItem_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "-";
			// 
			// FileExitMenuItem
			// 
			this.FileExitMenuItem.Index = 5;
			this.FileExitMenuItem.Text = "E&xit";
			this.FileExitMenuItem.Click += new System.EventHandler(this.FileExitMenuItem_Click);
			// 
			// EditMenuItem
			// 
			this.EditMenuItem.Index = 1;
			this.EditMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.EditCopyEntryMenuItem,
				this.EditCopyAllMenuItem,
				this.EditPasteMenuItem});
			this.EditMenuItem.Text = "&Edit";
			// 
			// EditCopyEntryMenuItem
			// 
			this.EditCopyEntryMenuItem.Index = 0;
			this.EditCopyEntryMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.EditCopyEntryMenuItem.Text = "&Copy Entry";
			this.EditCopyEntryMenuItem.Click += new System.EventHandler(this.EditCopyEntryMenuItem_Click);
			// 
			// EditCopyAllMenuItem
			// 
			this.EditCopyAllMenuItem.Index = 1;
			this.EditCopyAllMenuItem.Text = "Copy &All";
			this.EditCopyAllMenuItem.Click += new System.EventHandler(this.EditCopyAllMenuItem_Click);
			// 
			// EditPasteMenuItem
			// 
			this.EditPasteMenuItem.Index = 2;
			this.EditPasteMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.EditPasteMenuItem.Text = "&Paste";
			this.EditPasteMenuItem.Click += new System.EventHandler(this.EditPasteMenuItem_Click);
			// 
			// optionsMenuItem
			// 
			this.optionsMenuItem.Index = 2;
			this.optionsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.settingsMenuItem});
			this.optionsMenuItem.Text = "&Options";
			// 
			// settingsMenuItem
			// 
			this.settingsMenuItem.Index = 0;
			this.settingsMenuItem.Text = "&Settings...";
			this.settingsMenuItem.Click += new System.EventHandler(this.settingsMenuItem_Click);
			// 
			// viewMenuItem
			// 
			this.viewMenuItem.Index = 3;
			this.viewMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.traceWindowMenuItem});
			this.viewMenuItem.Text = "&View";
			// 
			// traceWindowMenuItem
			// 
			this.traceWindowMenuItem.Index = 0;
			this.traceWindowMenuItem.Text = "&Trace Window";
			this.traceWindowMenuItem.Click += new System.EventHandler(this.traceWindowMenuItem_Click);
			// 
			// HelpMenuItem
			// 
			this.HelpMenuItem.Index = 4;
			this.HelpMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.HelpTopicsMenuItem,
				this.menuItem2,
				this.cSharpLanguageHelpMenuItem,
				this.dotNetHelpMenuItem,
				this.menuItem6,
				this.downloadSampleSourceCode,
				this.menuItem4,
				this.VisitOurWebsiteMenuItem,
				this.menuItem3,
				this.HelpAboutMenuItem});
			this.HelpMenuItem.Text = "&Help";
			// 
			// HelpTopicsMenuItem
			// 
			this.HelpTopicsMenuItem.Index = 0;
			this.HelpTopicsMenuItem.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.HelpTopicsMenuItem.Text = "C# Programmable Calculator &Help Topics";
			this.HelpTopicsMenuItem.Click += new System.EventHandler(this.HelpTopicsMenuItem_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "-";
			// 
			// cSharpLanguageHelpMenuItem
			// 
			this.cSharpLanguageHelpMenuItem.Index = 2;
			this.cSharpLanguageHelpMenuItem.Text = "&C# Language Help";
			this.cSharpLanguageHelpMenuItem.Click += new System.EventHandler(this.cSharpLanguageHelpMenuItem_Click);
			// 
			// dotNetHelpMenuItem
			// 
			this.dotNetHelpMenuItem.Index = 3;
			this.dotNetHelpMenuItem.Text = ".&NET Help";
			this.dotNetHelpMenuItem.Click += new System.EventHandler(this.dotNetHelpMenuItem_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 4;
			this.menuItem6.Text = "-";
			// 
			// downloadSampleSourceCode
			// 
			this.downloadSampleSourceCode.Index = 5;
			this.downloadSampleSourceCode.Text = "Download &Sample Source Code";
			this.downloadSampleSourceCode.Click += new System.EventHandler(this.downloadSampleSourceCode_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 6;
			this.menuItem4.Text = "-";
			// 
			// VisitOurWebsiteMenuItem
			// 
			this.VisitOurWebsiteMenuItem.Index = 7;
			this.VisitOurWebsiteMenuItem.Text = "&Visit Our Website";
			this.VisitOurWebsiteMenuItem.Click += new System.EventHandler(this.VisitOurWebsiteMenuItem_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 8;
			this.menuItem3.Text = "-";
			// 
			// HelpAboutMenuItem
			// 
			this.HelpAboutMenuItem.Index = 9;
			this.HelpAboutMenuItem.Text = "&About C# Programmable Calculator...";
			this.HelpAboutMenuItem.Click += new System.EventHandler(this.HelpAboutMenuItem_Click);
			// 
			// PreviousTabButton
			// 
			this.PreviousTabButton.Enabled = false;
			this.PreviousTabButton.Location = new System.Drawing.Point(288, 40);
			this.PreviousTabButton.Name = "PreviousTabButton";
			this.PreviousTabButton.Size = new System.Drawing.Size(120, 23);
			this.PreviousTabButton.TabIndex = 31;
			this.PreviousTabButton.Text = "<< Previo&us Tab";
			this.PreviousTabButton.Click += new System.EventHandler(this.PreviousTabButton_Click);
			// 
			// NextTabButton
			// 
			this.NextTabButton.Enabled = false;
			this.NextTabButton.Location = new System.Drawing.Point(688, 40);
			this.NextTabButton.Name = "NextTabButton";
			this.NextTabButton.Size = new System.Drawing.Size(120, 23);
			this.NextTabButton.TabIndex = 33;
			this.NextTabButton.Text = "Next Ta&b >>";
			this.NextTabButton.Click += new System.EventHandler(this.NextTabButton_Click);
			// 
			// fixErrorsButton
			// 
			this.fixErrorsButton.Enabled = false;
			this.fixErrorsButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.fixErrorsButton.ImageIndex = 0;
			this.fixErrorsButton.ImageList = this.imageList;
			this.fixErrorsButton.Location = new System.Drawing.Point(424, 432);
			this.fixErrorsButton.Name = "fixErrorsButton";
			this.fixErrorsButton.Size = new System.Drawing.Size(232, 39);
			this.fixErrorsButton.TabIndex = 36;
			this.fixErrorsButton.Text = "Fix Errors and/or &Warnings...";
			this.fixErrorsButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.fixErrorsButton.Click += new System.EventHandler(this.fixErrorsButton_Click);
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth4Bit;
			this.imageList.ImageSize = new System.Drawing.Size(34, 34);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.White;
			// 
			// theStatusBar
			// 
			this.theStatusBar.Location = new System.Drawing.Point(0, 481);
			this.theStatusBar.Name = "theStatusBar";
			this.theStatusBar.ShowPanels = true;
			this.theStatusBar.Size = new System.Drawing.Size(818, 22);
			this.theStatusBar.SizingGrip = false;
			this.theStatusBar.TabIndex = 37;
			// 
			// toolbarImageList
			// 
			this.toolbarImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth4Bit;
			this.toolbarImageList.ImageSize = new System.Drawing.Size(16, 15);
			this.toolbarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarImageList.ImageStream")));
			this.toolbarImageList.TransparentColor = System.Drawing.Color.Green;
			// 
			// printToolBarButton
			// 
			this.printToolBarButton.ImageIndex = 1;
			this.printToolBarButton.ToolTipText = "Print";
			// 
			// aboutToolBarButton
			// 
			this.aboutToolBarButton.ImageIndex = 0;
			this.aboutToolBarButton.ToolTipText = "About";
			// 
			// toolBar
			// 
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
				this.printToolBarButton,
				this.toolBarButton1,
				this.copyToolbarButton,
				this.pasteToolBarButton,
				this.toolBarButton2,
				this.aboutToolBarButton});
			this.toolBar.ButtonSize = new System.Drawing.Size(25, 25);
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.toolbarImageList;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(818, 31);
			this.toolBar.TabIndex = 0;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// copyToolbarButton
			// 
			this.copyToolbarButton.Enabled = false;
			this.copyToolbarButton.ImageIndex = 2;
			this.copyToolbarButton.ToolTipText = "Copy Entry";
			// 
			// pasteToolBarButton
			// 
			this.pasteToolBarButton.Enabled = false;
			this.pasteToolBarButton.ImageIndex = 3;
			this.pasteToolBarButton.ToolTipText = "Paste";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(818, 503);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.theStatusBar);
			this.Controls.Add(this.fixErrorsButton);
			this.Controls.Add(this.NextTabButton);
			this.Controls.Add(this.PreviousTabButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ReciprocalButton);
			this.Controls.Add(this.EditCodeButton);
			this.Controls.Add(this.TheTabControl);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.AddButton);
			this.Controls.Add(this.BackspaceButton);
			this.Controls.Add(this.DecimalPointButton);
			this.Controls.Add(this.Digit0Button);
			this.Controls.Add(this.SubtractButton);
			this.Controls.Add(this.Digit3Button);
			this.Controls.Add(this.Digit2Button);
			this.Controls.Add(this.Digit1Button);
			this.Controls.Add(this.MultiplyButton);
			this.Controls.Add(this.Digit6Button);
			this.Controls.Add(this.Digit5Button);
			this.Controls.Add(this.Digit4Button);
			this.Controls.Add(this.DivideButton);
			this.Controls.Add(this.Digit9Button);
			this.Controls.Add(this.Digit8Button);
			this.Controls.Add(this.Digit7Button);
			this.Controls.Add(this.Dec2HexButton);
			this.Controls.Add(this.Hex2DecButton);
			this.Controls.Add(this.EnterHexButton);
			this.Controls.Add(this.ClearEntryButton);
			this.Controls.Add(this.RaiseButton);
			this.Controls.Add(this.EnterButton);
			this.Controls.Add(this.SquareButton);
			this.Controls.Add(this.SquareRootButton);
			this.Controls.Add(this.ChangeSignButton);
			this.Controls.Add(this.ClearAllButton);
			this.Controls.Add(this.SwapButton);
			this.Controls.Add(this.DropButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Menu = this.TheMainMenu;
			this.Name = "MainForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Activated += new System.EventHandler(this.MainForm_Activated);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseMove);
			this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		// The main entry point for the application.  Only one instance may run at a time.
		[STAThread]
		static void Main()
		{
			// Only one copy may run. The list of processes with this name includes the current
			// one, so a length above 1 means another copy is already running. The check goes by
			// process name only.
			Process currentProcess = Process.GetCurrentProcess();
			Process[] processes = Process.GetProcessesByName(currentProcess.ProcessName);
			if (processes.Length > 1)
			{
				MessageBox.Show(Application.ProductName + " is already running",
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}
			MainForm mainForm = new MainForm();
			// OnIdle refreshes every button's enabled state whenever the message queue empties.
			// The handlers below therefore never update enabled states themselves; they rely on
			// the next idle pass.
			Application.Idle += new EventHandler(mainForm.OnIdle);
			Application.Run(mainForm);
		}

		// Various service routines to update the user interface and data on a periodic
		// basis.  Who knows when our form will get an event, so we sure don't want to
		// try to center the display area contents (number representing top of stack)
		// after every single character fiddled by the user.
		private void EnableDisableMenuItems(bool Enable)
		{
			foreach (MenuItem menuItem in TheMainMenu.MenuItems)
			{
				menuItem.Enabled = Enable;
			}
		}

		/// <summary>
		/// Recomputes the enabled state of every control from the current entry text, the stack,
		/// the compiler's error state and the clipboard. It runs on every idle pass, so it must
		/// stay cheap and must not throw.
		/// </summary>
		private void OnIdle(object sender, EventArgs e)
		{
			ClearEntryButton.Enabled = ValueText.Text.Length > 0;
			ClearAllButton.Enabled = ClearEntryButton.Enabled || stackListBox.Items.Count > 0;
			BackspaceButton.Enabled = ValueText.Text.Length > 0;
			fixErrorsButton.Enabled = inMemoryCompiler.ErrorsExist();
			int StackSize = stackListBox.EffectiveStackDepth();
			bool TopOfStackIsNumeric = stackListBox.StackItemsAreNumeric(1);
			bool SecondToTopOfStackIsNumeric = stackListBox.StackItemsAreNumeric(2);
			// The binary operators need two numeric items. StackItemsAreNumeric(2) is asked for
			// the top two items, counting the pending entry as StackListBox defines it.
			DivideButton.Enabled = SecondToTopOfStackIsNumeric;
			MultiplyButton.Enabled = SecondToTopOfStackIsNumeric;
			SubtractButton.Enabled = SecondToTopOfStackIsNumeric;
			AddButton.Enabled = SecondToTopOfStackIsNumeric;
			ChangeSignButton.Enabled = TopOfStackIsNumeric;
			ReciprocalButton.Enabled = TopOfStackIsNumeric;
			SquareButton.Enabled = TopOfStackIsNumeric;
			SquareRootButton.Enabled = TopOfStackIsNumeric;
			// Swap also requires the pending entry to be valid, because the click handler first
			// pushes that entry onto the stack.
			SwapButton.Enabled = (StackSize >= 2 && stackListBox.ValueIsValid());
			DropButton.Enabled = (StackSize >= 1);
			RaiseButton.Enabled = SecondToTopOfStackIsNumeric;
			EnterButton.Enabled = (StackSize >= 1);
			EditCopyEntryMenuItem.Enabled = (StackSize >= 1);
			EditCopyAllMenuItem.Enabled = (StackSize >= 1);
			copyToolbarButton.Enabled = EditCopyEntryMenuItem.Enabled;
			PreviousTabButton.Enabled = (TheTabControl.TabCount > 1
				&& TheTabControl.SelectedIndex > 0);
			NextTabButton.Enabled = (TheTabControl.TabCount > 1
				&& TheTabControl.SelectedIndex < TheTabControl.TabCount-1);
			// For Hex portion of calculator
			string sTemp;
			// EffectiveTopOfStackValue can throw, for example on an empty stack. A failure here
			// only greys out the button, so the idle pass keeps running.
			try
			{
				sTemp = stackListBox.EffectiveTopOfStackValue();
				// Hex items are recognised only by Strings.HexPrefix at position 0. Hex2Dec is
				// offered only for those items, and Dec2Hex only for items without the prefix.
				Hex2DecButton.Enabled = (StackSize>=1) && (sTemp.IndexOf(Strings.HexPrefix)==0);
			}
			catch (System.Exception)
			{
				Hex2DecButton.Enabled = false;
			}
			try
			{
				sTemp = stackListBox.EffectiveTopOfStackValue();
				Dec2HexButton.Enabled = (TopOfStackIsNumeric)
					&& (sTemp.IndexOf(Strings.HexPrefix)!=0);
			}
			catch (System.Exception)
			{
				Dec2HexButton.Enabled = false;
			}
			EnterHexButton.Enabled = (stackListBox.ValueIsValid());
			// If a program changed the clipboard to something we can't
			// paste/decode then don't crash the program (it's icky).
			IDataObject iData;
			// Another program can put anything on the clipboard, and reading it can throw. Any
			// failure simply disables Paste.
			try
			{
				iData = Clipboard.GetDataObject();
				EditPasteMenuItem.Enabled = iData.GetDataPresent(DataFormats.Text);
			}
			catch
			{
				EditPasteMenuItem.Enabled = false;
			}
			pasteToolBarButton.Enabled = EditPasteMenuItem.Enabled;
			// Checks to see if buttons on each page should be usable or
			// grayed out
			foreach (TabPage tabPage in TheTabControl.TabPages)
			{
				foreach (ButtonControl buttonControl in tabPage.Controls)
				{
					// Information stored in reverse order, update reverse order.
					for (int K = buttonControl.Controls.Count-1; K>=0; K--)
					{
						Control ctrl = buttonControl.Controls[K];
						if (ctrl is ProgrammableButton)
						{
							ProgrammableButton programmableButton = (ProgrammableButton)
								ctrl;
							// An empty Text marks an unused slot, which stays disabled. A used
							// slot also needs at least as many stack items as its method has
							// parameters. For example, a method taking 3 parameters is greyed out
							// while the stack holds 2 items.
							bool ButtonIsEnabled = programmableButton.Text.Length > 0
								&& stackListBox.ValueIsValid();
							if (programmableButton.ButtonMethodInfo != null)
							{
								ButtonIsEnabled &= StackSize
									>= programmableButton.ButtonMethodInfo.GetParameters().Length;
							}
							ctrl.Enabled = ButtonIsEnabled;
						}
					}
				}
			}
		}

		#region Wndproc
		// This code ensures the user can't focus, for instance, on the
		// ClearEntry button instead of darned near anywhere else after
		// the program does something. The most common place this becomes
		// obvious is a ClearEntry button after a project is completed AND
		// the user has not really intended to do something with the
		// Number Display portion of the form.
		protected override void WndProc(ref Message m)
		{
			// The base handler must run first. After any message, a Button that took focus loses
			// it to the form, so typed keys keep reaching MainForm_KeyDown. EditCode turns this
			// off while its dialog is open.
			base.WndProc(ref m);
			if (InterceptMessages && this.ActiveControl is Button)
			{
				this.ActiveControl = null;
				this.Focus();
			}
		}

		#endregion
	// Service routines to handle button click events
		private void EnterButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// With text in the entry area, Enter pushes that text. With an empty entry, Enter
				// duplicates the top item, Items[0]. On an empty stack this throws
				// ArgumentOutOfRangeException, which is reported as too few numbers.
				if (ValueText.Text.Trim().Length >0)
				{
					stackListBox.PushValueOnStack();
				}
				else
				{
					stackListBox.PushObjectOnStack(stackListBox.Items[0]);
				}
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
		}

		/// <summary>
		/// Shared by the digit buttons and the decimal point: the button's caption is what gets
		/// appended. Moving the caret to the end keeps typing at the right-hand side.
		/// </summary>
		private void DigitButtonClick(Button B)
		{
			ValueText.Text += B.Text;
			if (ValueText.Focused)
			{
				ValueText.Select(ValueText.Text.Length, 0);
			}
		}

		// User pressed number keypad button
		private void Digit9Button_Click(object sender, System.EventArgs e)
		{
			DigitButtonClick((Button)sender);
		}

		private void Digit8Button_Click(object sender, System.EventArgs e)
		{
			DigitButtonClick((Button)sender);
		}

		private void Digit7Button_Click(object sender, System.EventArgs e)
		{
			DigitButtonClick((Button)sender);
		}

		private void Digit6Button_Click(object sender, System.EventArgs e)
		{
			DigitButtonClick((Button)sender);
		}

		private void Digit5Button_Click(object sender, System.EventArgs e)
		{
			DigitButtonClick((Button)sender);
		}

		private void Digit4Button_Click(object sender, System.EventArgs e)
		{
			DigitButtonClick((Button)sender);
		}

		private void Digit3Button_Click(object sender, System.EventArgs e)
		{
			DigitButtonClick((Button)sender);
		}

		private void Digit2Button_Click(object sender, System.EventArgs e)
		{
			DigitButtonClick((Button)sender);
		}

		private void Digit1Button_Click(object sender, System.EventArgs e)
		{
			DigitButtonClick((Button)sender);
		}

		private void Digit0Button_Click(object sender, System.EventArgs e)
		{
			DigitButtonClick((Button)sender);
		}

		private void DecimalPointButton_Click(object sender, System.EventArgs e)
		{
			DigitButtonClick((Button)sender);
		}

		private void NotEnoughNumberOnStackMessageBox()
		{
			MessageBox.Show("Not enough numbers on stack",
				Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}

		private void InvalidNumberOnStackMessageBox()
		{
			MessageBox.Show("Invalid number on stack",
				Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}

		private void DivideButton_Click(object sender, System.EventArgs e)
		{
			// Every operator first pushes the pending entry, so typed text becomes the top of the
			// stack, Items[0]. Index 0 is the top and index 1 is the item below it.
			stackListBox.PushValueOnStack();
			try
			{
				// Both values are read before anything is removed. If either read throws, the
				// stack is left as it was.
				double D1 = stackListBox.GetDoubleValue(0);
				double D2 = stackListBox.GetDoubleValue(1);
				// Operand order matters here: the item below the top is divided by the top. For
				// example, entering 8, then 2, then / gives 8 / 2 = 4. A zero divisor yields an
				// infinity, not an exception.
				double D3 = D2 / D1;
				stackListBox.Items.RemoveAt(0);
				// The second RemoveAt(0) removes the second operand, because the first removal
				// shifted it up to index 0.
				stackListBox.Items.RemoveAt(0);
				stackListBox.PushObjectOnStack(D3);
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
			catch(System.FormatException)
			{
				InvalidNumberOnStackMessageBox();
			}
		}

		// Clears only what the user sees in the number range, and saved information.
		// Does not clear the stack.
		private void ClearEntryButton_Click(object sender, System.EventArgs e)
		{
			ValueText.Text = "";
		}

		private void ClearAllButton_Click(object sender, System.EventArgs e)
		{
			ValueText.Text = "";
			stackListBox.Items.Clear();
		}

		private void MultiplyButton_Click(object sender, System.EventArgs e)
		{
			stackListBox.PushValueOnStack();
			try
			{
				double D1 = stackListBox.GetDoubleValue(0);
				double D2 = stackListBox.GetDoubleValue(1);
				double D3 = D1 * D2;
				stackListBox.Items.RemoveAt(0);
				stackListBox.Items.RemoveAt(0);
				stackListBox.PushObjectOnStack(D3);
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
			catch(System.FormatException)
			{
				InvalidNumberOnStackMessageBox();
			}
		}

		private void SubtractButton_Click(object sender, System.EventArgs e)
		{
			stackListBox.PushValueOnStack();
			try
			{
				double D1 = stackListBox.GetDoubleValue(0);
				double D2 = stackListBox.GetDoubleValue(1);
				// The top is subtracted from the item below it. For example, 10, then 3, then -
				// gives 7.
				double D3 = D2 - D1;
				stackListBox.Items.RemoveAt(0);
				stackListBox.Items.RemoveAt(0);
				stackListBox.PushObjectOnStack(D3);
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
			catch(System.FormatException)
			{
				InvalidNumberOnStackMessageBox();
			}
		}

		private void AddButton_Click(object sender, System.EventArgs e)
		{
			stackListBox.PushValueOnStack();
			try
			{
				double D1 = stackListBox.GetDoubleValue(0);
				double D2 = stackListBox.GetDoubleValue(1);
				double D3 = D1 + D2;
				stackListBox.Items.RemoveAt(0);
				stackListBox.Items.RemoveAt(0);
				stackListBox.PushObjectOnStack(D3);
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
			catch(System.FormatException)
			{
				InvalidNumberOnStackMessageBox();
			}
		}

		// Prompt user for a hexadecimal value, push it on the stack
		private void EnterHexButton_Click(object sender, System.EventArgs e)
		{
			using (HexInputForm inputForm = new HexInputForm())
			{
				if (inputForm.ShowDialog() == DialogResult.OK)
				{
					// The pending entry is pushed first, so the hex value lands on top of it
					// rather than replacing it.
					stackListBox.PushValueOnStack();
					HexInt hexInt = inputForm.Result;
					stackListBox.PushObjectOnStack(hexInt);
				}
			}
		}

		// Convert top of stack to a hexadecimal value
		private void Dec2HexButton_Click(object sender, System.EventArgs e)
		{
			stackListBox.PushValueOnStack();
			try
			{
				string sTemp = stackListBox.Items[0].ToString();
				// The top item is replaced in place, so the stack depth does not change. HexInt
				// signals a value it cannot convert with a FormatException.
				stackListBox.Items[0] = new HexInt(sTemp, true);
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
			catch(System.FormatException)
			{
				MessageBox.Show("Number cannot be converted to hexadecimal format",
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		// Convert top of stack from hexadecimal value to a decimal value
		private void Hex2DecButton_Click(object sender, System.EventArgs e)
		{
			stackListBox.PushValueOnStack();
			try
			{
				// The prefix is removed by its length and the rest is parsed as a 64-bit hex
				// number. For example, with a prefix of "0x", "0x1F" becomes 31.
				string sTemp = stackListBox.Items[0].ToString().Trim();
				sTemp = sTemp.Substring(Strings.HexPrefix.Length);
				// Only ArgumentOutOfRangeException is caught below. The idle pass enables this
				// button only when the top item starts with the prefix.
				long l = Int64.Parse(sTemp, System.Globalization.NumberStyles.AllowHexSpecifier);
				stackListBox.Items[0] = new DecInt(l.ToString());
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
		}

		private void SwapButton_Click(object sender, System.EventArgs e)
		{
			stackListBox.PushValueOnStack();
			try
			{
				// Both items are read before either is written, so an out-of-range index leaves
				// the stack untouched.
				object o1 = stackListBox.Items[0];
				object o2 = stackListBox.Items[1];
				stackListBox.Items[0] = o2;
				stackListBox.Items[1] = o1;
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
		}

		private void ReciprocalButton_Click(object sender, System.EventArgs e)
		{
			stackListBox.PushValueOnStack();
			try
			{
				double D1 = stackListBox.GetDoubleValue(0);
				// A zero top yields an infinity rather than an exception.
				stackListBox.Items[0] = 1.0 / D1;
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
			catch(System.FormatException)
			{
				InvalidNumberOnStackMessageBox();
			}
		}

		private void DropButton_Click(object sender, System.EventArgs e)
		{
			stackListBox.PushValueOnStack();
			try
			{
				stackListBox.Items.RemoveAt(0);
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
		}

		private void ChangeSignButton_Click(object sender, System.EventArgs e)
		{
			stackListBox.PushValueOnStack();
			try
			{
				double D1 = stackListBox.GetDoubleValue(0);
				stackListBox.Items[0] = -D1;
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
			catch(System.FormatException)
			{
				InvalidNumberOnStackMessageBox();
			}
		}

		private void SquareRootButton_Click(object sender, System.EventArgs e)
		{
			stackListBox.PushValueOnStack();
			try
			{
				double D1 = stackListBox.GetDoubleValue(0);
				// A negative top yields NaN rather than an exception.
				stackListBox.Items[0] = Math.Sqrt(D1);
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
			catch(System.FormatException)
			{
				InvalidNumberOnStackMessageBox();
			}
		}

		private void SquareButton_Click(object sender, System.EventArgs e)
		{
			stackListBox.PushValueOnStack();
			try
			{
				double D1 = stackListBox.GetDoubleValue(0);
				stackListBox.Items[0] = D1 * D1;
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
			catch(System.FormatException)
			{
				InvalidNumberOnStackMessageBox();
			}
		}

		// Top of stack is the power, next item down in stack is the base
		private void RaiseButton_Click(object sender, System.EventArgs e)
		{
			stackListBox.PushValueOnStack();
			try
			{
				// Math.Pow(Base, Power): for example, 2, then 3, then Y^X gives 8.
				double Power = stackListBox.GetDoubleValue(0);
				double Base = stackListBox.GetDoubleValue(1);
				double D3 = Math.Pow(Base, Power);
				stackListBox.Items.RemoveAt(0);
				stackListBox.Items.RemoveAt(0);
				stackListBox.PushObjectOnStack(D3);
			}
			catch(ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
			catch(System.FormatException)
			{
				InvalidNumberOnStackMessageBox();
			}
		}

		// Keyboard button handling routine
		private void MainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				// Assume the key is consumed; only the default branch passes it on to other
				// controls.
				e.Handled = true;  // Most of the time this is the case, so handled
				switch (e.KeyValue)
				{
					// These characters are the Windows virtual-key codes of the numeric keypad,
					// read as characters. For example, keypad 0 is 96, which is '`', and keypad 1
					// to 9 are 'a' to 'i'.
					case (int)'`':  // Strange keypad values being sent on some systems
					case (int)'0':
						Digit0Button_Click(Digit0Button, e);
						break;
					case (int)'a':  // Strange keypad values being sent on some systems
					case (int)'1':
						Digit1Button_Click(Digit1Button, e);
						break;
					case (int)'b':  // Strange keypad values being sent on some systems
					case (int)'2':
						Digit2Button_Click(Digit2Button, e);
						break;
					case (int)'c':  // Strange keypad values being sent on some systems
					case (int)'3':
						Digit3Button_Click(Digit3Button, e);
						break;
					case (int)'d':  // Strange keypad values being sent on some systems
					case (int)'4':
						Digit4Button_Click(Digit4Button, e);
						break;
					case (int)'e':  // Strange keypad values being sent on some systems
					case (int)'5':
						Digit5Button_Click(Digit5Button, e);
						break;
					case (int)'f':  // Strange keypad values being sent on some systems
					case (int)'6':
						Digit6Button_Click(Digit6Button, e);
						break;
					case (int)'g':  // Strange keypad values being sent on some systems
					case (int)'7':
						Digit7Button_Click(Digit7Button, e);
						break;
					case (int)'h':  // Strange keypad values being sent on some systems
					case (int)'8':
						// Shift+8 is '*' on the main keyboard, so with Shift held it multiplies
						// instead of entering a digit.
						if (!e.Shift)
						{
							Digit8Button_Click(Digit8Button, e);
						}
						else if (MultiplyButton.Enabled)
						{
							MultiplyButton_Click(MultiplyButton, e);
						}
						else
						{
							WarningBeep();
						}
						break;
					// 'j' is the keypad multiply key code, 106.
					case (int)'j':  // Strange keypad values being sent on some systems
						if (MultiplyButton.Enabled)
						{
							MultiplyButton_Click(MultiplyButton, e);
						}
						else
						{
							WarningBeep();
						}
						break;
					case (int)'i':  // Strange keypad values being sent on some systems
					case (int)'9':
						Digit9Button_Click(Digit9Button, e);
						break;
					case (int)'n':  // Strange keypad values being sent on some systems
					// These are the virtual-key codes of the OEM period, plus, minus and slash
					// keys: 190, 187, 189 and 191.
					case (int)'¾': // Euro keyboard?
						DecimalPointButton_Click(DecimalPointButton, e);
						break;
					case (int)'\b':
						BackspaceButton_Click(BackspaceButton, e);
						break;
					case (int)'\r':
						EnterButton_Click(EnterButton, e);
						break;
					case (int)'k':  // Strange keypad values being sent on some systems
					case (int)'»': // Euro keyboard?
						// Operator keys check the button's enabled state, which the last idle pass
						// set. When the operator is not allowed, they beep instead of showing an
						// error box.
						if (AddButton.Enabled)
						{
							AddButton_Click(AddButton, e);
						}
						else
						{
							WarningBeep();
						}
						break;
					case (int)'m':  // Strange keypad values being sent on some systems
					case (int)'½': // Euro keyboard?
						if (SubtractButton.Enabled)
						{
							SubtractButton_Click(SubtractButton, e);
						}
						else
						{
							WarningBeep();
						}
						break;
					case (int)'o':  // Strange keypad values being sent on some systems
					case (int)'¿': // Euro keyboard?
						if (DivideButton.Enabled)
						{
							DivideButton_Click(DivideButton, e);
						}
						else
						{
							WarningBeep();
						}
						break;
					default:
						// Every other key is left unhandled, so it still reaches the focused
						// control.
						e.Handled = false;
						break;
				}
			}
			catch (InvalidValueException x)
			{
				MessageBox.Show("Invalid value:  " + x.Message,
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		private void BackspaceButton_Click(object sender, System.EventArgs e)
		{
			string currentValue = ValueText.Text;
			if (currentValue.Length > 0)
			{
				// Removes a single character. An empty entry is left unchanged.
				ValueText.Text = currentValue.Substring(0, currentValue.Length-1);
				if (ValueText.Focused)
				{
					ValueText.Select(ValueText.Text.Length, 0);
				}
			}
		}

		// Little utility function to create a new tab page as various operations fiddle
		// with our tabs
		private TabPage CreateTabPage(string text)
		{
			// Each tab page holds exactly one ButtonControl. The loops in OnIdle and
			// AddButtonToTab rely on that.
			TabPage tabPage = new TabPage(text);
			ButtonControl buttonControl = new ButtonControl();
			tabPage.Controls.Add(buttonControl);
			// The padding is subtracted on both sides. For example, a height of 360 with a padding
			// Y of 3 gives 354.
			buttonControl.Height = TheTabControl.Height - (TheTabControl.Padding.Y*2);
			buttonControl.Width = TheTabControl.Width - (TheTabControl.Padding.X*2);
			return tabPage;
		}

		// Update tabs to match information that exists in our code
		private void UpdateTabs()
		{
			// The selection is remembered before the pages are cleared, so the user stays on the
			// same tab after a rebuild.
			int oldSelectedTabIndex = TheTabControl.SelectedIndex;
			try
			{
				string[] TabText = inMemoryCompiler.GetTabText(sourceCode.Code);
				// The control is hidden while its pages are removed and re-added, so it is not
				// redrawn once for every page.
				TheTabControl.Visible = false;
				TheTabControl.TabPages.Clear();
				foreach (string Text in TabText)
				{
					TheTabControl.TabPages.Add(CreateTabPage(Text));
				}
				// Else case, leaves tab on the main page.  Note that it's OK to
				// explicitly set the tab index to zero (e.g. after clearing, the
				// tab index is 0 and the setter respects this).
				if (oldSelectedTabIndex > 0)
					TheTabControl.SelectedIndex = oldSelectedTabIndex;
				TheTabControl.Visible = true;
			}
			catch (FileNotFoundException)
			{
				TheTabControl.Visible = false;
				TheTabControl.TabPages.Clear();
				TheTabControl.Visible = true;
			}
		}

		/// <summary>
		/// Puts the method into the first empty ProgrammableButton on the page. It returns false
		/// when every slot is already taken, and the caller then moves on to an overflow page.
		/// </summary>
		private bool AddButtonToTab(TabPage tabPage, ProgrammableButtonInfo programmableButtonInfo)
		{
			bool ButtonDisplayed = false;
			// Info is stored in the buttons in reverse order.  We must fill
			// them up in the same reverse order.
			foreach (ButtonControl buttonControl in tabPage.Controls)
			{
				for (int K = buttonControl.Controls.Count-1; K>=0; K--)
				{
					Control ctrl = buttonControl.Controls[K];
					if (ctrl is ProgrammableButton && ctrl.Text.Length == 0)
					{
						ctrl.Text = programmableButtonInfo.ButtonAttribute.ButtonText;
						// With no button text in the attribute, the method name is used instead,
						// so the button never stays blank. A blank button would count as a free
						// slot.
						if (ctrl.Text.Length == 0)
						{
							// Some programmers will be confused about the tab
							// text and button text fields are both empty.  To help,
							// create default display action.
							ctrl.Text = programmableButtonInfo.MethodInfo.Name;
						}
						((ProgrammableButton)ctrl).ButtonMethodInfo =
							programmableButtonInfo.MethodInfo;
						ctrl.Visible = true;
						ctrl.Enabled = true;
						ButtonDisplayed = true;
						break;
					}
				}
			}
			return ButtonDisplayed;
		}
		// Retrieve tabPage by the passed text.  If not found, of course, return null.
		private TabPage GetTabPage(string text)
		{
			TabPage tabPage = null;
			foreach (TabPage page in TheTabControl.TabPages)
			{
				if (page.Text == text)
				{
					tabPage = page;
					break;
				}
			}
			return tabPage;
		}
		// After a user has changed the source code, we have to display tabs that
		// may or may not now be active because there are new buttons.
		// This function tries to arrange for buttons to appear on the tab pages.  It's more
		// complicated than it seems, because buttons can exist on the current or
		// existing pages, and buttons may or may not need to exist on an additional
		// or new tab page.
		private void UpdateTabsAndProgrammableButtons()
		{
			// The tabs are rebuilt first, which clears every button. Then each public method is
			// placed in turn.
			UpdateTabs();
			// Tabs are now setup, except perhaps for the last tab
			foreach (
				ProgrammableButtonInfo
					programmableButtonInfo in inMemoryCompiler.GetPublicMethods(sourceCode.Code))
			{
				TabPage tabPage = null;
				// Retrieve tabPage by the passed text.  If not found, of course,
				// return null.
				foreach (TabPage page in TheTabControl.TabPages)
				{
					if (page.Text == programmableButtonInfo.ButtonAttribute.TabText)
					{
						tabPage = page;
						break;
					}
				}
				// Hey, if we didn't find the tabPage, create a new one with the
				// specified tab text.
				if (tabPage == null)
				{
					tabPage = CreateTabPage(programmableButtonInfo.ButtonAttribute.TabText);
					TheTabControl.TabPages.Add(tabPage);
				}
				bool ButtonDisplayed = AddButtonToTab(tabPage, programmableButtonInfo);
				if (!ButtonDisplayed)  // Need another tab, add into that (create it if
					// necessary)
				{
					// Overflow pages are named from the page text plus a number, starting at 2.
					// For example, a full "Math" page sends its next method to "Math 2". The loop
					// continues until some page has a free slot, creating pages as needed.
					int i = 2;
					while (!ButtonDisplayed)    // At least one execution of this loop
					{
						string s = programmableButtonInfo.ButtonAttribute.TabText + " " + i.ToString();
						tabPage = GetTabPage(s);
						if (tabPage == null)
						{
							tabPage = CreateTabPage(s);
							TheTabControl.TabPages.Add(tabPage);
						}
						ButtonDisplayed = AddButtonToTab(tabPage, programmableButtonInfo);
						i++;
					}
				}
			}
		}

		// Let the user edit the code
		private void EditCode(int Line, int Column, out bool Cancelled)
		{
			// Focus interception is turned off while the modal editor is open, so its controls can
			// keep focus. It is turned back on when the editor closes.
			InterceptMessages = false;
			Cancelled = false;
			using (EditCodeForm EditCodeForm = new EditCodeForm(inMemoryCompiler, Line, Column,
				sourceCode))
			{
				if (EditCodeForm.ShowDialog() == DialogResult.OK)
				{
					// The code is saved only when the editor closes with OK. Any other result sets
					// Cancelled.
					sourceCode.Save();
				}
				else
				{
					Cancelled = true;
				}
			}
			InterceptMessages = true;
		}
		// Show each syntax error to the user and let the user fix the code or change
		// the settings, until no errors remain or the user cancels.
		private void AllowUserToFixSyntaxErrors(out bool Cancelled)
		{
			CompilerError Error = null;
			Cancelled = false;
			bool dirty = false;
			// Repeats until the code compiles without errors or the user closes the error form
			// with no choice. SyntaxErrorsExist fills in Error with the error to show next.
			while (!Cancelled && 
				inMemoryCompiler.SyntaxErrorsExist(sourceCode.Code, out Error))
			{
				using (ErrorMessageForm ErrorMessageForm = new ErrorMessageForm(Error))
				{
					ErrorMessageForm.ShowDialog();
					if(ErrorMessageForm.Mode == ErrorMessageForm.ModeType.EditCode)
					{
						// The user wants to fix up the code (either visually or by
						// examining the flagged item.
						bool EditCancelled;
						EditCode(Error.Line, Error.Column, out EditCancelled);
						// ForceCompile comes before Compile, so the edited code or the changed
						// settings are compiled again instead of reusing an earlier result.
						inMemoryCompiler.ForceCompile();
						inMemoryCompiler.Compile(sourceCode.Code, out Error);
						dirty = true;
					}
					else if(ErrorMessageForm.Mode == ErrorMessageForm.ModeType.AddAssemblies)
						// if configure assemblies.
					{
						using (SettingsForm settingsForm = new
							SettingsForm(SettingsForm.InitialTabPage.Assemblies))
						{
							if (settingsForm.ShowDialog() == DialogResult.OK)
							{
								inMemoryCompiler.ForceCompile();
								inMemoryCompiler.Compile(sourceCode.Code, out Error);
								dirty = true;
							}
						}

					}
					else if(ErrorMessageForm.Mode == ErrorMessageForm.ModeType.ConfigureMisc)
					{
						using (SettingsForm settingsForm = new
							SettingsForm(SettingsForm.InitialTabPage.Debug))
						{
							if (settingsForm.ShowDialog() == DialogResult.OK)
							{
								inMemoryCompiler.ForceCompile();
								inMemoryCompiler.Compile(sourceCode.Code, out Error);
								dirty = true;
							}
						}
					}
					else
					{
						Cancelled = true;
					}
				}
			}
			// The tabs are rebuilt only if something was recompiled during the loop.
			if (dirty)
			{
				UpdateTabsAndProgrammableButtons();
			}
		}

		// User presses the "Edit Functions" button.  Since we don't want the user
		// to get in an infinite loop creating syntax errors and not fixing them,
		// this button only calls the code and forces the user
		// to fix the syntax errors IF the code called by the user compiles.
		private void EditCodeAndCorrectSyntaxErrors(int Line, int Column)
		{
			bool Cancelled;
			EditCode(Line, Column, out Cancelled);
			// The error loop runs only when the edit was accepted. The tabs are rebuilt either
			// way.
			if (!Cancelled)
			{
				AllowUserToFixSyntaxErrors(out Cancelled);
			}
			UpdateTabsAndProgrammableButtons();
		}

		private void EditCodeButton_Click(object sender, System.EventArgs e)
		{
			EditCodeAndCorrectSyntaxErrors(0, 0);
		}

		// When a user right-clicks a programmable button, this code gets control.
		// It's not as well-formed as I'd like, because we haven't had much experience
		// programming regular expressions, and the regular expression used in the looksie
		// process to extract all source code might contain invalid information (e.g. a
		// missing close brace, because braces aren't required in if statements that have
		// only one statement).  If this happens to the user, the line number of the
		// line will be incorrect.
		public void EditProgrammableButtonFunction(string function)
		{
			int i = 0;  // Line number within the file
			// Find the line within the file so that the code opens the text viewer
			// to the right place
			if (function.Length > 0)
			{
				string re1 = Strings.methodRE1
					+ function
					+ Strings.methodRE2;
				Regex regex = new Regex(re1);
				Match match = regex.Match(sourceCode.Code);
				if (match != null)
				{
					// The match index is a character offset into the code. It is passed on as the
					// Line argument, with a Column of -1. With no match, Index is 0.
					i = match.Index;
				}
			}
			EditCodeAndCorrectSyntaxErrors(i, -1);
		}

		// Handle the click on the programmable button,
		//  get arguments, call the functions and process the exceptions
		//  If there are no exceptions after calling a function,
		//  update the tab pages.
		public void RunProgrammableButtonFunction(ProgrammableButton programmableButton)
		{
			Cursor.Current = Cursors.WaitCursor;
			bool Cancelled = false;
			// The function runs only when the error loop ends without the user cancelling.
			AllowUserToFixSyntaxErrors(out Cancelled);
			// Only run the function if the user did not cancel fixing the errors.
			if (!Cancelled)
			{
				try
				{
					// Push the value being entered onto the stack
					stackListBox.PushValueOnStack();
					// Save a copy of the stack so that it can be restored if the
					// function does not return a result
					ArrayList stack = new ArrayList();
					// A copy of the items is taken before GetMethodArguments, which can take items
					// off the stack. The copy lets a failed call be undone completely.
					foreach (object obj in stackListBox.Items)
					{
						stack.Add(obj);
					}
					// In a move to allow user to "do anything within the parameters
					// of our DLL to attach to a calculator button, we allow any
					// parameter types.  Unfortunately, this means that instead of
					// just calling a function, we need to retrieve the arguments
					// from the form and convert them as appropriate before we
					// try to call the function.  This code fills the variable
					// "arguments" with an array of objects, and that
					// variable is acceptable as input to the "methodInfo.Invoke()" call.
					// If the method requires a stack, this method also checks the
					// size of the stack.
					string Message;
					// A null result means the arguments could not be gathered, and Message then
					// explains why. The method is not invoked in that case.
					object[] arguments = MethodUtils.GetMethodArguments(
						programmableButton.ButtonMethodInfo, stackListBox, out Message);
					RunResult Result = null;
					if (arguments != null)
					{
						// We're going to run code that might put up a MessageBox
						Enabled = false;
						// Generally, we can't let the user do anything while execution is occuring
						EnableDisableMenuItems(false);
						RunWithCancel Run = new RunWithCancel();
						Result = Run.Run(programmableButton.ButtonMethodInfo, arguments);
						if (!Focused)
							Activate();
						EnableDisableMenuItems(true);
						Enabled = true;
					}
					if (Result != null && Result.Result != null)
					{
						// A VoidResult means the method returned nothing, so nothing is pushed.
						// Its arguments stay consumed.
						if (!(Result.Result is VoidResult))
						{
							stackListBox.PushObjectOnStack(Result.Result);
						}
					}
					else
					{
						// Restore old machine state
						stackListBox.Items.Clear();
						foreach (object o in stack)
						{
							stackListBox.Items.Add(o);
						}
						// The error form is shown only when there is a runtime result to report or
						// a message from argument gathering.
						if(Result != null || Message.Length != 0)
						{		
							using(RuntimeErrorForm 
									  runtimeErrorForm = new RuntimeErrorForm(Result, Message))
							{
								runtimeErrorForm.ShowDialog();
							}
						}
					}
				}
				catch(System.ArgumentOutOfRangeException)
				{
					NotEnoughNumberOnStackMessageBox();
				}
			}
			Cursor.Current = Cursors.Arrow;
		}

		// Restore the saved display and stack, then load and compile the user's code.
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Retrieve previous number being displayed, make sure it is ready for display
			SerializeConfiguration.LoadSettings();
			ValueText.Text = SerializeConfiguration.Settings.Display;
			ValueText.SelectionStart = ValueText.Text.Length;
			ValueText.SelectionLength = 0;
			foreach (object Item in SerializeConfiguration.Settings.Stack)
			{
				stackListBox.Items.Add(Item);
			}
			sourceCode.Load();
			CompilerError compilerError = null;
			// The code is compiled once at startup. If it has errors, the user is guided through
			// fixing them before the tabs are built.
			inMemoryCompiler.Compile(sourceCode.Code, out compilerError);
			if (inMemoryCompiler.ErrorsExist())
			{
				fixErrorsButton_Click(null, null);
			}
			UpdateTabsAndProgrammableButtons();
		}

		// Exit the application when the user selects the "File/Exit" menuitem.
		// Since we automatically save parameters when we close the form, that's all we need
		private void FileExitMenuItem_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		// Display the About box
		private void HelpAboutMenuItem_Click(object sender, System.EventArgs e)
		{
			using (AboutForm aboutForm = new AboutForm())
			{
				aboutForm.ShowDialog();
			}
		}

		// Copies the user-input string exactly to the clipboard
		private void EditCopyEntryMenuItem_Click(object sender, System.EventArgs e)
		{
			stackListBox.PushValueOnStack();
			try
			{
				// Just so we know if there's an exception below
				object o = stackListBox.Items[0];
				string s = o.ToString();
				Clipboard.SetDataObject(s, true);
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
		}

		// Copies the string representation of everything on the stack to the clipboard,
		// each item appropriately delimited from the other by a carriage return and
		// line feed.  Useful for investigation of the stack.
		private void EditCopyAllMenuItem_Click(object sender, System.EventArgs e)
		{
			stackListBox.PushValueOnStack();
			try
			{
				string s = "";
				for (int i=0; i<stackListBox.Items.Count; i++)
				{
					// The items are joined with CR LF and no trailing separator, top item first.
					// For example, a stack of 4 over 2 gives "4\r\n2".
					s += stackListBox.Items[i];
					if (i < stackListBox.Items.Count - 1)
						s += "\r\n";
				}
				Clipboard.SetDataObject(s, true);
			}
			catch(System.ArgumentOutOfRangeException)
			{
				NotEnoughNumberOnStackMessageBox();
			}
		}

		// Copies the entire contents of the clipboard to the calculator display area,
		// if possible.  If it's not, then exits.
		private void EditPasteMenuItem_Click(object sender, System.EventArgs e)
		{
			// Push the current entry onto the stack before it is replaced.
			stackListBox.PushValueOnStack();
			IDataObject iData = Clipboard.GetDataObject();
			if (iData.GetDataPresent(DataFormats.Text))
			{
				// The pasted text is not checked here; it is only validated when it is pushed.
				ValueText.Text = (string) iData.GetData(DataFormats.Text);
			}
		}

		// Opens the product web site
		private void VisitOurWebsiteMenuItem_Click(object sender, System.EventArgs e)
		{
			HelpUtil.OnLineHelp.VisitOurWebSite();
		}

		// User wants help on how to run or program the calculator itself, not #C or .NET
		// help topics!
		private void HelpTopicsMenuItem_Click(object sender, System.EventArgs e)
		{
			HelpUtil.OnLineHelp.ProgramHelp();
		}

		// Wants to print?  Grab stuff to print (they can always modify in the edit window),
		// and print it.
		private void FilePageSetupMenuItem_Click(object sender, System.EventArgs e)
		{
			PageSetupDialog.ShowDialog();
		}

		private void FilePrintPreviewMenuItem_Click(object sender, System.EventArgs e)
		{
			DynamicCode.Printing.Preview(sourceCode.Code, PageSetupDialog.PageSettings);
		}

		private void FilePrintMenuItem_Click(object sender, System.EventArgs e)
		{
			DynamicCode.Printing.Print(sourceCode.Code, PageSetupDialog.PageSettings);
		}

		// Manual selection of tab pages (skipping those that are silly)
		private void PreviousTabButton_Click(object sender, System.EventArgs e)
		{
			if (TheTabControl.TabCount > 1 && TheTabControl.SelectedIndex > 0)
			{
				TheTabControl.SelectedIndex--;
			}
		}

		private void NextTabButton_Click(object sender, System.EventArgs e)
		{
			if (TheTabControl.TabCount > 1
				&& TheTabControl.SelectedIndex < TheTabControl.TabCount-1)
			{
				TheTabControl.SelectedIndex++;
			}
		}

		private void MainForm_Deactivate(object sender, System.EventArgs e)
		{
			// RunWithCancel is told whether this window is active. These two handlers keep that
			// flag in step with the form's activation.
			RunWithCancel.ProgramIsActive = false;
		}

		private void MainForm_Activated(object sender, System.EventArgs e)
		{
			RunWithCancel.ProgramIsActive = true;
		}

		// Save the display and the stack when the form is closed.
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SerializeConfiguration.Settings.Display = ValueText.Text;
			// The stack is copied into a new list rather than saved as the live item collection.
			// This runs on every close, including File/Exit.
			SerializeConfiguration.Settings.Stack = new ArrayList();
			foreach (object o in stackListBox.Items)
				SerializeConfiguration.Settings.Stack.Add(o);
			SerializeConfiguration.SaveSettings();
		}
		
		// Update the display area with information about the button that we
		// are over right now (...but with some mystical delay.  Oh well.)
		private void MainForm_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// GetChildAtPoint only finds direct children of the form, so controls inside groupBox1
			// or on the tab pages clear the status text.
			Control ctrl = this.GetChildAtPoint(new Point(e.X, e.Y));
			if (ctrl is CalculatorButton)
			{
				CalculatorButton cb = (CalculatorButton) ctrl;
				TheStatusBar.Panels[0].Text = cb.StatusBarText;
			}
			else
			{
				TheStatusBar.Panels[0].Text = "";
			}
		}

		// Show the compile errors - have the user fix them.
		private void fixErrorsButton_Click(object sender, System.EventArgs e)
		{
			bool Cancelled;
			AllowUserToFixSyntaxErrors(out Cancelled);
		}

		// Let the user change the settings, then recompile the code.
		private void settingsMenuItem_Click(object sender, System.EventArgs e)
		{
			CompilerError compilerError = null;
			using (SettingsForm settingsForm = new
				SettingsForm(SettingsForm.InitialTabPage.Appearance))
			{
				if (settingsForm.ShowDialog() == DialogResult.OK)
				{
					inMemoryCompiler.ForceCompile();
					inMemoryCompiler.Compile(sourceCode.Code, out compilerError);
					bool Cancelled;
					AllowUserToFixSyntaxErrors(out Cancelled);
					UpdateTabsAndProgrammableButtons();
				}
			}
		}

		// This trace form can sit all by itself - don't let it take focus away from
		// our main form, this form can sit with its own focus (always on top,
		// etc).
		private void traceWindowMenuItem_Click(object sender, System.EventArgs e)
		{
			// A closed trace window is disposed, so a new one is created when needed. An open one
			// is only brought to the front.
			if (formTraceListener.TraceForm == null || formTraceListener.TraceForm.IsDisposed)
			{
				formTraceListener.TraceForm = new TraceForm();
				formTraceListener.TraceForm.Show();
			}
			else
			{
				formTraceListener.TraceForm.Activate();
			}
		}

		// Get help for the C# language
		private void cSharpLanguageHelpMenuItem_Click(object sender, System.EventArgs e)
		{
			HelpUtil.OnLineHelp.CSharpLanguageHelp();
		}

		// Get help for the .NET Framework
		private void dotNetHelpMenuItem_Click(object sender, System.EventArgs e)
		{
			HelpUtil.OnLineHelp.DotNetHelp();
		}

		// "Suggested" code is a link, not actually compiled into memory at the
		// moment.  Be this as it may, sample implementations of the source code
		// is important.
		private void downloadSampleSourceCode_Click(object sender, System.EventArgs e)
		{
			HelpUtil.OnLineHelp.SampleCode();
		}

		// Beep can't be used for indication that something bad has happened from
		// keystroke interpretation routines like they can from button-click routines.
		private static void WarningBeep()
		{
			// 0xFFFFFFFF asks MessageBeep for the simple system beep.
			MessageBeep(0xFFFFFFFF);
		}

		// Toolbar buttons map to the matching menu items
		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Icons row 1:  Printer, gap, Copy, Paste, gap, AboutForm, ...
			if (e.Button == printToolBarButton)
			{
				// Each toolbar button calls the same handler as its menu item, passing null
				// arguments, which those handlers do not use. The separators are ignored.
				FilePrintMenuItem_Click(null, null);
			}
			else if (e.Button == copyToolbarButton)
			{
				EditCopyEntryMenuItem_Click(null, null);
			}
			else if (e.Button == pasteToolBarButton)
			{
				EditPasteMenuItem_Click(null, null);
			}
			else if (e.Button == aboutToolBarButton)
			{
				HelpAboutMenuItem_Click(null, null);
			}
		}
	}
}
