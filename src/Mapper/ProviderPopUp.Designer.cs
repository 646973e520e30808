namespace Mapper
{
    partial class ProviderPopUp
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.providersListBox = new System.Windows.Forms.ListBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.clearCacheButton = new System.Windows.Forms.Button();
            this.filePath = new System.Windows.Forms.Label();
            this.selectMapButton = new System.Windows.Forms.Button();
            this.clientKeyLabel = new System.Windows.Forms.Label();
            this.clientKey = new System.Windows.Forms.TextBox();
            this.parmsPanel = new System.Windows.Forms.Panel();
            this.helpButton = new System.Windows.Forms.Button();
            this.clearAllButton = new System.Windows.Forms.Button();
            this.userKeyButton = new System.Windows.Forms.Button();
            this.cacheFile = new System.Windows.Forms.Label();
            this.parmsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(721, 592);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(122, 35);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // providersListBox
            // 
            this.providersListBox.FormattingEnabled = true;
            this.providersListBox.ItemHeight = 16;
            this.providersListBox.Location = new System.Drawing.Point(23, 12);
            this.providersListBox.Name = "providersListBox";
            this.providersListBox.Size = new System.Drawing.Size(666, 276);
            this.providersListBox.TabIndex = 1;
            this.providersListBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.providersListBox_MouseClick);
            this.providersListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.providersListBox_MouseDoubleClick);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(570, 592);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(122, 35);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // clearCacheButton
            // 
            this.clearCacheButton.Location = new System.Drawing.Point(718, 52);
            this.clearCacheButton.Name = "clearCacheButton";
            this.clearCacheButton.Size = new System.Drawing.Size(122, 35);
            this.clearCacheButton.TabIndex = 3;
            this.clearCacheButton.Text = "Clear Cache";
            this.clearCacheButton.UseVisualStyleBackColor = true;
            this.clearCacheButton.Click += new System.EventHandler(this.clearCacheButton_Click);
            // 
            // filePath
            // 
            this.filePath.AutoSize = true;
            this.filePath.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.filePath.Location = new System.Drawing.Point(23, 343);
            this.filePath.Name = "filePath";
            this.filePath.Size = new System.Drawing.Size(56, 18);
            this.filePath.TabIndex = 4;
            this.filePath.Text = "filePath";
            // 
            // selectMapButton
            // 
            this.selectMapButton.Location = new System.Drawing.Point(718, 11);
            this.selectMapButton.Name = "selectMapButton";
            this.selectMapButton.Size = new System.Drawing.Size(122, 35);
            this.selectMapButton.TabIndex = 5;
            this.selectMapButton.Text = "Select Map";
            this.selectMapButton.UseVisualStyleBackColor = true;
            this.selectMapButton.Click += new System.EventHandler(this.selectMapButton_Click);
            // 
            // clientKeyLabel
            // 
            this.clientKeyLabel.AutoSize = true;
            this.clientKeyLabel.Location = new System.Drawing.Point(13, 53);
            this.clientKeyLabel.Name = "clientKeyLabel";
            this.clientKeyLabel.Size = new System.Drawing.Size(66, 17);
            this.clientKeyLabel.TabIndex = 6;
            this.clientKeyLabel.Text = "User Key";
            // 
            // clientKey
            // 
            this.clientKey.Location = new System.Drawing.Point(144, 48);
            this.clientKey.Name = "clientKey";
            this.clientKey.Size = new System.Drawing.Size(522, 22);
            this.clientKey.TabIndex = 9;
            this.clientKey.TextChanged += new System.EventHandler(this.ClientKey_TextChanged);
            // 
            // parmsPanel
            // 
            this.parmsPanel.Controls.Add(this.helpButton);
            this.parmsPanel.Controls.Add(this.clientKeyLabel);
            this.parmsPanel.Controls.Add(this.clientKey);
            this.parmsPanel.Location = new System.Drawing.Point(23, 388);
            this.parmsPanel.Name = "parmsPanel";
            this.parmsPanel.Size = new System.Drawing.Size(691, 178);
            this.parmsPanel.TabIndex = 12;
            // 
            // helpButton
            // 
            this.helpButton.ForeColor = System.Drawing.Color.Red;
            this.helpButton.Location = new System.Drawing.Point(16, 3);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(68, 34);
            this.helpButton.TabIndex = 12;
            this.helpButton.Text = "Help";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // clearAllButton
            // 
            this.clearAllButton.Location = new System.Drawing.Point(718, 93);
            this.clearAllButton.Name = "clearAllButton";
            this.clearAllButton.Size = new System.Drawing.Size(122, 35);
            this.clearAllButton.TabIndex = 13;
            this.clearAllButton.Text = "Clear All Caches";
            this.clearAllButton.UseVisualStyleBackColor = true;
            this.clearAllButton.Click += new System.EventHandler(this.clearAllButton_Click);
            // 
            // userKeyButton
            // 
            this.userKeyButton.Location = new System.Drawing.Point(26, 592);
            this.userKeyButton.Name = "userKeyButton";
            this.userKeyButton.Size = new System.Drawing.Size(141, 35);
            this.userKeyButton.TabIndex = 14;
            this.userKeyButton.Text = "Change User Key";
            this.userKeyButton.UseVisualStyleBackColor = true;
            this.userKeyButton.Click += new System.EventHandler(this.userKeyButton_Click);
            // 
            // cacheFile
            // 
            this.cacheFile.AutoSize = true;
            this.cacheFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cacheFile.Location = new System.Drawing.Point(23, 312);
            this.cacheFile.Name = "cacheFile";
            this.cacheFile.Size = new System.Drawing.Size(71, 18);
            this.cacheFile.TabIndex = 15;
            this.cacheFile.Text = "cacheFile";
            // 
            // ProviderPopUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(871, 651);
            this.Controls.Add(this.cacheFile);
            this.Controls.Add(this.userKeyButton);
            this.Controls.Add(this.clearAllButton);
            this.Controls.Add(this.parmsPanel);
            this.Controls.Add(this.selectMapButton);
            this.Controls.Add(this.filePath);
            this.Controls.Add(this.clearCacheButton);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.providersListBox);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProviderPopUp";
            this.Text = "Map Providers";
            this.Load += new System.EventHandler(this.ProviderPopUp_Load);
            this.parmsPanel.ResumeLayout(false);
            this.parmsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ListBox providersListBox;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button clearCacheButton;
        private System.Windows.Forms.Label filePath;
        private System.Windows.Forms.Button selectMapButton;
        private System.Windows.Forms.Label clientKeyLabel;
        private System.Windows.Forms.TextBox clientKey;
        private System.Windows.Forms.Panel parmsPanel;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.Button clearAllButton;
        private System.Windows.Forms.Button userKeyButton;
        private System.Windows.Forms.Label cacheFile;
    }
}
