/*
 * Lets the user pick an update package or update directory from a removable disk and applies it.
 * The disk root comes from the DNT1: driver, and the list holds package files and any matching
 * update directory. Picture buttons and the Esc and Enter keys drive the form, gated by
 * m_ButtonsAlive, m_SelectButtonsEnabled and m_OKButtonState. Enter signals EXIT_APPLICATION,
 * polls the process list until the application's programs have gone, then calls
 * USB_CF_Update.UpdateSystem. A progress timer reports progress and the final result, after which
 * OK signals PULL_POWER and closes the form.
 */
using System;
using System.IO;
using System.Runtime;
using System.Threading;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using OpenNETCF.Windows.Forms;
using OpenNETCF.ToolHelp;
using M3060.Drivers;

namespace M3060_Update_Application
{
    public class frmSelectUpdate : System.Windows.Forms.Form
    {
        private const int IOCTL_REQUEST_DEVICE_NOTIFICATIONS = 1;
        private const int IOCTL_STOP_DEVICE_NOTIFICATIONS = 2;
        /// <summary>
        /// Passed to ALNEREX_DeviceIoControl in frmSelectUpdate_Load to read the UTF-16 name of the
        /// disk to search.
        /// </summary>
        private const int IOCTL_GET_DEVICENAME = 3;

        /// <summary>
        /// Upper limit on polling passes in HandleEnter. Each pass sleeps one second, so the wait
        /// for running programs lasts about 30 seconds at most.
        /// </summary>
        private const int MAX_EXIT_PROCESS_WAIT_SECONDS = 30;

        /// <summary>
        /// Used in frmSelectUpdate_Load to keep only the tail of long paths shown in the list.
        /// </summary>
        private int MAXIMUM_LISTBOX_STRING_LENGTH = 48;

        /// <summary>
        /// DISABLED makes OK ignore taps and the Enter key. EXIT_UPDATE only closes the form.
        /// EXIT_AND_SHUTDOWN signals PULL_POWER before closing.
        /// </summary>
        private enum OK_BUTTON_STATE
        {
            OK_BUTTON_DISABLED,
            OK_BUTTON_EXIT_UPDATE,
            OK_BUTTON_EXIT_AND_SHUTDOWN
        }

        /// <summary>
        /// Set once the list has been filled, so that a repeated Load does not add the same entries
        /// again.
        /// </summary>
        private bool m_Loaded;
        private bool m_ButtonsAlive;
        /// <summary>
        /// Gates the Esc, Enter, Up and Down buttons and the Esc and Enter keys. HandleEnter clears
        /// it, and nothing sets it again except another Load.
        /// </summary>
        private bool m_SelectButtonsEnabled;
        private OK_BUTTON_STATE m_OKButtonState;

        /// <summary>
        /// Created in the first Load. It is used for the DNT1: device query and later to set
        /// PULL_POWER in HandleOK.
        /// </summary>
        private DriverInterface alnerex_stream;

        /// <summary>
        /// Root path read from the driver. It is searched for update entries and passed to
        /// UpdateSystem along with the selected path.
        /// </summary>
        private string DiskName;
        // The full path of each list item, at the same index; the list shows only the last
        // MAXIMUM_LISTBOX_STRING_LENGTH characters.
        private System.Collections.Generic.List<string> UpdatePaths = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Holds the EXIT_POWER event from Load, and HandleEnter then reuses the field for the
        /// EXIT_APPLICATION event handle.
        /// </summary>
        private IntPtr shutdown_request_handle;
        /// <summary>
        /// Signalled only from HandleOK when the OK state is EXIT_AND_SHUTDOWN.
        /// </summary>
        private IntPtr pullpower_request_handle;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Shows the shortened names. Its item indices line up with UpdatePaths, which HandleEnter
        /// relies on to find the full path.
        /// </summary>
        private OpenNETCF.Windows.Forms.ListBox2 lstUpdateFiles;
        private System.Windows.Forms.PictureBox pbEscClicked;
        private System.Windows.Forms.PictureBox pbEsc;
        private System.Windows.Forms.PictureBox pbUpClicked;
        private System.Windows.Forms.PictureBox pbUp;
        private System.Windows.Forms.PictureBox pbDownClicked;
        private System.Windows.Forms.PictureBox pbDown;
        private System.Windows.Forms.PictureBox pbEnterClicked;
        private System.Windows.Forms.PictureBox pbEnter;
        private System.Windows.Forms.Panel pnlSelectUpdate;
        private System.Windows.Forms.ProgressBar pbUpdateProgress;
        private System.Windows.Forms.Label lblUpdateStatus;
        private System.Windows.Forms.Timer tmrProgressTimer;
        private System.Windows.Forms.Label lblCurrentOperation;
        private System.Windows.Forms.PictureBox pbOKClicked;
        private System.Windows.Forms.PictureBox pbOK;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.PictureBox pbMoreDown;
        private System.Windows.Forms.PictureBox pbMoreUp;
        private System.Windows.Forms.Timer tmrUpdate;

