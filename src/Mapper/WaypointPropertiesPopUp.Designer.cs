namespace Mapper
{
    partial class WaypointPropertiesPopUp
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
            this.colourLabel = new System.Windows.Forms.Label();
            this.colourButton = new System.Windows.Forms.Button();
            this.symbolLabel = new System.Windows.Forms.Label();
            this.symbolComboBox = new System.Windows.Forms.ComboBox();
            this.showLabelCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // colourLabel
            // 
            this.colourLabel.AutoSize = true;
            this.colourLabel.Location = new System.Drawing.Point(20, 28);
            this.colourLabel.Name = "colourLabel";
            this.colourLabel.Size = new System.Drawing.Size(47, 16);
            this.colourLabel.TabIndex = 0;
            this.colourLabel.Text = "Colour";
            // 
            // colourButton
            // 
            this.colourButton.Location = new System.Drawing.Point(120, 20);
            this.colourButton.Name = "colourButton";
            this.colourButton.Size = new System.Drawing.Size(160, 35);
            this.colourButton.TabIndex = 1;
            this.colourButton.Text = "Choose...";
            this.colourButton.UseVisualStyleBackColor = false;
            this.colourButton.Click += new System.EventHandler(this.colourButton_Click);
            // 
            // symbolLabel
            // 
            this.symbolLabel.AutoSize = true;
            this.symbolLabel.Location = new System.Drawing.Point(20, 75);
            this.symbolLabel.Name = "symbolLabel";
            this.symbolLabel.Size = new System.Drawing.Size(53, 16);
            this.symbolLabel.TabIndex = 2;
            this.symbolLabel.Text = "Symbol";
            // 
            // symbolComboBox
            // 
            this.symbolComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.symbolComboBox.Items.AddRange(new object[] {
            "Circle",
            "Square",
            "Diamond",
            "Star",
            "Triangle",
            "Exclamation",
            "None"});
            this.symbolComboBox.Location = new System.Drawing.Point(120, 72);
            this.symbolComboBox.Name = "symbolComboBox";
            this.symbolComboBox.Size = new System.Drawing.Size(160, 24);
            this.symbolComboBox.TabIndex = 3;
            // 
            // showLabelCheckBox
            // 
            this.showLabelCheckBox.AutoSize = true;
            this.showLabelCheckBox.Location = new System.Drawing.Point(120, 115);
            this.showLabelCheckBox.Name = "showLabelCheckBox";
            this.showLabelCheckBox.Size = new System.Drawing.Size(95, 20);
            this.showLabelCheckBox.TabIndex = 4;
            this.showLabelCheckBox.Text = "Show label";
            this.showLabelCheckBox.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(60, 160);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(100, 35);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(180, 160);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(100, 35);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // WaypointPropertiesPopUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(340, 215);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.showLabelCheckBox);
            this.Controls.Add(this.symbolComboBox);
            this.Controls.Add(this.symbolLabel);
            this.Controls.Add(this.colourButton);
            this.Controls.Add(this.colourLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaypointPropertiesPopUp";
            this.Text = "Waypoint Properties";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label colourLabel;
        private System.Windows.Forms.Button colourButton;
        private System.Windows.Forms.Label symbolLabel;
        private System.Windows.Forms.ComboBox symbolComboBox;
        private System.Windows.Forms.CheckBox showLabelCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
