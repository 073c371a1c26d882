/*
 * Main window of a unit-conversion program: a left list of conversion families, a right list of
 * the selected family's functions (From, To, Multiplier), a toolbar with Add/Edit/Delete and a
 * quick From/To picker, and menus for backup, restore, options and about. Data lives in App.db,
 * where a "Conversions" table is linked to a "Functions" table by the relation
 * "ConversionFunctions", and each function list item carries its DataRow in Tag. The constructor
 * registers this form and the other forms in App and loads settings before App.initialize runs.
 * Deletes and restores call App.saveDatabase to write App.db to UserSettings.DBfile straight away.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Collections.Generic;

namespace Multi_Convert
{
    /// <summary>
    /// Shared through App.Main, so the other forms can reach its public lists, combo boxes and
    /// handlers.
    /// </summary>
    public class frmMain : Form
    {
        //Variables
        private IContainer components;
        //Menu System
        private MenuStrip menuMain;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuView;
        private ToolStripMenuItem mnuTools;
        private ToolStripMenuItem mnuHelp;
        private ToolStripMenuItem mnuFile_Exit;
        private ToolStripMenuItem mnuView_CenterScreen;
        private ToolStripMenuItem mnuTools_Options;
        private ToolStripMenuItem mnuHelp_About;
        //Lists
        private ColumnHeader columnConversion;
        /// <summary>
        /// Public so other code can fill the family list; selecting an entry here drives the
        /// contents of lstFunctions.
        /// </summary>
        public ListView lstConversions;
        public System.Windows.Forms.ListView lstFunctions;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        //Resize
        private SplitContainer splitContainer1;
        //Button Bar
        private ToolStrip toolStrip1;
        private ToolStripButton tsbAdd;
        private ToolStripButton tsbEdit;
        private ToolStripButton tsbDelete;
        //Panel
        private Panel panel1;
        private ToolStripMenuItem mnuFile_Backup;
        private ToolStripMenuItem mnuFile_Restore;
        private ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// Public; its FileOk handler rejects files that App.validateDatabase does not accept.
        /// </summary>
        public OpenFileDialog dlgOpen;
        private SaveFileDialog dlgSave;
        //Quick Convert
        public ToolStripComboBox tscTo;
        public ToolStripComboBox tscFrom;
        public ToolStripLabel lblQuick;
        private ToolStripButton tsbGo;
        //Functions CMS
        private ContextMenuStrip cmsFunctions;
        private ToolStripMenuItem cmsFunctions_Edit;
        private ToolStripMenuItem cmsFunctions_Delete;

        //Variables
        public UserSettings Settings;
        /// <summary>
        /// Size captured at ResizeBegin and compared at ResizeEnd to tell a real resize from a
        /// plain move.
        /// </summary>
        private Size initSize;
        /// <summary>
        /// Whether the window was centred when the resize began; only then does ResizeEnd re-centre
        /// it.
        /// </summary>
        private bool bResizeFromCenter;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Right-aligned toolstrip items are placed from the right edge in list
        /// order, so tsbGo, tscTo, lblQuick and tscFrom read on screen as "From to To Go". tsbGo
        /// and lblQuick start disabled until a From value has matching functions.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFile_Backup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFile_Restore = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFile_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView_CenterScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools_Options = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp_About = new System.Windows.Forms.ToolStripMenuItem();
            this.lstConversions = new System.Windows.Forms.ListView();
            this.columnConversion = new System.Windows.Forms.ColumnHeader();
            this.lstFunctions = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.cmsFunctions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsFunctions_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsFunctions_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbEdit = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbGo = new System.Windows.Forms.ToolStripButton();
            this.tscTo = new System.Windows.Forms.ToolStripComboBox();
            this.lblQuick = new System.Windows.Forms.ToolStripLabel();
            this.tscFrom = new System.Windows.Forms.ToolStripComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.dlgSave = new System.Windows.Forms.SaveFileDialog();
            this.menuMain.SuspendLayout();
            this.cmsFunctions.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuView,
            this.mnuTools,
            this.mnuHelp});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(412, 24);
            this.menuMain.TabIndex = 1;
            this.menuMain.Text = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile_Backup,
            this.mnuFile_Restore,
            this.toolStripSeparator1,
            this.mnuFile_Exit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(35, 20);
            this.mnuFile.Text = "&File";
            // 
            // mnuFile_Backup
            // 
            this.mnuFile_Backup.Name = "mnuFile_Backup";
            this.mnuFile_Backup.Size = new System.Drawing.Size(135, 22);
            this.mnuFile_Backup.Text = "Backup...";
            this.mnuFile_Backup.Click += new System.EventHandler(this.mnuFile_Backup_Click);
            // 
            // mnuFile_Restore
            // 
            this.mnuFile_Restore.Name = "mnuFile_Restore";
            this.mnuFile_Restore.Size = new System.Drawing.Size(135, 22);
            this.mnuFile_Restore.Text = "Restore...";
            this.mnuFile_Restore.Click += new System.EventHandler(this.mnuFile_Restore_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(132, 6);
            // 
            // mnuFile_Exit
            // 
            this.mnuFile_Exit.Name = "mnuFile_Exit";
            this.mnuFile_Exit.Size = new System.Drawing.Size(135, 22);
            this.mnuFile_Exit.Text = "E&xit";
            this.mnuFile_Exit.Click += new System.EventHandler(this.mnuFile_Exit_Click);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuView_CenterScreen});
            this.mnuView.Name = "mnuView";
            this.mnuView.Size = new System.Drawing.Size(41, 20);
            this.mnuView.Text = "&View";
            // 
            // mnuView_CenterScreen
            // 
            this.mnuView_CenterScreen.Name = "mnuView_CenterScreen";
            this.mnuView_CenterScreen.Size = new System.Drawing.Size(154, 22);
            this.mnuView_CenterScreen.Text = "&Center Screen";
            this.mnuView_CenterScreen.Click += new System.EventHandler(this.mnuView_CenterScreen_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTools_Options});
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.Size = new System.Drawing.Size(44, 20);
            this.mnuTools.Text = "&Tools";
            // 
            // mnuTools_Options
            // 
            this.mnuTools_Options.Name = "mnuTools_Options";
            this.mnuTools_Options.Size = new System.Drawing.Size(134, 22);
            this.mnuTools_Options.Text = "&Options...";
            this.mnuTools_Options.Click += new System.EventHandler(this.mnuTools_Options_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelp_About});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(40, 20);
            this.mnuHelp.Text = "&Help";
            // 
            // mnuHelp_About
            // 
            this.mnuHelp_About.Name = "mnuHelp_About";
            this.mnuHelp_About.Size = new System.Drawing.Size(126, 22);
            this.mnuHelp_About.Text = "&About...";
            this.mnuHelp_About.Click += new System.EventHandler(this.mnuHelp_About_Click);
            // 
            // lstConversions
            // 
            this.lstConversions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnConversion});
            this.lstConversions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstConversions.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstConversions.FullRowSelect = true;
            this.lstConversions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstConversions.HideSelection = false;
            this.lstConversions.Location = new System.Drawing.Point(0, 0);
            this.lstConversions.MultiSelect = false;
            this.lstConversions.Name = "lstConversions";
            this.lstConversions.ShowItemToolTips = true;
            this.lstConversions.Size = new System.Drawing.Size(136, 235);
            this.lstConversions.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstConversions.TabIndex = 2;
            this.lstConversions.UseCompatibleStateImageBehavior = false;
            this.lstConversions.View = System.Windows.Forms.View.Details;
            this.lstConversions.ItemActivate += new System.EventHandler(this.lstConversions_ItemActivate);
            this.lstConversions.Resize += new System.EventHandler(this.lstConversions_Resize);
            this.lstConversions.SelectedIndexChanged += new System.EventHandler(this.lstConversions_SelectedIndexChanged);
            this.lstConversions.FontChanged += new System.EventHandler(this.lstConversions_FontChanged);
            this.lstConversions.MouseEnter += new System.EventHandler(this.lstConversions_MouseEnter);
            // 
            // columnConversion
            // 
            this.columnConversion.Text = "Conversions";
            this.columnConversion.Width = 111;
            // 
            // lstFunctions
            // 
            this.lstFunctions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lstFunctions.ContextMenuStrip = this.cmsFunctions;
            this.lstFunctions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstFunctions.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstFunctions.FullRowSelect = true;
            this.lstFunctions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstFunctions.HideSelection = false;
            this.lstFunctions.Location = new System.Drawing.Point(0, 0);
            this.lstFunctions.MultiSelect = false;
            this.lstFunctions.Name = "lstFunctions";
            this.lstFunctions.ShowItemToolTips = true;
            this.lstFunctions.Size = new System.Drawing.Size(270, 235);
            this.lstFunctions.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstFunctions.TabIndex = 3;
            this.lstFunctions.UseCompatibleStateImageBehavior = false;
            this.lstFunctions.View = System.Windows.Forms.View.Details;
            this.lstFunctions.ItemActivate += new System.EventHandler(this.lstFunctions_ItemActivate);
            this.lstFunctions.SelectedIndexChanged += new System.EventHandler(this.lstFunctions_SelectedIndexChanged);
            this.lstFunctions.MouseEnter += new System.EventHandler(this.lstFunctions_MouseEnter);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "From";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "To";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Multiplier";
            this.columnHeader3.Width = 100;
            // 
            // cmsFunctions
            // 
            this.cmsFunctions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmsFunctions_Edit,
            this.cmsFunctions_Delete});
            this.cmsFunctions.Name = "cmsFunctions";
            this.cmsFunctions.Size = new System.Drawing.Size(117, 48);
            this.cmsFunctions.Opening += new System.ComponentModel.CancelEventHandler(this.cmsFunctions_Opening);
            // 
            // cmsFunctions_Edit
            // 
            this.cmsFunctions_Edit.Name = "cmsFunctions_Edit";
            this.cmsFunctions_Edit.Size = new System.Drawing.Size(116, 22);
            this.cmsFunctions_Edit.Text = "&Edit";
            this.cmsFunctions_Edit.Click += new System.EventHandler(this.cmsFunctions_Edit_Click);
            // 
            // cmsFunctions_Delete
            // 
            this.cmsFunctions_Delete.Name = "cmsFunctions_Delete";
            this.cmsFunctions_Delete.Size = new System.Drawing.Size(116, 22);
            this.cmsFunctions_Delete.Text = "&Delete";
            this.cmsFunctions_Delete.Click += new System.EventHandler(this.cmsFunctions_Delete_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(1, 1);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lstConversions);
            this.splitContainer1.Panel1MinSize = 75;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lstFunctions);
            this.splitContainer1.Panel2MinSize = 75;
            this.splitContainer1.Size = new System.Drawing.Size(410, 235);
            this.splitContainer1.SplitterDistance = 136;
            this.splitContainer1.TabIndex = 4;
            this.splitContainer1.TabStop = false;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAdd,
            this.tsbEdit,
            this.tsbDelete,
            this.tsbGo,
            this.tscTo,
            this.lblQuick,
            this.tscFrom});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.toolStrip1.ShowItemToolTips = false;
            this.toolStrip1.Size = new System.Drawing.Size(412, 25);
            this.toolStrip1.TabIndex = 5;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbAdd
            // 
            this.tsbAdd.Image = ((System.Drawing.Image)(resources.GetObject("tsbAdd.Image")));
            this.tsbAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAdd.Name = "tsbAdd";
            this.tsbAdd.Size = new System.Drawing.Size(46, 22);
            this.tsbAdd.Text = "&Add";
            this.tsbAdd.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbEdit
            // 
            this.tsbEdit.Image = ((System.Drawing.Image)(resources.GetObject("tsbEdit.Image")));
            this.tsbEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEdit.Name = "tsbEdit";
            this.tsbEdit.Size = new System.Drawing.Size(45, 22);
            this.tsbEdit.Text = "&Edit";
            this.tsbEdit.EnabledChanged += new System.EventHandler(this.tsbEdit_EnabledChanged);
            this.tsbEdit.Click += new System.EventHandler(this.tsbEdit_Click);
            // 
            // tsbDelete
            // 
            this.tsbDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsbDelete.Image")));
            this.tsbDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Size = new System.Drawing.Size(58, 22);
            this.tsbDelete.Text = "&Delete";
            this.tsbDelete.EnabledChanged += new System.EventHandler(this.tsbDelete_EnabledChanged);
            this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // tsbGo
            // 
            this.tsbGo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbGo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbGo.Enabled = false;
            this.tsbGo.Image = ((System.Drawing.Image)(resources.GetObject("tsbGo.Image")));
            this.tsbGo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbGo.Margin = new System.Windows.Forms.Padding(0, 1, 1, 2);
            this.tsbGo.Name = "tsbGo";
            this.tsbGo.Size = new System.Drawing.Size(23, 22);
            this.tsbGo.Text = "Go";
            this.tsbGo.Click += new System.EventHandler(this.tsbGo_Click);
            // 
            // tscTo
            // 
            this.tscTo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tscTo.AutoSize = false;
            this.tscTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscTo.MaxDropDownItems = 18;
            this.tscTo.Name = "tscTo";
            this.tscTo.Size = new System.Drawing.Size(70, 21);
            this.tscTo.Sorted = true;
            this.tscTo.SelectedIndexChanged += new System.EventHandler(this.tscTo_SelectedIndexChanged);
            // 
            // lblQuick
            // 
            this.lblQuick.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.lblQuick.Enabled = false;
            this.lblQuick.Name = "lblQuick";
            this.lblQuick.Size = new System.Drawing.Size(17, 22);
            this.lblQuick.Text = "to";
            this.lblQuick.VisibleChanged += new System.EventHandler(this.lblQuick_VisibleChanged);
            // 
            // tscFrom
            // 
            this.tscFrom.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tscFrom.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.tscFrom.AutoSize = false;
            this.tscFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscFrom.MaxDropDownItems = 18;
            this.tscFrom.Name = "tscFrom";
            this.tscFrom.Size = new System.Drawing.Size(70, 21);
            this.tscFrom.Sorted = true;
            this.tscFrom.SelectedIndexChanged += new System.EventHandler(this.tscFrom_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 49);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(1);
            this.panel1.Size = new System.Drawing.Size(412, 237);
            this.panel1.TabIndex = 4;
            // 
            // dlgOpen
            // 
            this.dlgOpen.Filter = "Multi-Convert Backup File (*.mcb)|*.mcb";
            this.dlgOpen.Title = "Restore Database";
            this.dlgOpen.FileOk += new System.ComponentModel.CancelEventHandler(this.dlgOpen_FileOk);
            // 
            // dlgSave
            // 
            this.dlgSave.Filter = "Multi-Convert Backup File (*.mcb)|*.mcb";
            this.dlgSave.Title = "Backup Database";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(412, 286);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuMain);
            this.MainMenuStrip = this.menuMain;
            this.MinimumSize = new System.Drawing.Size(350, 275);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Main";
            this.ResizeBegin += new System.EventHandler(this.frmMain_ResizeBegin);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.ResizeEnd += new System.EventHandler(this.frmMain_ResizeEnd);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.cmsFunctions.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        //Settings
        public Boolean LoadSettings()
        {
            // A fresh UserSettings object is filled by ReadBinary through the ref argument; the
            // returned flag is ReadBinary's success, which the constructor uses to decide whether
            // to exit.
            Settings = new UserSettings();
            return UserSettings.ReadBinary(ref Settings);
        }

        public Boolean SaveSettings()
        {
            // save() runs on the object before WriteBinary writes it out, so whatever save()
            // collects ends up in the file.
            Settings.save();
            return UserSettings.WriteBinary(ref Settings);
        }

        /// <summary>
        /// Public wrapper, because Form.CenterToScreen is protected and cannot be called by other
        /// classes.
        /// </summary>
        public void CenterScreen()
        {
            CenterToScreen();
        }

        /// <summary>
        /// Exposes the form's protected event handler list to code outside the form.
        /// </summary>
        public EventHandlerList getEvents
        {
            get { return this.Events; }
        }

        /// <summary>
        /// Drives the toolbar buttons from the function selection, and their EnabledChanged
        /// handlers copy the state onto the context menu items, so one call updates both. Example:
        /// one selected row enables Edit and Delete; none disables both.
        /// </summary>
        void validateListButtons()
        {
            int count = lstFunctions.SelectedItems.Count;
            //Disable buttons if nothing is selected
            if (count == 0) { tsbEdit.Enabled = false; tsbDelete.Enabled = false; }
            //Enable both buttons for one selection
            if (count == 1) { tsbEdit.Enabled = true; tsbDelete.Enabled = true; }
            //All buttons except Edit if more than 1 is selected
            if (count > 1) { tsbEdit.Enabled = false; tsbDelete.Enabled = true; }
        }

        /// <summary>
        /// Step order matters: App.Main is set before the other forms are created, and settings are
        /// loaded before App.initialize and the update check run.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();

            // The title comes from the assembly's product name rather than the designer text
            // "Main".
            Text = System.Windows.Forms.Application.ProductName;

            this.Icon = Properties.Resources.Application;
            // Images from the project resources replace those loaded from the form's resource file
            // in InitializeComponent.
            this.tsbAdd.Image = Properties.Resources.Edit_Add_16;
            this.tsbEdit.Image = Properties.Resources.Edit_16;
            this.tsbDelete.Image = Properties.Resources.Edit_Delete_16;
            this.tsbGo.Image = Properties.Resources.Button_OK_16;
            this.cmsFunctions_Edit.Image = Properties.Resources.Edit_16;
            this.cmsFunctions_Delete.Image = Properties.Resources.Edit_Delete_16;

            //Creates the other forms
            App.Main = this;
            App.Options = new frmOptions();
            App.About = new frmAbout();
            App.Convert = new frmConvert();
            App.Function = new frmFunction();

            // If the settings cannot be read, the user is told and the application exits.
            if (!LoadSettings())
            {
                System.Windows.Forms.MessageBox.Show("Settings could not be acquired.  " + Application.ProductName + " will now exit.", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                // Environment.Exit ends the process at once with code 1, so nothing after this
                // runs when the settings cannot be read.
                Environment.Exit(1);
            }
            App.initialize();
            //Check for program updates if necessary
            App.Update.CheckUpdates(0);
        }

        #region Main Form and Window Events
        /// <summary>
        /// Runs after the constructor, so Settings already exists. Nothing is selected yet, so
        /// validateListButtons disables Edit and Delete.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            //Load the main window settings
            Settings.loadMainWindowSettings();
            validateListButtons();
        }

        /// <summary>
        /// The result of SaveSettings is ignored, and closing is never cancelled.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            //Save settings when the window closes
            SaveSettings();
        }

        /// <summary>
        /// Example: with both settings on, a window that was centred and grows from 412x286 to
        /// 500x300 is re-centred. A drag that only moves it leaves Size equal to initSize and does
        /// not re-centre it.
        /// </summary>
        private void frmMain_ResizeEnd(object sender, System.EventArgs e)
        {
            //Center the window to the screen if the window size has changed
            //AND the window was initially centered to the screen
            if (Settings.SmartWindowResize == true && !initSize.Equals(Size) && bResizeFromCenter == true)
            {
                CenterToScreen();
            }
            if (Settings.SmartWindowLimits == true)
            {
                // Runs whether or not re-centring happened, so the limits are checked against the
                // final position.
                App.validateWindowLimits(this);
            }
        }

        /// <summary>
        /// Recorded before the user drags, so ResizeEnd can compare against them.
        /// </summary>
        private void frmMain_ResizeBegin(System.Object sender, System.EventArgs e)
        {
            initSize = Size;
            bResizeFromCenter = App.isWindowCenteredToScreen(this);
        }

        private void dlgOpen_FileOk(System.Object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!App.validateDatabase(dlgOpen.FileName))
            {
                System.Windows.Forms.MessageBox.Show("This is not a valid Multi-Convert file.", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                // Cancelling FileOk keeps the open dialog on screen so another file can be chosen.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The dialog opens in the last used folder with the last used name. After OK, the chosen
        /// folder and full path are stored in Settings for next time.
        /// </summary>
        private void mnuFile_Backup_Click(System.Object sender, System.EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            dlgSave.FileName = Settings.appNewFileName;
            dlgSave.InitialDirectory = Settings.appNewFileDIR;
            if (dlgSave.ShowDialog() == DialogResult.OK)
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                //Get the file directory and save it
                Settings.appNewFileDIR = System.IO.Directory.GetParent(dlgSave.FileName).ToString();
                Settings.appNewFileName = dlgSave.FileName;
                // App.db is written first to its usual file and then to the backup path the user
                // chose.
                App.saveDatabase(App.db, UserSettings.DBfile);
                App.saveDatabase(App.db, dlgSave.FileName);
                System.Windows.Forms.MessageBox.Show("Database has been saved.", Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Asks for confirmation first, because restoring clears App.db before loading the chosen
        /// file.
        /// </summary>
        private void mnuFile_Restore_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to restore a backed up database?", "Restore Database", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            dlgOpen.FileName = Settings.appNewFileName;
            dlgOpen.InitialDirectory = Settings.appNewFileDIR;
            if (dlgOpen.ShowDialog() == DialogResult.OK)
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                //Get the file directory and save it
                Settings.appNewFileDIR = System.IO.Directory.GetParent(dlgOpen.FileName).ToString();
                Settings.appNewFileName = dlgOpen.FileName;
                //Load new database
                App.db.Clear();
                App.loadDatabase(dlgOpen.FileName);
                // The restored data is written to UserSettings.DBfile, so it is what gets loaded
                // from then on.
                App.saveDatabase(App.db, UserSettings.DBfile);
                // The old selection may no longer apply, so the Edit and Delete buttons are reset
                // from the current selection.
                validateListButtons();
                MessageBox.Show("Database has been restored.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        private void mnuEdit_Convert_Click(object sender, EventArgs e)
        {
        }

        private void mnuEdit_Conversions_Click(object sender, EventArgs e)
        {
        }

        private void mnuTools_Options_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            // Shown modally; the wait cursor covers the time taken to open it.
            App.Options.ShowDialog();
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        private void mnuView_CenterScreen_Click(System.Object sender, System.EventArgs e)
        {
            CenterScreen();
        }

        private void mnuHelp_About_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            App.About.ShowDialog();
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        private void mnuFile_Exit_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            // Application.Exit raises FormClosing on open forms, so settings are still saved
            // through frmMain_FormClosing.
            Application.Exit();
        }
        #endregion

        #region Button Events
        /// <summary>
        /// Edit and Delete act on exactly one function, so the popup shows only when exactly one
        /// row is selected.
        /// </summary>
        private void cmsFunctions_Opening(object sender, CancelEventArgs e)
        {
            //This fires when the popup menu shows
            //Stops the popup if nothing is selected or more than 1 item is selected
            if (lstFunctions.SelectedItems.Count != 1)
                e.Cancel = true;
        }

        /// <summary>
        /// Passes null EventArgs; the edit handler does not read its arguments.
        /// </summary>
        private void cmsFunctions_Edit_Click(object sender, EventArgs e)
        {
            //Same as pressing the edit button
            tsbEdit_Click(this, null);
        }

        private void cmsFunctions_Delete_Click(object sender, EventArgs e)
        {
            //Same as pressing the delete button
            tsbDelete_Click(this, null);
        }

        /// <summary>
        /// Puts the shared function form in Add mode and clears it. With exactly one family
        /// selected, that family is filled in and focus moves to From. Otherwise focus starts on
        /// the conversion combo.
        /// </summary>
        private void tsbAdd_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            App.Function.Mode = frmFunction.InputMode.Add;

            App.Function.ClearForm();
            if (lstConversions.SelectedItems.Count == 1)
            {
                App.Function.cmbConversion.Text = lstConversions.SelectedItems[0].Text;
                App.Function.cmbFrom.Select();
            }
            else
            {
                App.Function.cmbConversion.Select();
            }
            App.Function.Refresh();
            App.Function.ShowDialog();
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Needs exactly one selected function. Its DataRow (from Tag) is handed to the function
        /// form through rowFunction before the form is shown.
        /// </summary>
        private void tsbEdit_Click(object sender, System.EventArgs e)
        {
            if (lstFunctions.SelectedItems.Count != 1)
                return;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            App.Function.Mode = frmFunction.InputMode.Edit;

            App.Function.ClearForm();
            App.Function.rowFunction = (DataRow)lstFunctions.SelectedItems[0].Tag;
            App.Function.Refresh();
            App.Function.ShowDialog();
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        private void tsbEdit_EnabledChanged(object sender, System.EventArgs e)
        {
            //Keeps the Popup's Edit enabled state in step with the edit button
            cmsFunctions_Edit.Enabled = tsbEdit.Enabled;
        }

        /// <summary>
        /// After confirmation the row is deleted, committed and saved, and then the views are
        /// rebuilt. Re-running the family selection handler refreshes the function list. If that
        /// was the family's last function, the handler also removes the empty family.
        /// </summary>
        private void tsbDelete_Click(object sender, System.EventArgs e)
        {
            if (lstFunctions.SelectedItems.Count != 1)
                return;
            ListViewItem item = lstFunctions.SelectedItems[0];
            // The prompt names the family by following the row's parent through
            // "ConversionFunctions", plus the item's From text and To subitem.
            if (MessageBox.Show("Are you sure you want to delete the conversion for " + ((DataRow)item.Tag).GetParentRow("ConversionFunctions")["Name"] + ": '" + item.Text + "' to '" + item.SubItems[1].Text + "'?", "Delete Conversion Function", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ((DataRow)item.Tag).Delete();
                App.db.AcceptChanges();
                App.saveDatabase(App.db, UserSettings.DBfile);
                lstConversions_SelectedIndexChanged(this, null);
                // The quick-convert lists are reloaded, and the To list is rebuilt from the
                // current From, so the deleted pair can no longer be picked.
                App.loadQuickConvert();
                App.Main.tscFrom_SelectedIndexChanged(this, null);
            }
        }

        private void tsbDelete_EnabledChanged(object sender, System.EventArgs e)
        {
            //Keeps the Popup's Delete enabled state in step with the delete button
            cmsFunctions_Delete.Enabled = tsbDelete.Enabled;
        }
        #endregion

        #region List Events
        /// <summary>
        /// Double-click or Enter on a family opens the convert form with that family preset.
        /// skipValidateOnLoad is set before the modal dialog opens.
        /// </summary>
        private void lstConversions_ItemActivate(object sender, System.EventArgs e)
        {
            if (lstConversions.SelectedItems.Count == 1)
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                App.Convert.cmbConversion.Text = lstConversions.SelectedItems[0].Text;
                App.Convert.cmbFrom.Select();
                App.Convert.skipValidateOnLoad = true;
                App.Convert.ShowDialog();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The font chosen for the family list is copied to the function list and to the text
        /// controls of the convert and function forms.
        /// </summary>
        private void lstConversions_FontChanged(object sender, System.EventArgs e)
        {
            //Sets the font for the function lisview
            lstFunctions.Font = lstConversions.Font;
            //Update Fonts for the convert window
            App.Convert.cmbConversion.Font = lstConversions.Font;
            App.Convert.cmbFrom.Font = lstConversions.Font;
            App.Convert.cmbTo.Font = lstConversions.Font;
            App.Convert.txtValue.Font = lstConversions.Font;
            App.Convert.txtAnswer.Font = lstConversions.Font;
            App.Convert.txtNotes.Font = lstConversions.Font;
            // The labels' minimum height follows the text box height under the new font, so labels
            // keep the same height as the value box.
            App.Convert.lblFrom.MinimumSize = new Size(0, App.Convert.txtValue.Size.Height);
            App.Convert.lblTo.MinimumSize = new Size(0, App.Convert.txtValue.Size.Height);
            //Update fonts for the function window
            App.Function.cmbConversion.Font = lstConversions.Font;
            App.Function.cmbFrom.Font = lstConversions.Font;
            App.Function.cmbTo.Font = lstConversions.Font;
            App.Function.txtMultiplier.Font = lstConversions.Font;
            App.Function.txtNotes.Font = lstConversions.Font;
        }

        //Fixes the column width when the window is resized
        private void lstConversions_Resize(object sender, System.EventArgs e)
        {
            // Keeps the only column at the list width minus 20. Example: width 136 gives 136 - 21
            // = 115, then 116. The next resize with an unchanged width finds 116 already set and
            // skips.
            if (lstConversions.Columns[0].Width != lstConversions.Width - 20)
            {
                lstConversions.Columns[0].Width = lstConversions.Width - 21;
                lstConversions.Columns[0].Width += 1;
            }
        }

        /// <summary>
        /// Public so other handlers can force a refresh. With exactly one family selected, that
        /// family's functions are listed. Any other selection count just empties the function list.
        /// </summary>
        public void lstConversions_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //Lists the Functions for the selected Conversion
            if (lstConversions.SelectedItems.Count == 1)
            {
                lstFunctions.Items.Clear();
                //Get the conversion family; Name is unique, so will only have one value/row
                DataRow ConversionFamily = App.db.Tables["Conversions"].Select("Name = '" + lstConversions.SelectedItems[0].Text.Replace("'", "''") + "'")[0];
                DataRow[] FunctionRows = ConversionFamily.GetChildRows("ConversionFunctions");

                // A family left with no functions is removed from the data, from both forms'
                // conversion combos and from this list, then committed and saved. The loop below
                // then adds nothing.
                if (FunctionRows.Length == 0)//There are not functions in this conversion, delete the conversion
                {
                    ConversionFamily.Delete();
                    //remove the unused family from other comboboxes then lstConversions
                    App.Convert.cmbConversion.Items.Remove(lstConversions.SelectedItems[0].Text);
                    App.Function.cmbConversion.Items.Remove(lstConversions.SelectedItems[0].Text);
                    //remove the lstConversions
                    lstConversions.SelectedItems[0].Remove();
                    //Save the changes
                    App.db.AcceptChanges();
                    App.saveDatabase(App.db, UserSettings.DBfile);
                }

                // BeginUpdate/EndUpdate stop the list from redrawing for every added row.
                lstFunctions.BeginUpdate();
                foreach (DataRow row in FunctionRows)
                {
                    var item = new ListViewItem(row["From"].ToString());
                    // The DataRow in Tag is what edit, delete and activate later read back.
                    item.Tag = row;
                    item.SubItems.Add(row["To"].ToString());
                    item.SubItems.Add(row["Multiplier"].ToString());
                    lstFunctions.Items.Add(item);
                }
                lstFunctions.EndUpdate();
            }
            else
            {
                lstFunctions.Items.Clear();
            }
            validateListButtons();
        }

        private void lstConversions_MouseEnter(System.Object sender, System.EventArgs e)
        {
            //Focus on this listview for the up/down keys
            lstConversions.Select();
        }

        #region Functions ListView Events
        private void lstFunctions_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            validateListButtons();
        }

        /// <summary>
        /// Taking focus while a quick-convert combo is focused would close the open drop-down, so
        /// that case is skipped.
        /// </summary>
        private void lstFunctions_MouseEnter(System.Object sender, System.EventArgs e)
        {
            //Focus on this listview for the up/down keys
            //But not if the user is using the drop downs in the menustrip
            if (!tscFrom.Focused && !tscTo.Focused)
                lstFunctions.Select();
        }

        /// <summary>
        /// Opens the convert form with this function's family, From and To filled in.
        /// </summary>
        private void lstFunctions_ItemActivate(System.Object sender, System.EventArgs e)
        {
            if (lstFunctions.SelectedItems.Count == 1)
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                //Select the data on the form and calculate the answer
                App.Convert.skipTip = true;
                App.Convert.cmbConversion.Text = ((DataRow)lstFunctions.SelectedItems[0].Tag).GetParentRow("ConversionFunctions")["Name"].ToString();
                // The family's selection handler is called directly so its From/To lists are
                // filled before their Text is set; setting From and To earlier would find nothing
                // to match.
                App.Convert.cmbConversion_SelectedIndexChanged(this, null);
                App.Convert.cmbFrom.Text = lstFunctions.SelectedItems[0].Text;
                App.Convert.cmbTo.Text = lstFunctions.SelectedItems[0].SubItems[1].Text;
                App.Convert.ShowDialog();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }
        #endregion

        #region Quick Convert Events
        /// <summary>
        /// Public so a delete can refresh it. Rebuilds the To list from every function whose From
        /// matches, adding each To value once. The previous To is then put back, which re-selects
        /// it if it is still offered.
        /// </summary>
        public void tscFrom_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //Load up the valid conversions that can be made "From"
            string oldTo = tscTo.Text;
            tscTo.Items.Clear();
            if (tscFrom.Text != "")
            {
                tscTo.BeginUpdate();
                foreach (DataRow row in App.db.Tables["Functions"].Select("From = '" + tscFrom.Text.Replace("'", "''") + "'"))
                {
                    if (!tscTo.Items.Contains(row["To"]))
                        tscTo.Items.Add(row["To"]);
                }
                tscTo.EndUpdate();
            }
            // The "to" label is enabled only when the chosen From has at least one target.
            if (tscTo.Items.Count == 0)
                lblQuick.Enabled = false;
            else
                lblQuick.Enabled = true;
            //Try to put the old "To" back on it
            tscTo.Text = oldTo;
            //Only allow Go if the To/From is valid
            if (tscFrom.Items.Contains(tscFrom.Text) && tscTo.Text != "")
                tsbGo.Enabled = true;
            else
                tsbGo.Enabled = false;
        }

        /// <summary>
        /// When From and To are both valid, the first matching function row decides which family
        /// and function rows get selected in the two lists.
        /// </summary>
        private void tscTo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // `|` evaluates both sides. Both must pass: To not empty and From present in its own
            // item list.
            if (!(tscTo.Text == "" | !tscFrom.Items.Contains(tscFrom.Text)))
            {
                DataRow[] rows;
                rows = App.db.Tables["Functions"].Select("From = '" + tscFrom.Text.Replace("'", "''") + "' AND " + "To = '" + tscTo.Text.Replace("'", "''") + "'");
                if (rows.Length == 0)
                    return;
                //Find and Select the Conversion in the conversion listview
                foreach (ListViewItem item in lstConversions.Items)
                {
                    if (item.Text == rows[0].GetParentRow("ConversionFunctions")["Name"].ToString())
                    {
                        // Selecting the family raises its SelectedIndexChanged handler, which
                        // refills lstFunctions. That is why the function search below runs after
                        // this loop.
                        item.Selected = true;
                        lstConversions.EnsureVisible(item.Index);
                        break;
                    }
                }
                //Find and Select the Function in the function listView
                foreach (ListViewItem item in lstFunctions.Items)
                {
                    // Matches on the From text and the To subitem, the same two values the
                    // quick-convert combos hold.
                    if (item.Text == tscFrom.Text & item.SubItems[1].Text == tscTo.Text)
                    {
                        item.Selected = true;
                        lstFunctions.EnsureVisible(item.Index);
                        break;
                    }
                }
                //Only allow Go if the To/From is valid
                if (tscFrom.Items.Contains(tscFrom.Text) && tscTo.Text != "")
                    tsbGo.Enabled = true;
                else
                    tsbGo.Enabled = false;
            }
        }

        /// <summary>
        /// The label's visibility controls the From and To combos and the Go button, so the
        /// quick-convert group shows or hides as one unit.
        /// </summary>
        private void lblQuick_VisibleChanged(System.Object sender, System.EventArgs e)
        {
            //Shows or hides the quick convert controls along with the label
            tscFrom.Visible = lblQuick.Visible;
            tscTo.Visible = lblQuick.Visible;
            tsbGo.Visible = lblQuick.Visible;
        }

        /// <summary>
        /// Re-selects the family and function for the current From/To pair, then opens the convert
        /// form for it, just as activating that function row would.
        /// </summary>
        private void tsbGo_Click(System.Object sender, System.EventArgs e)
        {
            tscTo_SelectedIndexChanged(this, null);
            lstFunctions_ItemActivate(this, null);
        }
        #endregion
        #endregion
    }
}
