/*
 * Shows one compiler error or warning in a modal dialog, adds a resolution hint for a few known
 * error numbers, and reports which follow-up action the user picked. The constructor fills the
 * labels from the CompilerError. For some error numbers it also enables one of the two
 * configuration buttons and gives it focus. Each button handler records a ModeType in the mode
 * field. The caller reads Mode after the dialog closes to decide whether to open the code editor,
 * the assemblies settings or the misc settings.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DynamicCode
{
	/// <summary>
	/// Summary description for ErrorMessageForm.
	/// </summary>
	public class ErrorMessageForm : System.Windows.Forms.Form
	{
		// These are the values returned by the code that called this
		// form to indicate whether the form closed because of 
		// an edit code request or just because the form was closed
		public enum ModeType { EditCode, AddAssemblies, ConfigureMisc, Close };
		/// <summary>
		/// Read by the caller after the form closes. It stays Close unless Edit Functions,
		/// Configure Assemblies or Configure Misc was pressed, so closing through the title bar
		/// also yields Close.
		/// </summary>
		public ModeType Mode { get { return mode; } }

		private System.Windows.Forms.Label errorTextLabel;

		/// <summary>
		/// editFunctionsButton is always enabled. addAssembliesButton and configureMiscButton start
		/// disabled in InitializeComponent, and only the constructor turns them on.
		/// </summary>
		private System.Windows.Forms.Button editFunctionsButton;
		private System.Windows.Forms.Button addAssembliesButton;
		private System.Windows.Forms.Button closeButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label errorLabel;
		private System.Windows.Forms.Button configureMiscButton;
		private System.Windows.Forms.Label errorOrWarningLabel;

		/// <summary>
		/// Defaults to Close so that dismissing the form without an action button reports no
		/// action.
		/// </summary>
		private ModeType mode = ModeType.Close;

		public ErrorMessageForm( CompilerError compilerError )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// The title and the prefix label are switched together, so a warning never appears in
			// a window titled Error.
			if( compilerError.IsWarning )
			{
				errorOrWarningLabel.Text = "Warning:";
				this.Text = "Warning";
			}
			else
			{
				errorOrWarningLabel.Text = "Error:";
				this.Text = "Error";
			}

			errorTextLabel.Text = compilerError.ErrorText;
			errorLabel.Text = compilerError.ErrorNumber +
				"    Line:  " + compilerError.Line +
				"  Column:  " + compilerError.Column;

			// handle common compiler errors
			if( compilerError.ErrorNumber == "CS0234" || 
				compilerError.ErrorNumber == "CS0246" ||
				compilerError.ErrorNumber == "CS0011" ||
				compilerError.ErrorNumber == "CS0012" ) // the namespace or type name could not be found
			{
                // Appending keeps the compiler's own message first. The hint names both this
                // dialog's button and the main window's settings path.
                errorTextLabel.Text += "\r\n\r\nTo resolve this error:" +
					"\r\n\r\n1) press Edit Functions and correct the using statement(s)" +
					"\r\n\r\nor" +
					"\r\n\r\n2) add the assembly or assemblies by pressing Configure Assemblies in this dialog, or select Options / Settings in the main window and select the Assemblies tab.";
				// enable assemblies options
				addAssembliesButton.Enabled = true;
				// give the button focus
				this.ActiveControl = addAssembliesButton;
			}
			else if( compilerError.ErrorNumber == "CS0009" ) // the library is not a .NET assembly
			{
				errorTextLabel.Text += "\r\n\r\nTo resolve this error, remove the DLL(s) that are " + 
					"not .NET assemblies by pressing Configure Assemblies in this dialog, or " +
					"select Options / Settings in the main window and select the Assemblies tab.";
				// enable assemblies options
				addAssembliesButton.Enabled = true;
				// give the button focus
				this.ActiveControl = addAssembliesButton;
			}
			else if( compilerError.ErrorNumber == "CS0227" ) // unsafe keyword is required
			{
				errorTextLabel.Text += "\r\n\r\nTo resolve this error, enable the unsafe " +
					"keyword by pressing Configure Misc. in this dialog, or select Options / Settings in the main window and select the Misc. tab.";
				// enable misc options
				this.configureMiscButton.Enabled = true;
				// give the button focus
				this.ActiveControl = configureMiscButton;
			}
			else if( compilerError.ErrorNumber == "CS1901" )
			{
				errorTextLabel.Text += "\r\n\r\nTo resolve this error, press Configure Misc. " +
					"in this dialog, or select Options / Settings in the main window and " +
					"select the Misc. tab.";
				// This enables the same button as the CS0227 branch. Any other error number leaves
				// both configuration buttons disabled, so only Edit Functions and Close are
				// usable.
				this.configureMiscButton.Enabled = true;
				// give the button focus
				this.ActiveControl = configureMiscButton;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Contained components are released only on explicit disposal, not on the finalizer
			// path.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ErrorMessageForm));
			this.errorOrWarningLabel = new System.Windows.Forms.Label();
			this.errorLabel = new System.Windows.Forms.Label();
			this.errorTextLabel = new System.Windows.Forms.Label();
			this.editFunctionsButton = new System.Windows.Forms.Button();
			this.addAssembliesButton = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			this.configureMiscButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// errorOrWarningLabel
			// 
			this.errorOrWarningLabel.Location  = new System.Drawing.Point( 8, 16 );
			this.errorOrWarningLabel.Name  = "errorOrWarningLabel";
			this.errorOrWarningLabel.Size  = new System.Drawing.Size( 96, 23 );
			this.errorOrWarningLabel.TabIndex  = 0;
			// 
			// errorLabel
			// 
			this.errorLabel.Anchor  = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) 
				| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.errorLabel.Location  = new System.Drawing.Point( 112, 16 );
			this.errorLabel.Name  = "errorLabel";
			this.errorLabel.Size  = new System.Drawing.Size( 536, 23 );
			this.errorLabel.TabIndex  = 1;
			// 
			// errorTextLabel
			// 
			this.errorTextLabel.Anchor  = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) 
				| System.Windows.Forms.AnchorStyles.Left ) 
				| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.errorTextLabel.Location  = new System.Drawing.Point( 8, 48 );
			this.errorTextLabel.Name  = "errorTextLabel";
			this.errorTextLabel.Size  = new System.Drawing.Size( 640, 246 );
			this.errorTextLabel.TabIndex  = 2;
			// 
			// editFunctionsButton
			// 
			this.editFunctionsButton.Anchor  = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.editFunctionsButton.Location  = new System.Drawing.Point( 8, 302 );
			this.editFunctionsButton.Name  = "editFunctionsButton";
			this.editFunctionsButton.Size  = new System.Drawing.Size( 125, 23 );
			this.editFunctionsButton.TabIndex  = 4;
			this.editFunctionsButton.Text  = "Edi&t Functions...";
			this.editFunctionsButton.Click  += new System.EventHandler( this.editFunctionsButton_Click );
			// 
			// addAssembliesButton
			// 
			this.addAssembliesButton.Anchor  = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.addAssembliesButton.Enabled  = false;
			this.addAssembliesButton.Location  = new System.Drawing.Point( 150, 302 );
			this.addAssembliesButton.Name  = "addAssembliesButton";
			this.addAssembliesButton.Size  = new System.Drawing.Size( 168, 23 );
			this.addAssembliesButton.TabIndex  = 5;
			this.addAssembliesButton.Text  = "Configure A&ssemblies...";
			this.addAssembliesButton.Click  += new System.EventHandler( this.addAssembliesButton_Click );
			// 
			// closeButton
			// 
			this.closeButton.Anchor  = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.closeButton.DialogResult  = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Location  = new System.Drawing.Point( 573, 302 );
			this.closeButton.Name  = "closeButton";
			this.closeButton.TabIndex  = 6;
			this.closeButton.Text  = "&Close";
			this.closeButton.Click  += new System.EventHandler( this.closeButton_Click );
			// 
			// configureMiscButton
			// 
			this.configureMiscButton.Anchor  = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.configureMiscButton.Enabled  = false;
			this.configureMiscButton.Location  = new System.Drawing.Point( 335, 302 );
			this.configureMiscButton.Name  = "configureMiscButton";
			this.configureMiscButton.Size  = new System.Drawing.Size( 168, 23 );
			this.configureMiscButton.TabIndex  = 7;
			this.configureMiscButton.Text  = "Configure &Misc...";
			this.configureMiscButton.Click  += new System.EventHandler( this.configureMiscButton_Click );
			// 
			// ErrorMessageForm
			// 
			this.AutoScaleBaseSize  = new System.Drawing.Size( 6, 15 );
			this.CancelButton  = this.closeButton;
			this.ClientSize  = new System.Drawing.Size( 656, 335 );
			this.Controls.Add( this.configureMiscButton );
			this.Controls.Add( this.closeButton );
			this.Controls.Add( this.addAssembliesButton );
			this.Controls.Add( this.editFunctionsButton );
			this.Controls.Add( this.errorTextLabel );
			this.Controls.Add( this.errorLabel );
			this.Controls.Add( this.errorOrWarningLabel );
			this.Icon  = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
			this.MaximizeBox  = false;
			this.MinimizeBox  = false;
			this.Name  = "ErrorMessageForm";
			this.ShowInTaskbar  = false;
			this.SizeGripStyle  = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition  = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text  = "Error";
			this.Load  += new System.EventHandler( this.ErrorMessageForm_Load );
			this.ResumeLayout( false );
		}
		#endregion

		/// <summary>
		/// Freezing the initial size as the minimum lets the form grow but never shrink below its
		/// designed layout.
		/// </summary>
		private void ErrorMessageForm_Load(object sender, System.EventArgs e)
		{
			// to really make this resizable, when making the form larger
			// we would need the caller to use ShowDialog and then
			// resize the controls here
			this.MinimumSize = this.Size;
		}

		/// <summary>
		/// Setting mode before Close matters because the caller reads Mode after the dialog
		/// returns.
		/// </summary>
		private void editFunctionsButton_Click(object sender, System.EventArgs e)
		{
			mode = ModeType.EditCode;

			// close
			this.Close();
		}

		private void addAssembliesButton_Click(object sender, System.EventArgs e)
		{
			mode = ModeType.AddAssemblies;

			// close
			this.Close();
		}

		/// <summary>
		/// This handler does not call Close. The button's DialogResult of Cancel ends a modal
		/// ShowDialog by itself, and because it is the form's CancelButton, Escape also comes here.
		/// </summary>
		private void closeButton_Click(object sender, System.EventArgs e)
		{
			mode = ModeType.Close;
		}

		private void configureMiscButton_Click(object sender, System.EventArgs e)
		{
			mode = ModeType.ConfigureMisc;

			// close
			this.Close();
		}
	}
}