        /// <summary>
        /// Returns the UTF-16 text in array[index .. index+length), cut at the first 00 00 byte
        /// pair. The scan steps two bytes at a time from index, so only pairs aligned to index
        /// count as the terminator. For example, bytes 44 00 3A 00 00 00 with length 6 give strlen
        /// 4 and the text "D:". With no terminator the whole length is decoded.
        /// </summary>
        protected string convertstring_unicode (byte[] array, int index, int length)
        {
            // Starting at the full length means that, with no terminator found, the whole span is
            // decoded.
            int strlen = length;

            for (int i= index; i < index + length; i += 2 )
            {
                if ((array [i] == 0) && (array [i+1] == 0)){
                    strlen = i - index;
                    break;
                }
            }

            // Encoding.Unicode is little-endian UTF-16, so 44 00 decodes as 'D'.
            return Encoding.Unicode.GetString (array, index, strlen);

        }



        /// <summary>
        /// Builds the controls only. The list is filled later by the Load handler.
        /// </summary>
        public frmSelectUpdate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on the form's Load event. It reads the disk name, collects the update entries, and
        /// either selects the first one or closes the form.
        /// </summary>
        private void frmSelectUpdate_Load(object sender, EventArgs e)
        {
            int disk_name_length;
            int temp_length;

            byte [] temp_disk_name = new byte[256];

            // The list is filled only on the first load. Later calls just reset the button states
            // and scroll arrows.
            if (!m_Loaded)
            {
                m_SelectButtonsEnabled = true;
                m_OKButtonState = OK_BUTTON_STATE.OK_BUTTON_DISABLED;

                alnerex_stream = new DriverInterface();

                // These handles are kept for the form's lifetime. PULL_POWER is signalled later
                // from HandleOK.
                shutdown_request_handle  = alnerex_stream.ALNEREX_CreateEvent ("EXIT_POWER");
                pullpower_request_handle = alnerex_stream.ALNEREX_CreateEvent ("PULL_POWER");

                // Opens the DNT1: device on alnerex_stream. The argument-less CloseHandle below
                // closes this device again.
                alnerex_stream.ALNEREX_CreateFile ("DNT1:");
                // The return value is used as the byte count of the UTF-16 device name written
                // into the 256-byte buffer.
                disk_name_length = alnerex_stream.ALNEREX_DeviceIoControl (IOCTL_GET_DEVICENAME, null, 0, temp_disk_name, 256);
                alnerex_stream.ALNEREX_CloseHandle();

                DiskName = convertstring_unicode (temp_disk_name, 0, disk_name_length);

                // A null result is allowed and just adds no files.
                string[] UpdateFiles = USB_CF_Update.GetUpdateFiles(DiskName);

                if (UpdateFiles != null)
                {
                    foreach (string update_file in UpdateFiles)
                    {
                        // Long names keep their last MAXIMUM_LISTBOX_STRING_LENGTH characters. A
                        // 60-character path drops its first 12.
                        temp_length = (update_file.Length - MAXIMUM_LISTBOX_STRING_LENGTH);
                        if (temp_length < 0)
                        {
                            temp_length = 0;
                        }

                        lstUpdateFiles.Items.Add(update_file.Substring(temp_length));
                        UpdatePaths.Add(update_file);
                    }
                }

                string[] UpdateDirectories = Directory.GetDirectories(DiskName);


                foreach (string update_directory in UpdateDirectories)
                {
                    // Only a directory named exactly "M3060 Update" at the root of the disk is
                    // offered, and the comparison is case-sensitive.
                    if (String.Compare (update_directory, Path.Combine(DiskName, USB_CF_Update.M3060_UPDATE_DIRECTORY_NAME) ) == 0)
                    {
                        // Added with its full path, unshortened, so both the list and UpdatePaths
                        // hold the same text.
                        lstUpdateFiles.Items.Add(update_directory);
                        UpdatePaths.Add(update_directory);
                    }
                }


                // With nothing to offer, the form closes itself before any button is shown.
                if (lstUpdateFiles.Items.Count == 0)
                {
                    this.Close();
                    this.Dispose();
                    return;
                }

                // Selecting item 0 gives HandleEnter a valid index into UpdatePaths even if the
                // user never moves the selection.
                lstUpdateFiles.SelectedIndex = 0;

                m_Loaded = true;

            }

            // Runs on every Load, including the first, so a reloaded form starts back in selection
            // mode.
            m_SelectButtonsEnabled = true;
            m_OKButtonState = OK_BUTTON_STATE.OK_BUTTON_DISABLED;

            ShowScrollButtons();
        }

