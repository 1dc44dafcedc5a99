/*
 * Shows device version details in an About screen and lists license information found in SDK DLL
 * files on the device. Load fills the version labels from AboutDevice. The timer's first tick
 * clears the listbox placeholder, scans the drive tree for M3060SDK.dll files, validates a keycode
 * and serial number embedded in each file, and adds one line per file to the listbox. The exit
 * picture buttons stay inactive until that scan has finished, while Escape or Enter close the form
 * at any time.
 */
using System;
using System.Windows.Forms;
using M3060.Controls;
using System.IO;

namespace M3060_Menus
{
    public partial class frmAbout : Form
    {
        /// <summary>
        /// Guards Load so the labels are filled only once, even if Load fires again.
        /// </summary>
        private bool m_Loaded = false;
        /// <summary>
        /// Stays false until timer1_Tick has finished the DLL scan, so the exit buttons cannot
        /// close the form during it.
        /// </summary>
        private bool m_ButtonsAlive;

        public frmAbout()
        {
            InitializeComponent();
        }

        private void frmAbout_Load(object sender, EventArgs e)
        {
            if (!m_Loaded)
            {
                lblProduct.Text = "M3060";
                lblOsVersion.Text = "O/S Version: " + AboutDevice.OSVersion;
                lblOSPartNumber.Text = "O/S Part Number: " + AboutDevice.OSPartNumber;
                lblFpgaVersion.Text = "FPGA Version: " + AboutDevice.FPGAVersion;
                m_Loaded = true;
            }
        }

        /// <summary>
        /// Any exception for a file, such as a missing marker, a missing comma or bad hex digits,
        /// is caught per file, so the remaining files are still processed.
        /// </summary>
        private void GetDLLInforamtion()
        {
            // A null result means the directory search failed somewhere, and then nothing is
            // listed at all.
            string[] pathNames = GetExecuteableeFiles("\\ALNEREX_DRV2");
            if (pathNames == null)
                return;

            foreach (string dllPath in pathNames)
            {
                try
                {
                    string m_Version = "";
                    string m_KeyCode = "";
                    string m_HexSN = "";
                    string m_CText = "";
                    string m_SrNumber = "";
                    int k = 0;
                    using (StreamReader sr = new StreamReader(dllPath))
                    {
                        // Holds 512 chars read from the file plus a 4-char prefix, so a 5-char
                        // marker split across two reads can still be matched.
                        char[] cbuffer = new char[516];
                        int start = 0;
                        int numRead = 0;
                        bool found = false;
                        do
                        {
                            //the first 4 chars hold the tail of the previous block
                            numRead = sr.Read(cbuffer, 4, cbuffer.Length - 4);
                            // The scan begins at the carried tail, and because k + 4 is at most
                            // numRead + 3, the match check never reads past the 516-char buffer.
                            for (k = 0; k < numRead; k++)
                            {
                                start = k;
                                if (cbuffer[k] == 'A' && cbuffer[k + 1] == 'W' && cbuffer[k + 2] == 'T' && cbuffer[k + 3] == '3' && cbuffer[k + 4] == '0')
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                // Copies the last 4 chars of this block to the front before the
                                // next read overwrites the rest.
                                for (k = 0; k < 4; k++)
                                {
                                    cbuffer[k] = cbuffer[cbuffer.Length - 4 + k];
                                }
                            }
                        } while ((numRead == cbuffer.Length - 4) && !found);

                        if (!found)
                            throw new Exception("Could not find the keycode");

                        // Takes a fixed 95-char record starting at the marker. For example, with
                        // start = 480 only 36 chars remain, so 59 more are read from the stream.
                        if (95 > cbuffer.Length - start)
                        {
                            m_CText = new string(cbuffer, start, cbuffer.Length - start);
                            numRead = sr.Read(cbuffer, 0, 95 - (cbuffer.Length - start));
                            m_CText += new string(cbuffer, 0, numRead);
                        }
                        else
                        {
                            m_CText = new string(cbuffer, start, 95);
                        }
                    }//using
                    //Version, KeyCode, SN
                    m_Version = m_CText.Substring(0, m_CText.IndexOf(","));
                    m_KeyCode = m_CText.Substring(m_CText.IndexOf(",") + 1, m_CText.LastIndexOf(",") - m_CText.IndexOf(",") - 1);
                    m_SrNumber = m_CText.Substring(m_CText.LastIndexOf(",") + 1);
                    m_SrNumber = m_SrNumber.TrimEnd(new char[] { ' ' });

                    // A keycode must have exactly 17 characters before it is decoded.
                    if (m_KeyCode.Length != 17)
                    {
                        listBoxLicenses.Items.Add(dllPath + " Invalid Serial Number.  " + m_SrNumber);
                    }
                    else
                    {
                        m_CText = "";
                        int m_KeyVal = 0;

                        for (k = 0; k < m_KeyCode.Length; k++)
                        {
                            #region Modular Location Key Generation
                            // Each keycode character is replaced by one hex digit from this table;
                            // a character not in the table adds nothing to m_CText.
                            switch (m_KeyCode[k])
                            {
                                case '5':
                                    m_CText += "D";
                                    break;
                                case '9':
                                    m_CText += "E";
                                    break;
                                case '7':
                                    m_CText += "F";
                                    break;
                                case 'F':
                                    m_CText += "7";
                                    break;
                                case '2':
                                    m_CText += "2";
                                    break;
                                case '4':
                                    m_CText += "5";
                                    break;
                                case '6':
                                    m_CText += "0";
                                    break;
                                case '8':
                                    m_CText += "8";
                                    break;
                                case 'C':
                                    m_CText += "4";
                                    break;
                                case '3':
                                    m_CText += "A";
                                    break;
                                case 'H':
                                    m_CText += "B";
                                    break;
                                case 'T':
                                    m_CText += "C";
                                    break;
                                case 'M':
                                    m_CText += "1";
                                    break;
                                case 'X':
                                    m_CText += "3";
                                    break;
                                case 'W':
                                    m_CText += "6";
                                    break;
                                case 'P':
                                    m_CText += "9";
                                    break;
                            }
                            #endregion
                            // Sums the char codes of every decoded digit except the last, which is
                            // the check digit.
                            if (k < m_KeyCode.Length - 1)
                                m_KeyVal += m_CText[k];
                        }
                        // Turns the sum's low 4 bits into an uppercase hex digit char. For
                        // example, remainder 3 gives 3 + 48 = '3', and remainder 11 gives 11 + 55
                        // = 'B'.
                        int m_KeyValued = m_KeyVal % 0x10;

                        if (m_KeyValued < 10)
                        {
                            m_KeyValued += 48;
                        }
                        else
                        {
                            m_KeyValued += 55;
                        }
                        if (m_KeyValued != m_CText[m_CText.Length - 1])
                        {
                            listBoxLicenses.Items.Add(dllPath + " Invalid Serial Number.  " + m_SrNumber);
                        }
                        else
                        {
                            // Decoded digits 0..6 and 7..13 are parsed as two hex numbers and
                            // printed as 8-digit decimals. For example, "000000F" becomes
                            // "00000015".
                            int H = Convert.ToInt32(m_CText.Substring(0, 7), 16);
                            int H2 = Convert.ToInt32(m_CText.Substring(7, 7), 16);
                            m_HexSN = H.ToString("D8") + H2.ToString("D8");
                            m_KeyVal = 0;
                            // The serial number is checked against decoded digits 14 and 15. For
                            // example, "AB" sums to 65 + 66 = 131; 131 % 16 = 3 gives '3',
                            // compared with digit 15, and (131 / 16) % 16 = 8 gives '8', compared
                            // with digit 14.
                            for (int i = 0; i < m_SrNumber.Length; i++)
                            {
                                m_KeyVal += ((byte)(m_SrNumber[i]));
                            }
                            m_KeyValued = m_KeyVal % 0x10;
                            if (m_KeyValued < 10)
                            {
                                m_KeyValued += 48;
                            }
                            else
                            {
                                m_KeyValued += 55;
                            }
                            int m_KeyValued2 = (m_KeyVal / 0x10) % 0x10;
                            if (m_KeyValued2 < 10)
                            {
                                m_KeyValued2 += 48;
                            }
                            else
                            {
                                m_KeyValued2 += 55;
                            }
                            if (m_KeyValued != m_CText.Substring(15, 1)[0] || m_KeyValued2 != m_CText.Substring(14, 1)[0])
                            {
                                listBoxLicenses.Items.Add(dllPath + " Invalid Company Name.  " + m_SrNumber);
                            }
                            else
                            {
                                listBoxLicenses.Items.Add("" + @"" + dllPath + " " + m_Version + " " + m_HexSN + " " + m_SrNumber);
                            }
                        }
                    }
                }
                catch { listBoxLicenses.Items.Add(dllPath + " Problems reading the dll."); }
            }
        }

