/*
 * Checks on a background thread whether a different build of this app is published and, if the
 * user agrees, downloads it as a zip. The constructor wires the worker's handlers and the save
 * dialog's check, and CheckUpdates starts the worker with an optional delay. The worker reads a
 * three-line text file from each server in turn and stores the name, download URL and version in
 * static fields. The completion handler then reads those fields on the UI thread to prompt, pick a
 * path and download.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.Devices;

namespace Multi_Convert
{
    /// <summary>
    /// Reads the update servers' files to determine if the current app is out of date.
    /// </summary>
    public class Updater
    {
        /// <summary>
        /// Object for checking for updates on another thread.
        /// </summary>
        private static BackgroundWorker bwUpdater = new BackgroundWorker();
        /// <summary>
        /// These are filled by the worker and read by the completion handler. Being static, they
        /// are shared by every Updater instance.
        /// </summary>
        private static string strUpdateAppName;
        private static string strUpdateURL;
        private static string strUpdateVersion;
        private static string strUpdateSaveFile;
        private static string strAppTitle;
        private static string strAppVersion;
        private static FileDialog dlgSave = new SaveFileDialog();

        public Updater()
        {
            // The worker and dialog are static, so each new Updater adds another subscription to
            // the same events.
            bwUpdater.DoWork += bwUpdater_DoWork;
            bwUpdater.RunWorkerCompleted += bwUpdater_RunWorkerCompleted;

            dlgSave.FileOk += dlgSave_FileOK;
        }

        public void CheckUpdates()
        {
            CheckUpdates(0);
        }

        public void CheckUpdates(int intWait)
        {
            // A call made while a check is running is ignored, because RunWorkerAsync would throw
            // on a busy worker.
            if (!bwUpdater.IsBusy) bwUpdater.RunWorkerAsync(intWait);
        }

        private static void bwUpdater_DoWork(object sender, DoWorkEventArgs e)
        {
            strAppTitle = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute))).Title;
            strAppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(4);
            string[] Servers = new string[] { "http://www.updates-one.example/download/", "http://www.updates-two.example/download/" };
            // The argument is a delay in milliseconds; the parameterless overload passes 0, which
            // skips the sleep.
            if ((int)e.Argument > 0)
            {
                Thread.Sleep((int)e.Argument);
            }
            foreach (string strServer in Servers)
            {
                try
                {
                    // For example, the title "Multi Convert" requests "Multi_Convert.txt" under
                    // each server's base URL.
                    string strURL = strServer + strAppTitle.Replace(" ", "_") + ".txt";
                    WebRequest req = WebRequest.Create(strURL);
                    WebResponse response = req.GetResponse();
                    Stream fileStream = response.GetResponseStream();
                    StreamReader streamReader = new StreamReader(fileStream);
                    try
                    {
                        // A file shorter than three lines makes ReadLine return null, so Trim
                        // throws; the outer catch then moves on to the next server.
                        strUpdateAppName = streamReader.ReadLine().Trim();
                        strUpdateURL = streamReader.ReadLine().Trim();
                        strUpdateVersion = streamReader.ReadLine().Trim();
                    }
                    finally
                    {
                        streamReader.Close();
                        fileStream.Close();
                        response.Close();
                    }

                    // Only a file whose name line matches the title stops the loop. Any differing
                    // version string, higher or lower, sets Result to true, and an equal one
                    // leaves it null.
                    if (strAppTitle == strUpdateAppName)
                    {
                        if (strAppVersion != strUpdateVersion)
                        {
                            e.Result = true;
                        }
                        break;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private static void bwUpdater_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Result stays null when no server gave a matching file or when the versions were
            // equal.
            if (e.Result == null) return;
            if ((bool)e.Result)
            {
                Interaction.Beep();
                if (MessageBox.Show(strAppTitle + " v" + strUpdateVersion + " is available, would you like to download it?", "Update", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                try
                {
                    dlgSave.Title = "Save " + strAppTitle + " v" + strUpdateVersion;
                    dlgSave.FileName = strAppTitle + ".zip";
                    dlgSave.Filter = "Zip File (*.zip)|*.zip";
                    if (dlgSave.ShowDialog() == DialogResult.OK)
                    {
                        strUpdateSaveFile = dlgSave.FileName;
                        Network net = new Network();
                        // This passes empty credentials, shows a progress dialog, uses a 30000 ms
                        // connection timeout and overwrites an existing file.
                        net.DownloadFile(strUpdateURL, dlgSave.FileName, "", "", true, 30000, true);
                        MessageBox.Show(strAppTitle + " v" + strUpdateVersion + " was saved to the following location:\n" + strUpdateSaveFile, "Download Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (Exception ex)
                {
                    // Cancelling the progress dialog surfaces as OperationCanceledException; the
                    // partial file is deleted, and a failed delete is ignored.
                    if (ex is OperationCanceledException)
                    {
                        try
                        {
                            System.IO.File.Delete(strUpdateSaveFile);
                        }
                        catch
                        {
                        }
                        MessageBox.Show("Download cancelled.", "Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("Error downloading update: " + ex.Message, "Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private static void dlgSave_FileOK(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // FileOk runs before the dialog closes, so setting Cancel keeps it open and the
                // user must choose another path instead of overwriting a read-only file.
                if (File.Exists(dlgSave.FileName) && new FileInfo(dlgSave.FileName).IsReadOnly)
                {
                    MessageBox.Show("Selected file is read only.", "Save File", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error accessing the selected file: " + ex.Message, "Save File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }
    }
}
