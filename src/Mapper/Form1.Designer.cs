namespace Mapper
{
    partial class Form1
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
            this._gMap = new GMap.NET.WindowsForms.GMapControl();
            this.textProgressBar = new Mapper.Common.TextProgressBar();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.mapProviderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.waypointsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tracksMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.usbMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.routePlanMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _gMap
            // 
            this._gMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gMap.Name = "_gMap";
            this._gMap.TabIndex = 0;
            // 
            // textProgressBar
            // 
            this.textProgressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.textProgressBar.Name = "textProgressBar";
            this.textProgressBar.Size = new System.Drawing.Size(1000, 23);
            this.textProgressBar.TabIndex = 1;
            this.textProgressBar.Visible = false;
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mapProviderMenuItem,
            this.waypointsMenuItem,
            this.tracksMenuItem,
            this.usbMenuItem,
            this.printerMenuItem,
            this.routePlanMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1000, 24);
            this.menuStrip.TabIndex = 2;
            // 
            // mapProviderMenuItem
            // 
            this.mapProviderMenuItem.Name = "mapProviderMenuItem";
            this.mapProviderMenuItem.Text = "Map Provider";
            this.mapProviderMenuItem.Click += new System.EventHandler(this.mapProviderMenuItem_Click);
            // 
            // waypointsMenuItem
            // 
            this.waypointsMenuItem.Name = "waypointsMenuItem";
            this.waypointsMenuItem.Text = "Waypoints";
            this.waypointsMenuItem.Click += new System.EventHandler(this.waypointsMenuItem_Click);
            // 
            // tracksMenuItem
            // 
            this.tracksMenuItem.Name = "tracksMenuItem";
            this.tracksMenuItem.Text = "Tracks";
            this.tracksMenuItem.Click += new System.EventHandler(this.tracksMenuItem_Click);
            // 
            // usbMenuItem
            // 
            this.usbMenuItem.Name = "usbMenuItem";
            this.usbMenuItem.Text = "USB";
            this.usbMenuItem.Click += new System.EventHandler(this.usbMenuItem_Click);
            // 
            // printerMenuItem
            // 
            this.printerMenuItem.Name = "printerMenuItem";
            this.printerMenuItem.Text = "Printer";
            this.printerMenuItem.Click += new System.EventHandler(this.printerMenuItem_Click);
            // 
            // routePlanMenuItem
            // 
            this.routePlanMenuItem.Name = "routePlanMenuItem";
            this.routePlanMenuItem.Text = "Route Plan";
            this.routePlanMenuItem.Click += new System.EventHandler(this.routePlanMenuItem_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this._gMap);
            this.Controls.Add(this.textProgressBar);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "Form1";
            this.Text = "Mapper";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public GMap.NET.WindowsForms.GMapControl _gMap;
        public Mapper.Common.TextProgressBar textProgressBar;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem mapProviderMenuItem;
        private System.Windows.Forms.ToolStripMenuItem waypointsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tracksMenuItem;
        private System.Windows.Forms.ToolStripMenuItem usbMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem routePlanMenuItem;
    }
}
