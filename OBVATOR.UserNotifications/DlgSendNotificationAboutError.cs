using System;
using System.Windows.Forms;

namespace OBVATOR.UserNotifications
{
    public partial class DlgSendNotificationAboutError : Form
    {
        /// <summary>
        /// WinForms reads a column width of -2 as "size to fit", and it counts the header text, so
        /// an empty list still shows full column titles.
        /// </summary>
        private const int _setColumnHeaderWidthToTextContent = -2;
        private readonly SendNotificationAboutError _refToOwner;

        /// <summary>
        /// Creates new instance of this dialog class.
        /// </summary>
        /// <param name="a_refToOwner">A reference to the class that uses this dialog class.</param>
        public DlgSendNotificationAboutError(SendNotificationAboutError a_refToOwner)
        {
            _refToOwner = a_refToOwner;

            InitializeComponent();

            // Let the ListView columns resize themselves to the row content.
            //
            // The headers are part of the content too (so that they are significant for the settingOfWidths.)
            // The only other way to accomplish this is to use:
            //   this.listViewMailRecipients.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            // instead of
            //   this.listViewMailRecipients.Columns[0].Width = -2;
            // but then it has to be called after it is added to the window (do it in dialog load!) and at the
            // points where you want to change... The constant -2 is also described on this page:
            // https://msdn.microsoft.com/en-us/library/system.windows.forms.columnheader.width(v=vs.110).aspx
            foreach (ColumnHeader colHdr in listViewMailRecipients.Columns)
                colHdr.Width = _setColumnHeaderWidthToTextContent;
        }

        /// <summary>
        /// Closing the window only hides it, so the single instance owned by
        /// SendNotificationAboutError can be shown again. The retry timer keeps running, so the
        /// next failed round brings the dialog back.
        /// </summary>
        private void DlgSendNotificationAboutError_FormClosing(
            object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        /// Stops the retries before hiding. A round already running sees the interrupt flag and
        /// hides the dialog instead of rescheduling.
        /// </summary>
        private void BtnAvbryt_Click(object sender, EventArgs e)
        {
            _refToOwner.StopSendMailTimer();
            this.Hide();
        }

        private void BtnMailStatusToSupport_Click(object sender, EventArgs e)
        {
            _refToOwner.SendMailErrorReportToDraravoSupport();
        }

        /// <summary>
        /// These setters are called from the thread-pool timer callback, so they marshal to the
        /// thread that owns the handle. Invoke blocks the caller until the UI thread has applied
        /// the value.
        /// </summary>
        public void SetTimeErrorFirstDisplayed(string a_timeToSet)
        {
            if (this.labelTimeWhenErrorFirstDisplayed.InvokeRequired)
            {
                callback_SetTimeErrorFirstDisplayed d = new callback_SetTimeErrorFirstDisplayed(SetTimeErrorFirstDisplayed);
                this.Invoke(d, new object[] { a_timeToSet });
            }
            else
                labelTimeWhenErrorFirstDisplayed.Text = a_timeToSet;
        }

        public void SetNextSendRetryTime(DateTime a_nextSendRetryTime)
        {
            if (this.labelNextSendRetryTime.InvokeRequired)
            {
                callback_SetNextSendRetryTime d = new callback_SetNextSendRetryTime(SetNextSendRetryTime);
                this.Invoke(d, new object[] { a_nextSendRetryTime });
            }
            else
                labelNextSendRetryTime.Text = a_nextSendRetryTime.ToLongTimeString();
        }

        public void SetNoOfTimesMailHasTriedToSend(int a_noOfTimesMailHasTriedToSend)
        {
            if (this.labelNoSendMailTries.InvokeRequired)
            {
                callback_SetNoOfTimesMailHasTriedToSend d = new callback_SetNoOfTimesMailHasTriedToSend(SetNoOfTimesMailHasTriedToSend);
                this.Invoke(d, new object[] { a_noOfTimesMailHasTriedToSend });
            }
            else
                labelNoSendMailTries.Text = a_noOfTimesMailHasTriedToSend.ToString();
        }

        public void ClearListViewMailAddressesAndSendStatus()
        {
            if (this.listViewMailRecipients.InvokeRequired)
            {
                callback_ClearListViewMailAddressesAndSendStatus d = new callback_ClearListViewMailAddressesAndSendStatus(ClearListViewMailAddressesAndSendStatus);
                // The caller adds rows right after clearing. A synchronous call makes the clear
                // finish before any row is added.
                this.Invoke(d); // Make call synchronously as to protect errorTexts.
            }
            else
                listViewMailRecipients.Items.Clear();
        }

        /// <summary>
        /// Adds one row. The subitems must stay in column order: address, status, extra info.
        /// </summary>
        public void SetListViewMailAddressesAndSendStatus(MailRecipientAddressAndSendStatus errorTexts)
        {
            if (this.listViewMailRecipients.InvokeRequired)
            {
                callback_SetListViewMailAddressesAndSendStatus d = new callback_SetListViewMailAddressesAndSendStatus(SetListViewMailAddressesAndSendStatus);
                this.Invoke(d, new object[] { errorTexts });
            }
            else
            {
                ListViewItem item = new ListViewItem() { Text = errorTexts.MailAddress };
                item.SubItems.Add(errorTexts.ErrorDescription);
                item.SubItems.Add(errorTexts.ErrorDetails);
                listViewMailRecipients.Items.Add(item);
            }
        }

        /// <summary>
        /// AutoResizeColumns is called after Show because it sizes the columns to the rows now in
        /// the list, which change every retry round.
        /// </summary>
        public void MakeDialogVisible()
        {
            if (this.listViewMailRecipients.InvokeRequired)
            {
                callback_MakeDialogVisible d = new callback_MakeDialogVisible(MakeDialogVisible);
                this.Invoke(d); // Make call synchronously (as to protect errorTexts?)
            }
            else
            {
                if (! Visible)
                    Show();

                // Let the ListView columns resize themselves to the row content and the headers.
                listViewMailRecipients.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
            }
        }

        public void MakeDialogInvisible()
        {
            if (this.listViewMailRecipients.InvokeRequired)
            {
                callback_MakeDialogInvisible d = new callback_MakeDialogInvisible(MakeDialogInvisible);
                this.Invoke(d);
            }
            else
            {
                if (Visible)
                    Hide();
            }
        }
    }
}
