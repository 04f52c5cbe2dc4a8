#pragma warning disable 1591

namespace OBVATOR.GUI
{
    partial class MainDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton_Logg;
        private System.Windows.Forms.ToolStripButton toolStripButton_Nytt;
        private System.Windows.Forms.ToolStripButton toolStripButton_Andra;
        private System.Windows.Forms.ToolStripButton toolStripButton_Tabort;
        private System.Windows.Forms.ToolStripButton toolStripButton_Synka;
        private System.Windows.Forms.ToolStripButton toolStripButton_AutoSync;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButton_Installningar;
        private System.Windows.Forms.ToolStripButton toolStripButton_SynkaAll;
        private System.Windows.Forms.ToolStripButton toolStripButton_Tvinga;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label progressStatusLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.ToolStripButton toolStripButton_Support;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private BrightIdeasSoftware.ObjectListView objectListView1;
        private BrightIdeasSoftware.OLVColumn columnStatus;
        private BrightIdeasSoftware.OLVColumn columnPausePlay;
        private BrightIdeasSoftware.OLVColumn columnForetagId;
        private BrightIdeasSoftware.OLVColumn columnForetag;
        private BrightIdeasSoftware.OLVColumn columnAktivtAr;
        private BrightIdeasSoftware.OLVColumn columnLastRun;
        private BrightIdeasSoftware.OLVColumn columnResultat;
        private System.Windows.Forms.ImageList ListIcons;
        private System.Collections.Generic.List<Configuration> _configurations = new System.Collections.Generic.List<Configuration>();
        private int _sortColumn = -1;
        private System.Windows.Forms.ImageList SyncButtonImages;
        private System.Windows.Forms.ToolStripButton toolStripButton_Test;
        private System.Windows.Forms.ToolStripButton toolStripButton_TestAutosynk;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainDialog));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_Nytt = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Andra = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Tabort = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_Synka = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Tvinga = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_SynkaAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_AutoSync = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_Logg = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_Installningar = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_Support = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Test = new System.Windows.Forms.ToolStripButton();
            this.columnStatus = new BrightIdeasSoftware.OLVColumn();
            this.columnPausePlay = new BrightIdeasSoftware.OLVColumn();
            this.columnForetagId = new BrightIdeasSoftware.OLVColumn();
            this.columnForetag = new BrightIdeasSoftware.OLVColumn();
            this.columnAktivtAr = new BrightIdeasSoftware.OLVColumn();
            this.columnLastRun = new BrightIdeasSoftware.OLVColumn();
            this.columnResultat = new BrightIdeasSoftware.OLVColumn();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.progressStatusLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.objectListView1 = new BrightIdeasSoftware.ObjectListView();
            this.ListIcons = new System.Windows.Forms.ImageList(this.components);
            this.SyncButtonImages = new System.Windows.Forms.ImageList(this.components);
            this.toolStripButton_TestAutosynk = new System.Windows.Forms.ToolStripButton();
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
            this.toolStripButton_Nytt,
            this.toolStripButton_Andra,
            this.toolStripButton_Tabort,
            this.toolStripSeparator1,
            this.toolStripButton_Synka,
            this.toolStripButton_Tvinga,
            this.toolStripButton_SynkaAll,
            this.toolStripButton_AutoSync,
            this.toolStripSeparator2,
            this.toolStripButton_Logg,
            this.toolStripSeparator3,
            this.toolStripButton_Installningar,
            this.toolStripSeparator4,
            this.toolStripButton_Support,
            this.toolStripButton_Test,
            this.toolStripButton_TestAutosynk});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(8, 5, 8, 5);
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(969, 93);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.TabStop = true;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton_Nytt
            // 
            this.toolStripButton_Nytt.Enabled = false;
            this.toolStripButton_Nytt.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.toolStripButton_Nytt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripButton_Nytt.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Nytt.Image")));
            this.toolStripButton_Nytt.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolStripButton_Nytt.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_Nytt.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Nytt.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripButton_Nytt.Name = "toolStripButton_Nytt";
            this.toolStripButton_Nytt.Padding = new System.Windows.Forms.Padding(4, 10, 4, 0);
            this.toolStripButton_Nytt.Size = new System.Drawing.Size(58, 83);
            this.toolStripButton_Nytt.Text = "Nytt";
            this.toolStripButton_Nytt.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton_Nytt.ToolTipText = "Skapa nytt synkningsjobb";
            this.toolStripButton_Nytt.Click += new System.EventHandler(this.toolStripButton_Nytt_Click);
            // 
            // toolStripButton_Andra
            // 
            this.toolStripButton_Andra.Enabled = false;
            this.toolStripButton_Andra.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.toolStripButton_Andra.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripButton_Andra.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Andra.Image")));
            this.toolStripButton_Andra.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolStripButton_Andra.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_Andra.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Andra.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripButton_Andra.Name = "toolStripButton_Andra";
            this.toolStripButton_Andra.Padding = new System.Windows.Forms.Padding(4, 10, 4, 0);
            this.toolStripButton_Andra.Size = new System.Drawing.Size(58, 83);
            this.toolStripButton_Andra.Text = "Ändra";
            this.toolStripButton_Andra.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton_Andra.ToolTipText = "Ändra synkningsjobbet";
            this.toolStripButton_Andra.Click += new System.EventHandler(this.toolStripButton_Andra_Click);
            // 
            // toolStripButton_Tabort
            // 
            this.toolStripButton_Tabort.Enabled = false;
            this.toolStripButton_Tabort.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.toolStripButton_Tabort.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripButton_Tabort.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Tabort.Image")));
            this.toolStripButton_Tabort.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolStripButton_Tabort.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_Tabort.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Tabort.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripButton_Tabort.Name = "toolStripButton_Tabort";
            this.toolStripButton_Tabort.Padding = new System.Windows.Forms.Padding(4, 10, 4, 0);
            this.toolStripButton_Tabort.Size = new System.Drawing.Size(63, 83);
            this.toolStripButton_Tabort.Text = "Ta bort";
            this.toolStripButton_Tabort.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton_Tabort.ToolTipText = "Ta bort synkningsjobbet";
            this.toolStripButton_Tabort.Click += new System.EventHandler(this.toolStripButton_Tabort_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 83);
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
            this.toolStripButton_Synka.Size = new System.Drawing.Size(58, 83);
            this.toolStripButton_Synka.Text = "Synka";
            this.toolStripButton_Synka.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton_Synka.ToolTipText = "Starta synkning av markerat jobb";
            this.toolStripButton_Synka.Click += new System.EventHandler(this.toolStripButton_Synka_Click);
            // 
            // toolStripButton_Tvinga
            // 
            this.toolStripButton_Tvinga.Enabled = false;
            this.toolStripButton_Tvinga.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.toolStripButton_Tvinga.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripButton_Tvinga.Image = global::OBVATOR.GUI.Properties.Resources.Verktygsknapp_Tvinga_46x52;
            this.toolStripButton_Tvinga.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolStripButton_Tvinga.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_Tvinga.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Tvinga.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripButton_Tvinga.Name = "toolStripButton_Tvinga";
            this.toolStripButton_Tvinga.Padding = new System.Windows.Forms.Padding(4, 10, 4, 0);
            this.toolStripButton_Tvinga.Size = new System.Drawing.Size(58, 83);
            this.toolStripButton_Tvinga.Text = "Tvinga";
            this.toolStripButton_Tvinga.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton_Tvinga.ToolTipText = "Starta tvingad synkning av markerat jobb (även oförändrat synkas)";
            this.toolStripButton_Tvinga.Click += new System.EventHandler(this.toolStripButton_Tvinga_Click);
            // 
            // toolStripButton_SynkaAll
            // 
            this.toolStripButton_SynkaAll.Enabled = false;
            this.toolStripButton_SynkaAll.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.toolStripButton_SynkaAll.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripButton_SynkaAll.Image = global::OBVATOR.GUI.Properties.Resources.Verktygsknapp_StartaAlla_46x52;
            this.toolStripButton_SynkaAll.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolStripButton_SynkaAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_SynkaAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_SynkaAll.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripButton_SynkaAll.Name = "toolStripButton_SynkaAll";
            this.toolStripButton_SynkaAll.Padding = new System.Windows.Forms.Padding(4, 10, 4, 0);
            this.toolStripButton_SynkaAll.Size = new System.Drawing.Size(77, 83);
            this.toolStripButton_SynkaAll.Text = "Synka alla";
            this.toolStripButton_SynkaAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton_SynkaAll.ToolTipText = "Starta synkning av alla jobb i listan";
            this.toolStripButton_SynkaAll.Click += new System.EventHandler(this.toolStripButton_SynkaAll_Click);
            // 
            // toolStripButton_AutoSync
            // 
            this.toolStripButton_AutoSync.Enabled = false;
            this.toolStripButton_AutoSync.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.toolStripButton_AutoSync.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripButton_AutoSync.Image = global::OBVATOR.GUI.Properties.Resources.Verktygsknapp_Autosynka_46x52;
            this.toolStripButton_AutoSync.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolStripButton_AutoSync.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_AutoSync.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_AutoSync.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripButton_AutoSync.Name = "toolStripButton_AutoSync";
            this.toolStripButton_AutoSync.Padding = new System.Windows.Forms.Padding(4, 10, 4, 0);
            this.toolStripButton_AutoSync.Size = new System.Drawing.Size(79, 83);
            this.toolStripButton_AutoSync.Text = "Autosynka";
            this.toolStripButton_AutoSync.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton_AutoSync.ToolTipText = "Starta automatisk synkning. Alla företag kommer synkas kontinuerligt styrt av det" +
    " tidsintervall som du kan ange under \"Inställningar\".";
            this.toolStripButton_AutoSync.Click += new System.EventHandler(this.toolStripButton_Autosync_Click);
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
            // toolStripButton_Installningar
            // 
            this.toolStripButton_Installningar.Enabled = false;
            this.toolStripButton_Installningar.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.toolStripButton_Installningar.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripButton_Installningar.Image = global::OBVATOR.GUI.Properties.Resources.Verktygsknapp_Installningar_46x52;
            this.toolStripButton_Installningar.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolStripButton_Installningar.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_Installningar.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Installningar.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripButton_Installningar.Name = "toolStripButton_Installningar";
            this.toolStripButton_Installningar.Padding = new System.Windows.Forms.Padding(4, 10, 4, 0);
            this.toolStripButton_Installningar.Size = new System.Drawing.Size(90, 83);
            this.toolStripButton_Installningar.Text = "Inställningar";
            this.toolStripButton_Installningar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton_Installningar.ToolTipText = "Inställningar för programmet";
            this.toolStripButton_Installningar.Click += new System.EventHandler(this.toolStripButton_Installningar_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 83);
            // 
            // toolStripButton_Support
            // 
            this.toolStripButton_Support.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.toolStripButton_Support.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripButton_Support.Image = global::OBVATOR.GUI.Properties.Resources.Verktygsknapp_Mejla_46x52;
            this.toolStripButton_Support.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolStripButton_Support.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_Support.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Support.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripButton_Support.Name = "toolStripButton_Support";
            this.toolStripButton_Support.Padding = new System.Windows.Forms.Padding(4, 10, 4, 0);
            this.toolStripButton_Support.Size = new System.Drawing.Size(67, 83);
            this.toolStripButton_Support.Text = "Support";
            this.toolStripButton_Support.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton_Support.ToolTipText = "Skicka ett mail till Edison support.\r\nMarkera den bolagskonfiguration som du upp" +
    "levler problem med, så kommer loggfilen att bifogas automatiskt.";
            this.toolStripButton_Support.Click += new System.EventHandler(this.toolStripButton_Support_Click);
            // 
            // toolStripButton_Test
            // 
            this.toolStripButton_Test.Enabled = false;
            this.toolStripButton_Test.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.toolStripButton_Test.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripButton_Test.Image = global::OBVATOR.GUI.Properties.Resources.Verktygsknapp_Test_46x52;
            this.toolStripButton_Test.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolStripButton_Test.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_Test.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Test.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripButton_Test.Name = "toolStripButton_Test";
            this.toolStripButton_Test.Padding = new System.Windows.Forms.Padding(4, 10, 4, 0);
            this.toolStripButton_Test.Size = new System.Drawing.Size(58, 83);
            this.toolStripButton_Test.Text = "Test";
            this.toolStripButton_Test.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton_Test.ToolTipText = "Testa synkning av markerat jobb";
            this.toolStripButton_Test.Visible = false;
            this.toolStripButton_Test.Click += new System.EventHandler(this.toolStripButton_Test_Click);
            // 
            // columnStatus
            // 
            this.columnStatus.AspectName = "Status";
            this.columnStatus.CellPadding = null;
            this.columnStatus.Text = "";
            this.columnStatus.Width = 16;
            // 
            // columnPausePlay
            // 
            this.columnPausePlay.AspectName = "PausePlay";
            this.columnPausePlay.CellPadding = null;
            this.columnPausePlay.Groupable = false;
            this.columnPausePlay.HeaderImageKey = "(none)";
            this.columnPausePlay.IsEditable = false;
            this.columnPausePlay.Text = "Autosynk";
            this.columnPausePlay.Width = 70;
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
            // columnAktivtAr
            // 
            this.columnAktivtAr.AspectName = "AktivtAr";
            this.columnAktivtAr.CellPadding = null;
            this.columnAktivtAr.Groupable = false;
            this.columnAktivtAr.IsEditable = false;
            this.columnAktivtAr.Text = "Aktivt år";
            this.columnAktivtAr.Width = 80;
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
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.progressStatusLabel);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.progressBar);
            this.splitContainer1.Size = new System.Drawing.Size(969, 20);
            this.splitContainer1.SplitterDistance = 709;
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
            this.objectListView1.AllColumns.Add(this.columnPausePlay);
            this.objectListView1.AllColumns.Add(this.columnStatus);
            this.objectListView1.AllColumns.Add(this.columnForetagId);
            this.objectListView1.AllColumns.Add(this.columnForetag);
            this.objectListView1.AllColumns.Add(this.columnAktivtAr);
            this.objectListView1.AllColumns.Add(this.columnLastRun);
            this.objectListView1.AllColumns.Add(this.columnResultat);
            this.objectListView1.CheckBoxes = true;
            this.objectListView1.CheckedAspectName = "IsActive";
            this.objectListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnPausePlay,
            this.columnStatus,
            this.columnForetagId,
            this.columnForetag,
            this.columnAktivtAr,
            this.columnLastRun,
            this.columnResultat});
            this.objectListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectListView1.EmptyListMsg = "";
            this.objectListView1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.objectListView1.FullRowSelect = true;
            this.objectListView1.GridLines = true;
            this.objectListView1.HideSelection = false;
            this.objectListView1.LabelWrap = false;
            this.objectListView1.Location = new System.Drawing.Point(0, 93);
            this.objectListView1.MultiSelect = false;
            this.objectListView1.Name = "objectListView1";
            this.objectListView1.OwnerDraw = true;
            this.objectListView1.ShowGroups = false;
            this.objectListView1.ShowImagesOnSubItems = true;
            this.objectListView1.Size = new System.Drawing.Size(969, 248);
            this.objectListView1.SmallImageList = this.ListIcons;
            this.objectListView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.objectListView1.TabIndex = 4;
            this.objectListView1.UseCompatibleStateImageBehavior = false;
            this.objectListView1.View = System.Windows.Forms.View.Details;
            this.objectListView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ColumnClick);
            this.objectListView1.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.objectListView1_ItemChecked);
            this.objectListView1.SelectedIndexChanged += new System.EventHandler(this.objectListView1_SelectedIndexChanged);
            this.objectListView1.DoubleClick += new System.EventHandler(this.objectListView1_DoubleClick);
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
            // toolStripButton_TestAutosynk
            // 
            this.toolStripButton_TestAutosynk.Enabled = false;
            this.toolStripButton_TestAutosynk.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.toolStripButton_TestAutosynk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripButton_TestAutosynk.Image = global::OBVATOR.GUI.Properties.Resources.Verktygsknapp_Test_46x52;
            this.toolStripButton_TestAutosynk.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolStripButton_TestAutosynk.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_TestAutosynk.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_TestAutosynk.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripButton_TestAutosynk.Name = "toolStripButton_TestAutosynk";
            this.toolStripButton_TestAutosynk.Padding = new System.Windows.Forms.Padding(4, 10, 4, 0);
            this.toolStripButton_TestAutosynk.Size = new System.Drawing.Size(100, 83);
            this.toolStripButton_TestAutosynk.Text = "Test Autosynk";
            this.toolStripButton_TestAutosynk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton_TestAutosynk.ToolTipText = "Testa autosynk";
            this.toolStripButton_TestAutosynk.Visible = false;
            this.toolStripButton_TestAutosynk.Click += new System.EventHandler(this.toolStripButton_TestAutosynk_Click);
            // 
            // MainDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ClientSize = new System.Drawing.Size(969, 361);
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

        #endregion
    }
}
