namespace OBVATOR_Service_Manager
{
    partial class MainDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton_Logg;
        private System.Windows.Forms.ToolStripButton toolStripButton_Synka;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label progressStatusLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private BrightIdeasSoftware.ObjectListView objectListView1;
        private BrightIdeasSoftware.OLVColumn columnStatus;
        private BrightIdeasSoftware.OLVColumn columnForetagId;
        private BrightIdeasSoftware.OLVColumn columnForetag;
        private BrightIdeasSoftware.OLVColumn columnLastRun;
        private BrightIdeasSoftware.OLVColumn columnResultat;
        private System.Windows.Forms.ImageList ListIcons;
        private System.Windows.Forms.ImageList SyncButtonImages;
        private System.Windows.Forms.Timer timer1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MainDialog));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_Synka = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_Logg = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.columnStatus = new BrightIdeasSoftware.OLVColumn();
            this.columnForetagId = new BrightIdeasSoftware.OLVColumn();
            this.columnForetag = new BrightIdeasSoftware.OLVColumn();
            this.columnLastRun = new BrightIdeasSoftware.OLVColumn();
            this.columnResultat = new BrightIdeasSoftware.OLVColumn();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.progressStatusLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.objectListView1 = new BrightIdeasSoftware.ObjectListView();
            this.ListIcons = new System.Windows.Forms.ImageList(this.components);
            this.SyncButtonImages = new System.Windows.Forms.ImageList(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.objectListView1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_Synka,
            this.toolStripSeparator2,
            this.toolStripButton_Logg,
            this.toolStripSeparator3});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(8, 5, 8, 5);
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(832, 93);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.TabStop = true;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton_Synka
            // 
            this.toolStripButton_Synka.Enabled = false;
            this.toolStripButton_Synka.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.toolStripButton_Synka.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripButton_Synka.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Synka.Image")));
            this.toolStripButton_Synka.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolStripButton_Synka.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_Synka.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Synka.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripButton_Synka.Name = "toolStripButton_Synka";
            this.toolStripButton_Synka.Padding = new System.Windows.Forms.Padding(4, 10, 4, 0);
            this.toolStripButton_Synka.Size = new System.Drawing.Size(61, 83);
            this.toolStripButton_Synka.Text = "Service";
            this.toolStripButton_Synka.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton_Synka.ToolTipText = "Starta/stoppa service";
            this.toolStripButton_Synka.Click += new System.EventHandler(this.toolStripButton_Synka_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 83);
            // 
            // toolStripButton_Logg
            // 
            this.toolStripButton_Logg.Enabled = false;
            this.toolStripButton_Logg.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.toolStripButton_Logg.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripButton_Logg.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Logg.Image")));
            this.toolStripButton_Logg.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolStripButton_Logg.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_Logg.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Logg.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripButton_Logg.Name = "toolStripButton_Logg";
            this.toolStripButton_Logg.Padding = new System.Windows.Forms.Padding(4, 10, 4, 0);
            this.toolStripButton_Logg.Size = new System.Drawing.Size(58, 83);
            this.toolStripButton_Logg.Text = "Logg";
            this.toolStripButton_Logg.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton_Logg.ToolTipText = "Visa loggen";
            this.toolStripButton_Logg.Click += new System.EventHandler(this.toolStripButton_Logg_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 83);
            // 
            // columnStatus
            // 
            this.columnStatus.AspectName = "Status";
            this.columnStatus.CellPadding = null;
            this.columnStatus.Text = "";
            this.columnStatus.Width = 26;
            // 
            // columnForetagId
            // 
            this.columnForetagId.AspectName = "ID";
            this.columnForetagId.CellPadding = null;
            this.columnForetagId.Groupable = false;
            this.columnForetagId.IsEditable = false;
            this.columnForetagId.Text = "ID";
            this.columnForetagId.Width = 79;
            // 
            // columnForetag
            // 
            this.columnForetag.AspectName = "Foretag";
            this.columnForetag.CellPadding = null;
            this.columnForetag.Groupable = false;
            this.columnForetag.IsEditable = false;
            this.columnForetag.Text = "Företag";
            this.columnForetag.Width = 240;
            // 
            // columnLastRun
            // 
            this.columnLastRun.AspectName = "LastRun";
            this.columnLastRun.CellPadding = null;
            this.columnLastRun.Groupable = false;
            this.columnLastRun.IsEditable = false;
            this.columnLastRun.Text = "Senaste synk";
            this.columnLastRun.Width = 120;
            // 
            // columnResultat
            // 
            this.columnResultat.AspectName = "Resultat";
            this.columnResultat.CellPadding = null;
            this.columnResultat.Groupable = false;
            this.columnResultat.Text = "Resultat vid senaste synkroniseringen";
            this.columnResultat.Width = 800;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitContainer1.Location = new System.Drawing.Point(0, 341);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.progressStatusLabel);
            this.splitContainer1.Panel2.Controls.Add(this.progressBar);
            this.splitContainer1.Size = new System.Drawing.Size(832, 20);
            this.splitContainer1.SplitterDistance = 609;
            this.splitContainer1.TabIndex = 3;
            // 
            // progressStatusLabel
            // 
            this.progressStatusLabel.AutoSize = true;
            this.progressStatusLabel.Location = new System.Drawing.Point(4, 4);
            this.progressStatusLabel.Name = "progressStatusLabel";
            this.progressStatusLabel.Size = new System.Drawing.Size(38, 15);
            this.progressStatusLabel.TabIndex = 0;
            this.progressStatusLabel.Text = "label1";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(0, 0);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(377, 20);
            this.progressBar.Step = 1;
            this.progressBar.TabIndex = 0;
            // 
            // objectListView1
            // 
            this.objectListView1.AllColumns.Add(this.columnStatus);
            this.objectListView1.AllColumns.Add(this.columnForetagId);
            this.objectListView1.AllColumns.Add(this.columnForetag);
            this.objectListView1.AllColumns.Add(this.columnLastRun);
            this.objectListView1.AllColumns.Add(this.columnResultat);
            this.objectListView1.CheckedAspectName = "IsActive";
            this.objectListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnStatus,
            this.columnForetagId,
            this.columnForetag,
            this.columnLastRun,
            this.columnResultat});
            this.objectListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectListView1.EmptyListMsg = "";
            this.objectListView1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.objectListView1.FullRowSelect = true;
            this.objectListView1.GridLines = true;
            this.objectListView1.HideSelection = false;
            this.objectListView1.LabelWrap = false;
            this.objectListView1.Location = new System.Drawing.Point(0, 93);
            this.objectListView1.MultiSelect = false;
            this.objectListView1.Name = "objectListView1";
            this.objectListView1.OwnerDraw = true;
            this.objectListView1.PersistentCheckBoxes = false;
            this.objectListView1.ShowGroups = false;
            this.objectListView1.ShowImagesOnSubItems = true;
            this.objectListView1.Size = new System.Drawing.Size(832, 248);
            this.objectListView1.SmallImageList = this.ListIcons;
            this.objectListView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.objectListView1.TabIndex = 4;
            this.objectListView1.UseCompatibleStateImageBehavior = false;
            this.objectListView1.View = System.Windows.Forms.View.Details;
            this.objectListView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ColumnClick);
            this.objectListView1.SelectedIndexChanged += new System.EventHandler(this.objectListView1_SelectedIndexChanged);
            // 
            // ListIcons
            // 
            this.ListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ListIcons.ImageStream")));
            this.ListIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ListIcons.Images.SetKeyName(0, "Success");
            this.ListIcons.Images.SetKeyName(1, "Warning");
            this.ListIcons.Images.SetKeyName(2, "Error");
            this.ListIcons.Images.SetKeyName(3, "Syncing");
            this.ListIcons.Images.SetKeyName(4, "Play");
            this.ListIcons.Images.SetKeyName(5, "Pause");
            // 
            // SyncButtonImages
            // 
            this.SyncButtonImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SyncButtonImages.ImageStream")));
            this.SyncButtonImages.TransparentColor = System.Drawing.Color.Transparent;
            this.SyncButtonImages.Images.SetKeyName(0, "Synka");
            this.SyncButtonImages.Images.SetKeyName(1, "Tvinga");
            this.SyncButtonImages.Images.SetKeyName(2, "SynkaAlla");
            this.SyncButtonImages.Images.SetKeyName(3, "Autosynka");
            this.SyncButtonImages.Images.SetKeyName(4, "Stoppa");
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // MainDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ClientSize = new System.Drawing.Size(832, 361);
            this.Controls.Add(this.objectListView1);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(624, 240);
            this.Name = "MainDialog";
            this.Text = "OBVATOR – Edison Workflow Integration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainDialog_FormClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.objectListView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
