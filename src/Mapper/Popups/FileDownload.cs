/*
 * Downloads a zip archive into a folder under the user's local application data while a dialog
 * shows the progress. The transfer starts in the constructor, so creating the form is enough to
 * begin it. The file is written to a temporary path first. Progress events update the bar and the
 * labels. On success the completion handler moves the temporary file over the archive, and on
 * error it deletes the temporary file. The stop button asks for confirmation before it cancels.
 * The form closes itself, returning OK for success or cancellation and Abort for an error.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Diagnostics;

namespace Mapper.Popups
{
    public class FileDownload : Form
    {

        WebClient webClient;

        private Label fileName;
        private ProgressBar progressBar;
        private Label labelDownloaded;
        private Label labelPerc;
        private string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Redroofs\Elevations";
        private string zipFileName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Redroofs\Elevations\UkElevations.zip";
        /// <summary>
        /// The download goes to this .tmp path and is moved to the .zip path only after it ends
        /// without error, so a partial file never replaces an existing archive.
        /// </summary>
        private string zipFileTemp = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Redroofs\Elevations\UkElevations.tmp";
        private Button stopButton;
        /// <summary>
        /// Started when the download begins and reset when it completes; its elapsed time is the
        /// divisor for the average speed.
        /// </summary>
        private Stopwatch sw = new Stopwatch();
        private Label labelSpeed;
        private Label fileTarget;
        private IContainer components = null;
        public FileDownload()
        {
            InitializeComponent();
            this.ControlBox = false;
            fileName.Text = "http://elevations.example/maps/uk/UkElevations.zip";
            fileTarget.Text = zipFileName;
            // The temporary file is written into this folder, so the folder has to exist before
            // the download starts.
            if (!Directory.Exists(folderPath))
            {
                DirectoryInfo df = Directory.CreateDirectory(folderPath);
            }
            DownloadFile(fileName.Text, zipFileTemp);
        }
        public void DownloadFile(String urlAddress, String location)
        {
            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(Completed);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ProgressChanged);
                Uri URL = new Uri(urlAddress);
                sw.Start();

                try
                {
                    // DownloadFileAsync returns at once, and errors during the transfer arrive in
                    // Completed through e.Error, so this catch only sees failures raised while
                    // starting.
                    webClient.DownloadFileAsync(URL, location);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        private void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // This is the average speed since the start, not the current speed: 5,242,880 bytes
            // after 10 seconds gives 5120 / 10 = 512.00 kb/s.
            labelSpeed.Text = string.Format("{0} kb/s", (e.BytesReceived / 1024d / sw.Elapsed.TotalSeconds).ToString("0.00"));
            progressBar.Value = e.ProgressPercentage;
            labelPerc.Text = e.ProgressPercentage.ToString()+"%";
            // Bytes are divided by 1024 twice, so 1,572,864 bytes shows as 1.50.
            labelDownloaded.Text= string.Format("{0} MB's / {1} MB's", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        }
        private void Completed(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            sw.Reset();

            if (e.Cancelled == true)
            {    
            }
            else if (e.Error != null)
            {
                // A failed download keeps the archive there was and drops the part received.
                File.Delete(zipFileTemp);
                MessageBox.Show("Download failed: " + e.Error.Message);
            }
            else
            {
                if (File.Exists(zipFileTemp))
                {
                    // File.Move throws if the destination already exists, so the old archive is
                    // deleted first.
                    if (File.Exists(zipFileName))
                        File.Delete(zipFileName);
                    File.Move(zipFileTemp, zipFileName);
                }
                MessageBox.Show("Download completed!");
            }
            // A cancelled download also returns OK; only an error returns Abort.
            this.DialogResult = e.Cancelled || e.Error == null ? DialogResult.OK : DialogResult.Abort;
            this.Close();
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show("Do you wish to stop the download?", "File Download", MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
                // The cancellation reaches Completed with Cancelled set, and on that path no file
                // is moved or deleted.
                webClient.CancelAsync();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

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
            this.fileName = new Label();
            this.progressBar = new ProgressBar();
            this.labelDownloaded = new Label();
            this.labelPerc = new Label();
            this.stopButton = new Button();
            this.labelSpeed = new Label();
            this.fileTarget = new Label();
            this.SuspendLayout();
            // 
            // fileName
            // 
            this.fileName.AutoSize = true;
            this.fileName.Location = new Point(33, 27);
            this.fileName.Name = "fileName";
            this.fileName.Size = new Size(46, 17);
            this.fileName.TabIndex = 0;
            this.fileName.Text = "label1";
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(36, 84);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(695, 23);
            this.progressBar.TabIndex = 1;
            // 
            // labelDownloaded
            // 
            this.labelDownloaded.AutoSize = true;
            this.labelDownloaded.Location = new Point(33, 125);
            this.labelDownloaded.Name = "labelDownloaded";
            this.labelDownloaded.Size = new Size(46, 17);
            this.labelDownloaded.TabIndex = 2;
            this.labelDownloaded.Text = "label1";
            // 
            // labelPerc
            // 
            this.labelPerc.AutoSize = true;
            this.labelPerc.Location = new Point(33, 159);
            this.labelPerc.Name = "labelPerc";
            this.labelPerc.Size = new Size(46, 17);
            this.labelPerc.TabIndex = 3;
            this.labelPerc.Text = "label1";
            // 
            // stopButton
            // 
            this.stopButton.Location = new Point(246, 194);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new Size(193, 43);
            this.stopButton.TabIndex = 5;
            this.stopButton.Text = "Cancel Download";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new EventHandler(this.stopButton_Click);
            // 
            // labelSpeed
            // 
            this.labelSpeed.AutoSize = true;
            this.labelSpeed.Location = new Point(33, 265);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new Size(46, 17);
            this.labelSpeed.TabIndex = 6;
            this.labelSpeed.Text = "label1";
            // 
            // fileTarget
            // 
            this.fileTarget.AutoSize = true;
            this.fileTarget.Location = new Point(33, 54);
            this.fileTarget.Name = "fileTarget";
            this.fileTarget.Size = new Size(46, 17);
            this.fileTarget.TabIndex = 7;
            this.fileTarget.Text = "label1";
            // 
            // FileDownload
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(756, 304);
            this.Controls.Add(this.fileTarget);
            this.Controls.Add(this.labelSpeed);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.labelPerc);
            this.Controls.Add(this.labelDownloaded);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.fileName);
            this.Name = "FileDownload";
            this.Text = "Download UK Elevation Data";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
