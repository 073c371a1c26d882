/*
 * Holds the program's shared state (the open forms, the unit-conversion DataSet and an updater)
 * and the start-up path that fills it. initialize points the options grid at the main settings,
 * then loadDatabase reads the XML database file. If validateDatabase rejects that file,
 * createDatabase builds default Header, Conversions and Functions tables and writes them back to
 * the same path. loadData then fills the main list view and two conversion combo boxes from
 * Conversions, and calls loadQuickConvert to list each distinct From unit. The form fields must be
 * set before initialize runs, because these methods reach through them; the window helpers are
 * separate geometry checks against the primary screen.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Multi_Convert
{
    /// <summary>
    /// Static, so every form that refers to App.* shares the same form instances, database and
    /// updater.
    /// </summary>
    public static class App
    {
        /// <summary>
        /// The form fields are read here but never assigned here, so whoever starts the program
        /// must set Main, Options, Convert and Function before calling initialize or loadData.
        /// </summary>
        public static frmMain Main;
        public static frmOptions Options;
        public static frmAbout About;
        public static frmConvert Convert;
        public static frmFunction Function;

        /// <summary>
        /// The single database the methods below read. loadDatabase replaces it with a new DataSet
        /// on each call, so a DataRow taken from an earlier load belongs to the discarded set.
        /// </summary>
        public static DataSet db;

        /// <summary>
        /// Assigned only at the end of initialize, after the database has loaded; if any earlier
        /// step throws, it keeps its previous value (null on a first run).
        /// </summary>
        public static Updater Update;

        /// <summary>
        /// Start-up sequence: settings grid, then database and lists, then updater. Every step
        /// shares one try block, so a failure in any of them stops the remaining steps and takes
        /// the exit path below.
        /// </summary>
        public static void initialize()
        {
            try
            {
                // Runs first and dereferences both Main and Options, so either one being null
                // already sends control to the catch block.
                Options.PG.SelectedObject = Main.Settings;

                // Besides reading or creating the database, this call fills the lists through
                // loadData, which touches Main, Convert and Function. Exceptions raised while
                // filling the controls are reported as initialization errors too.
                loadDatabase(UserSettings.DBfile);
                
                Update = new Updater();
            }
            catch(Exception ex)
            {
                // The message joins the product name, a fixed sentence and ex.Message. The "\n"
                // puts the description on its own line in the dialog.
                MessageBox.Show("Error initializing " + Application.ProductName + ". Program will now exit.\n" + "Description: " + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Application.Exit returns to this method rather than ending the process on the
                // spot, so code in the caller after initialize still runs before the message loops
                // close.
                Application.Exit();
            }
        }

        /// <summary>
        /// Moves a form so it lies inside the primary screen's working area (the area that excludes
        /// the taskbar). The right and bottom checks run before the left and top checks. When a
        /// form is larger than the area, the second pair therefore wins and keeps the top-left
        /// corner visible. Example: working width 1920, form width 800, Left 1500 gives 1500 + 800
        /// = 2300 &gt; 1920, so Left becomes 1120. A form 2000 wide first gets Left -80 and is then
        /// clamped to WorkingArea.Left.
        /// </summary>
        public static void validateWindowLimits(Form frm)
        {
            // check the right bottom of the window
            if (frm.Left + frm.Width > Screen.PrimaryScreen.WorkingArea.Width)
                frm.Left = Screen.PrimaryScreen.WorkingArea.Width - frm.Width;
            // Same test as the horizontal one, using Top and Height against the working area's
            // Height.
            if (frm.Top + frm.Height > Screen.PrimaryScreen.WorkingArea.Height)
                frm.Top = Screen.PrimaryScreen.WorkingArea.Height - frm.Height;

            // now check the upper left position
            if (frm.Left < Screen.PrimaryScreen.WorkingArea.Left)
                frm.Left = Screen.PrimaryScreen.WorkingArea.Left;
            // Runs after the bottom clamp, so a form taller than the working area ends up with its
            // top edge at WorkingArea.Top and its bottom edge off screen.
            if (frm.Top < Screen.PrimaryScreen.WorkingArea.Top)
                frm.Top = Screen.PrimaryScreen.WorkingArea.Top;
        }

        /// <summary>
        /// Compares the form's position with the exact centred position on the primary working
        /// area, (area size - form size) * 0.5. The horizontal window is ±50 px. The vertical
        /// window is asymmetric: 23 px above centre to 33 px below it. Example: area 1920 x 1040
        /// with a form of 800 x 600 gives a centred Left of 560, so 510..610 is accepted, and a
        /// centred Top of 220, so 197..253 is accepted. The bounds are doubles, so a half-pixel
        /// centre such as 560.5 is compared as is.
        /// </summary>
        public static bool isWindowCenteredToScreen(Form frm)
        {
            // check if the window is within 50px of being perfectly centered
            if (frm.Left >= (((Screen.PrimaryScreen.WorkingArea.Width - frm.Width) * 0.5) - 50))
                if (frm.Left <= (((Screen.PrimaryScreen.WorkingArea.Width - frm.Width) * 0.5) + 50))
                    if (frm.Top >= (((Screen.PrimaryScreen.WorkingArea.Height - frm.Height) * 0.5) - 23))
                        if (frm.Top <= (((Screen.PrimaryScreen.WorkingArea.Height - frm.Height) * 0.5) + 33))
                            return true;
            // Reached when any one of the four nested bounds fails; the nesting works like a chain
            // of && conditions.
            return false;
        }

        /// <summary>
        /// Subtracts the right gap (parent right edge minus form right edge) from the left gap
        /// (form Left minus parent Left), and does the same vertically with top and bottom gaps.
        /// Each difference is twice the form's offset from the parent's centre, so the ±20
        /// tolerance means about ±10 px of actual offset. Example: parent Left 100, Width 1000,
        /// form Width 400. Form Left 400 gives gaps 300 and 300, difference 0, accepted. Form Left
        /// 415 gives gaps 315 and 285, difference 30, rejected.
        /// </summary>
        public static bool isWindowCenteredToParent(Form frm, Form parent)
        {
            // check if the window is within 20px of being perfectly centered
            if (frm.Left - parent.Left - ((parent.Left + parent.Width) - (frm.Left + frm.Width)) <= 20 &&
                frm.Left - parent.Left - ((parent.Left + parent.Width) - (frm.Left + frm.Width)) >= -20)
                if (frm.Top - parent.Top - ((parent.Top + parent.Height) - (frm.Top + frm.Height)) <= 20 &&
                    frm.Top - parent.Top - ((parent.Top + parent.Height) - (frm.Top + frm.Height)) >= -20)
                    return true;
            // Returned when either axis is outside the ±20 difference, including when the form is
            // larger than or not overlapping the parent.
            return false;
        }

        /// <summary>
        /// Builds the default database in memory. Header identifies the file as belonging to this
        /// program, Conversions lists eight categories, and Functions holds one row per directed
        /// unit pair with a multiplier. Functions rows refer to categories by literal IDs 1 to 8.
        /// Those IDs come from the auto-increment order of the Conversions rows, so reordering or
        /// inserting Conversions rows changes which category every later function row belongs to.
        /// The result is saved to strFile unless strFile is empty.
        /// </summary>
        private static DataSet createDatabase(string strFile)
        {
            // Kept in a local until complete, so the shared db field is never seen half-built;
            // loadDatabase assigns the returned set to db.
            DataSet tmpdb = new DataSet();

            #region Header
            // Tables.Add(string) creates and names the table; the following line looks it up again
            // by that name to get a typed reference.
            tmpdb.Tables.Add("Header");
            DataTable dt = tmpdb.Tables["Header"];
            dt.Columns.Add("Setting", typeof(string));
            dt.Columns.Add("Value", typeof(string));
            // Setting is the primary key, which validateDatabase depends on:
            // Rows.Find("Application") only works on a table that has a primary key, and a
            // duplicate Setting value would be rejected on Add.
            dt.PrimaryKey = new DataColumn[] { dt.Columns["Setting"] };
            // Called while the table is still empty, so it commits nothing yet; the row states
            // that matter are set by the AcceptChanges calls further down.
            dt.AcceptChanges();

            // One DataRow variable is reused for every row in this method. Each NewRow call gives
            // a fresh detached row, and Rows.Add attaches it, so reusing the variable does not
            // overwrite earlier rows.
            DataRow dr;
            dr = dt.NewRow();
            dr["Setting"] = "Application";
            // This name is what validateDatabase later compares against Application.ProductName,
            // so a file written here passes validation for as long as the product name stays the
            // same.
            dr["Value"] = Application.ProductName;
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["Setting"] = "Version";
            // Stored for reference only; nothing here reads the Version row back.
            dr["Value"] = Application.ProductVersion;
            dt.Rows.Add(dr);
            // Marks both header rows Unchanged, so the table holds no pending changes from here
            // on.
            dt.AcceptChanges();
            #endregion

            #region Conversions
            // The Conversions table; each of its rows is one category named in the Name column.
            tmpdb.Tables.Add("Conversions");
            dt = tmpdb.Tables["Conversions"];
            dt.Columns.Add("ID", typeof(System.Int32));
            // With seed 1 and the default step of 1, the rows added below receive IDs in insertion
            // order: Angle 1, Area 2, Length 3, Mass 4, Pressure 5, Speed 6, Torque 7, Volume 8.
            // The Functions rows hard-code these numbers.
            dt.Columns["ID"].AutoIncrement = true;
            dt.Columns["ID"].AutoIncrementSeed = 1;
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Description", typeof(string));

            // ID is the key that the ConversionFunctions relation at the end of the method uses as
            // its parent column.
            dt.PrimaryKey = new DataColumn[] { dt.Columns["ID"] };
            dt.AcceptChanges();

            // Only Name and Description are set; ID is filled in automatically when the row is
            // created, 1 for this first row.
            dr = dt.NewRow();
            dr["Name"] = "Angle";
            dr["Description"] = "";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["Name"] = "Area";
            dr["Description"] = "";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["Name"] = "Length";
            dr["Description"] = "";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["Name"] = "Mass";
            dr["Description"] = "";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["Name"] = "Pressure";
            dr["Description"] = "";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["Name"] = "Speed";
            dr["Description"] = "";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["Name"] = "Torque";
            dr["Description"] = "";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["Name"] = "Volume";
            dr["Description"] = "";
            dt.Rows.Add(dr);

            dt.AcceptChanges();
            #endregion

            #region Functions
            // The Functions table holds one row per directed unit pair. Reverse directions are
            // separate rows with their own multipliers, for example grad to deg and deg to grad.
            tmpdb.Tables.Add("Functions");
            dt = tmpdb.Tables["Functions"];
            dt.Columns.Add("ID", typeof(System.Int32));
            dt.Columns["ID"].AutoIncrement = true;
            dt.Columns["ID"].AutoIncrementSeed = 1;
            // Plain Int32 column with no key of its own; the relation added at the end of the
            // method ties it to Conversions.ID.
            dt.Columns.Add("ConversionID", typeof(System.Int32));
            dt.Columns.Add("From", typeof(string));
            dt.Columns.Add("To", typeof(string));
            // Typed as Double, so integer literals assigned below, such as 10000 or 12, are
            // converted to double when they are stored.
            dt.Columns.Add("Multiplier", typeof(System.Double));
            dt.Columns.Add("Description", typeof(string));

            // The auto-increment ID is the only key. Nothing stops two rows from sharing the same
            // ConversionID, From and To values.
            dt.PrimaryKey = new DataColumn[] { dt.Columns["ID"] };
            dt.AcceptChanges();

            #region Angle

            // grad -> rad
            dr = dt.NewRow();
            // ConversionID 1 is the ID given to the first Conversions row, Angle, by the
            // auto-increment seed.
            dr["ConversionID"] = 1;
            dr["From"] = "grad";
            dr["To"] = "rad";
            dr["Multiplier"] = 0.015707963267949;
            // Reads the multiplier back as a boxed double and formats it with the current culture.
            // Example: 0.015707963267949 is stored and prints with the culture's own decimal
            // separator, so a comma culture shows "Multiplier = 0,015707963267949".
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            // grad -> deg
            dr = dt.NewRow();
            dr["ConversionID"] = 1;
            dr["From"] = "grad";
            dr["To"] = "deg";
            // A short value such as 0.9 formats without trailing digits, giving "Multiplier = 0.9"
            // under a culture that uses a period.
            dr["Multiplier"] = 0.9;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            // rad -> deg
            dr = dt.NewRow();
            dr["ConversionID"] = 1;
            dr["From"] = "rad";
            dr["To"] = "deg";
            dr["Multiplier"] = 57.295779513082;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            // rad -> grad
            dr = dt.NewRow();
            dr["ConversionID"] = 1;
            dr["From"] = "rad";
            dr["To"] = "grad";
            dr["Multiplier"] = 63.661977236758;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            // deg -> rad
            dr = dt.NewRow();
            dr["ConversionID"] = 1;
            dr["From"] = "deg";
            dr["To"] = "rad";
            dr["Multiplier"] = 0.0174532925199;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            // Last of the six Angle rows, which cover every ordered pair of grad, rad and deg.
            dr = dt.NewRow();
            dr["ConversionID"] = 1;
            dr["From"] = "deg";
            dr["To"] = "grad";
            dr["Multiplier"] = 1.11111111111111;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region Area

            // Area rows use ConversionID 2, the auto-increment ID of the second Conversions row.
            // The unit names include the superscript character ², so code that looks units up must
            // use the same character.
            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "m²";
            dr["To"] = "ha";
            dr["Multiplier"] = 0.0001;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "m²";
            dr["To"] = "ft²";
            dr["Multiplier"] = 10.7639;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "m²";
            dr["To"] = "yd²";
            dr["Multiplier"] = 1.19599;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "m²";
            dr["To"] = "acre";
            dr["Multiplier"] = 0.000246913;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);



            // Each Area unit is listed as a From unit against each of the other four units, giving
            // 5 x 4 = 20 rows for this category.
            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "ha";
            dr["To"] = "m²";
            dr["Multiplier"] = 10000;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "ha";
            dr["To"] = "ft²";
            dr["Multiplier"] = 107639;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "ha";
            dr["To"] = "yd²";
            dr["Multiplier"] = 11959.9;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "ha";
            dr["To"] = "acre";
            dr["Multiplier"] = 2.46914;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);



            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "ft²";
            dr["To"] = "m²";
            dr["Multiplier"] = 0.092903129;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "ft²";
            dr["To"] = "ha";
            // Written with trailing zeros, but stored as the double 0.00000929. Its Description is
            // produced by double formatting and shows no trailing zeros.
            dr["Multiplier"] = 0.0000092900;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "ft²";
            dr["To"] = "yd²";
            dr["Multiplier"] = 0.111111111111111;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "ft²";
            dr["To"] = "acre";
            dr["Multiplier"] = 0.000022939;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);



            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "yd²";
            dr["To"] = "m²";
            dr["Multiplier"] = 0.836127392;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "yd²";
            dr["To"] = "ha";
            dr["Multiplier"] = 0.000083612;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "yd²";
            dr["To"] = "ft²";
            dr["Multiplier"] = 9;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "yd²";
            dr["To"] = "acre";
            dr["Multiplier"] = 0.000206451;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);



            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "acre";
            dr["To"] = "m²";
            dr["Multiplier"] = 4050;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "acre";
            dr["To"] = "ha";
            dr["Multiplier"] = 0.404999311;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "acre";
            dr["To"] = "ft²";
            dr["Multiplier"] = 43593.8;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 2;
            dr["From"] = "acre";
            dr["To"] = "yd²";
            dr["Multiplier"] = 4843.76;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region Length

            #region mm

            // Length rows use ConversionID 3, the auto-increment ID of the third Conversions row,
            // Length.
            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "mm";
            dr["To"] = "cm";
            dr["Multiplier"] = 0.1;
            // In the mm and cm to mm rows the description is a fixed string, so it always shows a
            // period as the decimal separator. The later rows format the stored double instead and
            // follow the current culture.
            dr["Description"] = "Multiplier = 0.1";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "mm";
            dr["To"] = "m";
            dr["Multiplier"] = 0.001;
            dr["Description"] = "Multiplier = 0.001";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "mm";
            dr["To"] = "in";
            dr["Multiplier"] = 0.039370078;
            dr["Description"] = "Multiplier = 0.039370078";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "mm";
            dr["To"] = "ft";
            dr["Multiplier"] = 0.003280839;
            dr["Description"] = "Multiplier = 0.003280839";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "mm";
            dr["To"] = "yd";
            dr["Multiplier"] = 0.001093613;
            dr["Description"] = "Multiplier = 0.001093613";
            dt.Rows.Add(dr);

            #endregion

            #region cm

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "cm";
            dr["To"] = "mm";
            dr["Multiplier"] = 10;
            dr["Description"] = "Multiplier = 10";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "cm";
            dr["To"] = "m";
            dr["Multiplier"] = 0.01;
            // From here on the description is formatted from the stored value again, as in the
            // Angle and Area rows.
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "cm";
            dr["To"] = "in";
            dr["Multiplier"] = 0.393700787;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "cm";
            dr["To"] = "ft";
            dr["Multiplier"] = 0.032808398;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "cm";
            dr["To"] = "yd";
            dr["Multiplier"] = 0.010936132;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region m

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "m";
            dr["To"] = "mm";
            dr["Multiplier"] = 1000;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "m";
            dr["To"] = "cm";
            dr["Multiplier"] = 100;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "m";
            dr["To"] = "in";
            dr["Multiplier"] = 39.3701;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "m";
            dr["To"] = "ft";
            dr["Multiplier"] = 3.28084;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "m";
            dr["To"] = "yd";
            dr["Multiplier"] = 1.09361;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region in

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "in";
            dr["To"] = "mm";
            dr["Multiplier"] = 25.4;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "in";
            dr["To"] = "cm";
            dr["Multiplier"] = 2.54;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "in";
            dr["To"] = "m";
            dr["Multiplier"] = 0.025399986;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "in";
            dr["To"] = "ft";
            dr["Multiplier"] = 0.0833333333333333;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "in";
            dr["To"] = "yd";
            dr["Multiplier"] = 0.0277777777777777;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region ft

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "ft";
            dr["To"] = "mm";
            dr["Multiplier"] = 304.8;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "ft";
            dr["To"] = "cm";
            dr["Multiplier"] = 30.48;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "ft";
            dr["To"] = "m";
            dr["Multiplier"] = 0.30479999;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "ft";
            dr["To"] = "in";
            dr["Multiplier"] = 12;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "ft";
            dr["To"] = "yd";
            dr["Multiplier"] = 0.333333333333333;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region yd

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "yd";
            dr["To"] = "mm";
            dr["Multiplier"] = 914.4;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "yd";
            dr["To"] = "cm";
            dr["Multiplier"] = 91.44;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "yd";
            dr["To"] = "m";
            dr["Multiplier"] = 0.914402757;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "yd";
            dr["To"] = "in";
            dr["Multiplier"] = 36;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "yd";
            dr["To"] = "ft";
            dr["Multiplier"] = 3;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region km

            // km, mi and NM are linked only to one another; no row connects them with mm, cm, m,
            // in, ft or yd.
            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "km";
            dr["To"] = "mi";
            dr["Multiplier"] = 0.621372736;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "km";
            // "NM" here is a different string from the torque unit "Nm" further down. Code that
            // compares units without regard to case would treat them as one.
            dr["To"] = "NM";
            dr["Multiplier"] = 0.539956803;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region mi

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "mi";
            dr["To"] = "km";
            dr["Multiplier"] = 1.60934;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "mi";
            dr["To"] = "NM";
            dr["Multiplier"] = 0.868975825;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region NM

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "NM";
            dr["To"] = "km";
            dr["Multiplier"] = 1.852;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 3;
            dr["From"] = "NM";
            dr["To"] = "mi";
            dr["Multiplier"] = 1.15078;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #endregion

            #region Mass

            #region g

            // Mass rows use ConversionID 4, the auto-increment ID of the fourth Conversions row.
            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "g";
            dr["To"] = "kg";
            dr["Multiplier"] = 0.001;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "g";
            dr["To"] = "oz";
            dr["Multiplier"] = 0.035274;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "g";
            dr["To"] = "lb";
            dr["Multiplier"] = 0.0022046;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "g";
            dr["To"] = "ton";
            // A value this small formats in exponent notation under default double formatting, so
            // this row's Description reads "Multiplier = 9.84E-07" rather than a decimal fraction.
            dr["Multiplier"] = 0.000000984;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region kg

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "kg";
            dr["To"] = "g";
            dr["Multiplier"] = 1000;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "kg";
            dr["To"] = "oz";
            dr["Multiplier"] = 35.274;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "kg";
            dr["To"] = "lb";
            dr["Multiplier"] = 2.20462;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "kg";
            dr["To"] = "ton";
            dr["Multiplier"] = 0.000984;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region oz

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "oz";
            dr["To"] = "g";
            dr["Multiplier"] = 28.3495;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "oz";
            dr["To"] = "kg";
            dr["Multiplier"] = 0.0283495;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "oz";
            dr["To"] = "lb";
            dr["Multiplier"] = 0.0625;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "oz";
            dr["To"] = "ton";
            dr["Multiplier"] = 0.000027903;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region lb

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "lb";
            dr["To"] = "g";
            dr["Multiplier"] = 453.592;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "lb";
            dr["To"] = "kg";
            dr["Multiplier"] = 0.453593;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "lb";
            dr["To"] = "oz";
            dr["Multiplier"] = 16;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "lb";
            dr["To"] = "ton";
            dr["Multiplier"] = 0.00044645;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region ton

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "ton";
            dr["To"] = "g";
            // An integer literal, stored as the double 1016000 by the column type. Its Description
            // shows "1016000" with no decimal part.
            dr["Multiplier"] = 1016000;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "ton";
            dr["To"] = "kg";
            dr["Multiplier"] = 1016;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "ton";
            dr["To"] = "oz";
            dr["Multiplier"] = 35838.39;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 4;
            dr["From"] = "ton";
            dr["To"] = "lb";
            dr["Multiplier"] = 2239.9;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #endregion

            #region Pressure

            #region kPa

            // Pressure rows use ConversionID 5, the auto-increment ID of the fifth Conversions
            // row.
            dr = dt.NewRow();
            dr["ConversionID"] = 5;
            dr["From"] = "kPa";
            dr["To"] = "mbar";
            dr["Multiplier"] = 10;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 5;
            dr["From"] = "kPa";
            dr["To"] = "psi";
            dr["Multiplier"] = 0.1451345106644;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region mbar

            dr = dt.NewRow();
            dr["ConversionID"] = 5;
            dr["From"] = "mbar";
            dr["To"] = "kPa";
            dr["Multiplier"] = 0.1;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 5;
            dr["From"] = "mbar";
            dr["To"] = "psi";
            dr["Multiplier"] = 0.01451345106644;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region psi

            dr = dt.NewRow();
            dr["ConversionID"] = 5;
            dr["From"] = "psi";
            dr["To"] = "kPa";
            dr["Multiplier"] = 6.89016;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 5;
            dr["From"] = "psi";
            dr["To"] = "mbar";
            dr["Multiplier"] = 68.9016;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #endregion

            #region Speed

            #region m/s

            // Speed rows use ConversionID 6, the auto-increment ID of the sixth Conversions row.
            dr = dt.NewRow();
            dr["ConversionID"] = 6;
            dr["From"] = "m/s";
            dr["To"] = "km/h";
            dr["Multiplier"] = 3.6;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 6;
            dr["From"] = "m/s";
            dr["To"] = "mph";
            dr["Multiplier"] = 2.23694;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 6;
            dr["From"] = "m/s";
            dr["To"] = "kt";
            dr["Multiplier"] = 1.94384;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region km/h

            dr = dt.NewRow();
            dr["ConversionID"] = 6;
            dr["From"] = "km/h";
            dr["To"] = "m/s";
            dr["Multiplier"] = 0.27777777777777;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 6;
            dr["From"] = "km/h";
            dr["To"] = "mph";
            // The same value as the km to mi length row. Each category keeps its own copy, so
            // changing one does not change the other.
            dr["Multiplier"] = 0.621372736;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 6;
            dr["From"] = "km/h";
            dr["To"] = "kt";
            dr["Multiplier"] = 0.539956803;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region mph

            dr = dt.NewRow();
            dr["ConversionID"] = 6;
            dr["From"] = "mph";
            dr["To"] = "m/s";
            dr["Multiplier"] = 0.447039259;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 6;
            dr["From"] = "mph";
            dr["To"] = "km/h";
            dr["Multiplier"] = 1.60934;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 6;
            dr["From"] = "mph";
            dr["To"] = "kt";
            dr["Multiplier"] = 0.868975825;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region kt

            dr = dt.NewRow();
            dr["ConversionID"] = 6;
            dr["From"] = "kt";
            dr["To"] = "m/s";
            dr["Multiplier"] = 0.514445633;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 6;
            dr["From"] = "kt";
            dr["To"] = "km/h";
            dr["Multiplier"] = 1.852;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 6;
            dr["From"] = "kt";
            dr["To"] = "mph";
            dr["Multiplier"] = 1.15078;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #endregion

            // Commits every Functions row added so far. Torque and Volume rows added after this
            // stay in the Added state until the data-set-wide AcceptChanges at the end of the
            // method, so all rows are Unchanged on return.
            dt.AcceptChanges();

            #region Torque

            // Torque rows use ConversionID 7, the auto-increment ID of the seventh Conversions
            // row.
            dr = dt.NewRow();
            dr["ConversionID"] = 7;
            dr["From"] = "Nm";
            // Unit names may contain spaces, as in "in lb" and "ft lb"; they are stored exactly as
            // written.
            dr["To"] = "in lb";
            dr["Multiplier"] = 8.85666;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 7;
            dr["From"] = "Nm";
            dr["To"] = "ft lb";
            dr["Multiplier"] = 0.73805640227026;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);



            dr = dt.NewRow();
            dr["ConversionID"] = 7;
            dr["From"] = "in lb";
            dr["To"] = "Nm";
            dr["Multiplier"] = 0.112909381188840;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 7;
            dr["From"] = "in lb";
            dr["To"] = "ft lb";
            dr["Multiplier"] = 0.083333333333333;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);



            dr = dt.NewRow();
            dr["ConversionID"] = 7;
            dr["From"] = "ft lb";
            dr["To"] = "Nm";
            dr["Multiplier"] = 1.35491;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 7;
            dr["From"] = "ft lb";
            dr["To"] = "in lb";
            dr["Multiplier"] = 12;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region Volume

            #region L

            // Volume rows use ConversionID 8, the auto-increment ID of the eighth and last
            // Conversions row.
            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "L";
            dr["To"] = "cc";
            dr["Multiplier"] = 1000;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "L";
            dr["To"] = "m³";
            dr["Multiplier"] = 0.001;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "L";
            dr["To"] = "fl oz";
            dr["Multiplier"] = 33.814;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "L";
            dr["To"] = "pt";
            dr["Multiplier"] = 1.76056;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "L";
            dr["To"] = "gal";
            dr["Multiplier"] = 0.219780219780220;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "L";
            // "gal" and "usgal" are separate units; each has its own rows against L, cc, m³, fl oz
            // and pt, and one row in each direction between the two.
            dr["To"] = "usgal";
            dr["Multiplier"] = 0.264191020675589;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region cc

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "cc";
            dr["To"] = "L";
            dr["Multiplier"] = 0.001;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "cc";
            dr["To"] = "fl oz";
            dr["Multiplier"] = 0.033814056503200;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "cc";
            dr["To"] = "pt";
            dr["Multiplier"] = 0.001760563380;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "cc";
            dr["To"] = "gal";
            dr["Multiplier"] = 0.00021978021978;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "cc";
            dr["To"] = "usgal";
            dr["Multiplier"] = 0.000264172176850;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region m³

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "m³";
            dr["To"] = "L";
            dr["Multiplier"] = 1000;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "m³";
            dr["To"] = "fl oz";
            dr["Multiplier"] = 33842;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "m³";
            dr["To"] = "pt";
            dr["Multiplier"] = 1760.56;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "m³";
            dr["To"] = "gal";
            dr["Multiplier"] = 219.78;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "m³";
            dr["To"] = "usgal";
            dr["Multiplier"] = 264.172;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region fl oz

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "fl oz";
            dr["To"] = "L";
            dr["Multiplier"] = 0.0295735494174;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "fl oz";
            dr["To"] = "cc";
            dr["Multiplier"] = 29.5735;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "fl oz";
            dr["To"] = "m³";
            dr["Multiplier"] = 0.00002954908102;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "fl oz";
            dr["To"] = "pt";
            dr["Multiplier"] = 0.05206597780073;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "fl oz";
            dr["To"] = "gal";
            dr["Multiplier"] = 0.0064996685169;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "fl oz";
            dr["To"] = "usgal";
            dr["Multiplier"] = 0.0078125;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region pt

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "pt";
            dr["To"] = "L";
            dr["Multiplier"] = 0.56800109056209;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "pt";
            dr["To"] = "cc";
            dr["Multiplier"] = 568;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "pt";
            dr["To"] = "m³";
            dr["Multiplier"] = 0.00056800109056;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "pt";
            dr["To"] = "fl oz";
            dr["Multiplier"] = 19.2064;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "pt";
            dr["To"] = "gal";
            dr["Multiplier"] = 0.124835211751288;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "pt";
            dr["To"] = "usgal";
            dr["Multiplier"] = 0.150049666439592;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region gal

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "gal";
            dr["To"] = "L";
            dr["Multiplier"] = 4.55;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "gal";
            dr["To"] = "cc";
            dr["Multiplier"] = 4550;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "gal";
            dr["To"] = "m³";
            dr["Multiplier"] = 0.00455000455;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "gal";
            dr["To"] = "fl oz";
            dr["Multiplier"] = 153.854;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "gal";
            dr["To"] = "pt";
            dr["Multiplier"] = 8.01056;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "gal";
            dr["To"] = "usgal";
            dr["Multiplier"] = 1.20198;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #region usgal

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "usgal";
            dr["To"] = "L";
            dr["Multiplier"] = 3.78514;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "usgal";
            dr["To"] = "cc";
            dr["Multiplier"] = 3785.41;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "usgal";
            dr["To"] = "m³";
            dr["Multiplier"] = 0.00378541253425;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "usgal";
            dr["To"] = "fl oz";
            dr["Multiplier"] = 128;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "usgal";
            dr["To"] = "pt";
            dr["Multiplier"] = 6.66446;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["ConversionID"] = 8;
            dr["From"] = "usgal";
            dr["To"] = "gal";
            dr["Multiplier"] = 0.83196059834606;
            dr["Description"] = "Multiplier = " + dr["Multiplier"].ToString();
            dt.Rows.Add(dr);

            #endregion

            #endregion

            #endregion

            // Added after all rows exist, so DataRelation's default constraints check every
            // Functions row at this point. A ConversionID with no matching Conversions.ID (outside
            // 1 to 8 here) would make this call throw, and createDatabase would fail rather than
            // return.
            tmpdb.Relations.Add(
                new DataRelation("ConversionFunctions", 
                                tmpdb.Tables["Conversions"].Columns["ID"], 
                                tmpdb.Tables["Functions"].Columns["ConversionID"]));
            // Set on the whole DataSet so string comparisons inside it, such as filters, keys and
            // constraints, distinguish case; "Nm" and "NM" stay different values. Because it is
            // set after the tables exist, the tables take on this setting.
            tmpdb.CaseSensitive = true;
            // Final commit for every table, including the Torque and Volume rows still pending
            // after the table-level commit above.
            tmpdb.AcceptChanges();

            // An empty path creates the database in memory only. Any other path, including the one
            // loadDatabase just failed to validate, is overwritten with these defaults.
            if (strFile != "")
            {
                // saveDatabase reports write failures itself and does not rethrow, so the
                // in-memory set is still returned when the file cannot be written.
                App.saveDatabase(tmpdb, strFile);
            }

            // All rows are Unchanged at this point, whether or not the save succeeded.
            return tmpdb;
        }

        /// <summary>
        /// Returns true only if the file reads as XML with its inline schema and contains a Header
        /// table with an "Application" row whose Value is this program's name. A missing file, bad
        /// XML, a missing table or a missing row all throw here and return false.
        /// </summary>
        public static bool validateDatabase(string strFile)
        {
            try
            {
                // A throwaway set used only for the check; the real load in loadDatabase reads the
                // file a second time.
                DataSet tmpdb = new DataSet();
                // ReadSchema applies the schema stored inline in the file, which restores the
                // primary key on Header.Setting that the Find below requires. Files written by
                // saveDatabase carry that schema.
                tmpdb.ReadXml(strFile, XmlReadMode.ReadSchema);
                tmpdb.AcceptChanges();

                // Three failures all become exceptions caught below: a file without a Header table
                // (the indexer returns null), a Header table without a primary key (Find throws),
                // and no "Application" row (Find returns null). The name comparison is ordinal and
                // case-sensitive.
                bool valid = (tmpdb.Tables["Header"].Rows.Find("Application")["Value"].ToString() == Application.ProductName);

                // Disposed only on the success path; when an exception is caught the temporary set
                // is simply dropped.
                tmpdb.Dispose();
                return valid;
            }
            catch (Exception)
            {
                // Every exception type maps to false, so loadDatabase cannot tell a missing file
                // from a foreign one; both lead to the defaults being rebuilt.
                return false;
            }
        }

        /// <summary>
        /// Writes the DataSet to strFile as XML with its schema included, so a later ReadXml with
        /// XmlReadMode.ReadSchema gets back the column types and keys. Shows a warning box on
        /// failure instead of throwing.
        /// </summary>
        public static void saveDatabase(DataSet db, string strFile)
        {
            try
            {
                // An empty path means nothing is written and no message is shown.
                if (strFile != "")
                {
                    // WriteXml replaces the whole file. The data and the schema go into that one
                    // document.
                    db.WriteXml(strFile, XmlWriteMode.WriteSchema);
                }
            }
            catch (Exception ex)
            {
                // The message only says the file could not be saved; in-memory data is not
                // affected, and the caller continues as if the save had worked.
                MessageBox.Show("Could not save new database to file: \n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Replaces the shared db with the contents of strFile, or with freshly built defaults when
        /// validation fails, and then refreshes every list that shows the data. Because the
        /// defaults are saved to the same path, a file that cannot be read or belongs to another
        /// program is replaced on disk.
        /// </summary>
        public static void loadDatabase(string strFile)
        {
            // Assigned before validation. The else branch fills this new set, while the other
            // branch discards it in favour of the set createDatabase returns.
            db = new DataSet();

            // validateDatabase opens the file on its own, so the file is read twice when it is
            // valid.
            if (!App.validateDatabase(strFile))
            {
                // createDatabase also writes the defaults to strFile, which makes the next start
                // load a valid file.
                db = App.createDatabase(strFile);
            }
            else
            {
                // ReadSchema reads the inline schema, so the keys and column types saved by
                // saveDatabase come back.
                db.ReadXml(strFile, XmlReadMode.ReadSchema);
                // Marks the loaded rows Unchanged so later edits can be told apart from what came
                // from the file.
                db.AcceptChanges();
            }

            // Repeated for the loaded branch, so both paths end with case-sensitive comparisons
            // inside the set.
            db.CaseSensitive = true;

            // Runs on both paths, so the controls always reflect the set now held in db.
            loadData();
        }

        /// <summary>
        /// Rebuilds the category lists from db. The same loop adds each Conversions row to the main
        /// list view and to both combo boxes, so index n refers to the same category in all three
        /// controls. It finishes by rebuilding the quick-convert From list.
        /// </summary>
        public static void loadData()
        {
            // need to clear functions because the functions list is filtered by conversion
            Main.lstFunctions.Items.Clear();

            // Local aliases for the three controls; this requires that Main, Convert and Function
            // are set before this runs.
            ListView lstConv = Main.lstConversions;
            ComboBox cmbConv = Convert.cmbConversion;
            ComboBox cmbConvF = Function.cmbConversion;

            // clear the lists
            lstConv.Items.Clear();
            // Both combo boxes hold only the Name text. Unlike the list view, they keep no
            // reference to the row.
            cmbConv.Items.Clear();
            cmbConvF.Items.Clear();

            // BeginUpdate holds back repainting while items are added. Each call is paired with an
            // EndUpdate after the loop.
            lstConv.BeginUpdate();
            cmbConv.BeginUpdate();
            cmbConvF.BeginUpdate();

            // Visits rows in table order, which for the default database is ID order 1 to 8:
            // Angle, Area, Length, Mass, Pressure, Speed, Torque, Volume.
            foreach (DataRow dr in db.Tables["Conversions"].Rows)
            {
                ListViewItem itm = new ListViewItem(dr["Name"].ToString());
                // The list view item carries the DataRow itself in Tag, so the row, including its
                // ID, can be recovered from the selected item without a lookup by name.
                itm.Tag = dr;

                lstConv.Items.Add(itm);
                // Both combo boxes get the same text in the same order as the list view.
                cmbConv.Items.Add(itm.Text);
                cmbConvF.Items.Add(itm.Text);
            }

            // Ends the BeginUpdate calls above; the controls repaint once with the full list.
            lstConv.EndUpdate();
            cmbConv.EndUpdate();
            cmbConvF.EndUpdate();

            // initial load of the quick convert list
            loadQuickConvert();
        }

        /// <summary>
        /// Rebuilds the main window's From drop-down with each distinct From unit found in
        /// Functions, in the order the units first appear, and keeps whatever text the user had
        /// typed or selected.
        /// </summary>
        public static void loadQuickConvert()
        {
            ToolStripComboBox lstFrom = Main.tscFrom;
            // Saved before Items.Clear so the text can be put back afterwards.
            string tmpText = lstFrom.Text;

            lstFrom.BeginUpdate();
            // BeginUpdate comes before Clear here, so removing and re-adding the items produces a
            // single repaint.
            lstFrom.Items.Clear();

            // For the default data the first units added are grad, rad and deg, from the Angle
            // rows; later duplicates, such as the second grad row, are skipped by the check below.
            foreach (DataRow dr in db.Tables["Functions"].Rows)
            {
                // Contains uses the string's own equality, which is ordinal and case-sensitive, so
                // "Nm" and "NM" each get their own entry.
                if (!lstFrom.Items.Contains(dr["From"]))
                {
                    lstFrom.Items.Add(dr["From"]);
                }
            }

            lstFrom.EndUpdate();
            // Puts the saved text back. If that unit no longer appears in the list, the text still
            // shows without any item being selected.
            lstFrom.Text = tmpText;
        }

        /// <summary>
        /// Returns the Conversions row with this name, or null when there is none.
        /// </summary>
        public static DataRow findConversion(string name)
        {
            // A linear scan over all Conversions rows; with eight default rows the cost is small.
            foreach (DataRow dr in db.Tables["Conversions"].Rows)
            {
                // RowState is tested first because reading a field of a deleted row throws; the &&
                // operator skips the Name read for such rows. The name match is exact, so "angle"
                // does not find "Angle".
                if (dr.RowState != DataRowState.Deleted && dr["Name"].ToString() == name)
                    return dr;
            }
            // Also reached when the table is empty or every matching row is deleted. When names
            // repeat, the earliest matching row is the one returned.
            return null;
        }
    }
}
