using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace Multi_Convert
{
    /// <summary>
    /// Saved with BinaryFormatter, which restores fields without running the constructor or field
    /// initializers. NonSerialized fields therefore come back as false after reading.
    /// </summary>
    [Serializable]
    public class UserSettings
    {
        /// <summary>
        /// Holds if there is an app file opened; that can be saved to.
        /// </summary>
        [NonSerialized()]
        public bool appFileOpen = false;
        /// <summary>
        /// Holds if there have been any changes since last save.
        /// </summary>
        [NonSerialized()]
        public bool appFileChanged = false;
        /// <summary>
        /// True if save as is being used and the file will not be available.
        /// </summary>
        [NonSerialized()]
        public bool appFileSavingAs = false;

        public string appNewFileDIR = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public string appNewFileName = "My Conversion Database";

        /// <summary>
        /// Holds the file which these settings are saved to.
        /// </summary>
        string strFile = System.IO.Directory.GetParent(Application.UserAppDataPath).FullName + "\\" + Application.ProductName + ".cfg";
        /// <summary>
        /// Just used to show a message about how to use the app.
        /// </summary>
        public bool firstRun = true;

        /// <summary>
        /// These are kept as object so that null means "not set", letting init fill defaults. Every
        /// boxed type stored here must also be allowed by SettingsBinder, or reading fails.
        /// </summary>
        object _MainWindowSize;
        object _MainWindowState;
        object _MainWindowLocation;

        object _OptionSort;

        object _StartCenterScreen;
        object _SmartWindowResize;
        object _SmartWindowLimits;
        object _MainFont;
        object _MenuStyle;
        object _QuickFind;

        /// <summary>
        /// Use this to stop saving.  Useful when doing massive changes and dont want to write to disk 100 times.
        /// </summary>
        [NonSerialized()]
        public bool resetting = true;

        /// <summary>
        /// Holds the full path to the app's data file.
        /// </summary>
        public static string DBfile = System.IO.Directory.GetParent(Application.UserAppDataPath).FullName + "\\" + Application.ProductName + ".dat";


        /// <summary>
        /// init reads App.Main, so the main window must exist before settings are created.
        /// </summary>
        public UserSettings()
        {
            init();
        }

        /// <summary>
        /// Reads the UserSettings from the user's app settings file.
        /// </summary>
        /// <returns>True if the settings were read or a new settings file was written.</returns>
        public static bool ReadBinary(ref UserSettings settings)
        {
            if (!File.Exists(settings.strFile))
            {
                //create the settings file
                if (!WriteBinary(ref settings)) return false;
            }
            Stream stream = null;
            BinaryFormatter fmt = new BinaryFormatter();
            // Only the types listed in SettingsBinder can be read back.
            fmt.Binder = new SettingsBinder();

            try
            {
                stream = File.OpenRead(settings.strFile);
                // This replaces the caller's object. init fills fields that came back null, and
                // load pushes the values to the UI.
                settings = (UserSettings)fmt.Deserialize(stream);
                settings.init();
                settings.load();
                stream.Close();
                return true;
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                if (stream != null) stream.Close();
                // If Deserialize threw, settings still refers to the caller's object, and that
                // object is written over the unreadable file.
                return WriteBinary(ref settings);
            }
            catch (InvalidCastException)
            {
                if (stream != null) stream.Close();
                return WriteBinary(ref settings);
            }
            catch (Exception)
            {
                if (stream != null) stream.Close();
                return WriteBinary(ref settings);
            }
        }

        /// <summary>
        /// Writes the UserSetting's content to the app settings file.
        /// </summary>
        /// <param name="settings">UserSettings</param>
        /// <returns>True if the file was saved.</returns>
        public static bool WriteBinary(ref UserSettings settings)
        {
            Stream stream = null;
            BinaryFormatter fmt = new BinaryFormatter();
            try
            {
                //make sure the folder exists, first
                if (!Directory.Exists(Directory.GetParent(settings.strFile).FullName)) Directory.CreateDirectory(Directory.GetParent(settings.strFile).FullName);


                // File.Create truncates an existing settings file.
                stream = File.Create(settings.strFile);
                fmt.Serialize(stream, settings);
                stream.Close();
                return true;
            }
            catch (Exception e)
            {
                // Errors are shown to the user and reported as false, so callers do not need to
                // catch.
                MessageBox.Show(e.Message);
                if (stream != null) stream.Close();
                return false;
            }
        }

        #region Main windows information
        /// <summary>
        /// Sets the main window's size
        /// </summary>
        [DefaultValue(typeof(Size), "420, 320")]
        [Description("The size of the main window.")]
        [Category("(Preferences)"), DisplayName("Main Window Size")]
        public Size MainWindowSize
        {
            get
            {
                return (Size)_MainWindowSize;
            }
            set
            {
                _MainWindowSize = value;
                // Only pushed to the window when different. Changing the window raises ResizeEnd
                // or LocationChanged, which call saveWindowSettings and this setter again, and the
                // equality check ends that loop.
                if (!App.Main.Size.Equals(value)) App.Main.Size = value;
            }
        }

        /// <summary>
        /// Sets the main window's location on the desktop.
        /// </summary>
        [Browsable(false)]
        public Point MainWindowLocation
        {
            get
            {
                return (Point)_MainWindowLocation;
            }
            set
            {
                _MainWindowLocation = value;
                if (!App.Main.Location.Equals(value)) App.Main.Location = value;
            }
        }

        /// <summary>
        /// Sets the window state of the main window.
        /// </summary>
        [Browsable(false)]
        public System.Windows.Forms.FormWindowState MainWindowState
        {
            get
            {
                return (System.Windows.Forms.FormWindowState)_MainWindowState;
            }
            set
            {
                _MainWindowState = value;
                if (!App.Main.WindowState.Equals(value)) App.Main.WindowState = value;
            }
        }
        #endregion

        /// <summary>
        /// Sets the order in which to sort the options.
        /// </summary>
        [Browsable(false)]
        public System.Windows.Forms.PropertySort OptionSort
        {
            get
            {
                return (System.Windows.Forms.PropertySort)_OptionSort;
            }
            set
            {
                _OptionSort = value;
                if (!App.Options.PG.PropertySort.Equals(value)) App.Options.PG.PropertySort = value;
            }
        }

        /// <summary>
        /// Sets if the main window always starts in the center of the screen.
        /// </summary>
        [Description("If True, the program will always start center screen.  If False, it will remember its location.")]
        [DefaultValue(true)]
        [Category("(General)"), DisplayName("Start Center Screen")]
        public bool StartCenterScreen
        {
            get
            {
                // Convert.ToBoolean returns false for null, so an unset value reads as false until
                // init runs.
                return Convert.ToBoolean(_StartCenterScreen);
            }
            set
            {
                _StartCenterScreen = value;
            }
        }

        /// <summary>
        /// Sets if the main window snaps back to center screen after being resized.
        /// </summary>
        [Description("If a window is perfectly center screen before you resize it, the window will snap back to center screen after being resized.")]
        [DefaultValue(true)]
        [Category("(General)"), DisplayName("Smart Window Resize")]
        public bool SmartWindowResize
        {
            get
            {
                return Convert.ToBoolean(_SmartWindowResize);
            }
            set
            {
                _SmartWindowResize = value;
            }
        }

        /// <summary>
        /// Sets if the main window acts on the outer borders of the workspace.  (Dosent allow the window to be moved off the screen)
        /// </summary>
        [Description("If a window is moved beyond the accessible dekstop workspace, it will be snapped back to the border.")]
        [DefaultValue(true)]
        [Category("(General)"), DisplayName("Smart Window Limits")]
        public bool SmartWindowLimits
        {
            get
            {
                return Convert.ToBoolean(_SmartWindowLimits);
            }
            set
            {
                _SmartWindowLimits = value;
            }
        }

        /// <summary>
        /// Sets the font to be used for the main controls throught the program.
        /// </summary>
        [DefaultValue(typeof(Font), "Comic Sans MS, 8.25pt")]
        [Description("Sets the font to be used for the main controls throught the program.")]
        [DisplayName("Font"), Category("(General)")]
        public Font MainFont
        {
            get
            {
                return (Font)_MainFont;
            }
            set
            {
                _MainFont = value;
                // Always applied, even when the font is unchanged.
                App.Main.lstConversions.Font = value;
            }
        }

        /// <summary>
        /// Sets the toolstrip's render mode - (For Windows 2000 and Higher)
        /// </summary>
        [DisplayName("Menu Style"), DefaultValue("Professional")]
        [Description("Changes how menus are rendered in the program.")]
        [TypeConverter(typeof(MenuSyleTypes))]
        [Category("(General)")]
        public string MenuStyle
        {
            get
            {
                // Any stored value other than System reads as Professional.
                if (_MenuStyle.Equals(ToolStripManagerRenderMode.System)) return "System";
                else if (_MenuStyle.Equals(ToolStripManagerRenderMode.Professional)) return "Professional";
                return "Professional";
            }
            set
            {
                if (value.Equals("System"))
                {
                    _MenuStyle = ToolStripManagerRenderMode.System;
                }
                else
                {
                    _MenuStyle = ToolStripManagerRenderMode.Professional;
                }
                // A wait cursor is shown while every toolstrip re-renders under the new mode.
                Cursor.Current = Cursors.WaitCursor;
                ToolStripManager.RenderMode = (ToolStripManagerRenderMode)_MenuStyle;
                Cursor.Current = Cursors.Default;
            }
        }
        
        /// <summary>
        /// Show a quick find textbox for finding conversions.
        /// </summary>
        [Category("(General)"), DisplayName("Quick Find"), DefaultValue(true), Description("Displays a control for accessing all of your conversions from one list.")]
        public bool QuickFind
        {
            get
            {
                return Convert.ToBoolean(_QuickFind);
            }
            set
            {
                _QuickFind = value;
                App.Main.lblQuick.Visible = value;
            }
        }
        #region init
        private void init()
        {
            // Runs for new and deserialized objects alike. Only nulls are filled, so stored values
            // win, and window defaults come from the current main window.
            if (appNewFileDIR == null) appNewFileDIR = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (_MainWindowSize == null) _MainWindowSize = App.Main.Size;
            if (_MainWindowState == null) _MainWindowState = App.Main.WindowState;
            if (_MainWindowLocation == null) _MainWindowLocation = App.Main.Location;
            if (_OptionSort == null) _OptionSort = PropertySort.Alphabetical;
            if (_StartCenterScreen == null) _StartCenterScreen = true;
            if (_SmartWindowResize == null) _SmartWindowResize = true;
            if (_SmartWindowLimits == null) _SmartWindowLimits = true;
            // Goes through the property setter, so the list font is assigned as well.
            if (_MainFont == null) MainFont = App.Main.lstConversions.Font;
            if (_MenuStyle == null) _MenuStyle = ToolStripManagerRenderMode.Professional;
            if (_QuickFind == null) _QuickFind = true;
        }

        /// <summary>
        /// Assigning each property to itself runs its setter, which applies the stored value to the
        /// UI. Only ReadBinary calls this, so only a successfully read object gets the window event
        /// handlers.
        /// </summary>
        private void load()
        {
            OptionSort = OptionSort;
            MainFont = MainFont;
            MenuStyle = MenuStyle;
            QuickFind = QuickFind;
            App.Main.ResizeEnd += new EventHandler(saveWindowSettings);
            App.Main.LocationChanged += new EventHandler(saveWindowSettings);
        }
        #endregion

        /// <summary>
        /// Stores the current option sort order and main window settings.
        /// </summary>
        public void save()
        {
            // While resetting is true, nothing is recorded.
            if (resetting) return;
            
            OptionSort = App.Options.PG.PropertySort;
            //Main window
            saveWindowSettings(this, null);
            // Minimized is never stored, so the next start does not open minimized.
            if (!App.Main.WindowState.Equals(FormWindowState.Minimized) && !App.Main.WindowState.Equals(MainWindowState)) MainWindowState = App.Main.WindowState;
        }
        public void saveWindowSettings(object sender, EventArgs e)
        {
            //Main window
            if (App.Main.WindowState.Equals(FormWindowState.Normal))
            {
                if (!App.Main.Size.Equals(MainWindowSize)) MainWindowSize = App.Main.Size;
                if (!App.Main.Location.Equals(MainWindowLocation)) MainWindowLocation = App.Main.Location;
            }
        }

        /// <summary>
        /// Loads the saved setting for the main window.
        /// </summary>
        public void loadMainWindowSettings()
        {
            App.Main.Size = MainWindowSize;
            if (StartCenterScreen)
                App.Main.CenterScreen();
            else
                App.Main.Location = MainWindowLocation;
            // State is applied after the normal-state size and location are set.
            App.Main.WindowState = MainWindowState;
        }

        #region TypeConverters
        /// <summary>
        /// Gives the property grid a drop-down of menu styles. Exclusive means only the listed
        /// names can be chosen, and they must match the strings MenuStyle checks.
        /// </summary>
        private class MenuSyleTypes : StringConverter
        {
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }
            private string[] styles = new string[] { "System", "Professional" };
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(styles);
            }
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }
        }
        #endregion

        #region Deserialization
        /// <summary>
        /// Only lets the types stored in the settings file be read back.
        /// </summary>
        private class SettingsBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// Types are matched by full name only, and the assembly name is ignored. A new setting
            /// of another type must be added here.
            /// </summary>
            private static readonly Type[] allowed = new Type[] { typeof(UserSettings), typeof(Size), typeof(Point), typeof(Font), typeof(FontStyle), typeof(GraphicsUnit), typeof(FormWindowState), typeof(PropertySort), typeof(ToolStripManagerRenderMode), typeof(bool), typeof(string), typeof(float) };
            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Type type in allowed)
                {
                    if (type.FullName == typeName) return type;
                }
                // This exception makes ReadBinary fall back to rewriting the settings file.
                throw new System.Runtime.Serialization.SerializationException("Unexpected type in settings file: " + typeName);
            }
        }
        #endregion
    }
}
