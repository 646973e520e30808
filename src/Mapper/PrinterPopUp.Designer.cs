namespace Mapper
{
    partial class PrinterPopUp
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
            this.printerComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pageSettingsButton = new System.Windows.Forms.Button();
            this.portrait = new System.Windows.Forms.RadioButton();
            this.orientation = new System.Windows.Forms.GroupBox();
            this.landscape = new System.Windows.Forms.RadioButton();
            this.scale = new System.Windows.Forms.GroupBox();
            this.scale12k = new System.Windows.Forms.RadioButton();
            this.scaleOther = new System.Windows.Forms.RadioButton();
            this.scale50k = new System.Windows.Forms.RadioButton();
            this.scale25k = new System.Windows.Forms.RadioButton();
            this.paperSize = new System.Windows.Forms.GroupBox();
            this.a4 = new System.Windows.Forms.RadioButton();
            this.a3 = new System.Windows.Forms.RadioButton();
            this.saveButton = new System.Windows.Forms.Button();
            this.paperType = new System.Windows.Forms.GroupBox();
            this.photographic = new System.Windows.Forms.RadioButton();
            this.plain = new System.Windows.Forms.RadioButton();
            this.printPreview = new System.Windows.Forms.CheckBox();
            this.printerScale = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.orientation.SuspendLayout();
            this.scale.SuspendLayout();
            this.paperSize.SuspendLayout();
            this.paperType.SuspendLayout();
            this.SuspendLayout();
            // 
            // printerComboBox
            // 
            this.printerComboBox.FormattingEnabled = true;
            this.printerComboBox.Location = new System.Drawing.Point(130, 43);
            this.printerComboBox.Name = "printerComboBox";
            this.printerComboBox.Size = new System.Drawing.Size(384, 24);
            this.printerComboBox.TabIndex = 0;
            this.printerComboBox.SelectedIndexChanged += new System.EventHandler(this.PrinterComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(26, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "Printer";
            // 
            // pageSettingsButton
            // 
            this.pageSettingsButton.Location = new System.Drawing.Point(394, 81);
            this.pageSettingsButton.Name = "pageSettingsButton";
            this.pageSettingsButton.Size = new System.Drawing.Size(120, 35);
            this.pageSettingsButton.TabIndex = 2;
            this.pageSettingsButton.Text = "Page Settings";
            this.pageSettingsButton.UseVisualStyleBackColor = true;
            this.pageSettingsButton.Click += new System.EventHandler(this.PageSettingsButton_Click);
            // 
            // portrait
            // 
            this.portrait.AutoSize = true;
            this.portrait.Location = new System.Drawing.Point(22, 21);
            this.portrait.Name = "portrait";
            this.portrait.Size = new System.Drawing.Size(75, 21);
            this.portrait.TabIndex = 6;
            this.portrait.TabStop = true;
            this.portrait.Text = "Portrait";
            this.portrait.UseVisualStyleBackColor = true;
            // 
            // orientation
            // 
            this.orientation.Controls.Add(this.landscape);
            this.orientation.Controls.Add(this.portrait);
            this.orientation.Location = new System.Drawing.Point(130, 263);
            this.orientation.Name = "orientation";
            this.orientation.Size = new System.Drawing.Size(177, 96);
            this.orientation.TabIndex = 7;
            this.orientation.TabStop = false;
            // 
            // landscape
            // 
            this.landscape.AutoSize = true;
            this.landscape.Location = new System.Drawing.Point(22, 48);
            this.landscape.Name = "landscape";
            this.landscape.Size = new System.Drawing.Size(99, 21);
            this.landscape.TabIndex = 7;
            this.landscape.TabStop = true;
            this.landscape.Text = "Landscape";
            this.landscape.UseVisualStyleBackColor = true;
            // 
            // scale
            // 
            this.scale.Controls.Add(this.scale12k);
            this.scale.Controls.Add(this.scaleOther);
            this.scale.Controls.Add(this.scale50k);
            this.scale.Controls.Add(this.scale25k);
            this.scale.Location = new System.Drawing.Point(130, 365);
            this.scale.Name = "scale";
            this.scale.Size = new System.Drawing.Size(112, 130);
            this.scale.TabIndex = 8;
            this.scale.TabStop = false;
            // 
            // scale12k
            // 
            this.scale12k.AutoSize = true;
            this.scale12k.Location = new System.Drawing.Point(21, 21);
            this.scale12k.Name = "scale12k";
            this.scale12k.Size = new System.Drawing.Size(85, 21);
            this.scale12k.TabIndex = 4;
            this.scale12k.TabStop = true;
            this.scale12k.Text = "1:12,500";
            this.scale12k.UseVisualStyleBackColor = true;
            this.scale12k.CheckedChanged += new System.EventHandler(this.scale12k_CheckedChanged);
            // 
            // scaleOther
            // 
            this.scaleOther.AutoSize = true;
            this.scaleOther.Location = new System.Drawing.Point(21, 102);
            this.scaleOther.Name = "scaleOther";
            this.scaleOther.Size = new System.Drawing.Size(65, 21);
            this.scaleOther.TabIndex = 2;
            this.scaleOther.TabStop = true;
            this.scaleOther.Text = "Other";
            this.scaleOther.UseVisualStyleBackColor = true;
            // 
            // scale50k
            // 
            this.scale50k.AutoSize = true;
            this.scale50k.Location = new System.Drawing.Point(21, 75);
            this.scale50k.Name = "scale50k";
            this.scale50k.Size = new System.Drawing.Size(85, 21);
            this.scale50k.TabIndex = 1;
            this.scale50k.TabStop = true;
            this.scale50k.Text = "1:50,000";
            this.scale50k.UseVisualStyleBackColor = true;
            this.scale50k.CheckedChanged += new System.EventHandler(this.scale50k_CheckedChanged);
            // 
            // scale25k
            // 
            this.scale25k.AutoSize = true;
            this.scale25k.Location = new System.Drawing.Point(21, 48);
            this.scale25k.Name = "scale25k";
            this.scale25k.Size = new System.Drawing.Size(85, 21);
            this.scale25k.TabIndex = 0;
            this.scale25k.TabStop = true;
            this.scale25k.Text = "1:25,000";
            this.scale25k.UseVisualStyleBackColor = true;
            this.scale25k.CheckedChanged += new System.EventHandler(this.scale25k_CheckedChanged);
            // 
            // paperSize
            // 
            this.paperSize.Controls.Add(this.a4);
            this.paperSize.Controls.Add(this.a3);
            this.paperSize.Location = new System.Drawing.Point(130, 73);
            this.paperSize.Name = "paperSize";
            this.paperSize.Size = new System.Drawing.Size(177, 89);
            this.paperSize.TabIndex = 9;
            this.paperSize.TabStop = false;
            // 
            // a4
            // 
            this.a4.AutoSize = true;
            this.a4.Location = new System.Drawing.Point(22, 49);
            this.a4.Name = "a4";
            this.a4.Size = new System.Drawing.Size(46, 21);
            this.a4.TabIndex = 1;
            this.a4.TabStop = true;
            this.a4.Text = "A4";
            this.a4.UseVisualStyleBackColor = true;
            // 
            // a3
            // 
            this.a3.AutoSize = true;
            this.a3.Location = new System.Drawing.Point(22, 22);
            this.a3.Name = "a3";
            this.a3.Size = new System.Drawing.Size(46, 21);
            this.a3.TabIndex = 0;
            this.a3.TabStop = true;
            this.a3.Text = "A3";
            this.a3.UseVisualStyleBackColor = true;
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(394, 604);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(120, 35);
            this.saveButton.TabIndex = 10;
            this.saveButton.Text = "Use Settings";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // paperType
            // 
            this.paperType.Controls.Add(this.photographic);
            this.paperType.Controls.Add(this.plain);
            this.paperType.Location = new System.Drawing.Point(130, 168);
            this.paperType.Name = "paperType";
            this.paperType.Size = new System.Drawing.Size(177, 89);
            this.paperType.TabIndex = 11;
            this.paperType.TabStop = false;
            // 
            // photographic
            // 
            this.photographic.AutoSize = true;
            this.photographic.Location = new System.Drawing.Point(22, 49);
            this.photographic.Name = "photographic";
            this.photographic.Size = new System.Drawing.Size(155, 21);
            this.photographic.TabIndex = 1;
            this.photographic.TabStop = true;
            this.photographic.Text = "Photographic Paper";
            this.photographic.UseVisualStyleBackColor = true;
            // 
            // plain
            // 
            this.plain.AutoSize = true;
            this.plain.Location = new System.Drawing.Point(22, 22);
            this.plain.Name = "plain";
            this.plain.Size = new System.Drawing.Size(102, 21);
            this.plain.TabIndex = 0;
            this.plain.TabStop = true;
            this.plain.Text = "Plain Paper";
            this.plain.UseVisualStyleBackColor = true;
            // 
            // printPreview
            // 
            this.printPreview.AutoSize = true;
            this.printPreview.Location = new System.Drawing.Point(130, 612);
            this.printPreview.Name = "printPreview";
            this.printPreview.Size = new System.Drawing.Size(160, 21);
            this.printPreview.TabIndex = 12;
            this.printPreview.Text = "Enable Print Preview";
            this.printPreview.UseVisualStyleBackColor = true;
            // 
            // printerScale
            // 
            this.printerScale.Location = new System.Drawing.Point(258, 467);
            this.printerScale.Name = "printerScale";
            this.printerScale.Size = new System.Drawing.Size(112, 22);
            this.printerScale.TabIndex = 13;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(221, 498);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(149, 17);
            this.label2.TabIndex = 14;
            this.label2.Text = "eg 20000 for 1:20,000";
            // 
            // PrinterPopUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(538, 672);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.printerScale);
            this.Controls.Add(this.printPreview);
            this.Controls.Add(this.paperType);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.paperSize);
            this.Controls.Add(this.scale);
            this.Controls.Add(this.orientation);
            this.Controls.Add(this.pageSettingsButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.printerComboBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrinterPopUp";
            this.Text = "Printer Settings";
            this.orientation.ResumeLayout(false);
            this.orientation.PerformLayout();
            this.scale.ResumeLayout(false);
            this.scale.PerformLayout();
            this.paperSize.ResumeLayout(false);
            this.paperSize.PerformLayout();
            this.paperType.ResumeLayout(false);
            this.paperType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox printerComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button pageSettingsButton;
        private System.Windows.Forms.RadioButton portrait;
        private System.Windows.Forms.GroupBox orientation;
        private System.Windows.Forms.RadioButton landscape;
        private System.Windows.Forms.GroupBox scale;
        private System.Windows.Forms.RadioButton scale50k;
        private System.Windows.Forms.RadioButton scale25k;
        private System.Windows.Forms.GroupBox paperSize;
        private System.Windows.Forms.RadioButton a4;
        private System.Windows.Forms.RadioButton a3;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.GroupBox paperType;
        private System.Windows.Forms.RadioButton photographic;
        private System.Windows.Forms.RadioButton plain;
        private System.Windows.Forms.CheckBox printPreview;
        private System.Windows.Forms.RadioButton scaleOther;
        private System.Windows.Forms.RadioButton scale12k;
        private System.Windows.Forms.TextBox printerScale;
        private System.Windows.Forms.Label label2;
    }
}
