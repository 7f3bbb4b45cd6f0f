/*
 * Shows a progress window while a separate thread downloads and installs updates through Program.
 * The constructor starts a BackgroundWorker that polls Program's shared byte counters, then starts
 * the thread that runs Program.DownloadUpdates. The worker maps bytes downloaded onto 0–50 and
 * bytes extracted onto 50–100, and it pushes each change to the UI thread with Invoke. At 100 it
 * deletes backups, calls Program.StartMobile and exits the application. Closing the window in any
 * other way, except a Windows shutdown, logs the interruption, deletes the downloads and rolls
 * back.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
namespace telviRo.AutomaticUpdate
{
    public class UpdateForm : Form
    {
        private IContainer components;
        private ProgressBar updateProgressBar;
        private Label updateLabel;
        private BackgroundWorker backgroundWorker1;
        private PictureBox logo;

        public UpdateForm()
        {
            directoryPath = Program.UpdateDirectory;
            InitializeComponent();
            CenterToScreen();
            // Reading Handle creates the window handle, so the worker's Invoke calls can succeed
            // before the form is shown.
            IntPtr handle = Handle;
            backgroundWorker1.RunWorkerAsync();
            Thread updateThread = new Thread(DoUpdates);
            updateThread.Start();
        }
        private String directoryPath = "";

        //download and install updates
        private void DoUpdates()
        {
            Program.DownloadUpdates(Program.strings[1], Program.UpdateDirectory);
        } 

        //updates the progress bar and status text while files are downloaded and installed
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Double totalFileSizeInMb = Program.TotalFileSize;

                //If the total file size is zero then no updates were downloaded
                if (totalFileSizeInMb <= 0)
                {
                    this.Invoke(new Action(() =>
                    {
                        Close();
                    }));
                    return;
                }
                
                int progress = 1;

                this.Invoke(new Action(() =>
                {
                    updateLabel.Text = "Downloading Updates...";
                }));

                //download progress transforms from 0 to 50
                while (progress < 50)
                {
                    Thread.Sleep(10);
                    long currentSizeDownloaded = CurrentDownloadProgress(new DirectoryInfo(directoryPath));
                    // Download maps onto 0–50. For example, 60 of 120 downloaded gives 0.5 × 50 =
                    // 25. The counter and the total must use the same unit.
                    progress = Convert.ToInt32(((double)currentSizeDownloaded / totalFileSizeInMb) * 50);
                    this.Invoke(new Action(() =>
                    {
                        updateProgressBar.Value = progress;
                    }));
                }

                this.Invoke(new Action(() =>
                {
                    updateLabel.Text = "Installing Updates...";
                }));

                //installing progress transforms from 50 to 100
                while (progress < 100)
                {
                    Thread.Sleep(10);
                    long currentSizeExtracted = Program.currentSizeExtracted;
                    // Extraction maps onto 50–100. For example, 30 of 120 extracted gives 1500 /
                    // 120 = 12.5. Convert.ToInt32 rounds half to even, so that is 12, and the bar
                    // shows 62.
                    progress = Convert.ToInt32((50 * currentSizeExtracted) / totalFileSizeInMb) + 50;
                    this.Invoke(new Action(() =>
                    {
                        updateProgressBar.Value = progress;
                    }));
                }

                //wait while it updates the progress bar for the last increment, then Start the program and Close the form 
                while (updateProgressBar.Value != 100)
                {
                    Thread.Sleep(10);
                }
                
                Program.DeleteBackupFiles();
                Program.StartMobile();

                this.Invoke(new Action(() =>
                {
                     Application.Exit();
                }));
            }
            catch (ObjectDisposedException) { }
            catch (Exception exception)
            {
                Program.LogApplicationError(exception);
                MessageBox.Show(exception.Message);
                Program.Rollback();
                Program.Shutdown();
            }
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            updateProgressBar.Value = e.ProgressPercentage;
            Text = e.ProgressPercentage.ToString();
        }

        //get current size of downloaded files in Bytes
        private long CurrentDownloadProgress(DirectoryInfo d)
        {
            return Program.currentSizeDownloaded;
        }

        /// <summary>
        /// Only a close caused by Application.Exit, which the worker calls on success, skips the
        /// cleanup. A Windows shutdown is logged and nothing more. Every other reason counts as a
        /// forced interruption.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.WindowsShutDown)
            {
                Program.LogApplicationError(new Exception("Update Interrupted by Windows Shutdown"));
                return;
            }
            if (e.CloseReason == CloseReason.ApplicationExitCall)
            {
                return;
            }
            Program.LogApplicationError(new Exception("Update Interrupted by forced close"));
            Program.DeleteDownloadedFiles();
            Program.Rollback();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// DoWork is the only worker event wired here. The bar starts at 1, the same value the
        /// worker's progress variable starts at. With ControlBox off, the title bar offers no close
        /// button.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateForm));
            updateProgressBar = new ProgressBar();
            updateLabel = new Label();
            backgroundWorker1 = new BackgroundWorker();
            logo = new PictureBox();
            ((ISupportInitialize)logo).BeginInit();
            SuspendLayout();
            // 
            // updateProgressBar
            // 
            updateProgressBar.Location = new Point(12, 150);
            updateProgressBar.Name = "updateProgressBar";
            updateProgressBar.Size = new Size(257, 22);
            updateProgressBar.TabIndex = 0;
            updateProgressBar.Value = 1;
            // 
            // updateLabel
            // 
            updateLabel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            updateLabel.Location = new Point(12, 122);
            updateLabel.Name = "updateLabel";
            updateLabel.Size = new Size(257, 24);
            updateLabel.TabIndex = 1;
            updateLabel.Text = "Progress";
            updateLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // backgroundWorker1
            // 
            backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            // 
            // logo
            // 
            logo.Image = ((Image)(resources.GetObject("logo.Image")));
            logo.Location = new Point(12, 12);
            logo.Name = "logo";
            logo.Size = new Size(257, 95);
            logo.SizeMode = PictureBoxSizeMode.Zoom;
            logo.TabIndex = 2;
            logo.TabStop = false;
            // 
            // UpdateForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            BackColor = SystemColors.Window;
            ClientSize = new Size(277, 193);
            ControlBox = false;
            Controls.Add(logo);
            Controls.Add(updateLabel);
            Controls.Add(updateProgressBar);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UpdateForm";
            Text = "Updating telviRo...";
            ((ISupportInitialize)logo).EndInit();
            ResumeLayout(false);
        }
    }
}
