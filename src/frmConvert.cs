/*
 * Converts a value live as the user picks a family, a From unit and a To unit, and types a value.
 * Picking a family refills the From list, and picking a From refills the To list. Every change
 * ends in calculate, which looks up the matching function among the family's child rows. The two
 * public flags are read and then reset each time the window becomes visible, so a caller sets them
 * just before showing it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Multi_Convert
{
    /// <summary>
    /// The convert window. A family, a From unit and a To unit pick one function, and the value
    /// typed is shown times that function's multiplier, with the function's description.
    /// </summary>
    public class frmConvert : Form
    {
        //Variables
        private IContainer components = null;
        //Conversion
        private Label lblConversion;
        public ComboBox cmbConversion;
        //From
        public Label lblFrom;
        public TextBox txtValue;
        public ComboBox cmbFrom;
        //To
        public Label lblTo;
        public TextBox txtAnswer;
        public ComboBox cmbTo;
        //Notes
        public TextBox txtNotes;
        private Label lblMessage;
        //Buttons
        private Button btnClose;

        //Variables
        /// <summary>
        /// Set when the window opens with only the family chosen; the answer is not worked out on
        /// opening. Holds for one opening.
        /// </summary>
        public bool skipValidateOnLoad = false;
        /// <summary>
        /// Set to open the window without the tip on how to use it. Holds for one opening.
        /// </summary>
        public bool skipTip = false;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblConversion = new System.Windows.Forms.Label();
            this.cmbConversion = new System.Windows.Forms.ComboBox();
            this.lblFrom = new System.Windows.Forms.Label();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.cmbFrom = new System.Windows.Forms.ComboBox();
            this.lblTo = new System.Windows.Forms.Label();
            this.txtAnswer = new System.Windows.Forms.TextBox();
            this.cmbTo = new System.Windows.Forms.ComboBox();
            this.txtNotes = new System.Windows.Forms.TextBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblConversion
            // 
            this.lblConversion.AutoSize = true;
            this.lblConversion.Location = new System.Drawing.Point(12, 15);
            this.lblConversion.Name = "lblConversion";
            this.lblConversion.Size = new System.Drawing.Size(60, 13);
            this.lblConversion.TabIndex = 0;
            this.lblConversion.Text = "Conversion";
            // 
            // cmbConversion
            // 
            this.cmbConversion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConversion.Location = new System.Drawing.Point(80, 12);
            this.cmbConversion.MaxDropDownItems = 18;
            this.cmbConversion.Name = "cmbConversion";
            this.cmbConversion.Size = new System.Drawing.Size(222, 21);
            this.cmbConversion.Sorted = true;
            this.cmbConversion.TabIndex = 1;
            this.cmbConversion.SelectedIndexChanged += new System.EventHandler(this.cmbConversion_SelectedIndexChanged);
            // 
            // lblFrom
            // 
            this.lblFrom.AutoSize = true;
            this.lblFrom.Location = new System.Drawing.Point(12, 42);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(30, 20);
            this.lblFrom.TabIndex = 2;
            this.lblFrom.Text = "From";
            this.lblFrom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtValue
            // 
            this.txtValue.Location = new System.Drawing.Point(80, 42);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(130, 20);
            this.txtValue.TabIndex = 3;
            this.txtValue.Text = "1";
            this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
            // 
            // cmbFrom
            // 
            this.cmbFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFrom.Location = new System.Drawing.Point(216, 42);
            this.cmbFrom.MaxDropDownItems = 18;
            this.cmbFrom.Name = "cmbFrom";
            this.cmbFrom.Size = new System.Drawing.Size(86, 21);
            this.cmbFrom.Sorted = true;
            this.cmbFrom.TabIndex = 4;
            this.cmbFrom.SelectedIndexChanged += new System.EventHandler(this.cmbFrom_SelectedIndexChanged);
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(12, 72);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(20, 20);
            this.lblTo.TabIndex = 5;
            this.lblTo.Text = "To";
            this.lblTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtAnswer
            // 
            this.txtAnswer.Location = new System.Drawing.Point(80, 72);
            this.txtAnswer.Name = "txtAnswer";
            this.txtAnswer.ReadOnly = true;
            this.txtAnswer.Size = new System.Drawing.Size(130, 20);
            this.txtAnswer.TabIndex = 6;
            // 
            // cmbTo
            // 
            this.cmbTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTo.Location = new System.Drawing.Point(216, 72);
            this.cmbTo.MaxDropDownItems = 18;
            this.cmbTo.Name = "cmbTo";
            this.cmbTo.Size = new System.Drawing.Size(86, 21);
            this.cmbTo.Sorted = true;
            this.cmbTo.TabIndex = 7;
            this.cmbTo.SelectedIndexChanged += new System.EventHandler(this.cmbTo_SelectedIndexChanged);
            // 
            // txtNotes
            // 
            this.txtNotes.Location = new System.Drawing.Point(12, 102);
            this.txtNotes.Multiline = true;
            this.txtNotes.Name = "txtNotes";
            this.txtNotes.ReadOnly = true;
            this.txtNotes.Size = new System.Drawing.Size(290, 50);
            this.txtNotes.TabIndex = 8;
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 160);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(209, 30);
            this.lblMessage.TabIndex = 9;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(227, 162);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 10;
            this.btnClose.Text = "&Close";
            // 
            // frmConvert
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(314, 197);
            this.Controls.Add(this.lblConversion);
            this.Controls.Add(this.cmbConversion);
            this.Controls.Add(this.lblFrom);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.cmbFrom);
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.txtAnswer);
            this.Controls.Add(this.cmbTo);
            this.Controls.Add(this.txtNotes);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConvert";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Convert";
            this.VisibleChanged += new System.EventHandler(this.frmConvert_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public frmConvert()
        {
            InitializeComponent();
        }

        #region Form Events
        private void frmConvert_VisibleChanged(object sender, EventArgs e)
        {
            // Runs on every opening of the one instance.
            if (!Visible)
                return;
            lblMessage.Text = "";
            if (!skipValidateOnLoad)
                calculate();
            // The tip shows only while the shared setting says first run, and clearing that
            // setting stops it showing on later openings.
            if (!skipTip && App.Main.Settings.firstRun)
            {
                lblMessage.Text = "Tip: choose a From and a To unit, then type a value.";
                App.Main.Settings.firstRun = false;
            }
            // Both flags are reset here, so each applies to a single opening and must be set again
            // before the next Show.
            skipValidateOnLoad = false;
            skipTip = false;
        }
        #endregion

        #region Conversion Events
        /// <summary>
        /// Lists the chosen family's From units, each once.
        /// </summary>
        public void cmbConversion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The To list stays empty until a From is chosen. Contains compares item values, so a
            // From shared by several functions appears only once.
            cmbFrom.Items.Clear();
            cmbTo.Items.Clear();
            foreach (DataRow row in familyFunctions())
            {
                if (!cmbFrom.Items.Contains(row["From"]))
                    cmbFrom.Items.Add(row["From"]);
            }
            // With both lists just emptied no row matches, so calculate blanks the answer and the
            // notes.
            calculate();
        }

        private void cmbFrom_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Lists the To units of the family's rows with this From
            string oldTo = cmbTo.Text;
            cmbTo.Items.Clear();
            foreach (DataRow row in familyFunctions())
            {
                // Only rows whose From equals the chosen From give To units; for example, rows
                // in→mm and in→cm list mm and cm.
                if (row["From"].ToString() == cmbFrom.Text && !cmbTo.Items.Contains(row["To"]))
                    cmbTo.Items.Add(row["To"]);
            }
            //Try to put the old "To" back on it
            cmbTo.Text = oldTo;
            // Called directly as well, because restoring the old To may leave the selection
            // unchanged and so raise no event of its own.
            calculate();
        }

        private void cmbTo_SelectedIndexChanged(object sender, EventArgs e)
        {
            calculate();
        }

        private void txtValue_TextChanged(object sender, EventArgs e)
        {
            calculate();
        }

        /// <summary>
        /// The chosen family's functions; none when no family is chosen.
        /// </summary>
        private DataRow[] familyFunctions()
        {
            DataRow family = App.findConversion(cmbConversion.Text);
            // The relation gives the function rows whose parent is the family row, and a null from
            // findConversion means no family has that name.
            return family == null ? new DataRow[0] : family.GetChildRows("ConversionFunctions");
        }

        /// <summary>
        /// Shows the value times the Multiplier of the family's function from From to To, and
        /// that function's Description. For example, 2 in to mm gives 2 × 25.4 = 50.8.
        /// </summary>
        private void calculate()
        {
            txtAnswer.Text = "";
            txtNotes.Text = "";
            foreach (DataRow row in familyFunctions())
            {
                // The first row whose From and To both match wins, and later rows with the same
                // pair are never reached. With no match, the answer and notes stay blank.
                if (row["From"].ToString() == cmbFrom.Text && row["To"].ToString() == cmbTo.Text)
                {
                    txtNotes.Text = row["Description"].ToString();
                    double value;
                    // Parsing uses the current culture. On failure the notes still show the
                    // description but the answer stays blank.
                    if (!double.TryParse(txtValue.Text, out value))
                    {
                        lblMessage.Text = "The value is not a number.";
                        return;
                    }
                    lblMessage.Text = "";
                    txtAnswer.Text = (value * (double)row["Multiplier"]).ToString();
                    return;
                }
            }
        }
        #endregion
    }
}
