using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace DynamicCode
{
    internal class CodeRichTextBox : System.Windows.Forms.RichTextBox
    {
        public static readonly string TabExpansion = "  "; // 2 spaces

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private bool Shifted = false;

        public CodeRichTextBox()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Returns the 1-based column of the caret. Each line is counted as its length plus one
        /// separator character. For example, with lines "ab" and "cde" and the caret at index 4, c
        /// is 3 and the result is 2.
        /// </summary>
        public int GetColumn()
        {
            int Line = GetLineFromCharIndex(this.SelectionStart);
            int c = 0;
            int l = 0;

            foreach (string line in Lines)
            {
                if (l >= Line) break;

                c += (line.Length + 1);
                l++;
            }

            return SelectionStart - c + 1;
        }

        /// <summary>
        /// Line and Column are 1-based. Lines before Line each add their length plus one separator,
        /// then the caret is placed at that offset plus Column minus 1.
        /// </summary>
        public void GoToLineAndColumn(int Line, int Column)
        {
            Cursor.Current = Cursors.WaitCursor;

            int c = 0;
            int l = 0;
            foreach (string line in Lines)
            {
                if (l >= (Line - 1)) break;

                c += (line.Length + 1);
                l++;
            }

            Select((c + Column - 1), 0);
            Cursor.Current = Cursors.Arrow;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.DetectUrls = false;
            this.KeyDown += new
                System.Windows.Forms.KeyEventHandler(this.CodeRichTextBox_KeyDown);
            this.KeyPress += new
                System.Windows.Forms.KeyPressEventHandler(this.CodeRichTextBox_KeyPress);
            this.TextChanged += new
                System.EventHandler(this.CodeRichTextBox_TextChanged);
        }

        /// <summary>
        /// Tab with a selection indents each selected line by TabExpansion, or removes one leading
        /// TabExpansion when Shift was down. Tab with no selection falls through to normal typing.
        /// </summary>
        private void CodeRichTextBox_KeyPress(object sender,
            System.Windows.Forms.KeyPressEventArgs e)
        {
            if ((e.KeyChar == '\t') && (SelectionLength > 0)) {
                Cursor.Current = Cursors.WaitCursor;

                Scrolling(false);

                int StartLine = GetLineFromCharIndex(SelectionStart);
                // EndLine is the line holding the last selected character, and the loop includes
                // it. A selection that ends with a line break therefore leaves the next line
                // unchanged. SelectedText counts each line break once, where Mono's
                // SelectionLength counts it twice.
                int EndLine = GetLineFromCharIndex(SelectionStart + SelectedText.Length - 1);
                int SelectionStartLocation = SelectionStart;
                int SelectionLen = SelectionLength;

                int TotalCharsChanged = 0;

                StringBuilder Temp = new StringBuilder("");
                int i = 0;
                foreach (string s in Lines) {
                    string line = s + Environment.NewLine;

                    // Each line is rebuilt with Environment.NewLine, and the trailing one is left
                    // out below.
                    if ((i < StartLine) || (i > EndLine)) {
                        Temp.Append(line);
                    }
                    else if (!Shifted) {
                        Temp.Append(TabExpansion + line);
                        TotalCharsChanged += TabExpansion.Length;
                    }
                    else {
                        string thisLine = line;
                        // Only lines that start with exactly TabExpansion are unindented; lines
                        // with less leading space are left as they are.
                        if (thisLine.IndexOf(TabExpansion) == 0) {
                            thisLine = thisLine.Substring(TabExpansion.Length);
                            TotalCharsChanged -= TabExpansion.Length;
                        }
                        Temp.Append(thisLine);
                    }
                    i++;
                }

                Text = Temp.ToString(0, Temp.Length - Environment.NewLine.Length);
                
                SelectionStart = SelectionStartLocation;
                // The selection grows or shrinks by the net change. For example, indenting three
                // lines with the two-space expansion adds 6 characters.
                SelectionLength = SelectionLen + TotalCharsChanged;
                // Marking the key handled stops the tab character from being inserted, so
                // TextChanged does not expand it again.
                e.Handled = true;

                Scrolling(true);

                Cursor.Current = Cursors.Arrow;
            }
        }

        private void CodeRichTextBox_KeyDown(object sender,
            System.Windows.Forms.KeyEventArgs e)
        {
            // Records Shift on KeyDown because KeyPress does not report modifier keys.
            Shifted = e.Shift;
            // Mono's text box types a tab on the key down unless it is handled; the key press
            // then indents the selection.
            e.Handled = (e.KeyCode == Keys.Tab) && (SelectionLength > 0);
        }

        /// <summary>
        /// Moves focus away to the parent's OK button and back again. This requires the parent
        /// control to be an EditCodeForm, otherwise the cast throws.
        /// </summary>
        private void Scrolling(bool enable)
        {
            EditCodeForm ecf = (EditCodeForm) Parent;
            if (enable)
            {
                Focus();
            }
            else
            {
                ecf.OKButton.Focus();
            }
        }

        private void CodeRichTextBox_TextChanged(object sender, EventArgs e)
        {
            if (Text.IndexOf("\t") != -1) {
                Scrolling(false);

                int CurrentSelStart = SelectionStart;
                // Replace tabs with spaces
                Text = Text.Replace("\t", TabExpansion);
                // The caret is placed just after the inserted expansion. This assumes a single tab
                // was typed at the caret.
                SelectionStart = CurrentSelStart + TabExpansion.Length-1;

                Scrolling(true);
            }
        }
    }
}
