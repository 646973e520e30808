namespace Mapper
{
    partial class OpenRouteServicePopUp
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
            this.okButton = new System.Windows.Forms.Button();
            this.quitButton = new System.Windows.Forms.Button();
            this.routeTypeListBox = new System.Windows.Forms.ListBox();
            this.preferencesListBox = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Route Type";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(55, 198);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(100, 35);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // quitButton
            // 
            this.quitButton.Location = new System.Drawing.Point(195, 198);
            this.quitButton.Name = "quitButton";
            this.quitButton.Size = new System.Drawing.Size(100, 35);
            this.quitButton.TabIndex = 3;
            this.quitButton.Text = "Quit";
            this.quitButton.UseVisualStyleBackColor = true;
            this.quitButton.Click += new System.EventHandler(this.quitButton_Click);
            // 
            // routeTypeListBox
            // 
            this.routeTypeListBox.FormattingEnabled = true;
            this.routeTypeListBox.ItemHeight = 16;
            this.routeTypeListBox.Items.AddRange(new object[] {
            "driving-car",
            "cycling-regular",
            "foot-walking",
            "wheelchair"});
            this.routeTypeListBox.Location = new System.Drawing.Point(125, 25);
            this.routeTypeListBox.Name = "routeTypeListBox";
            this.routeTypeListBox.Size = new System.Drawing.Size(201, 68);
            this.routeTypeListBox.TabIndex = 24;
            this.routeTypeListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.routeTypeListBox_MouseDoubleClick);
            // 
            // preferencesListBox
            // 
            this.preferencesListBox.FormattingEnabled = true;
            this.preferencesListBox.ItemHeight = 16;
            this.preferencesListBox.Items.AddRange(new object[] {
            "fastest",
            "shortest",
            "recommended"});
            this.preferencesListBox.Location = new System.Drawing.Point(125, 108);
            this.preferencesListBox.Name = "preferencesListBox";
            this.preferencesListBox.Size = new System.Drawing.Size(201, 52);
            this.preferencesListBox.TabIndex = 26;
            this.preferencesListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.preferencesListBox_MouseDoubleClick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 108);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 17);
            this.label2.TabIndex = 25;
            this.label2.Text = "Preferences";
            // 
            // OpenRouteServicePopUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(357, 261);
            this.Controls.Add(this.preferencesListBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.routeTypeListBox);
            this.Controls.Add(this.quitButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenRouteServicePopUp";
            this.Text = "Route Plan";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button quitButton;
        private System.Windows.Forms.ListBox routeTypeListBox;
        private System.Windows.Forms.ListBox preferencesListBox;
        private System.Windows.Forms.Label label2;
    }
}