        private void frmSelectUpdate_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // The buttons respond only after the form has painted, and stop responding when it is
            // deactivated. This keeps taps from acting on a form that is not showing.
            m_ButtonsAlive = true;
        }

        private void frmSelectUpdate_Deactivate(object sender, System.EventArgs e)
        {
            m_ButtonsAlive = false;
        }

        private void lstMenuItems_Click(object sender, System.EventArgs e)
        {
        }

        private void lstMenuItems_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Closes the form without signalling any event, so the application is not asked to exit.
        /// </summary>
        private void HandleEsc()
        {
            this.Close();
            this.Dispose();
        }

        /// <summary>
        /// Runs on the UI thread and blocks it while polling. Refresh calls are the only repaints
        /// until it returns.
        /// </summary>
        private void HandleEnter()
        {

            bool process_running = true;
            int wait_seconds=0;
            DriverInterface quit_interface;


            // A separate DriverInterface is used just to signal EXIT_APPLICATION, the event name
            // that Notification in the application waits on before it raises
            // RequestApplicationExitEvent.
            quit_interface = new DriverInterface();
            shutdown_request_handle = quit_interface.ALNEREX_CreateEvent("EXIT_APPLICATION");
            quit_interface.ALNEREX_SetEvent(shutdown_request_handle);
            quit_interface.ALNEREX_CloseHandle(shutdown_request_handle);

            // Turning off the select buttons first stops Esc, Enter, Up and Down from re-entering
            // this method while it waits.
            m_SelectButtonsEnabled = false;
            m_OKButtonState = OK_BUTTON_STATE.OK_BUTTON_DISABLED;

            pbDown.Visible = false;
            pbDownClicked.Visible = false;

            pbUp.Visible = false;
            pbUpClicked.Visible = false;

            pbEsc.Visible = false;
            pbEscClicked.Visible = false;

            pbEnter.Visible = false;
            pbEnterClicked.Visible = false;

            // OK is shown here but stays unresponsive while m_OKButtonState is DISABLED, until a
            // timeout or the end of the update changes it.
            pbOK.Visible = true;
            pbOKClicked.Visible = true;

            pbMoreDown.Visible = false;
            pbMoreUp.Visible = false;

            // The list is hidden and the status panel takes the same 800 by 308 area at (0, 45).
            lstUpdateFiles.Visible = false;

            pnlSelectUpdate.Visible = true;

            lblUpdateStatus.Text = "Waiting for Application to Exit";
            // Refresh paints the new status now, because the loop below keeps the message loop
            // from running.
            this.Refresh();

            // The .exe list is read once. A process counts as running if its ExeFile name is a
            // substring of any listed path.
            string[] RunningApps = Directory.GetFiles ("ALNEREX_DRV2", "*.exe");

            while ((process_running==true) && (wait_seconds < MAX_EXIT_PROCESS_WAIT_SECONDS))
            {
                process_running = false;
                // A fresh snapshot is taken on each pass, so a program that exits between passes
                // is seen as gone on the next pass.
                ProcessEntry[] ps = ProcessEntry.GetProcesses();

                foreach (OpenNETCF.ToolHelp.ProcessEntry process in ps)
                {
                    foreach (string app_file in RunningApps)
                    {
                        if (app_file.Contains(process.ExeFile))
                        {
                            process_running = true;
                        }
                    }
                }

                // The sleep also runs after the pass that finds nothing, so even a clean exit
                // costs at least one second.
                Thread.Sleep(1000);
                // Counts passes rather than measured time. Each pass adds at least the one-second
                // sleep plus the time taken to scan the process list.
                wait_seconds++;
            }

            // After the timeout the only way out is OK in EXIT_UPDATE, which closes the form
            // without signalling power off.
            if (process_running)
            {
                lblUpdateStatus.Text = "Update Can't Proceed... Application Running";
                m_OKButtonState = OK_BUTTON_STATE.OK_BUTTON_EXIT_UPDATE;
                return;
            }

            lblUpdateStatus.Text = "Updating System... Do Not Remove Media";
            // The progress timer is enabled before UpdateSystem, so its ticks start polling
            // progress as soon as the message loop runs again.
            tmrProgressTimer.Enabled = true;
            this.Refresh();

            // The selected item's full path: a package file or the update directory.
            USB_CF_Update.UpdateSystem(UpdatePaths[lstUpdateFiles.SelectedIndex], DiskName);

        }

