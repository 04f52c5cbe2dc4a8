using System;
using System.Windows.Forms;

namespace OBVATOR.UserNotifications
{
    partial class DlgSendNotificationAboutError
    {
        private delegate void callback_SetTimeErrorFirstDisplayed(string a_TimeToSet);
        private delegate void callback_SetNextSendRetryTime(DateTime a_nextSendRetryTime);
        private delegate void callback_SetNoOfTimesMailHasTriedToSend(int a_noOfTimesMailHasTriedToSend);
        private delegate void callback_ClearListViewMailAddressesAndSendStatus();
        private delegate void callback_MakeDialogVisible();
        private delegate void callback_MakeDialogInvisible();
        private delegate void callback_SetListViewMailAddressesAndSendStatus(MailRecipientAddressAndSendStatus errorTexts);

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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgSendNotificationAboutError));
            BtnAvbryt = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            labelNoSendMailTries = new System.Windows.Forms.Label();
            labelTimeWhenErrorFirstDisplayed = new System.Windows.Forms.Label();
            listViewMailRecipients = new System.Windows.Forms.ListView();
            columnHeaderMailAddress = new System.Windows.Forms.ColumnHeader();
            columnHeaderErrorDescription = new System.Windows.Forms.ColumnHeader();
            columnHeaderErrorDetails = new System.Windows.Forms.ColumnHeader();
            progressBarTimeLeftUntilNextSend = new System.Windows.Forms.ProgressBar();
            btnMailStatusToSupport = new System.Windows.Forms.Button();
            label3 = new System.Windows.Forms.Label();
            labelNextSendRetryTime = new System.Windows.Forms.Label();
            toolTipMailCustomer = new ToolTip(components);
            SuspendLayout();
            // 
            // BtnAvbryt
            // 
            BtnAvbryt.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            BtnAvbryt.Location = new System.Drawing.Point(317, 280);
            BtnAvbryt.Name = "BtnAvbryt";
            BtnAvbryt.Size = new System.Drawing.Size(78, 23);
            BtnAvbryt.TabIndex = 0;
            BtnAvbryt.Text = "Avbryt";
            BtnAvbryt.UseVisualStyleBackColor = true;
            BtnAvbryt.Click += BtnAvbryt_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(12, 12);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(284, 13);
            label1.TabIndex = 1;
            label1.Text = "Det har uppstått ett fel när en fakturna synkades";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 55);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(145, 13);
            label2.TabIndex = 2;
            label2.Text = "Mottagare av felmeddelande:";
            // 
            // label5
            // 
            label5.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(12, 229);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(126, 13);
            label5.TabIndex = 7;
            label5.Text = "Antal misslyckade försök:";
            // 
            // labelNoSendMailTries
            // 
            labelNoSendMailTries.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            labelNoSendMailTries.AutoSize = true;
            labelNoSendMailTries.Location = new System.Drawing.Point(144, 229);
            labelNoSendMailTries.Name = "labelNoSendMailTries";
            labelNoSendMailTries.Size = new System.Drawing.Size(110, 13);
            labelNoSendMailTries.TabIndex = 8;
            labelNoSendMailTries.Text = "labelNoSendMailTries";
            // 
            // labelTimeWhenErrorFirstDisplayed
            // 
            labelTimeWhenErrorFirstDisplayed.AutoSize = true;
            labelTimeWhenErrorFirstDisplayed.Location = new System.Drawing.Point(12, 29);
            labelTimeWhenErrorFirstDisplayed.Name = "labelTimeWhenErrorFirstDisplayed";
            labelTimeWhenErrorFirstDisplayed.Size = new System.Drawing.Size(168, 13);
            labelTimeWhenErrorFirstDisplayed.TabIndex = 10;
            labelTimeWhenErrorFirstDisplayed.Text = "labelTimeWhenErrorFirstDisplayed";
            // 
            // listViewMailRecipients
            // 
            listViewMailRecipients.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            listViewMailRecipients.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeaderMailAddress, columnHeaderErrorDescription, columnHeaderErrorDetails });
            listViewMailRecipients.Location = new System.Drawing.Point(15, 71);
            listViewMailRecipients.Name = "listViewMailRecipients";
            listViewMailRecipients.Size = new System.Drawing.Size(380, 103);
            listViewMailRecipients.TabIndex = 11;
            listViewMailRecipients.UseCompatibleStateImageBehavior = false;
            listViewMailRecipients.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderMailAddress
            // 
            columnHeaderMailAddress.Text = "Mailadress";
            columnHeaderMailAddress.Width = 82;
            // 
            // columnHeaderErrorDescription
            // 
            columnHeaderErrorDescription.Text = "Status";
            // 
            // columnHeaderErrorDetails
            // 
            columnHeaderErrorDetails.Text = "Extra info";
            // 
            // progressBarTimeLeftUntilNextSend
            // 
            progressBarTimeLeftUntilNextSend.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            progressBarTimeLeftUntilNextSend.Location = new System.Drawing.Point(15, 190);
            progressBarTimeLeftUntilNextSend.Name = "progressBarTimeLeftUntilNextSend";
            progressBarTimeLeftUntilNextSend.Size = new System.Drawing.Size(380, 23);
            progressBarTimeLeftUntilNextSend.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            progressBarTimeLeftUntilNextSend.TabIndex = 12;
            // 
            // btnMailStatusToSupport
            // 
            btnMailStatusToSupport.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            btnMailStatusToSupport.Location = new System.Drawing.Point(15, 280);
            btnMailStatusToSupport.Name = "btnMailStatusToSupport";
            btnMailStatusToSupport.Size = new System.Drawing.Size(78, 23);
            btnMailStatusToSupport.TabIndex = 13;
            btnMailStatusToSupport.Text = "Maila support";
            toolTipMailCustomer.SetToolTip(btnMailStatusToSupport, "Skicka ett mail till Edisons support för att begära assistans i ärendet.");
            btnMailStatusToSupport.UseVisualStyleBackColor = true;
            btnMailStatusToSupport.Click += BtnMailStatusToSupport_Click;
            // 
            // label3
            // 
            label3.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(12, 249);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(70, 13);
            label3.TabIndex = 14;
            label3.Text = "Nästa försök:";
            // 
            // labelNextSendRetryTime
            // 
            labelNextSendRetryTime.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            labelNextSendRetryTime.AutoSize = true;
            labelNextSendRetryTime.Location = new System.Drawing.Point(144, 248);
            labelNextSendRetryTime.Name = "labelNextSendRetryTime";
            labelNextSendRetryTime.Size = new System.Drawing.Size(124, 13);
            labelNextSendRetryTime.TabIndex = 15;
            labelNextSendRetryTime.Text = "labelNextSendRetryTime";
            // 
            // DlgSendNotificationAboutError
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(407, 314);
            Controls.Add(labelNextSendRetryTime);
            Controls.Add(label3);
            Controls.Add(btnMailStatusToSupport);
            Controls.Add(progressBarTimeLeftUntilNextSend);
            Controls.Add(listViewMailRecipients);
            Controls.Add(labelTimeWhenErrorFirstDisplayed);
            Controls.Add(labelNoSendMailTries);
            Controls.Add(label5);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(BtnAvbryt);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            Name = "DlgSendNotificationAboutError";
            RightToLeftLayout = true;
            Text = "OBVATOR - Felrapportering";
            FormClosing += DlgSendNotificationAboutError_FormClosing;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button BtnAvbryt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labelNoSendMailTries;
        private System.Windows.Forms.Label labelTimeWhenErrorFirstDisplayed;
        private System.Windows.Forms.ListView listViewMailRecipients;
        private System.Windows.Forms.ColumnHeader columnHeaderMailAddress;
        private System.Windows.Forms.ColumnHeader columnHeaderErrorDescription;
        private System.Windows.Forms.ProgressBar progressBarTimeLeftUntilNextSend;
        private System.Windows.Forms.ColumnHeader columnHeaderErrorDetails;
        private System.Windows.Forms.Button btnMailStatusToSupport;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelNextSendRetryTime;
        private ToolTip toolTipMailCustomer;
    }
}