        /// <summary>
        /// Recursively collects every M3060SDK.dll under Dir. Any exception at any depth makes that
        /// level return null, and passing that null into CombineStringArrays throws in the parent,
        /// so the whole search returns null.
        /// </summary>
        private static string[] GetExecuteableeFiles(string Dir)
        {
            string[] files;
            try
            {
                files = Directory.GetFiles(Dir, "M3060SDK.dll");
                string[] subDirs = Directory.GetDirectories(Dir);

                foreach (string dir in subDirs)
                    files = CombineStringArrays(files, GetExecuteableeFiles(dir));

                //if we could access the directory, return the file list
                return files;
            }
            catch
            {
                //if we did not have the proper permissions on a directory, return a null array
                return null;
            }
        }

        /// <summary>
        /// Returns a new array with Array1's items followed by Array2's; neither argument may be
        /// null.
        /// </summary>
        private static string[] CombineStringArrays(string[] Array1, string[] Array2)
        {
            string[] newArray = new string[Array1.Length + Array2.Length];

            int counter = 0;
            foreach (string str in Array1)
                newArray[counter++] = str;

            foreach (string str in Array2)
                newArray[counter++] = str;

            return newArray;
        }

        private void frmAbout_Paint(object sender, PaintEventArgs e)
        {
        }

        private void frmAbout_Deactivate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Restores the normal exit image and repaints it before closing, so the pressed image does
        /// not stay on screen.
        /// </summary>
        private void pbExit_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbExit.Visible = true;
                pbExitClicked.Visible = false;
                this.Refresh();
                this.Close();
            }
        }

        /// <summary>
        /// Swaps in the pressed image, which sits at the same location and size, to show the button
        /// press.
        /// </summary>
        private void pbExit_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_ButtonsAlive)
            {
                pbExitClicked.Visible = true;
                pbExit.Visible = false;
                this.Refresh();
            }
        }

        /// <summary>
        /// KeyPreview is enabled, so the form sees these keys before the focused control; they
        /// close the form even before the scan is done.
        /// </summary>
        private void frmAbout_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Escape) || (e.KeyCode == Keys.Enter))
            {
                e.Handled = true;
                this.Close();
            }
        }

        /// <summary>
        /// The timer is enabled from the start with its default interval, so this first tick runs
        /// the scan after the form is shown and then turns the timer off so the scan runs only
        /// once.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            // Removes the "Loading... Please Wait..." placeholder lines before the results are
            // added.
            listBoxLicenses.Items.Clear();
            GetDLLInforamtion();
            m_ButtonsAlive = true;
        }
    }
}
