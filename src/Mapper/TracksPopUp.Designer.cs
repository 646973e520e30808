namespace Mapper
{
    partial class TracksPopUp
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
            this.label1 = new System.Windows.Forms.Label();
            this.tracksDir = new System.Windows.Forms.TextBox();
            this.directoryPickButton = new System.Windows.Forms.Button();
            this.tracksListBox = new System.Windows.Forms.ListBox();
            this.hideButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.propertiesButton = new System.Windows.Forms.Button();
            this.trackInfo = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.gotoButton = new System.Windows.Forms.Button();
            this.showAllButton = new System.Windows.Forms.Button();
            this.hideAllButton = new System.Windows.Forms.Button();
            this.defaultColourButton = new System.Windows.Forms.Button();
            this.convertButton = new System.Windows.Forms.Button();
            this.renameButton = new System.Windows.Forms.Button();
            this.shareButton = new System.Windows.Forms.Button();
            this.pullButton = new System.Windows.Forms.Button();
            this.pushButton = new System.Windows.Forms.Button();
            this.loadButton = new System.Windows.Forms.Button();
            this.refreshButton = new System.Windows.Forms.Button();
            this.readSubdirs = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Tracks Directory";
            // 
            // tracksDir
            // 
            this.tracksDir.Location = new System.Drawing.Point(182, 24);
            this.tracksDir.Name = "tracksDir";
            this.tracksDir.ReadOnly = true;
            this.tracksDir.Size = new System.Drawing.Size(378, 22);
            this.tracksDir.TabIndex = 1;
            // 
            // directoryPickButton
            //
            this.directoryPickButton.Location = new System.Drawing.Point(654, 25);
            this.directoryPickButton.Name = "directoryPickButton";
            this.directoryPickButton.Size = new System.Drawing.Size(194, 35);
            this.directoryPickButton.TabIndex = 2;
            this.directoryPickButton.Text = "Pick Directory";
            this.directoryPickButton.UseVisualStyleBackColor = true;
            this.directoryPickButton.Click += new System.EventHandler(this.directoryPickButton_Click);
            // 
            // tracksListBox
            // 
            this.tracksListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tracksListBox.FormattingEnabled = true;
            this.tracksListBox.ItemHeight = 16;
            this.tracksListBox.Location = new System.Drawing.Point(27, 127);
            this.tracksListBox.Name = "tracksListBox";
            this.tracksListBox.Size = new System.Drawing.Size(603, 388);
            this.tracksListBox.TabIndex = 3;
            this.tracksListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(tracksListBox_DrawItem);
            this.tracksListBox.SelectedIndexChanged += new System.EventHandler(this.tracksListBox_SelectedIndexChanged);
            this.tracksListBox.DoubleClick += new System.EventHandler(this.TracksListBox_DoubleClick);
            // 
            // hideButton
            // 
            this.hideButton.Location = new System.Drawing.Point(654, 211);
            this.hideButton.Name = "hideButton";
            this.hideButton.Size = new System.Drawing.Size(194, 35);
            this.hideButton.TabIndex = 4;
            this.hideButton.Text = "Hide";
            this.hideButton.UseVisualStyleBackColor = true;
            this.hideButton.Click += new System.EventHandler(this.hideButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Location = new System.Drawing.Point(654, 252);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(194, 35);
            this.deleteButton.TabIndex = 6;
            this.deleteButton.Text = "Delete";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // propertiesButton
            // 
            this.propertiesButton.Location = new System.Drawing.Point(654, 169);
            this.propertiesButton.Name = "propertiesButton";
            this.propertiesButton.Size = new System.Drawing.Size(194, 35);
            this.propertiesButton.TabIndex = 7;
            this.propertiesButton.Text = "Colour && Width";
            this.propertiesButton.UseVisualStyleBackColor = true;
            this.propertiesButton.Click += new System.EventHandler(this.propertiesButton_Click);
            // 
            // trackInfo
            // 
            this.trackInfo.AutoSize = true;
            this.trackInfo.Location = new System.Drawing.Point(30, 518);
            this.trackInfo.Name = "trackInfo";
            this.trackInfo.Size = new System.Drawing.Size(0, 16);
            this.trackInfo.TabIndex = 10;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(501, 545);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(128, 35);
            this.okButton.TabIndex = 11;
            this.okButton.Text = "Close";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // gotoButton
            // 
            this.gotoButton.Location = new System.Drawing.Point(270, 545);
            this.gotoButton.Name = "gotoButton";
            this.gotoButton.Size = new System.Drawing.Size(128, 35);
            this.gotoButton.TabIndex = 12;
            this.gotoButton.Text = "Goto Track";
            this.gotoButton.UseVisualStyleBackColor = true;
            this.gotoButton.Click += new System.EventHandler(this.gotoButton_Click);
            // 
            // showAllButton
            // 
            this.showAllButton.Location = new System.Drawing.Point(493, 70);
            this.showAllButton.Name = "showAllButton";
            this.showAllButton.Size = new System.Drawing.Size(135, 35);
            this.showAllButton.TabIndex = 19;
            this.showAllButton.Text = "Show All Tracks";
            this.showAllButton.UseVisualStyleBackColor = true;
            this.showAllButton.Click += new System.EventHandler(this.ShowAllButton_Click);
            // 
            // hideAllButton
            // 
            this.hideAllButton.Location = new System.Drawing.Point(324, 70);
            this.hideAllButton.Name = "hideAllButton";
            this.hideAllButton.Size = new System.Drawing.Size(135, 35);
            this.hideAllButton.TabIndex = 18;
            this.hideAllButton.Text = "Hide All Tracks";
            this.hideAllButton.UseVisualStyleBackColor = true;
            this.hideAllButton.Click += new System.EventHandler(this.HideAllButton_Click);
            // 
            // defaultColourButton
            // 
            this.defaultColourButton.Location = new System.Drawing.Point(155, 70);
            this.defaultColourButton.Name = "defaultColourButton";
            this.defaultColourButton.Size = new System.Drawing.Size(135, 35);
            this.defaultColourButton.TabIndex = 17;
            this.defaultColourButton.Text = "Default Colour";
            this.defaultColourButton.UseVisualStyleBackColor = true;
            this.defaultColourButton.Click += new System.EventHandler(this.DefaultColourButton_Click);
            // 
            // convertButton
            // 
            this.convertButton.Location = new System.Drawing.Point(654, 295);
            this.convertButton.Name = "convertButton";
            this.convertButton.Size = new System.Drawing.Size(194, 35);
            this.convertButton.TabIndex = 20;
            this.convertButton.Text = "Convert to Route";
            this.convertButton.UseVisualStyleBackColor = true;
            this.convertButton.Click += new System.EventHandler(this.ConvertButton_Click);
            // 
            // renameButton
            // 
            this.renameButton.Location = new System.Drawing.Point(654, 127);
            this.renameButton.Name = "renameButton";
            this.renameButton.Size = new System.Drawing.Size(194, 35);
            this.renameButton.TabIndex = 21;
            this.renameButton.Text = "Rename";
            this.renameButton.UseVisualStyleBackColor = true;
            this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
            // 
            // shareButton
            // 
            this.shareButton.Enabled = false;
            this.shareButton.Location = new System.Drawing.Point(654, 377);
            this.shareButton.Name = "shareButton";
            this.shareButton.Size = new System.Drawing.Size(194, 35);
            this.shareButton.TabIndex = 22;
            this.shareButton.Text = "Share Track";
            this.shareButton.UseVisualStyleBackColor = true;
            this.shareButton.Click += new System.EventHandler(this.shareButton_Click);
            // 
            // pullButton
            // 
            this.pullButton.Location = new System.Drawing.Point(654, 459);
            this.pullButton.Name = "pullButton";
            this.pullButton.Size = new System.Drawing.Size(194, 35);
            this.pullButton.TabIndex = 24;
            this.pullButton.Text = "Pull Track";
            this.pullButton.UseVisualStyleBackColor = true;
            this.pullButton.Click += new System.EventHandler(this.pullButton_Click);
            // 
            // pushButton
            // 
            this.pushButton.Location = new System.Drawing.Point(654, 418);
            this.pushButton.Name = "pushButton";
            this.pushButton.Size = new System.Drawing.Size(194, 35);
            this.pushButton.TabIndex = 23;
            this.pushButton.Text = "Push Track";
            this.pushButton.UseVisualStyleBackColor = true;
            this.pushButton.Click += new System.EventHandler(this.pushButton_Click);
            // 
            // loadButton
            // 
            this.loadButton.Location = new System.Drawing.Point(654, 336);
            this.loadButton.Name = "loadButton";
            this.loadButton.Size = new System.Drawing.Size(194, 35);
            this.loadButton.TabIndex = 25;
            this.loadButton.Text = "Load";
            this.loadButton.UseVisualStyleBackColor = true;
            this.loadButton.Click += new System.EventHandler(this.loadButton_Click);
            // 
            // refreshButton
            // 
            this.refreshButton.Location = new System.Drawing.Point(33, 545);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(134, 35);
            this.refreshButton.TabIndex = 27;
            this.refreshButton.Text = "Refresh";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // readSubdirs
            // 
            this.readSubdirs.AutoSize = true;
            this.readSubdirs.Location = new System.Drawing.Point(566, 26);
            this.readSubdirs.Name = "readSubdirs";
            this.readSubdirs.Size = new System.Drawing.Size(82, 20);
            this.readSubdirs.TabIndex = 30;
            this.readSubdirs.Text = "Subdirs?";
            this.readSubdirs.UseVisualStyleBackColor = true;
            this.readSubdirs.CheckedChanged += new System.EventHandler(this.readSubdirs_CheckedChanged);
            // 
            // TracksPopUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(872, 593);
            this.Controls.Add(this.readSubdirs);
            this.Controls.Add(this.refreshButton);
            this.Controls.Add(this.loadButton);
            this.Controls.Add(this.pullButton);
            this.Controls.Add(this.pushButton);
            this.Controls.Add(this.shareButton);
            this.Controls.Add(this.renameButton);
            this.Controls.Add(this.convertButton);
            this.Controls.Add(this.showAllButton);
            this.Controls.Add(this.hideAllButton);
            this.Controls.Add(this.defaultColourButton);
            this.Controls.Add(this.gotoButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.trackInfo);
            this.Controls.Add(this.propertiesButton);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.hideButton);
            this.Controls.Add(this.tracksListBox);
            this.Controls.Add(this.directoryPickButton);
            this.Controls.Add(this.tracksDir);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TracksPopUp";
            this.Text = "Tracks";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tracksDir;
        private System.Windows.Forms.Button directoryPickButton;
        private System.Windows.Forms.ListBox tracksListBox;
        private System.Windows.Forms.Button hideButton;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.Button propertiesButton;
        private System.Windows.Forms.Label trackInfo;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button gotoButton;
        private System.Windows.Forms.Button showAllButton;
        private System.Windows.Forms.Button hideAllButton;
        private System.Windows.Forms.Button defaultColourButton;
        private System.Windows.Forms.Button convertButton;
        private System.Windows.Forms.Button renameButton;
        private System.Windows.Forms.Button shareButton;
        private System.Windows.Forms.Button pullButton;
        private System.Windows.Forms.Button pushButton;
        private System.Windows.Forms.Button loadButton;
        private System.Windows.Forms.Button refreshButton;
        private System.Windows.Forms.CheckBox readSubdirs;
    }
}
