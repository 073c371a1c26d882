/*
 * Hosts a property grid filling the window above a bottom panel that holds one Close button. The
 * constructor only builds the controls, and the grid's selected object is assigned from outside.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Multi_Convert
{
    /// <summary>
    /// The options window. Its property grid shows the user's settings, which App.initialize
    /// binds; a change takes effect through the settings' own setters.
    /// </summary>
    public class frmOptions : Form
    {
        //Variables
        private IContainer components = null;
        //Settings grid
        public PropertyGrid PG;
        //Buttons
        private Panel panel1;
        /// <summary>
        /// Close returns DialogResult.OK and is both the accept and the cancel button, so Escape
        /// closes the window in the same way.
        /// </summary>
        private Button btnClose;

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
            this.PG = new System.Windows.Forms.PropertyGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // PG
            // 
            this.PG.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PG.Location = new System.Drawing.Point(0, 0);
            this.PG.Name = "PG";
            this.PG.Size = new System.Drawing.Size(334, 311);
            this.PG.TabIndex = 0;
            this.PG.ToolbarVisible = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 311);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(334, 35);
            this.panel1.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(252, 6);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "&Close";
            // 
            // frmOptions
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(334, 346);
            this.Controls.Add(this.PG);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(250, 250);
            this.Name = "frmOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public frmOptions()
        {
            InitializeComponent();
        }
    }
}