        /// <summary>
        /// Moves the selection down one and wraps to the first item after the last. With 3 items,
        /// index 2 becomes 0, and tmrUpdate refreshes the scroll arrows.
        /// </summary>
        private void HandleDown()
        {
            if (lstUpdateFiles.SelectedIndex + 1 < lstUpdateFiles.Items.Count)
            {
                lstUpdateFiles.SelectedIndex++;
            }
            else
            {
                lstUpdateFiles.SelectedIndex = 0;
                tmrUpdate.Enabled = true;
            }
        }

        /// <summary>
        /// From index 0 the decrement gives -1, which is then replaced by the last index. With 3
        /// items, 0 becomes 2.
        /// </summary>
        private void HandleUp()
        {
            lstUpdateFiles.SelectedIndex--;
            if (lstUpdateFiles.SelectedIndex < 0)
            {
                lstUpdateFiles.SelectedIndex = lstUpdateFiles.Items.Count - 1;
                tmrUpdate.Enabled = true;
            }
        }

        /// <summary>
        /// Only EXIT_UPDATE and EXIT_AND_SHUTDOWN close the form, and only EXIT_AND_SHUTDOWN also
        /// signals PULL_POWER.
        /// </summary>
        private void HandleOK()
        {
            // PULL_POWER is set before Close/Dispose, while alnerex_stream and its handle are
            // still usable.
            if (m_OKButtonState == OK_BUTTON_STATE.OK_BUTTON_EXIT_AND_SHUTDOWN)
            {
                alnerex_stream.ALNEREX_SetEvent(pullpower_request_handle);
            }

            // When the state is DISABLED nothing happens, so OK cannot close the form while the
            // update is waiting or running.
            if (m_OKButtonState != OK_BUTTON_STATE.OK_BUTTON_DISABLED)
            {
                this.Close();
                this.Dispose();
            }

        }

