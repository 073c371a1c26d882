/*
 * Collects a family name, two units, a multiplier and notes. On OK it writes them into the shared
 * database, either adding a function row or changing the row being edited. Typing a family name
 * refills both unit lists with the units that family already uses. OK checks the input, finds or
 * creates the family row, saves and reloads the database, and then refreshes the main window's
 * list so the saved family is selected. The caller sets Mode and rowFunction before showing the
 * window.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Multi_Convert
{
    /// <summary>
    /// The function window. It adds a conversion function, or edits the one in rowFunction, and
    /// a family name that is not in the database yet becomes a new family.
    /// </summary>
    public class frmFunction : Form
    {
        //Variables
        private IContainer components = null;
        //Conversion
        private Label lblConversion;
        public ComboBox cmbConversion;
        //Units
        private Label lblFrom;
        public ComboBox cmbFrom;
        private Label lblTo;
        public ComboBox cmbTo;
        //Multiplier and notes
        private Label lblMultiplier;
        public TextBox txtMultiplier;
        private Label lblNotes;
        public TextBox txtNotes;
        //Buttons
        private Button btnOK;
        private Button btnCancel;

        //Variables
        public enum InputMode { Add, Edit }
        /// <summary>
        /// Add makes a new function row; Edit writes into rowFunction.
        /// </summary>
        public InputMode Mode = InputMode.Add;
        /// <summary>
        /// The function row edited in Edit mode.
        /// </summary>
        public DataRow rowFunction;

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
            this.cmbFrom = new System.Windows.Forms.ComboBox();
            this.lblTo = new System.Windows.Forms.Label();
            this.cmbTo = new System.Windows.Forms.ComboBox();
            this.lblMultiplier = new System.Windows.Forms.Label();
            this.txtMultiplier = new System.Windows.Forms.TextBox();
            this.lblNotes = new System.Windows.Forms.Label();
            this.txtNotes = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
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
            this.cmbConversion.Location = new System.Drawing.Point(80, 12);
            this.cmbConversion.MaxDropDownItems = 18;
            this.cmbConversion.Name = "cmbConversion";
            this.cmbConversion.Size = new System.Drawing.Size(222, 21);
            this.cmbConversion.Sorted = true;
            this.cmbConversion.TabIndex = 1;
            this.cmbConversion.TextChanged += new System.EventHandler(this.cmbConversion_TextChanged);
            // 
            // lblFrom
            // 
            this.lblFrom.AutoSize = true;
            this.lblFrom.Location = new System.Drawing.Point(12, 45);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(30, 13);
            this.lblFrom.TabIndex = 2;
            this.lblFrom.Text = "From";
            // 
            // cmbFrom
            // 
            this.cmbFrom.Location = new System.Drawing.Point(80, 42);
            this.cmbFrom.MaxDropDownItems = 18;
            this.cmbFrom.Name = "cmbFrom";
            this.cmbFrom.Size = new System.Drawing.Size(86, 21);
            this.cmbFrom.Sorted = true;
            this.cmbFrom.TabIndex = 3;
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(184, 45);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(20, 13);
            this.lblTo.TabIndex = 4;
            this.lblTo.Text = "To";
            // 
            // cmbTo
            // 
            this.cmbTo.Location = new System.Drawing.Point(216, 42);
            this.cmbTo.MaxDropDownItems = 18;
            this.cmbTo.Name = "cmbTo";
            this.cmbTo.Size = new System.Drawing.Size(86, 21);
            this.cmbTo.Sorted = true;
            this.cmbTo.TabIndex = 5;
            // 
            // lblMultiplier
            // 
            this.lblMultiplier.AutoSize = true;
            this.lblMultiplier.Location = new System.Drawing.Point(12, 75);
            this.lblMultiplier.Name = "lblMultiplier";
            this.lblMultiplier.Size = new System.Drawing.Size(48, 13);
            this.lblMultiplier.TabIndex = 6;
            this.lblMultiplier.Text = "Multiplier";
            // 
            // txtMultiplier
            // 
            this.txtMultiplier.Location = new System.Drawing.Point(80, 72);
            this.txtMultiplier.Name = "txtMultiplier";
            this.txtMultiplier.Size = new System.Drawing.Size(222, 20);
            this.txtMultiplier.TabIndex = 7;
            // 
            // lblNotes
            // 
            this.lblNotes.AutoSize = true;
            this.lblNotes.Location = new System.Drawing.Point(12, 105);
            this.lblNotes.Name = "lblNotes";
            this.lblNotes.Size = new System.Drawing.Size(35, 13);
            this.lblNotes.TabIndex = 8;
            this.lblNotes.Text = "Notes";
            // 
            // txtNotes
            // 
            this.txtNotes.Location = new System.Drawing.Point(80, 102);
            this.txtNotes.Multiline = true;
            this.txtNotes.Name = "txtNotes";
            this.txtNotes.Size = new System.Drawing.Size(222, 50);
            this.txtNotes.TabIndex = 9;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(146, 162);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(227, 162);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            // 
            // frmFunction
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(314, 197);
            this.Controls.Add(this.lblConversion);
            this.Controls.Add(this.cmbConversion);
            this.Controls.Add(this.lblFrom);
            this.Controls.Add(this.cmbFrom);
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.cmbTo);
            this.Controls.Add(this.lblMultiplier);
            this.Controls.Add(this.txtMultiplier);
            this.Controls.Add(this.lblNotes);
            this.Controls.Add(this.txtNotes);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFunction";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Function";
            this.VisibleChanged += new System.EventHandler(this.frmFunction_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public frmFunction()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empties every field and forgets the edited row.
        /// </summary>
        public void ClearForm()
        {
            // rowFunction is cleared too, so a later Edit needs it set again.
            rowFunction = null;
            cmbConversion.Text = "";
            cmbFrom.Text = "";
            cmbTo.Text = "";
            txtMultiplier.Text = "";
            txtNotes.Text = "";
        }

        #region Form Events
        private void frmFunction_VisibleChanged(object sender, EventArgs e)
        {
            // Runs on every opening of the one instance. In Edit mode the fields come from the
            // row being edited.
            if (!Visible)
                return;
            if (Mode == InputMode.Edit && rowFunction != null)
            {
                Text = "Edit Function";
                // The family name is set first, so its TextChanged handler fills the unit lists
                // before From and To are filled in.
                cmbConversion.Text = rowFunction.GetParentRow("ConversionFunctions")["Name"].ToString();
                cmbFrom.Text = rowFunction["From"].ToString();
                cmbTo.Text = rowFunction["To"].ToString();
                txtMultiplier.Text = rowFunction["Multiplier"].ToString();
                txtNotes.Text = rowFunction["Description"].ToString();
            }
            else
            {
                Text = "Add Function";
            }
        }

        private void cmbConversion_TextChanged(object sender, EventArgs e)
        {
            //Lists the units the family already uses, From and To alike
            cmbFrom.Items.Clear();
            cmbTo.Items.Clear();
            DataRow family = App.findConversion(cmbConversion.Text);
            if (family == null)
                return;
            foreach (DataRow row in family.GetChildRows("ConversionFunctions"))
            {
                foreach (string unit in new string[] { row["From"].ToString(), row["To"].ToString() })
                {
                    // The items in cmbFrom serve as the set of units already seen, and each new
                    // unit goes to both lists. For example, rows in→mm and mm→cm give cm, in and
                    // mm once each, sorted.
                    if (!cmbFrom.Items.Contains(unit))
                    {
                        cmbFrom.Items.Add(unit);
                        cmbTo.Items.Add(unit);
                    }
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = cmbConversion.Text.Trim();
            double multiplier;
            // btnOK carries no DialogResult, so returning here keeps the window open with the
            // input as typed.
            if (name == "" || cmbFrom.Text.Trim() == "" || cmbTo.Text.Trim() == "" || !double.TryParse(txtMultiplier.Text, out multiplier))
            {
                MessageBox.Show("Please enter a conversion, a From unit, a To unit and a number for the multiplier.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            //A name that is no family yet becomes a new one
            DataRow family = App.findConversion(name);
            // The lookup uses the trimmed name, so spaces around it do not create a second family.
            if (family == null)
            {
                family = App.db.Tables["Conversions"].NewRow();
                family["Name"] = name;
                family["Description"] = "";
                App.db.Tables["Conversions"].Rows.Add(family);
            }

            // In Edit the existing row is changed in place, and setting ConversionID can move it
            // to another family, even a new one. Only Add appends the row to the table.
            DataRow row = (Mode == InputMode.Add) ? App.db.Tables["Functions"].NewRow() : rowFunction;
            row["ConversionID"] = family["ID"];
            row["From"] = cmbFrom.Text.Trim();
            row["To"] = cmbTo.Text.Trim();
            row["Multiplier"] = multiplier;
            row["Description"] = txtNotes.Text;
            if (Mode == InputMode.Add)
                App.db.Tables["Functions"].Rows.Add(row);

            // Saved and shown as the main window does after a delete.
            App.db.AcceptChanges();
            App.saveDatabase(App.db, UserSettings.DBfile);
            App.loadData();
            // The main list is rebuilt before it is searched, so the item for a newly created
            // family already exists when it is selected.
            App.Main.tscFrom_SelectedIndexChanged(this, null);
            foreach (ListViewItem item in App.Main.lstConversions.Items)
            {
                // Every item whose text equals the family name is selected and scrolled into view.
                if (item.Text == name)
                {
                    item.Selected = true;
                    App.Main.lstConversions.EnsureVisible(item.Index);
                }
            }
            // Setting DialogResult closes the window when it is shown modally.
            DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
