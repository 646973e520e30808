/*
 * Edits the printer, paper size, paper type, orientation, map scale and print-preview choice kept
 * in the application settings. The constructor reads the saved values into the current* fields,
 * fills the printer list, then sets the controls from those fields. The populating flag is raised
 * during this so that the printer list's change handler does not reset the paper size while the
 * list is being filled. After that, picking a printer, the page setup dialog and the scale buttons
 * change the fields or controls, and Use Settings writes the controls back to the settings and
 * saves them. EditPrinterSettings shows the printer driver's own properties dialog through the
 * Win32 print API.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Mapper
{
    public partial class PrinterPopUp : Form
    {
        private PageSetupDialog PageSetupDialog1;
        private string currentPrinterName;
        private string currentPaperSize;
        private bool currentPaperLandscape;
        private int currentPrinterScale;
        /// <summary>
        /// Saved paper type code. showSettings treats only 16 as photographic, and SaveButton_Click
        /// writes 21 for plain and 16 otherwise.
        /// </summary>
        private int currentPaperType;
        private bool currentPrintPreview = false;
        /// <summary>
        /// True only while the constructor fills the controls; PrinterComboBox_SelectedIndexChanged
        /// ignores selection changes then.
        /// </summary>
        private bool populating = false;

        /// <summary>
        /// GlobalLock turns the DEVMODE handle from PrinterSettings.GetHdevmode into a pointer for
        /// DocumentProperties; GlobalUnlock and GlobalFree release it afterwards.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern IntPtr GlobalLock(IntPtr hMem);
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern bool GlobalUnlock(IntPtr hMem);
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern bool GlobalFree(IntPtr hMem);
        [System.Runtime.InteropServices.DllImport("winspool.Drv", EntryPoint = "DocumentPropertiesW", SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int DocumentProperties(IntPtr hwnd, IntPtr hPrinter, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pDeviceName, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);
        /// <summary>
        /// Mode flags for DocumentProperties: read the input DEVMODE, write the result to the
        /// output buffer and show the driver's dialog. Mode 0 instead returns the buffer size
        /// needed.
        /// </summary>
        private const int DM_PROMPT = 4;
        private const int DM_OUT_BUFFER = 2;
        private const int DM_IN_BUFFER = 8;

        public PrinterPopUp()
        {
            InitializeComponent();
            ControlBox = false;
            // getSettings must run first, because popPrinterList and showSettings read the fields
            // it fills.
            getSettings();
            populating = true;
            popPrinterList();
            showSettings();
            populating = false;
        }

        private void getSettings()
        {
            currentPrinterName =Mapper.Properties.Settings.Default.CurrentPrinterName;
            currentPaperSize = Mapper.Properties.Settings.Default.CurrentPaperSize;
            currentPaperLandscape = Mapper.Properties.Settings.Default.CurrentPaperLandscape;
            currentPrinterScale = Mapper.Properties.Settings.Default.CurrentPrinterScale;
            currentPaperType = Mapper.Properties.Settings.Default.CurrentPaperType;
            currentPrintPreview =Mapper.Properties.Settings.Default.AllowPrintPreview;
        }


        private void popPrinterList()
        {
            PrinterSettings printerSettings = new PrinterSettings();
            string defPrinterName = printerSettings.PrinterName;

            // An empty saved name falls back to the system default printer, which is also put into
            // the in-memory settings. A saved name that is not in the installed list leaves the
            // combo box with no selection.
            if (currentPrinterName.Length>0)
            {
                defPrinterName = currentPrinterName;
            }
            else
            {
                currentPrinterName = defPrinterName;
                Mapper.Properties.Settings.Default.CurrentPrinterName = defPrinterName;
            }
            int i = 0;
            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                if (printerName.Equals(defPrinterName))
                {
                    printerComboBox.Items.Add(printerName);
                    printerComboBox.SelectedIndex = i;
                }
                else
                {
                    printerComboBox.Items.Add(printerName);
                }
                i++;
            }
           
        }

        private void PrinterComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any printer change made by the user resets the paper size to A4, both in the field
            // and on the radio buttons.
            if (!populating)
            {
                currentPrinterName = printerComboBox.SelectedItem.ToString();
                currentPaperSize = "A4";
                a4.Checked = true;
            }
        }

        private void PageSettingsButton_Click(object sender, EventArgs e)
        {
            PageSetupDialog1 = new PageSetupDialog();
            PageSetupDialog1.PageSettings = new PageSettings();
            PageSetupDialog1.PrinterSettings = new PrinterSettings();
            // The dialog opens on the chosen printer, paper and orientation, not the default's.
            PageSetupDialog1.PrinterSettings.PrinterName = currentPrinterName;
            PageSetupDialog1.PageSettings.PrinterSettings = PageSetupDialog1.PrinterSettings;
            PageSetupDialog1.PageSettings.Landscape = landscape.Checked;
            // A printer that is not there has no paper sizes; the dialog then says so itself.
            if (PageSetupDialog1.PrinterSettings.IsValid)
            {
                foreach (PaperSize paperSize in PageSetupDialog1.PrinterSettings.PaperSizes)
                {
                    // If several sizes carry the name, the last one wins; if none does, PaperSize
                    // stays as the new PageSettings gives it.
                    if (paperSize.PaperName.Equals(a3.Checked ? "A3" : "A4")) PageSetupDialog1.PageSettings.PaperSize = paperSize;
                }
            }
            
            PageSetupDialog1.ShowNetwork = false;
            
            DialogResult result = PageSetupDialog1.ShowDialog();
            // Only OK changes anything. Any paper name other than A3, such as Letter, is recorded
            // as A4, and the radio buttons are set to match, so SaveButton_Click sees the choice.
            if (result == DialogResult.OK)
            {
                if (PageSetupDialog1.PageSettings.PaperSize.PaperName.Equals("A3"))
                {
                    currentPaperSize = "A3";
                }
                else
                {
                    currentPaperSize = "A4";
                }
                currentPaperLandscape = PageSetupDialog1.PageSettings.Landscape;
                (currentPaperSize.Equals("A3") ? a3 : a4).Checked = true;
                (currentPaperLandscape ? landscape : portrait).Checked = true;
            }
        }

        private void showSettings()
        {
            // Any saved size other than A3 shows as A4.
            if (currentPaperSize.Equals("A3"))
            {
                a3.Checked = true;
                a4.Checked = false;
            }
            else
            {
                a4.Checked = true;
                a3.Checked = false;
            }

            if (currentPaperLandscape)
            {
                landscape.Checked = true;
                portrait.Checked = false;
            }
            else
            {
                portrait.Checked = true;
                landscape.Checked = false;
            }

            // Clearing all four first leaves only the matching one checked. Checking 12500, 25000
            // or 50000 runs that button's CheckedChanged handler, which writes the number into the
            // box. Any other value, e.g. 20000, checks Other, and the step after this writes the
            // saved number into the box in every case.
            scale12k.Checked = false;
            scale25k.Checked = false;
            scale50k.Checked = false;
            scaleOther.Checked = false;

            if (currentPrinterScale == 12500)
            {
                scale12k.Checked = true;
            }
            else if(currentPrinterScale == 25000)
            {
                scale25k.Checked = true;
            }
            else if (currentPrinterScale == 50000)
            {
                scale50k.Checked = true;
            }
            else
            {
                scaleOther.Checked = true;
            }

            printerScale.Text = currentPrinterScale.ToString();

            // Only code 16 shows as photographic; any other code shows as plain.
            if (currentPaperType==16)
            {
                photographic.Checked = true;
                plain.Checked = false;
            }
            else
            {
                photographic.Checked = false;
                plain.Checked = true;
            }

            printPreview.Checked = currentPrintPreview;
        }
        private void SaveButton_Click(object sender, EventArgs e)
        {
            // The printer comes from the field set by the combo box, but paper size and
            // orientation are read from the radio buttons.
            Mapper.Properties.Settings.Default.CurrentPrinterName = currentPrinterName;
            if (a3.Checked)
            {
                Mapper.Properties.Settings.Default.CurrentPaperSize = "A3";
            }
            else
            {
                Mapper.Properties.Settings.Default.CurrentPaperSize = "A4";
            }
            Mapper.Properties.Settings.Default.CurrentPaperLandscape = landscape.Checked;
            // Nothing is saved while the box holds no whole number, and the screen stays open.
            if (!int.TryParse(printerScale.Text, out int scale))
            {
                MessageBox.Show("The scale must be a whole number, eg 20000 for 1:20,000", "Printer", MessageBoxButtons.OK);
                // By this point the printer, paper size and orientation have already been set in
                // Settings.Default in memory; only the Save call below writes settings out.
                return;
            }
            // The box, not the radio buttons, decides the scale: typing 30000 while 1:25,000 is
            // checked saves 30000, and any value int.TryParse accepts is stored.
            Mapper.Properties.Settings.Default.CurrentPrinterScale = scale;
            if(plain.Checked)
            {
                Mapper.Properties.Settings.Default.CurrentPaperType = 21;
            }
            else
            {
                Mapper.Properties.Settings.Default.CurrentPaperType = 16;
            }
            Mapper.Properties.Settings.Default.AllowPrintPreview = printPreview.Checked;
            Mapper.Properties.Settings.Default.Save();
            // DialogResult is set before Close, so a modal form closes with OK rather than the
            // Cancel that a plain Close gives it.
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private DialogResult EditPrinterSettings(PrinterSettings printerSettings)
        {
            // Stays Cancel when the user dismisses the driver's dialog or the call does not return
            // 1.
            DialogResult result = DialogResult.Cancel;

            // GetHdevmode returns a global memory handle holding a DEVMODE for these page
            // settings; it is locked to get the pointer DocumentProperties reads.
            IntPtr hDevMode = printerSettings.GetHdevmode(printerSettings.DefaultPageSettings);
            IntPtr pDevMode = GlobalLock(hDevMode);
            // With mode 0, DocumentProperties only reports how many bytes the full DEVMODE needs,
            // including the driver-private part, so the output buffer is sized to that.
            int sizeNeeded = DocumentProperties(
                this.Handle,
                IntPtr.Zero,
                printerSettings.PrinterName,
                pDevMode,
                pDevMode,
                0
            );

            IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeNeeded);

            // The driver's dialog starts from pDevMode and writes the edited DEVMODE into buffer;
            // a return of 1 means the user pressed OK.
            if (DocumentProperties(this.Handle, IntPtr.Zero, printerSettings.PrinterName, buffer, pDevMode, DM_IN_BUFFER | DM_OUT_BUFFER | DM_PROMPT) == 1)
            {
                result = DialogResult.OK;
                // Both the printer settings and its default page settings take the edited DEVMODE,
                // so page properties such as paper and orientation follow the edit too.
                printerSettings.SetHdevmode(buffer);
                printerSettings.DefaultPageSettings.SetHdevmode(buffer);
            }

            // The handle from GetHdevmode and the allocated buffer are both released whether or
            // not the user pressed OK.
            GlobalUnlock(hDevMode);
            GlobalFree(hDevMode);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);

            return result;
            }

        /// <summary>
        /// A CheckedChanged event also fires when a button is unchecked, so each handler writes its
        /// value only when the button turns on.
        /// </summary>
        private void scale12k_CheckedChanged(object sender, EventArgs e)
        {
            // Other has no handler, so choosing it leaves the last number in the box to be edited.
            if (scale12k.Checked) printerScale.Text = "12500";
        }

        private void scale25k_CheckedChanged(object sender, EventArgs e)
        {
            if (scale25k.Checked) printerScale.Text = "25000";
        }

        private void scale50k_CheckedChanged(object sender, EventArgs e)
        {
            if (scale50k.Checked) printerScale.Text = "50000";
        }
    }
}
