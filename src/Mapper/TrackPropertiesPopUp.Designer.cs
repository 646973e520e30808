namespace Mapper
{
    partial class TrackPropertiesPopUp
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
            this.widthLabel = new System.Windows.Forms.Label();
            this.widthUpDown = new System.Windows.Forms.NumericUpDown();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.widthUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // colourLabel
            // 
            this.colourLabel.AutoSize = true;
            this.colourLabel.Location = new System.Drawing.Point(20, 25);
            this.colourLabel.Name = "colourLabel";
            this.colourLabel.Size = new System.Drawing.Size(48, 16);
            this.colourLabel.TabIndex = 0;
            this.colourLabel.Text = "Colour";
            // 
            // colourButton
            // 
            this.colourButton.Location = new System.Drawing.Point(100, 18);
            this.colourButton.Name = "colourButton";
            this.colourButton.Size = new System.Drawing.Size(100, 30);
            this.colourButton.TabIndex = 1;
            this.colourButton.Click += new System.EventHandler(this.colourButton_Click);
            // 
            // widthLabel
            // 
            this.widthLabel.AutoSize = true;
            this.widthLabel.Location = new System.Drawing.Point(20, 70);
            this.widthLabel.Name = "widthLabel";
            this.widthLabel.Size = new System.Drawing.Size(42, 16);
            this.widthLabel.TabIndex = 2;
            this.widthLabel.Text = "Width";
            // 
            // widthUpDown
            // 
            this.widthUpDown.Location = new System.Drawing.Point(100, 68);
            this.widthUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.widthUpDown.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.widthUpDown.Name = "widthUpDown";
            this.widthUpDown.Size = new System.Drawing.Size(100, 22);
            this.widthUpDown.TabIndex = 3;
            this.widthUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(20, 120);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(100, 35);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(160, 120);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(100, 35);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // TrackPropertiesPopUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(290, 175);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.widthUpDown);
            this.Controls.Add(this.widthLabel);
            this.Controls.Add(this.colourButton);
            this.Controls.Add(this.colourLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TrackPropertiesPopUp";
            this.Text = "Track Properties";
            ((System.ComponentModel.ISupportInitialize)(this.widthUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label colourLabel;
        private System.Windows.Forms.Button colourButton;
        private System.Windows.Forms.Label widthLabel;
        private System.Windows.Forms.NumericUpDown widthUpDown;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
