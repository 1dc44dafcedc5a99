namespace M3060_Menus
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using M3060.Controls;
    using OpenNETCF.ToolHelp;

    /// <summary>
    /// Lets the user select the application started at startup.
    /// </summary>
    public partial class frmSelectUpdate : Form
    {
        private bool m_Loaded;

        /// <summary>
        /// This is the result the form hands back on close. It is Yes or No only after the launch
        /// prompt was shown for a program that is not running. Otherwise it is Cancel.
        /// </summary>
        private DialogResult ReturnDiaglogResult = DialogResult.Cancel;

        private bool m_ButtonsAlive;

		private bool m_SelectButtonsEnabled;

        private string[] m_FileList;

        /// <summary>
        /// Initializes a new instance of the <see cref="frmSelectUpdate"/> class.
        /// </summary>
        public frmSelectUpdate()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the file list.
        /// </summary>
        /// <value>The file list.</value>
        public string[] FileList
        {
            get { return this.m_FileList; }
            set { this.m_FileList = value; }
        }

        /// <summary>
        /// Removes the ALNEREX directory.
        /// </summary>
        /// <param name="strFileName">Name of the STR file.</param>
        private string RemoveALNEREXDirectory(string strFileName)
        {
            // The text up to and including the first "ALNEREX_DRV2\\" is dropped. Example:
            // "\\ALNEREX_DRV2\\a\\b.exe" gives "a\\b.exe". A string without that marker is
            // returned unchanged, except that any '/' (as paths are listed off the device) becomes '\\'.
            strFileName = strFileName.Replace('/', '\\');
            string result = string.Copy(strFileName);
            int parsePosition = strFileName.IndexOf("ALNEREX_DRV2\\");
            if ((parsePosition >= 0) && (strFileName.Length > 0))
            {
                result = strFileName.Substring(parsePosition + "ALNEREX_DRV2\\".Length);
            }

            return result;
        }

        /// <summary>
        /// Handles the Load event of the frmSelectUpdate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void frmSelectUpdate_Load(object sender, EventArgs e)
        {
            ProcessEntry[] processInformation = ProcessEntry.GetProcesses();
            string[] explorer = new string[1];
            string startupapp;
            int selectedIndex = 0; 
            
            // load the only once, not every time the window shows.
            if (!this.m_Loaded)
            {
                // Grab startupapp info...
                try
                {
                    // Only the first line of the file is used. A missing or unreadable file leaves
                    // the label empty, so the first row is selected.
                    using (StreamReader sr = new StreamReader("\\ALNEREX_DRV1\\startup.dat"))
                    {
                        startupapp = sr.ReadLine();
                    }

                    this.lblStartupAppName.Text = this.RemoveALNEREXDirectory(startupapp);
                }
                catch
                {
                    this.lblStartupAppName.Text = string.Empty;
                }

                this.m_SelectButtonsEnabled = true;

                this.m_FileList = GetExecuteableeFiles("\\ALNEREX_DRV2");
                explorer[0] = "explorer.exe";

                // A null result means the drive could not be read. In that case the list holds
                // only explorer.exe, so at least one item is always present and index 0 stays
                // valid.
                if (this.m_FileList != null)
                {
                    this.m_FileList = CombineStringArrays(this.m_FileList, explorer);
                }
                else
                {
                    this.m_FileList = explorer;
                }

                foreach (string strLoopVar in this.m_FileList)
                {
                    startupapp = this.RemoveALNEREXDirectory(strLoopVar);
                    // The preselected row is the last one whose stripped name matches the saved
                    // start-up name exactly, case included. If nothing matches, the first row is
                    // selected.
                    if (string.Compare(this.lblStartupAppName.Text, startupapp) == 0)
                    {
                        selectedIndex = lstUpdateFiles.Items.Count;
                    }

                    lstUpdateFiles.Items.Add(startupapp);
                }

                lstUpdateFiles.SelectedIndex = selectedIndex;

                this.m_Loaded = true;
            }

			this.m_SelectButtonsEnabled = true;
            this.ShowScrollButtons();
        }

        /// <summary>
        /// Handles the Paint event of the frmSelectUpdate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
        private void frmSelectUpdate_Paint(object sender, PaintEventArgs e)
        {
            // The button handlers act only after the form has been painted, and stop again once it
            // is deactivated. Taps that arrive while another window is in front are dropped.
            this.m_ButtonsAlive = true;
        }

        /// <summary>
        /// Handles the Deactivate event of the frmSelectUpdate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void frmSelectUpdate_Deactivate(object sender, EventArgs e)
        {
            this.m_ButtonsAlive = false;
        }

        /// <summary>
        /// Handles the enter.
        /// </summary>
        private void HandleEnter()
        {
            int SelectedIndex = lstUpdateFiles.SelectedIndex;
            string strFilename = lstUpdateFiles.Items[SelectedIndex].ToString();
            string strCurrApp;

            if (strFilename.Length > 0)
            {
                // make a long path name...
                if (string.Compare(strFilename, "explorer.exe") != 0)
                {
                    strCurrApp = "ALNEREX_DRV2\\" + strFilename;
                }
                else
                {
                    strCurrApp = strFilename;
                }

                // write it to the startup file....
                try
                {
                    // After a failed write the label and the launch prompt stay as they were,
                    // since the stored start-up entry has not changed.
                    using (StreamWriter sw = new StreamWriter("\\ALNEREX_DRV1\\startup.dat"))
                    {
                        sw.WriteLine(strCurrApp);
                    }
                }
                catch
                {
                    return;
                }

                // display it...
                this.lblStartupAppName.Text = strFilename;

                // check if the app is running now...
                bool bRunning = false;
                ProcessEntry[] processInformation = ProcessEntry.GetProcesses();
                foreach (ProcessEntry processCurrent in processInformation)
                {
                    // ExeFile is compared with the full list text, case included. An entry inside
                    // a subfolder, such as "a\\b.exe", is compared with its folder part still
                    // attached.
                    if (string.Compare(processCurrent.ExeFile, strFilename) == 0)
                    {
                        bRunning = true;
                    }
                }

                if (!bRunning)
                {
                    MsgBox mb = new MsgBox();
                    mb.Init("Launch Application?", MsgBox.MsgBoxButtons.YesNo, MsgBox.MsgBoxIconEnumerations.Question, strFilename + " is not running, switch application after exiting menus?", MsgBox.MSG_DISPLAY_NO_TIMEOUT);
                    this.ReturnDiaglogResult = mb.ShowDialog();
                    mb.Dispose();
                    mb = null;

                    // since the above is Modal, we need to set the focus back to ourselves
                    Activate();
                    BringToFront();
                }
                else
                {
                    this.ReturnDiaglogResult = DialogResult.Cancel;
                }
            }
        }
        /// <summary>
        /// Handle the down.
        /// </summary>
        private void HandleDown()
        {
            // Stepping past the last item wraps around to the first one. The timer then redraws
            // the scroll arrows once the list has scrolled.
            if (this.lstUpdateFiles.SelectedIndex + 1 < this.lstUpdateFiles.Items.Count)
            {
                this.lstUpdateFiles.SelectedIndex++;
            }
            else
            {
                this.lstUpdateFiles.SelectedIndex = 0;
                this.tmrUpdate.Enabled = true;
            }
        }

        /// <summary>
        /// Handles the up.
        /// </summary>
        private void HandleUp()
        {
            // Stepping above the first item wraps around to the last one, and the arrows are
            // refreshed through the timer.
            this.lstUpdateFiles.SelectedIndex--;
            if (this.lstUpdateFiles.SelectedIndex < 0)
            {
                this.lstUpdateFiles.SelectedIndex = (this.lstUpdateFiles.Items.Count - 1);
                this.tmrUpdate.Enabled = true;
            }
        }

        /// <summary>
        /// Handle the escape event.
        /// </summary>
        private void HandleEscape()
        {
            // Escape closes the form and passes back the answer from the last launch prompt.
            this.DialogResult = this.ReturnDiaglogResult;
            this.Close();
        }

        /// <summary>
        /// Handles the MouseDown event of the pbEnter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void pbEnter_MouseDown(object sender, MouseEventArgs e)
        {
            // Pressing a button swaps in its pressed image, and releasing it swaps the image back
            // and carries out the action. Both halves check the same flags, so a swap is not left
            // half done.
            if (this.m_ButtonsAlive && this.m_SelectButtonsEnabled)
            {
                this.pbEnter.Visible = false;
                this.pbEnterClicked.Visible = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Handles the MouseUp event of the pbEnter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void pbEnter_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.m_ButtonsAlive && this.m_SelectButtonsEnabled)
            {
                this.pbEnter.Visible = true;
                this.pbEnterClicked.Visible = false;
                this.Refresh();
                this.HandleEnter();
            }
        }

        /// <summary>
        /// Handles the MouseDown event of the pbEscape control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void pbEscape_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.m_ButtonsAlive && this.m_SelectButtonsEnabled)
            {
                this.pbEscape.Visible = false;
                this.pbEscapeClicked.Visible = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Handles the MouseUp event of the pbEscape control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void pbEscape_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.m_ButtonsAlive && this.m_SelectButtonsEnabled)
            {
                this.pbEscape.Visible = true;
                this.pbEscapeClicked.Visible = false;
                this.Refresh();
                this.HandleEscape();
            }
        }

        /// <summary>
        /// Handles the MouseDown event of the pbDown control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void pbDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.m_ButtonsAlive && this.m_SelectButtonsEnabled)
            {
                this.pbDown.Visible = false;
                this.pbDownClicked.Visible = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Handles the MouseUp event of the pbDown control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void pbDown_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.m_ButtonsAlive && this.m_SelectButtonsEnabled)
            {
                this.pbDown.Visible = true;
                this.pbDownClicked.Visible = false;
                this.Refresh();
                this.HandleDown();
            }
        }

        /// <summary>
        /// Handles the MouseDown event of the pbUp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void pbUp_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.m_ButtonsAlive && this.m_SelectButtonsEnabled)
            {
                this.pbUp.Visible = false;
                this.pbUpClicked.Visible = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Handles the MouseUp event of the pbUp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void pbUp_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.m_ButtonsAlive && this.m_SelectButtonsEnabled)
            {
                this.pbUp.Visible = true;
                this.pbUpClicked.Visible = false;
                this.Refresh();
                this.HandleUp();
            }
        }
        /// <summary>
        /// Handles the KeyUp event of the frmSelectUpdate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void frmSelectUpdate_KeyUp(object sender, KeyEventArgs e)
        {
            // Keys come through here because KeyPreview is on. Only Enter and Escape are acted on,
            // and only while the select buttons are enabled.
            if (e.KeyCode == Keys.Enter)
            {
                if (this.m_SelectButtonsEnabled)
                {
                    e.Handled = true;
                    this.HandleEnter();
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                if (this.m_SelectButtonsEnabled)
                {
                    e.Handled = true;
                    this.HandleEscape();
                }
            }
        }

        /// <summary>
        /// Handles the Tick event of the tmrUpdate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tmrUpdate_Tick(object sender, EventArgs e)
        {
            // The timer fires once per request and switches itself off. This delays the arrow
            // check until the list's new TopIndex has taken effect.
            this.tmrUpdate.Enabled = false;
            this.ShowScrollButtons();
        }

        /// <summary>
        /// Shows the scroll buttons.
        /// </summary>
        private void ShowScrollButtons()
        {
            int iTop;
            int iVisibleItemsPerPage;

            iTop = this.lstUpdateFiles.TopIndex;
            iVisibleItemsPerPage = this.lstUpdateFiles.ClientSize.Height / this.lstUpdateFiles.ItemHeight;

            if (iTop > 0)
            {
                this.pbMoreUp.Visible = true;
            }
            else
            {
                this.pbMoreUp.Visible = false;
            }

            if (this.lstUpdateFiles.Items.Count > (iTop + iVisibleItemsPerPage))
            {
                this.pbMoreDown.Visible = true;
            }
            else
            {
                this.pbMoreDown.Visible = false;
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the lstUpdateFiles control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void lstUpdateFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is clamped to the last item. When the list is empty this gives -1, which
            // clears the selection, and the scroll and timer work is then skipped.
            int index = Math.Min(this.lstUpdateFiles.SelectedIndex, this.lstUpdateFiles.Items.Count - 1);
            this.lstUpdateFiles.SelectedIndex = index;
            if (index != -1)
            {
                this.lstUpdateFiles.EnsureVisible(index);
                this.tmrUpdate.Enabled = true;
            }

            this.m_ButtonsAlive = true;
        }

        /// <summary>
        /// Handles the Clicked event of the lstUpdateFiles control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void lstUpdateFiles_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Gets the executeable files.
        /// </summary>
        /// <param name="Dir">The dir.</param>
        private static string[] GetExecuteableeFiles(string Dir)
        {
            try
            {
                // Subfolders are walked recursively, each folder's own .exe files coming first.
                // Any error anywhere in the walk returns null for the whole tree rather than a
                // partial list.
                string[] result = Directory.GetFiles(Dir, "*.exe");
                string[] Dirs = Directory.GetDirectories(Dir);
                foreach (string dir in Dirs)
                {
                    result = CombineStringArrays(result, GetExecuteableeFiles(dir));
                }

                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Combines the string arrays.
        /// </summary>
        /// <param name="Array1">The array1.</param>
        /// <param name="Array2">The array2.</param>
        private static string[] CombineStringArrays(string[] Array1, string[] Array2)
        {
            // The output holds Array1 followed by Array2, in their original order. Neither input
            // may be null.
            string[] result = new string[Array1.Length + Array2.Length];
            int i = 0;
            foreach (string loopString in Array1)
            {
                result[i++] = loopString;
            }

            foreach (string loopString in Array2)
            {
                result[i++] = loopString;
            }

            return result;
        }
    }
}
