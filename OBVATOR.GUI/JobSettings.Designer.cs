namespace OBVATOR.GUI
{
    partial class JobSettings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelCompany;
        private System.Windows.Forms.ComboBox comboCompany;
        private System.Windows.Forms.Label labelFiscalYear;
        private System.Windows.Forms.ComboBox comboFiscalYear;
        private System.Windows.Forms.GroupBox groupBoxRALTAVEX;
        private System.Windows.Forms.Label labelRALTAVEXType;
        private System.Windows.Forms.ComboBox comboRALTAVEXType;
        private System.Windows.Forms.Label labelServerName;
        private System.Windows.Forms.TextBox txtServerName;
        private System.Windows.Forms.Label labelDatabase;
        private System.Windows.Forms.TextBox txtDatabase;
        private System.Windows.Forms.CheckBox chkWindowsAuthentication;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label labelCompanyId;
        private System.Windows.Forms.TextBox txtCompanyId;
        private System.Windows.Forms.Button btnTestConnection;
        private System.Windows.Forms.Label labelErrorMessage;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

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
            this.labelCompany = new System.Windows.Forms.Label();
            this.comboCompany = new System.Windows.Forms.ComboBox();
            this.labelFiscalYear = new System.Windows.Forms.Label();
            this.comboFiscalYear = new System.Windows.Forms.ComboBox();
            this.groupBoxRALTAVEX = new System.Windows.Forms.GroupBox();
            this.labelRALTAVEXType = new System.Windows.Forms.Label();
            this.comboRALTAVEXType = new System.Windows.Forms.ComboBox();
            this.labelServerName = new System.Windows.Forms.Label();
            this.txtServerName = new System.Windows.Forms.TextBox();
            this.labelDatabase = new System.Windows.Forms.Label();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.chkWindowsAuthentication = new System.Windows.Forms.CheckBox();
            this.labelUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.labelCompanyId = new System.Windows.Forms.Label();
            this.txtCompanyId = new System.Windows.Forms.TextBox();
            this.btnTestConnection = new System.Windows.Forms.Button();
            this.labelErrorMessage = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.groupBoxRALTAVEX.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelCompany
            // 
            this.labelCompany.AutoSize = true;
            this.labelCompany.Location = new System.Drawing.Point(12, 15);
            this.labelCompany.Name = "labelCompany";
            this.labelCompany.Size = new System.Drawing.Size(52, 15);
            this.labelCompany.TabIndex = 0;
            this.labelCompany.Text = "&Företag:";
            // 
            // comboCompany
            // 
            this.comboCompany.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCompany.FormattingEnabled = true;
            this.comboCompany.Location = new System.Drawing.Point(140, 12);
            this.comboCompany.Name = "comboCompany";
            this.comboCompany.Size = new System.Drawing.Size(290, 23);
            this.comboCompany.TabIndex = 1;
            this.comboCompany.SelectedIndexChanged += new System.EventHandler(this.comboCompany_SelectedIndexChanged);
            // 
            // labelFiscalYear
            // 
            this.labelFiscalYear.AutoSize = true;
            this.labelFiscalYear.Location = new System.Drawing.Point(12, 44);
            this.labelFiscalYear.Name = "labelFiscalYear";
            this.labelFiscalYear.Size = new System.Drawing.Size(83, 15);
            this.labelFiscalYear.TabIndex = 2;
            this.labelFiscalYear.Text = "&Räkenskapsår:";
            // 
            // comboFiscalYear
            // 
            this.comboFiscalYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboFiscalYear.FormattingEnabled = true;
            this.comboFiscalYear.Location = new System.Drawing.Point(140, 41);
            this.comboFiscalYear.Name = "comboFiscalYear";
            this.comboFiscalYear.Size = new System.Drawing.Size(290, 23);
            this.comboFiscalYear.TabIndex = 3;
            // 
            // groupBoxRALTAVEX
            // 
            this.groupBoxRALTAVEX.Controls.Add(this.labelRALTAVEXType);
            this.groupBoxRALTAVEX.Controls.Add(this.comboRALTAVEXType);
            this.groupBoxRALTAVEX.Controls.Add(this.labelServerName);
            this.groupBoxRALTAVEX.Controls.Add(this.txtServerName);
            this.groupBoxRALTAVEX.Controls.Add(this.labelDatabase);
            this.groupBoxRALTAVEX.Controls.Add(this.txtDatabase);
            this.groupBoxRALTAVEX.Controls.Add(this.chkWindowsAuthentication);
            this.groupBoxRALTAVEX.Controls.Add(this.labelUserName);
            this.groupBoxRALTAVEX.Controls.Add(this.txtUserName);
            this.groupBoxRALTAVEX.Controls.Add(this.labelPassword);
            this.groupBoxRALTAVEX.Controls.Add(this.txtPassword);
            this.groupBoxRALTAVEX.Controls.Add(this.labelCompanyId);
            this.groupBoxRALTAVEX.Controls.Add(this.txtCompanyId);
            this.groupBoxRALTAVEX.Controls.Add(this.btnTestConnection);
            this.groupBoxRALTAVEX.Location = new System.Drawing.Point(12, 76);
            this.groupBoxRALTAVEX.Name = "groupBoxRALTAVEX";
            this.groupBoxRALTAVEX.Size = new System.Drawing.Size(418, 258);
            this.groupBoxRALTAVEX.TabIndex = 4;
            this.groupBoxRALTAVEX.TabStop = false;
            this.groupBoxRALTAVEX.Text = "Fakturahanteringssystem";
            // 
            // labelRALTAVEXType
            // 
            this.labelRALTAVEXType.AutoSize = true;
            this.labelRALTAVEXType.Location = new System.Drawing.Point(12, 26);
            this.labelRALTAVEXType.Name = "labelRALTAVEXType";
            this.labelRALTAVEXType.Size = new System.Drawing.Size(30, 15);
            this.labelRALTAVEXType.TabIndex = 0;
            this.labelRALTAVEXType.Text = "&Typ:";
            // 
            // comboRALTAVEXType
            // 
            this.comboRALTAVEXType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRALTAVEXType.FormattingEnabled = true;
            this.comboRALTAVEXType.Location = new System.Drawing.Point(128, 23);
            this.comboRALTAVEXType.Name = "comboRALTAVEXType";
            this.comboRALTAVEXType.Size = new System.Drawing.Size(278, 23);
            this.comboRALTAVEXType.TabIndex = 1;
            // 
            // labelServerName
            // 
            this.labelServerName.AutoSize = true;
            this.labelServerName.Location = new System.Drawing.Point(12, 55);
            this.labelServerName.Name = "labelServerName";
            this.labelServerName.Size = new System.Drawing.Size(31, 15);
            this.labelServerName.TabIndex = 2;
            this.labelServerName.Text = "&URL:";
            // 
            // txtServerName
            // 
            this.txtServerName.Location = new System.Drawing.Point(128, 52);
            this.txtServerName.Name = "txtServerName";
            this.txtServerName.Size = new System.Drawing.Size(278, 23);
            this.txtServerName.TabIndex = 3;
            // 
            // labelDatabase
            // 
            this.labelDatabase.AutoSize = true;
            this.labelDatabase.Location = new System.Drawing.Point(12, 84);
            this.labelDatabase.Name = "labelDatabase";
            this.labelDatabase.Size = new System.Drawing.Size(50, 15);
            this.labelDatabase.TabIndex = 4;
            this.labelDatabase.Text = "&Databas:";
            // 
            // txtDatabase
            // 
            this.txtDatabase.Location = new System.Drawing.Point(128, 81);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(278, 23);
            this.txtDatabase.TabIndex = 5;
            // 
            // chkWindowsAuthentication
            // 
            this.chkWindowsAuthentication.AutoSize = true;
            this.chkWindowsAuthentication.Location = new System.Drawing.Point(128, 110);
            this.chkWindowsAuthentication.Name = "chkWindowsAuthentication";
            this.chkWindowsAuthentication.Size = new System.Drawing.Size(190, 19);
            this.chkWindowsAuthentication.TabIndex = 6;
            this.chkWindowsAuthentication.Text = "Använd &Windows-autentisering";
            this.chkWindowsAuthentication.UseVisualStyleBackColor = true;
            this.chkWindowsAuthentication.CheckedChanged += new System.EventHandler(this.chkWindowsAuthentication_CheckedChanged);
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Location = new System.Drawing.Point(12, 138);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(92, 15);
            this.labelUserName.TabIndex = 7;
            this.labelUserName.Text = "&Användarnamn:";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(128, 135);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(278, 23);
            this.txtUserName.TabIndex = 8;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(12, 167);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(59, 15);
            this.labelPassword.TabIndex = 9;
            this.labelPassword.Text = "&Lösenord:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(128, 164);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(278, 23);
            this.txtPassword.TabIndex = 10;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // labelCompanyId
            // 
            this.labelCompanyId.AutoSize = true;
            this.labelCompanyId.Location = new System.Drawing.Point(12, 196);
            this.labelCompanyId.Name = "labelCompanyId";
            this.labelCompanyId.Size = new System.Drawing.Size(112, 15);
            this.labelCompanyId.TabIndex = 11;
            this.labelCompanyId.Text = "Företags-&id i Palette:";
            // 
            // txtCompanyId
            // 
            this.txtCompanyId.Location = new System.Drawing.Point(128, 193);
            this.txtCompanyId.Name = "txtCompanyId";
            this.txtCompanyId.Size = new System.Drawing.Size(278, 23);
            this.txtCompanyId.TabIndex = 12;
            // 
            // btnTestConnection
            // 
            this.btnTestConnection.Location = new System.Drawing.Point(265, 224);
            this.btnTestConnection.Name = "btnTestConnection";
            this.btnTestConnection.Size = new System.Drawing.Size(141, 25);
            this.btnTestConnection.TabIndex = 13;
            this.btnTestConnection.Text = "Testa a&nslutningen";
            this.btnTestConnection.UseVisualStyleBackColor = true;
            this.btnTestConnection.Click += new System.EventHandler(this.btnTestConnection_Click);
            // 
            // labelErrorMessage
            // 
            this.labelErrorMessage.ForeColor = System.Drawing.Color.Red;
            this.labelErrorMessage.Location = new System.Drawing.Point(12, 340);
            this.labelErrorMessage.Name = "labelErrorMessage";
            this.labelErrorMessage.Size = new System.Drawing.Size(418, 45);
            this.labelErrorMessage.TabIndex = 5;
            this.labelErrorMessage.Text = "error";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(250, 392);
            this.okButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(87, 28);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(343, 392);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(87, 28);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Avbryt";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // JobSettings
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(442, 432);
            this.Controls.Add(this.labelCompany);
            this.Controls.Add(this.comboCompany);
            this.Controls.Add(this.labelFiscalYear);
            this.Controls.Add(this.comboFiscalYear);
            this.Controls.Add(this.groupBoxRALTAVEX);
            this.Controls.Add(this.labelErrorMessage);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JobSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Synkningsjobb";
            this.Load += new System.EventHandler(this.JobSettings_Load);
            this.groupBoxRALTAVEX.ResumeLayout(false);
            this.groupBoxRALTAVEX.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
