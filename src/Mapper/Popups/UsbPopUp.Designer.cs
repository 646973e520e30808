namespace Mapper.Popups
{
  partial class UsbPopUp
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
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.routesButton = new System.Windows.Forms.Button();
      this.routesDevice = new System.Windows.Forms.Label();
      this.routesDirectory = new System.Windows.Forms.Label();
      this.routesLabel = new System.Windows.Forms.Label();
      this.tracksLabel = new System.Windows.Forms.Label();
      this.tracksDirectory = new System.Windows.Forms.Label();
      this.tracksDevice = new System.Windows.Forms.Label();
      this.tracksButton = new System.Windows.Forms.Button();
      this.waypointsLabel = new System.Windows.Forms.Label();
      this.waypointsDirectory = new System.Windows.Forms.Label();
      this.waypointsDevice = new System.Windows.Forms.Label();
      this.waypointsButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(217, 347);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(122, 35);
      this.buttonCancel.TabIndex = 4;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(366, 347);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(122, 35);
      this.buttonOK.TabIndex = 3;
      this.buttonOK.Text = "Save";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // routesButton
      // 
      this.routesButton.Location = new System.Drawing.Point(541, 21);
      this.routesButton.Name = "routesButton";
      this.routesButton.Size = new System.Drawing.Size(192, 70);
      this.routesButton.TabIndex = 8;
      this.routesButton.Text = "Pick Routes Folder";
      this.routesButton.UseVisualStyleBackColor = true;
      this.routesButton.Click += new System.EventHandler(this.routesButton_Click);
      // 
      // routesDevice
      // 
      this.routesDevice.AutoSize = true;
      this.routesDevice.Location = new System.Drawing.Point(43, 63);
      this.routesDevice.Name = "routesDevice";
      this.routesDevice.Size = new System.Drawing.Size(46, 17);
      this.routesDevice.TabIndex = 9;
      this.routesDevice.Text = "label1";
      // 
      // routesDirectory
      // 
      this.routesDirectory.AutoSize = true;
      this.routesDirectory.Location = new System.Drawing.Point(136, 63);
      this.routesDirectory.Name = "routesDirectory";
      this.routesDirectory.Size = new System.Drawing.Size(46, 17);
      this.routesDirectory.TabIndex = 10;
      this.routesDirectory.Text = "label2";
      // 
      // routesLabel
      // 
      this.routesLabel.AutoSize = true;
      this.routesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.routesLabel.Location = new System.Drawing.Point(12, 21);
      this.routesLabel.Name = "routesLabel";
      this.routesLabel.Size = new System.Drawing.Size(62, 18);
      this.routesLabel.TabIndex = 11;
      this.routesLabel.Text = "Routes";
      // 
      // tracksLabel
      // 
      this.tracksLabel.AutoSize = true;
      this.tracksLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.tracksLabel.Location = new System.Drawing.Point(12, 121);
      this.tracksLabel.Name = "tracksLabel";
      this.tracksLabel.Size = new System.Drawing.Size(60, 18);
      this.tracksLabel.TabIndex = 15;
      this.tracksLabel.Text = "Tracks";
      // 
      // tracksDirectory
      // 
      this.tracksDirectory.AutoSize = true;
      this.tracksDirectory.Location = new System.Drawing.Point(136, 163);
      this.tracksDirectory.Name = "tracksDirectory";
      this.tracksDirectory.Size = new System.Drawing.Size(46, 17);
      this.tracksDirectory.TabIndex = 14;
      this.tracksDirectory.Text = "label2";
      // 
      // tracksDevice
      // 
      this.tracksDevice.AutoSize = true;
      this.tracksDevice.Location = new System.Drawing.Point(43, 163);
      this.tracksDevice.Name = "tracksDevice";
      this.tracksDevice.Size = new System.Drawing.Size(46, 17);
      this.tracksDevice.TabIndex = 13;
      this.tracksDevice.Text = "label1";
      // 
      // tracksButton
      // 
      this.tracksButton.Location = new System.Drawing.Point(541, 121);
      this.tracksButton.Name = "tracksButton";
      this.tracksButton.Size = new System.Drawing.Size(192, 70);
      this.tracksButton.TabIndex = 12;
      this.tracksButton.Text = "Pick Tracks Folder";
      this.tracksButton.UseVisualStyleBackColor = true;
      this.tracksButton.Click += new System.EventHandler(this.tracksButton_Click);
      // 
      // waypointsLabel
      // 
      this.waypointsLabel.AutoSize = true;
      this.waypointsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.waypointsLabel.Location = new System.Drawing.Point(12, 223);
      this.waypointsLabel.Name = "waypointsLabel";
      this.waypointsLabel.Size = new System.Drawing.Size(87, 18);
      this.waypointsLabel.TabIndex = 19;
      this.waypointsLabel.Text = "Waypoints";
      // 
      // waypointsDirectory
      // 
      this.waypointsDirectory.AutoSize = true;
      this.waypointsDirectory.Location = new System.Drawing.Point(136, 265);
      this.waypointsDirectory.Name = "waypointsDirectory";
      this.waypointsDirectory.Size = new System.Drawing.Size(46, 17);
      this.waypointsDirectory.TabIndex = 18;
      this.waypointsDirectory.Text = "label2";
      // 
      // waypointsDevice
      // 
      this.waypointsDevice.AutoSize = true;
      this.waypointsDevice.Location = new System.Drawing.Point(43, 265);
      this.waypointsDevice.Name = "waypointsDevice";
      this.waypointsDevice.Size = new System.Drawing.Size(46, 17);
      this.waypointsDevice.TabIndex = 17;
      this.waypointsDevice.Text = "label1";
      // 
      // waypointsButton
      // 
      this.waypointsButton.Location = new System.Drawing.Point(541, 223);
      this.waypointsButton.Name = "waypointsButton";
      this.waypointsButton.Size = new System.Drawing.Size(192, 70);
      this.waypointsButton.TabIndex = 16;
      this.waypointsButton.Text = "Pick Waypoints Folder";
      this.waypointsButton.UseVisualStyleBackColor = true;
      this.waypointsButton.Click += new System.EventHandler(this.waypointsButton_Click);
      // 
      // UsbPopUp
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(743, 405);
      this.ControlBox = false;
      this.Controls.Add(this.waypointsLabel);
      this.Controls.Add(this.waypointsDirectory);
      this.Controls.Add(this.waypointsDevice);
      this.Controls.Add(this.waypointsButton);
      this.Controls.Add(this.tracksLabel);
      this.Controls.Add(this.tracksDirectory);
      this.Controls.Add(this.tracksDevice);
      this.Controls.Add(this.tracksButton);
      this.Controls.Add(this.routesLabel);
      this.Controls.Add(this.routesDirectory);
      this.Controls.Add(this.routesDevice);
      this.Controls.Add(this.routesButton);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "UsbPopUp";
      this.Text = "Attached Phone Settings";
      this.Load += new System.EventHandler(this.UsbPopUp_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button routesButton;
    private System.Windows.Forms.Label routesDevice;
    private System.Windows.Forms.Label routesDirectory;
    private System.Windows.Forms.Label routesLabel;
    private System.Windows.Forms.Label tracksLabel;
    private System.Windows.Forms.Label tracksDirectory;
    private System.Windows.Forms.Label tracksDevice;
    private System.Windows.Forms.Button tracksButton;
    private System.Windows.Forms.Label waypointsLabel;
    private System.Windows.Forms.Label waypointsDirectory;
    private System.Windows.Forms.Label waypointsDevice;
    private System.Windows.Forms.Button waypointsButton;
  }
}
