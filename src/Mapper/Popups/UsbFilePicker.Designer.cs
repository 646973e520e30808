namespace Mapper.Popups
{
  partial class UsbFilePicker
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
      this.devicesListBox = new System.Windows.Forms.ListBox();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.usbDeviceLabel = new System.Windows.Forms.Label();
      this.directoryListBox = new System.Windows.Forms.ListBox();
      this.fileDescLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // devicesListBox
      // 
      this.devicesListBox.FormattingEnabled = true;
      this.devicesListBox.ItemHeight = 16;
      this.devicesListBox.Location = new System.Drawing.Point(129, 12);
      this.devicesListBox.Name = "devicesListBox";
      this.devicesListBox.Size = new System.Drawing.Size(227, 52);
      this.devicesListBox.TabIndex = 8;
      this.devicesListBox.SelectedIndexChanged += new System.EventHandler(this.devicesListBox_SelectedIndexChanged);
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(63, 393);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(148, 35);
      this.buttonCancel.TabIndex = 7;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(293, 393);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(148, 35);
      this.buttonOK.TabIndex = 6;
      this.buttonOK.Text = "Select";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // usbDeviceLabel
      // 
      this.usbDeviceLabel.AutoSize = true;
      this.usbDeviceLabel.Location = new System.Drawing.Point(12, 12);
      this.usbDeviceLabel.Name = "usbDeviceLabel";
      this.usbDeviceLabel.Size = new System.Drawing.Size(80, 17);
      this.usbDeviceLabel.TabIndex = 9;
      this.usbDeviceLabel.Text = "Usb Device";
      // 
      // directoryListBox
      // 
      this.directoryListBox.FormattingEnabled = true;
      this.directoryListBox.ItemHeight = 16;
      this.directoryListBox.Location = new System.Drawing.Point(15, 111);
      this.directoryListBox.Name = "directoryListBox";
      this.directoryListBox.Size = new System.Drawing.Size(480, 276);
      this.directoryListBox.TabIndex = 10;
      this.directoryListBox.DoubleClick += new System.EventHandler(this.directoryListBox_DoubleClick);
      // 
      // fileDescLabel
      // 
      this.fileDescLabel.AutoSize = true;
      this.fileDescLabel.Location = new System.Drawing.Point(12, 79);
      this.fileDescLabel.Name = "fileDescLabel";
      this.fileDescLabel.Size = new System.Drawing.Size(46, 17);
      this.fileDescLabel.TabIndex = 11;
      this.fileDescLabel.Text = "label1";
      // 
      // UsbFilePicker
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(517, 450);
      this.ControlBox = false;
      this.Controls.Add(this.fileDescLabel);
      this.Controls.Add(this.directoryListBox);
      this.Controls.Add(this.usbDeviceLabel);
      this.Controls.Add(this.devicesListBox);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "UsbFilePicker";
      this.Text = "UsbFilePicker";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UsbFilePicker_FormClosing);
      this.Load += new System.EventHandler(this.UsbFilePicker_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ListBox devicesListBox;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Label usbDeviceLabel;
    private System.Windows.Forms.ListBox directoryListBox;
    private System.Windows.Forms.Label fileDescLabel;
  }
}
