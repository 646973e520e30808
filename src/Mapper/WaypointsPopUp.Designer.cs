namespace Mapper
{
    partial class WaypointsPopUp
    {
        private System.ComponentModel.IContainer components = null;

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
            this.label1 = new System.Windows.Forms.Label();
            this.waypointsDir = new System.Windows.Forms.TextBox();
            this.directoryPickButton = new System.Windows.Forms.Button();
            this.waypointsListBox = new System.Windows.Forms.ListBox();
            this.hideButton = new System.Windows.Forms.Button();
            this.lockButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.propertiesButton = new System.Windows.Forms.Button();
            this.waypointInfo = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.gotoButton = new System.Windows.Forms.Button();
            this.hideAllButton = new System.Windows.Forms.Button();
            this.lockAllButton = new System.Windows.Forms.Button();
            this.unlockAllButton = new System.Windows.Forms.Button();
            this.showAllButton = new System.Windows.Forms.Button();
            this.renameButton = new System.Windows.Forms.Button();
            this.shareButton = new System.Windows.Forms.Button();
            this.packageButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.searchText = new System.Windows.Forms.TextBox();
            this.defaultColourButton = new System.Windows.Forms.Button();
            this.loadButton = new System.Windows.Forms.Button();
            this.pullButton = new System.Windows.Forms.Button();
            this.refreshButton = new System.Windows.Forms.Button();
            this.readSubdirs = new System.Windows.Forms.CheckBox();
            this.countryButton = new System.Windows.Forms.Button();
            this.pushButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Waypoints Directory";
            // 
            // waypointsDir
            // 
            this.waypointsDir.Location = new System.Drawing.Point(182, 24);
            this.waypointsDir.Name = "waypointsDir";
            this.waypointsDir.ReadOnly = true;
            this.waypointsDir.Size = new System.Drawing.Size(387, 22);
            this.waypointsDir.TabIndex = 1;
            // 
            // directoryPickButton
            // 
            this.directoryPickButton.Location = new System.Drawing.Point(663, 17);
            this.directoryPickButton.Name = "directoryPickButton";
            this.directoryPickButton.Size = new System.Drawing.Size(134, 35);
            this.directoryPickButton.TabIndex = 2;
            this.directoryPickButton.Text = "Pick Directory";
            this.directoryPickButton.UseVisualStyleBackColor = true;
            this.directoryPickButton.Click += new System.EventHandler(this.directoryPickButton_Click);
            // 
            // waypointsListBox
            // 
            this.waypointsListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.waypointsListBox.FormattingEnabled = true;
            this.waypointsListBox.ItemHeight = 16;
            this.waypointsListBox.Location = new System.Drawing.Point(26, 162);
            this.waypointsListBox.Name = "waypointsListBox";
            this.waypointsListBox.Size = new System.Drawing.Size(604, 372);
            this.waypointsListBox.TabIndex = 3;
            this.waypointsListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.waypointsListBox_DrawItem);
            this.waypointsListBox.SelectedIndexChanged += new System.EventHandler(this.waypointsListBox_SelectedIndexChanged);
            this.waypointsListBox.DoubleClick += new System.EventHandler(this.WaypointsListBox_DoubleClick);
            // 
            // hideButton
            // 
            this.hideButton.Location = new System.Drawing.Point(663, 247);
            this.hideButton.Name = "hideButton";
            this.hideButton.Size = new System.Drawing.Size(194, 35);
            this.hideButton.TabIndex = 4;
            this.hideButton.Text = "Hide";
            this.hideButton.UseVisualStyleBackColor = true;
            this.hideButton.Click += new System.EventHandler(this.hideButton_Click);
            // 
            // lockButton
            // 
            this.lockButton.Location = new System.Drawing.Point(663, 289);
            this.lockButton.Name = "lockButton";
            this.lockButton.Size = new System.Drawing.Size(194, 35);
            this.lockButton.TabIndex = 5;
            this.lockButton.Text = "Lock";
            this.lockButton.UseVisualStyleBackColor = true;
            this.lockButton.Click += new System.EventHandler(this.lockButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Location = new System.Drawing.Point(663, 331);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(194, 35);
            this.deleteButton.TabIndex = 6;
            this.deleteButton.Text = "Delete";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // propertiesButton
            // 
            this.propertiesButton.Location = new System.Drawing.Point(663, 205);
            this.propertiesButton.Name = "propertiesButton";
            this.propertiesButton.Size = new System.Drawing.Size(194, 35);
            this.propertiesButton.TabIndex = 7;
            this.propertiesButton.Text = "Properties";
            this.propertiesButton.UseVisualStyleBackColor = true;
            this.propertiesButton.Click += new System.EventHandler(this.propertiesButton_Click);
            // 
            // waypointInfo
            // 
            this.waypointInfo.AutoSize = true;
            this.waypointInfo.Location = new System.Drawing.Point(27, 545);
            this.waypointInfo.Name = "waypointInfo";
            this.waypointInfo.Size = new System.Drawing.Size(42, 16);
            this.waypointInfo.TabIndex = 10;
            this.waypointInfo.Text = "vvvvv";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(495, 575);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(134, 35);
            this.okButton.TabIndex = 11;
            this.okButton.Text = "Close";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // gotoButton
            // 
            this.gotoButton.Location = new System.Drawing.Point(261, 576);
            this.gotoButton.Name = "gotoButton";
            this.gotoButton.Size = new System.Drawing.Size(134, 35);
            this.gotoButton.TabIndex = 12;
            this.gotoButton.Text = "Goto Waypoint";
            this.gotoButton.UseVisualStyleBackColor = true;
            this.gotoButton.Click += new System.EventHandler(this.gotoButton_Click);
            // 
            // hideAllButton
            // 
            this.hideAllButton.Location = new System.Drawing.Point(339, 68);
            this.hideAllButton.Name = "hideAllButton";
            this.hideAllButton.Size = new System.Drawing.Size(135, 35);
            this.hideAllButton.TabIndex = 14;
            this.hideAllButton.Text = "Hide All Waypoints";
            this.hideAllButton.UseVisualStyleBackColor = true;
            this.hideAllButton.Click += new System.EventHandler(this.HideAllButton_Click);
            // 
            // lockAllButton
            // 
            this.lockAllButton.Location = new System.Drawing.Point(339, 109);
            this.lockAllButton.Name = "lockAllButton";
            this.lockAllButton.Size = new System.Drawing.Size(135, 35);
            this.lockAllButton.TabIndex = 15;
            this.lockAllButton.Text = "Lock All Waypoints";
            this.lockAllButton.UseVisualStyleBackColor = true;
            this.lockAllButton.Click += new System.EventHandler(this.LockAllButton_Click);
            // 
            // unlockAllButton
            // 
            this.unlockAllButton.Location = new System.Drawing.Point(496, 109);
            this.unlockAllButton.Name = "unlockAllButton";
            this.unlockAllButton.Size = new System.Drawing.Size(135, 35);
            this.unlockAllButton.TabIndex = 17;
            this.unlockAllButton.Text = "Unlock All Waypoints";
            this.unlockAllButton.UseVisualStyleBackColor = true;
            this.unlockAllButton.Click += new System.EventHandler(this.UnlockAllButton_Click);
            // 
            // showAllButton
            // 
            this.showAllButton.Location = new System.Drawing.Point(496, 68);
            this.showAllButton.Name = "showAllButton";
            this.showAllButton.Size = new System.Drawing.Size(135, 35);
            this.showAllButton.TabIndex = 16;
            this.showAllButton.Text = "Show All Waypoints";
            this.showAllButton.UseVisualStyleBackColor = true;
            this.showAllButton.Click += new System.EventHandler(this.ShowAllButton_Click);
            // 
            // renameButton
            // 
            this.renameButton.Location = new System.Drawing.Point(663, 163);
            this.renameButton.Name = "renameButton";
            this.renameButton.Size = new System.Drawing.Size(194, 39);
            this.renameButton.TabIndex = 18;
            this.renameButton.Text = "Rename";
            this.renameButton.UseVisualStyleBackColor = true;
            this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
            // 
            // shareButton
            // 
            this.shareButton.Location = new System.Drawing.Point(664, 499);
            this.shareButton.Name = "shareButton";
            this.shareButton.Size = new System.Drawing.Size(194, 35);
            this.shareButton.TabIndex = 19;
            this.shareButton.Text = "Share";
            this.shareButton.UseVisualStyleBackColor = true;
            this.shareButton.Click += new System.EventHandler(this.shareButton_Click);
            // 
            // packageButton
            // 
            this.packageButton.Location = new System.Drawing.Point(664, 545);
            this.packageButton.Name = "packageButton";
            this.packageButton.Size = new System.Drawing.Size(194, 35);
            this.packageButton.TabIndex = 20;
            this.packageButton.Text = "Package";
            this.packageButton.UseVisualStyleBackColor = true;
            this.packageButton.Click += new System.EventHandler(this.packageButton_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(27, 86);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 16);
            this.label2.TabIndex = 21;
            this.label2.Text = "Search";
            // 
            // searchText
            // 
            this.searchText.Location = new System.Drawing.Point(30, 122);
            this.searchText.Name = "searchText";
            this.searchText.Size = new System.Drawing.Size(261, 22);
            this.searchText.TabIndex = 22;
            this.searchText.TextChanged += new System.EventHandler(this.searchText_TextChanged);
            // 
            // defaultColourButton
            // 
            this.defaultColourButton.Location = new System.Drawing.Point(182, 68);
            this.defaultColourButton.Name = "defaultColourButton";
            this.defaultColourButton.Size = new System.Drawing.Size(135, 35);
            this.defaultColourButton.TabIndex = 23;
            this.defaultColourButton.Text = "Default Colour";
            this.defaultColourButton.UseVisualStyleBackColor = true;
            this.defaultColourButton.Click += new System.EventHandler(this.defaultColourButton_Click);
            // 
            // loadButton
            // 
            this.loadButton.Location = new System.Drawing.Point(663, 372);
            this.loadButton.Name = "loadButton";
            this.loadButton.Size = new System.Drawing.Size(194, 35);
            this.loadButton.TabIndex = 24;
            this.loadButton.Text = "Load";
            this.loadButton.UseVisualStyleBackColor = true;
            this.loadButton.Click += new System.EventHandler(this.loadButton_Click);
            // 
            // pullButton
            // 
            this.pullButton.Location = new System.Drawing.Point(663, 417);
            this.pullButton.Name = "pullButton";
            this.pullButton.Size = new System.Drawing.Size(194, 35);
            this.pullButton.TabIndex = 25;
            this.pullButton.Text = "Pull Waypoints";
            this.pullButton.UseVisualStyleBackColor = true;
            this.pullButton.Click += new System.EventHandler(this.pullButton_Click);
            // 
            // refreshButton
            // 
            this.refreshButton.Location = new System.Drawing.Point(27, 576);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(134, 35);
            this.refreshButton.TabIndex = 26;
            this.refreshButton.Text = "Refresh";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // readSubdirs
            // 
            this.readSubdirs.AutoSize = true;
            this.readSubdirs.Location = new System.Drawing.Point(575, 23);
            this.readSubdirs.Name = "readSubdirs";
            this.readSubdirs.Size = new System.Drawing.Size(82, 20);
            this.readSubdirs.TabIndex = 31;
            this.readSubdirs.Text = "Subdirs?";
            this.readSubdirs.UseVisualStyleBackColor = true;
            this.readSubdirs.CheckedChanged += new System.EventHandler(this.readSubdirs_CheckedChanged);
            // 
            // countryButton
            // 
            this.countryButton.Location = new System.Drawing.Point(663, 586);
            this.countryButton.Name = "countryButton";
            this.countryButton.Size = new System.Drawing.Size(194, 35);
            this.countryButton.TabIndex = 32;
            this.countryButton.Text = "Add Country";
            this.countryButton.UseVisualStyleBackColor = true;
            this.countryButton.Click += new System.EventHandler(this.countryButton_Click);
            // 
            // pushButton
            // 
            this.pushButton.Location = new System.Drawing.Point(663, 458);
            this.pushButton.Name = "pushButton";
            this.pushButton.Size = new System.Drawing.Size(194, 35);
            this.pushButton.TabIndex = 33;
            this.pushButton.Text = "Push Waypoints";
            this.pushButton.UseVisualStyleBackColor = true;
            this.pushButton.Click += new System.EventHandler(this.pushButton_Click);
            // 
            // WaypointsPopUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(870, 623);
            this.Controls.Add(this.pushButton);
            this.Controls.Add(this.countryButton);
            this.Controls.Add(this.readSubdirs);
            this.Controls.Add(this.refreshButton);
            this.Controls.Add(this.pullButton);
            this.Controls.Add(this.loadButton);
            this.Controls.Add(this.defaultColourButton);
            this.Controls.Add(this.searchText);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.packageButton);
            this.Controls.Add(this.shareButton);
            this.Controls.Add(this.renameButton);
            this.Controls.Add(this.unlockAllButton);
            this.Controls.Add(this.showAllButton);
            this.Controls.Add(this.lockAllButton);
            this.Controls.Add(this.hideAllButton);
            this.Controls.Add(this.gotoButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.waypointInfo);
            this.Controls.Add(this.propertiesButton);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.lockButton);
            this.Controls.Add(this.hideButton);
            this.Controls.Add(this.waypointsListBox);
            this.Controls.Add(this.directoryPickButton);
            this.Controls.Add(this.waypointsDir);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaypointsPopUp";
            this.Text = "Waypoints";
            this.Shown += new System.EventHandler(this.WaypointsPopUp_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox waypointsDir;
        private System.Windows.Forms.Button directoryPickButton;
        private System.Windows.Forms.ListBox waypointsListBox;
        private System.Windows.Forms.Button hideButton;
        private System.Windows.Forms.Button lockButton;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.Button propertiesButton;
        private System.Windows.Forms.Label waypointInfo;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button gotoButton;
        private System.Windows.Forms.Button hideAllButton;
        private System.Windows.Forms.Button lockAllButton;
        private System.Windows.Forms.Button unlockAllButton;
        private System.Windows.Forms.Button showAllButton;
        private System.Windows.Forms.Button renameButton;
        private System.Windows.Forms.Button shareButton;
        private System.Windows.Forms.Button packageButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox searchText;
        private System.Windows.Forms.Button defaultColourButton;
        private System.Windows.Forms.Button loadButton;
        private System.Windows.Forms.Button pullButton;
        private System.Windows.Forms.Button refreshButton;
        private System.Windows.Forms.CheckBox readSubdirs;
        private System.Windows.Forms.Button countryButton;
        private System.Windows.Forms.Button pushButton;
    }
}