        /// <summary>
        /// Each picture button is a pair at the same location. Mouse down swaps in the pressed
        /// image, and the action runs only on mouse up.
        /// </summary>
        private void pbEsc_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_ButtonsAlive && m_SelectButtonsEnabled)
            {
                pbEsc.Visible = false;
                pbEscClicked.Visible = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Restores the normal image and refreshes before acting, because HandleEsc disposes the
        /// form.
        /// </summary>
        private void pbEsc_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive && m_SelectButtonsEnabled)
            {
                pbEsc.Visible = true;
                pbEscClicked.Visible = false;
                this.Refresh();
                HandleEsc();
            }
        }

        private void pbEnter_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive && m_SelectButtonsEnabled)
            {
                pbEnter.Visible = false;
                pbEnterClicked.Visible = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// HandleEnter can block for up to about 30 seconds inside this handler.
        /// </summary>
        private void pbEnter_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive && m_SelectButtonsEnabled)
            {
                pbEnter.Visible = true;
                pbEnterClicked.Visible = false;
                this.Refresh();
                HandleEnter();
            }
        }

        private void pbDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive && m_SelectButtonsEnabled)
            {
                pbDown.Visible = false;
                pbDownClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbDown_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive && m_SelectButtonsEnabled)
            {
                pbDown.Visible = true;
                pbDownClicked.Visible = false;
                this.Refresh();
                HandleDown();
            }
        }

        private void pbUp_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive && m_SelectButtonsEnabled)
            {
                pbUp.Visible = false;
                pbUpClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbUp_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive && m_SelectButtonsEnabled)
            {
                pbUp.Visible = true;
                pbUpClicked.Visible = false;
                this.Refresh();
                HandleUp();
            }
        }

        /// <summary>
        /// The OK buttons are gated by the OK state, not by m_SelectButtonsEnabled, so they work
        /// only after selection has ended.
        /// </summary>
        private void pbOK_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive && (m_OKButtonState != OK_BUTTON_STATE.OK_BUTTON_DISABLED) )
            {
                pbOK.Visible = false;
                pbOKClicked.Visible = true;
                this.Refresh();
            }
        }

        private void pbOK_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive && (m_OKButtonState != OK_BUTTON_STATE.OK_BUTTON_DISABLED))
            {
                pbOK.Visible = true;
                pbOKClicked.Visible = false;
                this.Refresh();
                HandleOK();
            }
        }

        /// <summary>
        /// KeyPreview routes keys here. Enter starts the update while selection is active, and
        /// afterwards acts as OK once OK is enabled.
        /// </summary>
        private void frmSelectUpdate_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (m_SelectButtonsEnabled)
                {
                    e.Handled = true;
                    HandleEsc();
                }
            }
            else if (e.KeyCode == Keys.Enter)
            {
                if (m_SelectButtonsEnabled)
                {
                    e.Handled = true;
                    HandleEnter();
                }
                else if (m_OKButtonState != OK_BUTTON_STATE.OK_BUTTON_DISABLED)
                {
                    e.Handled = true;
                    HandleOK();
                }
            }

        }

        /// <summary>
        /// Has two phases. While the update runs it shows progress and the current file, and once
        /// UpdateComplete is set it shows the result a single time and stops.
        /// </summary>
        private void tmrProgressTimer_Tick(object sender, System.EventArgs e)
        {
            if (!USB_CF_Update.UpdateComplete)
            {
                int progress = USB_CF_Update.GetUpdateProgress();

                // Values above Maximum are clamped, because assigning a ProgressBar a value
                // outside its range throws.
                if (progress <= pbUpdateProgress.Maximum)
                {
                    pbUpdateProgress.Value = progress;
                }
                else
                {
                    pbUpdateProgress.Value = pbUpdateProgress.Maximum;
                }

                pbUpdateProgress.Update();

                // CurrentFile can be null before the first file is reached, and then the label
                // keeps its previous text.
                if (USB_CF_Update.CurrentFile != null)
                {
                    lblCurrentOperation.Text = "Updating File:  " + USB_CF_Update.CurrentFile;
                }
            }
            else
            {
                // Bits 2 and 3 (values 4 and 8) of ErrorCode count as warnings only. ErrorCode 12
                // shows the bootloader warning, while 13 has bit 0 set and shows the read/write
                // error.
                int Warning_Bits = USB_CF_Update.ERROR_CODE_LOLO_UPDATE_INCOMPLETE | USB_CF_Update.ERROR_CODE_SCRIPT_UPDATE_INCOMPLETE;

                
                // An ErrorCode of 0 forces the bar to full, since the last polled progress may
                // have been short of Maximum.
                if (USB_CF_Update.UpdateResults.ErrorCode == USB_CF_Update.ERROR_CODE_NO_ERROR)
                {
                    lblUpdateStatus.Text = "Update Completed Successfully";
                    pbUpdateProgress.Value = pbUpdateProgress.Maximum;
                    pbUpdateProgress.Update();
                }
                else if ((USB_CF_Update.UpdateResults.ErrorCode & ~(Warning_Bits)) == 0)
                {
                    lblUpdateStatus.Text = "Warning... Bootloader update cannot be completed through USB or Compact Flash";
                }
                else
                {
                    lblUpdateStatus.Text = "Error During Read and/or Write";
                }

                // Gives, for example, "5 of 7 Files Successfully Updated", using the counts from
                // UpdateResults whatever the outcome.
                lblCurrentOperation.Text = USB_CF_Update.UpdateResults.NumFilesUpdated.ToString() + " of " + USB_CF_Update.UpdateResults.NumFilesTotal + " Files Successfully Updated";
                
                // Every outcome (success, warning or error) leaves OK in the shutdown state, so
                // pressing OK after an update always raises PULL_POWER.
                m_OKButtonState = OK_BUTTON_STATE.OK_BUTTON_EXIT_AND_SHUTDOWN;
                // Disabling the timer stops the result branch from running again on later ticks.
                tmrProgressTimer.Enabled = false;
            }
        }

        private void lstUpdateFiles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int Selected_Index = lstUpdateFiles.SelectedIndex;

            // The -1 check covers the short-lived -1 that HandleUp assigns before it wraps to the
            // last item.
            if (Selected_Index != -1 && Selected_Index < lstUpdateFiles.Items.Count)
            {
                lstUpdateFiles.EnsureVisible(lstUpdateFiles.SelectedIndex);
            }

            // The 50 ms tmrUpdate delay lets the list finish scrolling, so ShowScrollButtons reads
            // the new TopIndex.
            tmrUpdate.Enabled = true;

        }

        /// <summary>
        /// Shows the up arrow when rows are scrolled off the top, and the down arrow when items
        /// remain below the visible rows.
        /// </summary>
        private void ShowScrollButtons()
        {
            int item_top_index = lstUpdateFiles.TopIndex;
            // Visible rows are the client height divided by ItemHeight. With the designer sizes
            // (308 / 44) that is 7 rows. With TopIndex 0 and 9 items, the down arrow shows and the
            // up arrow stays hidden.
            int display_item_count = (lstUpdateFiles.ClientSize.Height) / lstUpdateFiles.ItemHeight;

            if (item_top_index > 0)
            {
                pbMoreUp.Visible = true;
                // BringToFront keeps the arrows above the list, which shares their screen area.
                pbMoreUp.BringToFront();
            }
            else
            {
                pbMoreUp.Visible = false;
            }

            if (lstUpdateFiles.Items.Count > (item_top_index + display_item_count))
            {
                pbMoreDown.Visible = true;
                pbMoreDown.BringToFront();
            }
            else
            {
                pbMoreDown.Visible = false;
            }
        }

        private void tmrUpdate_Tick(object sender, System.EventArgs e)
        {
            // This is a one-shot timer: it disables itself so each selection change triggers a
            // single refresh.
            tmrUpdate.Enabled = false;
            ShowScrollButtons();
        }


        /// <summary>
        /// Releases the container's components when it has been set, then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for an 800 by 480 screen. The list and the status panel share one area,
        /// and each button image shares its location with its pressed image so that toggling
        /// Visible swaps them. KeyPreview sends keys to frmSelectUpdate_KeyUp, and tmrUpdate's 50
        /// ms interval sets the delay before the scroll arrows refresh.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectUpdate));
            this.lstUpdateFiles = new OpenNETCF.Windows.Forms.ListBox2();
            this.pbEscClicked = new System.Windows.Forms.PictureBox();
            this.pbEsc = new System.Windows.Forms.PictureBox();
            this.pbUpClicked = new System.Windows.Forms.PictureBox();
            this.pbUp = new System.Windows.Forms.PictureBox();
            this.pbDownClicked = new System.Windows.Forms.PictureBox();
            this.pbDown = new System.Windows.Forms.PictureBox();
            this.pbEnterClicked = new System.Windows.Forms.PictureBox();
            this.pbEnter = new System.Windows.Forms.PictureBox();
            this.pnlSelectUpdate = new System.Windows.Forms.Panel();
            this.lblCurrentOperation = new System.Windows.Forms.Label();
            this.pbUpdateProgress = new System.Windows.Forms.ProgressBar();
            this.lblUpdateStatus = new System.Windows.Forms.Label();
            this.tmrProgressTimer = new System.Windows.Forms.Timer();
            this.pbOKClicked = new System.Windows.Forms.PictureBox();
            this.pbOK = new System.Windows.Forms.PictureBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.pbMoreUp = new System.Windows.Forms.PictureBox();
            this.pbMoreDown = new System.Windows.Forms.PictureBox();
            this.tmrUpdate = new System.Windows.Forms.Timer();
            this.pnlSelectUpdate.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstUpdateFiles
            // 
            this.lstUpdateFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)
            | System.Windows.Forms.AnchorStyles.Bottom);
            this.lstUpdateFiles.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lstUpdateFiles.DataSource = null;
            this.lstUpdateFiles.DisplayMember = null;
            this.lstUpdateFiles.DrawMode = ((OpenNETCF.Windows.Forms.DrawMode)(0));
            this.lstUpdateFiles.EvenItemColor = System.Drawing.Color.LightSteelBlue;
            this.lstUpdateFiles.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lstUpdateFiles.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lstUpdateFiles.ImageList = null;
            this.lstUpdateFiles.ItemHeight = 44;
            this.lstUpdateFiles.LineColor = System.Drawing.SystemColors.ControlText;
            this.lstUpdateFiles.Location = new System.Drawing.Point(0, 45);
            this.lstUpdateFiles.Name = "lstUpdateFiles";
            this.lstUpdateFiles.SelectedIndex = -1;
            this.lstUpdateFiles.ShowLines = false;
            this.lstUpdateFiles.ShowScrollbar = false;
            this.lstUpdateFiles.Size = new System.Drawing.Size(800, 308);
            this.lstUpdateFiles.TabIndex = 27;
            this.lstUpdateFiles.WrapText = false;
            this.lstUpdateFiles.SelectedIndexChanged += new System.EventHandler(this.lstUpdateFiles_SelectedIndexChanged);
            // 
            // pbEscClicked
            // 
            this.pbEscClicked.Image = ((System.Drawing.Image)(resources.GetObject("pbEscClicked.Image")));
            this.pbEscClicked.Location = new System.Drawing.Point(13, 364);
            this.pbEscClicked.Name = "pbEscClicked";
            this.pbEscClicked.Size = new System.Drawing.Size(98, 105);
            this.pbEscClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pbEsc
            // 
            this.pbEsc.Image = ((System.Drawing.Image)(resources.GetObject("pbEsc.Image")));
            this.pbEsc.Location = new System.Drawing.Point(13, 364);
            this.pbEsc.Name = "pbEsc";
            this.pbEsc.Size = new System.Drawing.Size(98, 105);
            this.pbEsc.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbEsc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbEsc_MouseDown);
            this.pbEsc.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbEsc_MouseUp);
            // 
            // pbUpClicked
            // 
            this.pbUpClicked.Image = ((System.Drawing.Image)(resources.GetObject("pbUpClicked.Image")));
            this.pbUpClicked.Location = new System.Drawing.Point(242, 364);
            this.pbUpClicked.Name = "pbUpClicked";
            this.pbUpClicked.Size = new System.Drawing.Size(98, 105);
            this.pbUpClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pbUp
            // 
            this.pbUp.Image = ((System.Drawing.Image)(resources.GetObject("pbUp.Image")));
            this.pbUp.Location = new System.Drawing.Point(242, 364);
            this.pbUp.Name = "pbUp";
            this.pbUp.Size = new System.Drawing.Size(98, 105);
            this.pbUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseDown);
            this.pbUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbUp_MouseUp);
            // 
            // pbDownClicked
            // 
            this.pbDownClicked.Image = ((System.Drawing.Image)(resources.GetObject("pbDownClicked.Image")));
            this.pbDownClicked.Location = new System.Drawing.Point(452, 364);
            this.pbDownClicked.Name = "pbDownClicked";
            this.pbDownClicked.Size = new System.Drawing.Size(98, 105);
            this.pbDownClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pbDown
            // 
            this.pbDown.Image = ((System.Drawing.Image)(resources.GetObject("pbDown.Image")));
            this.pbDown.Location = new System.Drawing.Point(452, 364);
            this.pbDown.Name = "pbDown";
            this.pbDown.Size = new System.Drawing.Size(98, 105);
            this.pbDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseDown);
            this.pbDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbDown_MouseUp);
            // 
            // pbEnterClicked
            // 
            this.pbEnterClicked.Image = ((System.Drawing.Image)(resources.GetObject("pbEnterClicked.Image")));
            this.pbEnterClicked.Location = new System.Drawing.Point(689, 364);
            this.pbEnterClicked.Name = "pbEnterClicked";
            this.pbEnterClicked.Size = new System.Drawing.Size(98, 105);
            this.pbEnterClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pbEnter
            // 
            this.pbEnter.Image = ((System.Drawing.Image)(resources.GetObject("pbEnter.Image")));
            this.pbEnter.Location = new System.Drawing.Point(689, 364);
            this.pbEnter.Name = "pbEnter";
            this.pbEnter.Size = new System.Drawing.Size(98, 105);
            this.pbEnter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbEnter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbEnter_MouseDown);
            this.pbEnter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbEnter_MouseUp);
            // 
            // pnlSelectUpdate
            // 
            this.pnlSelectUpdate.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pnlSelectUpdate.Controls.Add(this.lblCurrentOperation);
            this.pnlSelectUpdate.Controls.Add(this.pbUpdateProgress);
            this.pnlSelectUpdate.Controls.Add(this.lblUpdateStatus);
            this.pnlSelectUpdate.Location = new System.Drawing.Point(0, 45);
            this.pnlSelectUpdate.Name = "pnlSelectUpdate";
            this.pnlSelectUpdate.Size = new System.Drawing.Size(800, 308);
            this.pnlSelectUpdate.Visible = false;
            // 
            // lblCurrentOperation
            // 
            this.lblCurrentOperation.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblCurrentOperation.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lblCurrentOperation.Location = new System.Drawing.Point(57, 136);
            this.lblCurrentOperation.Name = "lblCurrentOperation";
            this.lblCurrentOperation.Size = new System.Drawing.Size(675, 58);
            // 
            // pbUpdateProgress
            // 
            this.pbUpdateProgress.Location = new System.Drawing.Point(57, 197);
            this.pbUpdateProgress.Name = "pbUpdateProgress";
            this.pbUpdateProgress.Size = new System.Drawing.Size(675, 20);
            // 
            // lblUpdateStatus
            // 
            this.lblUpdateStatus.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblUpdateStatus.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblUpdateStatus.Location = new System.Drawing.Point(57, 34);
            this.lblUpdateStatus.Name = "lblUpdateStatus";
            this.lblUpdateStatus.Size = new System.Drawing.Size(675, 88);
            this.lblUpdateStatus.Text = "Status Label Is Here";
            this.lblUpdateStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // tmrProgressTimer
            // 
            this.tmrProgressTimer.Tick += new System.EventHandler(this.tmrProgressTimer_Tick);
            // 
            // pbOKClicked
            // 
            this.pbOKClicked.Image = ((System.Drawing.Image)(resources.GetObject("pbOKClicked.Image")));
            this.pbOKClicked.Location = new System.Drawing.Point(347, 364);
            this.pbOKClicked.Name = "pbOKClicked";
            this.pbOKClicked.Size = new System.Drawing.Size(98, 105);
            this.pbOKClicked.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbOKClicked.Visible = false;
            // 
            // pbOK
            // 
            this.pbOK.Image = ((System.Drawing.Image)(resources.GetObject("pbOK.Image")));
            this.pbOK.Location = new System.Drawing.Point(347, 364);
            this.pbOK.Name = "pbOK";
            this.pbOK.Size = new System.Drawing.Size(98, 105);
            this.pbOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbOK.Visible = false;
            this.pbOK.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbOK_MouseDown);
            this.pbOK.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbOK_MouseUp);
            // 
            // lblCaption
            // 
            this.lblCaption.BackColor = System.Drawing.Color.LimeGreen;
            this.lblCaption.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(800, 45);
            this.lblCaption.Text = "Update From USB/Compact Flash";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pbMoreUp
            // 
            this.pbMoreUp.BackColor = System.Drawing.Color.Black;
            this.pbMoreUp.Image = ((System.Drawing.Image)(resources.GetObject("pbMoreUp.Image")));
            this.pbMoreUp.Location = new System.Drawing.Point(766, 45);
            this.pbMoreUp.Name = "pbMoreUp";
            this.pbMoreUp.Size = new System.Drawing.Size(34, 32);
            // 
            // pbMoreDown
            // 
            this.pbMoreDown.BackColor = System.Drawing.Color.Black;
            this.pbMoreDown.Image = ((System.Drawing.Image)(resources.GetObject("pbMoreDown.Image")));
            this.pbMoreDown.Location = new System.Drawing.Point(766, 321);
            this.pbMoreDown.Name = "pbMoreDown";
            this.pbMoreDown.Size = new System.Drawing.Size(34, 32);
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Interval = 50;
            this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
            // 
            // frmSelectUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.pbOK);
            this.Controls.Add(this.pbOKClicked);
            this.Controls.Add(this.pnlSelectUpdate);
            this.Controls.Add(this.pbEnter);
            this.Controls.Add(this.pbEnterClicked);
            this.Controls.Add(this.pbDown);
            this.Controls.Add(this.pbDownClicked);
            this.Controls.Add(this.pbUp);
            this.Controls.Add(this.pbUpClicked);
            this.Controls.Add(this.pbEsc);
            this.Controls.Add(this.pbEscClicked);
            this.Controls.Add(this.lstUpdateFiles);
            this.Controls.Add(this.pbMoreDown);
            this.Controls.Add(this.pbMoreUp);
            this.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectUpdate";
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.frmSelectUpdate_Deactivate);
            this.Load += new System.EventHandler(this.frmSelectUpdate_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmSelectUpdate_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmSelectUpdate_KeyUp);
            this.pnlSelectUpdate.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
