/*
 * Lists every .exe found under \ALNEREX_DRV2 and its subfolders, plus explorer.exe, and starts the
 * one picked. Load builds m_FileList and adds the list items in the same order, so a list index is
 * also an index into m_FileList. The picture buttons show their pressed images on mouse down and
 * act on mouse up, but only while m_ButtonsAlive (set by Paint, cleared by Deactivate) and
 * m_SelectButtonsEnabled are both true. Each selection change arms a one-shot timer that updates
 * the "more" arrows, and Enter can save the pick to startup.dat, which Program.Main reads on the
 * next start.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using OpenNETCF.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace Startup_Application
{
  public partial class frmSelectUpdate : Form
  {
    // The maximum displayable string length.
    private int MAXIMUM_LISTBOX_STRING_LENGTH = 48;

    // Loaded flag.
    bool m_Loaded;

    // Used to indicate status of select buttons
    bool m_SelectButtonsEnabled;

    // Used to indicate status of form buttons.
    bool m_ButtonsAlive;

    // List of files to choose from
    string[] m_FileList;

    public string[] FileList
    {
      set
      {
        m_FileList = value;
      }
      get
      {
        return m_FileList;
      }
    }

    public frmSelectUpdate()
    {
      InitializeComponent();
    }

    // Handle the form load event.
    private void frmSelectUpdate_Load(object sender, EventArgs e)
    {
      // m_Loaded stops a second Load from adding the items again, while the lines after this block
      // still run every time.
      if (!m_Loaded)
      {
        m_SelectButtonsEnabled = true;

        // A folder that can't be read gives null, and CombineStringArrays then returns just the
        // explorer.exe array, so explorer.exe always ends the list.
        m_FileList = GetExecuteableeFiles(@"\ALNEREX_DRV2");
        string[] sa = new string[1];
        sa[0] = "explorer.exe";
        m_FileList = CombineStringArrays(m_FileList, sa);

        if (m_FileList != null)
        {
          foreach (string s in m_FileList)
          {
            // Long paths keep only their last 48 characters so the file name stays visible; a
            // 60-character path gives offSet 12 and shows characters 12 to 59, while shorter paths
            // clamp to 0 and show whole.
            int offSet = s.Length - MAXIMUM_LISTBOX_STRING_LENGTH;
            if (offSet < 0)
            {
              offSet = 0;
            }
            lstUpdateFiles.Items.Add( s.Substring( offSet ) );
          }
        }

        lstUpdateFiles.SelectedIndex = 0;
        m_Loaded = true;
      }

      m_SelectButtonsEnabled = true;
      ShowScrollButtons();
    }

    // Indicates that the form buttons are now visible and live.
    private void frmSelectUpdate_Paint(object sender, PaintEventArgs e)
    {
      // Indicate that buttons are live.
      m_ButtonsAlive = true;
    }

    // Indicate that form buttons are no longer live.
    private void frmSelectUpdate_Deactivate(object sender, EventArgs e)
    {
      // Indicate that form buttons are no longer live.
      m_ButtonsAlive = false;
    }

    private void HandleEnter()
    {
      string FileToRun = m_FileList[lstUpdateFiles.SelectedIndex];
      if (FileToRun.Length > 0)
      {
        // Remember the file for next time if "don't show form" is checked.
        if (ckbShowForm.Checked)
        {
          try
          {
            // The file is overwritten with one line, the same line that Program.Main reads back
            // with ReadLine.
            using (StreamWriter writer = new StreamWriter(@"\ALNEREX_DRV1\startup.dat"))
            {
              writer.WriteLine(FileToRun);
            }
          }
          catch
          {
          }
        }


        // A program that fails to start is ignored and the form still closes, which ends
        // Application.Run in Program.Main.
        Process process = new Process();
        try
        {
          process.StartInfo.FileName = FileToRun;
          process.Start();
        }
        catch
        {
        }
        this.Close();
      }
    }

    private void HandleDown()
    {
      // Stepping past the end wraps to the first item, without setting an index past the last
      // one; the timer then refreshes the scroll arrows after the list settles.
      if (lstUpdateFiles.SelectedIndex + 1 < lstUpdateFiles.Items.Count)
      {
        // With 5 items and index 4, 5 < 5 is false, so the selection wraps to 0.
        lstUpdateFiles.SelectedIndex++;
      }
      else
      {
        lstUpdateFiles.SelectedIndex = 0;
        tmrUpdate.Enabled = true;
      }
    }

    private void HandleUp()
    {
      // Stepping back from the first item leaves the index below zero, and the next lines wrap it
      // to the last item.
      lstUpdateFiles.SelectedIndex--;
      if (lstUpdateFiles.SelectedIndex < 0)
      {
        lstUpdateFiles.SelectedIndex = lstUpdateFiles.Items.Count - 1;
        tmrUpdate.Enabled = true;
      }
    }

    // Handle Enter pressed.
    private void pbEnter_MouseDown(object sender, MouseEventArgs e)
    {
      // Mouse down only shows the pressed image; the action waits for mouse up.
      if (m_ButtonsAlive && m_SelectButtonsEnabled)
      {
        pbEnter.Visible = false;
        pbEnterClicked.Visible = true;
        // Refresh repaints at once so the pressed image shows before the handler returns.
        this.Refresh();
      }
    }

    // Handle Enter released.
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

    // Handle Down pressed.
    private void pbDown_MouseDown(object sender, MouseEventArgs e)
    {
      if (m_ButtonsAlive && m_SelectButtonsEnabled)
      {
        pbDown.Visible = false;
        pbDownClicked.Visible = true;
        this.Refresh();
      }
    }

    // Handle Down released.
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

    // Handle Up pressed.
    private void pbUp_MouseDown(object sender, MouseEventArgs e)
    {
      if (m_ButtonsAlive && m_SelectButtonsEnabled)
      {
        pbUp.Visible = false;
        pbUpClicked.Visible = true;
        this.Refresh();
      }
    }

    // Handle Up released.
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

    private void frmSelectUpdate_KeyUp(object sender, KeyEventArgs e) 
    {
      // KeyPreview is set, so the form sees Enter before the list does; unlike the picture
      // buttons, this path does not check m_ButtonsAlive.
      if ((e.KeyCode == Keys.Enter) && m_SelectButtonsEnabled)
      {
        e.Handled = true;
        HandleEnter();
      }
    }

    private void tmrUpdate_Tick(object sender, EventArgs e)
    {
      // Disabling first makes each arming give a single tick.
      tmrUpdate.Enabled = false;
      ShowScrollButtons();
    }

    private void ShowScrollButtons()
    {
      int topIndex = lstUpdateFiles.TopIndex;
      // Integer division counts only whole rows; with a client height of 196 and ItemHeight 44
      // this is 4.
      int nrOfLinesVisible = lstUpdateFiles.ClientSize.Height / lstUpdateFiles.ItemHeight;

      if (topIndex > 0)
      {
        pbMoreUp.Visible = true;
      }
      else
      {
        pbMoreUp.Visible = false;
      }

      // With topIndex 2, four rows visible and 7 items, 7 > 6 shows the down arrow.
      if (lstUpdateFiles.Items.Count > (topIndex + nrOfLinesVisible))
      {
        pbMoreDown.Visible = true;
      }
      else
      {
        pbMoreDown.Visible = false;
      }
    }

    private void lstUpdateFiles_SelectedIndexChanged(object sender, EventArgs e)
    {
      int theIndex = lstUpdateFiles.SelectedIndex;
      if ((theIndex != -1) && (theIndex < lstUpdateFiles.Items.Count))
      {
        lstUpdateFiles.EnsureVisible(lstUpdateFiles.SelectedIndex);
      }
      // The arrows are updated on the timer rather than here, after the list has scrolled and
      // TopIndex is current.
      tmrUpdate.Enabled = true;
    }

    // Return list of executeable files.
    private static string[] GetExecuteableeFiles( string Dir )
    {
      string[] FileList;
      string[] DirList;

      try
      {
        // Each folder's own files come before those of its subfolders; a subfolder that throws
        // returns null and adds nothing, while a failing top folder returns null for the whole
        // call.
        FileList = Directory.GetFiles( Dir, "*.exe");
        DirList = Directory.GetDirectories( Dir );

        foreach ( string s in DirList )
        {
          FileList = CombineStringArrays( FileList, GetExecuteableeFiles( s ) );
        }

        return FileList;
      }
      catch
      {
        return null;
      }
    }

    // Combine 2 string arays
    private static string[] CombineStringArrays( string[] Array1, string[] Array2 )
    {
      // Null counts as empty and the other array is returned itself, not copied; two nulls give
      // null.
      if (Array1 == null)
      {
        return Array2;
      }
      if (Array2 == null)
      {
        return Array1;
      }

      string[] NewArray = new string[Array1.Length + Array2.Length];
      int index = 0;
      foreach (string s in Array1 )
      {
        NewArray[index++] = s;
      }

      foreach (string s in Array2)
      {
        NewArray[index++] = s;
      }

      return NewArray;
    }
  }
}
