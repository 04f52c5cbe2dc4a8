/*
 * Edits the application's stored settings in a modal form. On Load every control is filled from
 * the static ObvatorSettings, and only a click on OK that passes validation writes the control
 * values back, so Cancel or closing the form leaves the stored settings as they were. The OK
 * handler first checks that the chosen folder holds FORETAG.EXD and keeps the form open if it does
 * not. The error-address list is edited in the list box through a sub-dialog and copied to the
 * settings as a whole on OK, while the SMTP test builds a sender from the current unsaved fields.
 * InitializeComponent creates the layout and wires every handler, including Load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using OBVATOR.Core;

namespace OBVATOR.GUI
{
    /// <summary>
    /// Enter and Escape map to okButton and cancelButton, whose DialogResult values OK and Cancel
    /// close the form when it is shown modally.
    /// </summary>
    public class SettingsDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private Label labelEdisonDatabasePath;
        private TextBox txtEdisonDatabase;
        private Button cancelButton;
        private Button okButton;
        private Button buttonOpenFileDialog;
        private CheckBox chkDetailedLogging;
        private Label label1;
        private ComboBox combo_synkIntervall;
        private Label lblErrorNotificationMailAdress;
        private ListBox listBoxErrorNotificationMailAdresses;
        private Button buttonAddNewErrorNotificationMailAddress;
        private Button buttonEditErrorNotificationMailaddress;
        private Button buttonRemoveErrorNotificationMailAddress;
        private Label labelErrorMessage;
        private CheckBox chkNightDisable;
        private Label label2;
        private Label label3;
        private GroupBox groupBox1;
        private CheckBox checkBoxUseSSL;
        private Label label4;
        private TextBox txtSMTPPassword;
        private TextBox txtSMTPUsername;
        private TextBox txtSMTPServer;
        private Button btnSMTPTest;
        private TextBox txtSMTPSender;
        private Label label5;
        private CheckBox chkLyckadeOverforingar;

        public SettingsDialog()
        {
            // Only builds and wires the controls; the fields are filled later by
            // SettingsDialog_Load when the form is first shown.
            InitializeComponent();
        }

        /// <summary>
        /// Any exception while reading the settings is caught below, so the form still opens and
        /// shows a message instead of failing.
        /// </summary>
        private void SettingsDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // Remove stays disabled until the user selects an address.
                buttonRemoveErrorNotificationMailAddress.Enabled = false;

                chkDetailedLogging.Checked = ObvatorSettings.DetailedLogging;
                // The combo is a DropDownList holding "1", "5", "10", "30" and "60", so a stored
                // interval outside that list leaves it with no selection.
                combo_synkIntervall.SelectedItem = ObvatorSettings.SyncInterval.ToString();
                chkNightDisable.Checked = ObvatorSettings.NightDisable;
                // The designer gives this label placeholder text, so it is cleared here to show no
                // error on a normal load.
                labelErrorMessage.Text = "";

                txtEdisonDatabase.Text = ObvatorSettings.EdisonPath;
                txtSMTPServer.Text = ObvatorSettings.SMTPServer;
                txtSMTPSender.Text = ObvatorSettings.SMTPSender;
                txtSMTPUsername.Text = ObvatorSettings.SMTPUsername;
                txtSMTPPassword.Text = ObvatorSettings.SMTPPassword;
                checkBoxUseSSL.Checked = ObvatorSettings.UseSSL;
                chkLyckadeOverforingar.Checked = ObvatorSettings.SuccessMail;
                // Because the list box is Sorted, the stored addresses appear in alphabetical
                // order rather than in stored order.
                foreach (var item in ObvatorSettings.ListErrorReportMailAddresses)
                {
                    listBoxErrorNotificationMailAdresses.Items.Add(item);
                }

                // Nothing is selected yet, so this disables Edit; with Remove already disabled,
                // only Add is usable until an address is picked.
                SetAndraButton();
            }
            catch (Exception)
            {
                // After a load failure, editing and OK are disabled so partly loaded values cannot
                // be saved over the stored settings.
                buttonAddNewErrorNotificationMailAddress.Enabled = false;
                buttonEditErrorNotificationMailaddress.Enabled = false;
                buttonRemoveErrorNotificationMailAddress.Enabled = false;
                buttonOpenFileDialog.Enabled = false;
                okButton.Enabled = false;
                labelErrorMessage.Text = "Initieringsfel. Stäng och försök igen. Kontakta support vid fortsatta problem.";
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Validation runs before anything is written, so an invalid folder leaves every stored
            // setting unchanged.
            if (!IsPathEdisonDatabase(txtEdisonDatabase.Text))
            {
                labelErrorMessage.Text = "Hittar inga företag i den angivna sökvägen.";
                txtEdisonDatabase.Focus();
                // okButton has DialogResult.OK, so clicking it would close the form; resetting to
                // None keeps the dialog open until the path is corrected.
                DialogResult = DialogResult.None;
                return;
            }

            // Clears any message left from an earlier failed attempt in the same session.
            labelErrorMessage.Text = "";

            ObvatorSettings.DetailedLogging = chkDetailedLogging.Checked;
            // The path is stored exactly as typed, including any trailing separator, once
            // validation has found FORETAG.EXD in it.
            ObvatorSettings.EdisonPath = txtEdisonDatabase.Text;
            // The list only ever receives strings from this dialog, so the cast holds.
            ObvatorSettings.ListErrorReportMailAddresses = listBoxErrorNotificationMailAdresses.Items.Cast<string>().ToList();
            // With no selection (a stored interval outside the list) the stored interval is kept.
            if (combo_synkIntervall.SelectedItem != null)
                ObvatorSettings.SyncInterval = int.Parse(combo_synkIntervall.SelectedItem.ToString());
            ObvatorSettings.NightDisable = chkNightDisable.Checked;
            ObvatorSettings.SMTPServer = txtSMTPServer.Text;
            ObvatorSettings.SMTPSender = txtSMTPSender.Text;
            ObvatorSettings.SMTPUsername = txtSMTPUsername.Text;
            ObvatorSettings.SMTPPassword = txtSMTPPassword.Text;
            ObvatorSettings.UseSSL = checkBoxUseSSL.Checked;
            ObvatorSettings.SuccessMail = chkLyckadeOverforingar.Checked;
        }

        private void openFileDialogButton_Click(object sender, EventArgs e)
        {
            // Only existing folders can be chosen; a cancelled browse leaves the text box as it
            // was.
            using (var folderBrowserDialog = new FolderBrowserDialog
            {
                ShowNewFolderButton = false
            })
            {
                // Passing the form as owner makes the folder browser modal to this dialog.
                if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtEdisonDatabase.Text = folderBrowserDialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// A folder counts as a data folder only if FORETAG.EXD sits directly in it.
        /// Directory.Exists returns false for null, empty or missing paths.
        /// </summary>
        private static bool IsPathEdisonDatabase(string path)
        {
            if (!Directory.Exists(path)) { return false; }

            // Path.Combine adds the separator when needed, so "C:\Data" and "C:\Data\" test the
            // same file.
            string testpath = Path.Combine(path, "FORETAG.EXD");     // Test existence
            return File.Exists(testpath);
        }
        private void buttonAddNewMailAddress_Click(object sender, EventArgs e)
        {
            // The sub-dialog gets the list's own Items collection and an empty start text.
            using (var f = new FormErrorNotificationMailAddress(listBoxErrorNotificationMailAdresses.Items, ""))
            {
                var resultat = f.ShowDialog();

                if (resultat == DialogResult.OK)
                {
                    // An empty address from the sub-dialog is ignored even when it returns OK.
                    if ("" != f.errorNotificationMailAddress)
                    {
                        listBoxErrorNotificationMailAdresses.Items.Add(f.errorNotificationMailAddress);
                    }
                }
            }

            // Adding does not change the selection, so this reapplies the Edit state for whatever
            // is still selected.
            SetAndraButton();
        }

        /// <summary>
        /// Also wired to the list's DoubleClick. With several addresses selected, SelectedItem is
        /// the first of them, and only that one is edited.
        /// </summary>
        private void buttonEditMailaddress_Click(object sender, EventArgs e)
        {
            // Double-clicking an empty area of the list also lands here, so a missing selection
            // simply returns.
            if (listBoxErrorNotificationMailAdresses.SelectedItem == null)
            {
                return;
            }

            // The selected entry's text is the start value shown in the sub-dialog.
            using (var f = new FormErrorNotificationMailAddress(listBoxErrorNotificationMailAdresses.Items, listBoxErrorNotificationMailAdresses.SelectedItem.ToString()))
            {
                var resultat = f.ShowDialog();

                if (resultat == DialogResult.OK)
                {
                    if ("" != f.errorNotificationMailAddress)
                    {
                        // The old entry is removed by its text and the new one appended. Because the
                        // list is Sorted, the edited address lands in sorted order, not at its old
                        // position.
                        listBoxErrorNotificationMailAdresses.Items.Remove(listBoxErrorNotificationMailAdresses.SelectedItem.ToString());
                        listBoxErrorNotificationMailAdresses.Items.Add(f.errorNotificationMailAddress);
                    }
                }
            }
        }

        private void buttonRemoveMailAddress_Click(object sender, EventArgs e)
        {
            // Answering No leaves the list and the selection unchanged.
            var answer = MessageBox.Show("Ska adressen raderas?", "Är du säker?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (answer == DialogResult.Yes)
            {
                while (listBoxErrorNotificationMailAdresses.SelectedItems.Count > 0)
                {
                    // SelectedItem returns the first selected entry, so removing it repeatedly
                    // clears a multi-selection one entry at a time until none remain.
                    listBoxErrorNotificationMailAdresses.Items.Remove(listBoxErrorNotificationMailAdresses.SelectedItem);
                }
                // The loop ends with nothing selected, so SelectedIndex is -1 and Edit is disabled
                // again.
                SetAndraButton();
            }
        }

        /// <summary>
        /// Fires on every selection change, including those caused by removals. Remove is enabled
        /// when at least one address is selected; SetAndraButton runs last, so its rule decides the
        /// final Edit state.
        /// </summary>
        private void OnSelect(object sender, EventArgs e)
        {
            buttonEditErrorNotificationMailaddress.Enabled = listBoxErrorNotificationMailAdresses.SelectedItems.Count <= 1;
            buttonRemoveErrorNotificationMailAddress.Enabled = listBoxErrorNotificationMailAdresses.SelectedItems.Count > 0;
            SetAndraButton();
        }

        /// <summary>
        /// Enables Edit whenever at least one address is selected, whether one or several.
        /// </summary>
        private void SetAndraButton()
        {
            // SelectedIndex is -1 when nothing is selected.
            buttonEditErrorNotificationMailaddress.Enabled = listBoxErrorNotificationMailAdresses.SelectedIndex != -1;
        }

        /// <summary>
        /// Nothing is written to ObvatorSettings here; the test reads only the form's fields and
        /// list.
        /// </summary>
        private void btnSMTPTest_Click(object sender, EventArgs e)
        {
            try
            {
                // The test uses the current, unsaved field values and the listed error addresses,
                // so SMTP details can be checked before pressing OK.
                var cfg = new SmtpConfiguration(
                    listBoxErrorNotificationMailAdresses.Items.Cast<string>().ToList(),
                    txtSMTPSender.Text,
                    txtSMTPServer.Text,
                    txtSMTPUsername.Text,
                    txtSMTPPassword.Text,
                    checkBoxUseSSL.Checked);

                var mailSender = new SmtpEmailSender(cfg, null);
                var message = "Detta mejl har skickats från programmet OBVATOR (Edison Workflow Integration) som körs på någon av dina datorer.\n" +
                              "Det enda syftet är att testa att sändningen fungerar och att den e-postadress som angetts i programmet stämmer.\n" +
                              "\n" +
                              "(Detta är ett automatiskt mejl som du inte kan svara på.)";
                mailSender.SendMessage("Test av OBVATOR mailfunktion", message, null, false);

                // Reached only when SendMessage returns without throwing.
                MessageBox.Show("Ett testmail har skickats. Det ska dyka upp i din mailbox inom ett par minuter.", "Mailtest", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Any send failure is shown to the user rather than thrown, so the dialog stays
                // usable after a failed test.
                MessageBox.Show(ex.Message, "Fel vid utskick av mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Child controls are released by base.Dispose through the Controls collection; the
            // components container is disposed only when it has been set.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list box, SMTP fields, success-mail checkbox and test button are children of
        /// groupBox1, while Add, Edit and Remove are children of the form. Because they are added
        /// to Controls before groupBox1, they are drawn over the group box's area. Layout is
        /// suspended while controls are created and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            labelEdisonDatabasePath = new Label();
            txtEdisonDatabase = new TextBox();
            cancelButton = new Button();
            okButton = new Button();
            buttonOpenFileDialog = new Button();
            chkDetailedLogging = new CheckBox();
            label1 = new Label();
            combo_synkIntervall = new ComboBox();
            lblErrorNotificationMailAdress = new Label();
            listBoxErrorNotificationMailAdresses = new ListBox();
            buttonAddNewErrorNotificationMailAddress = new Button();
            buttonEditErrorNotificationMailaddress = new Button();
            buttonRemoveErrorNotificationMailAddress = new Button();
            labelErrorMessage = new Label();
            chkNightDisable = new CheckBox();
            label2 = new Label();
            label3 = new Label();
            groupBox1 = new GroupBox();
            chkLyckadeOverforingar = new CheckBox();
            txtSMTPSender = new TextBox();
            label5 = new Label();
            btnSMTPTest = new Button();
            txtSMTPPassword = new TextBox();
            txtSMTPUsername = new TextBox();
            txtSMTPServer = new TextBox();
            checkBoxUseSSL = new CheckBox();
            label4 = new Label();
            groupBox1.SuspendLayout();
            SuspendLayout();
            //
            // labelEdisonDatabasePath
            //
            labelEdisonDatabasePath.AutoSize = true;
            labelEdisonDatabasePath.BackColor = Color.Transparent;
            labelEdisonDatabasePath.Location = new Point(12, 16);
            labelEdisonDatabasePath.Margin = new Padding(0);
            labelEdisonDatabasePath.Name = "labelEdisonDatabasePath";
            labelEdisonDatabasePath.Size = new Size(169, 15);
            labelEdisonDatabasePath.TabIndex = 0;
            labelEdisonDatabasePath.Text = "&Sökväg till Edisons datakatalog";
            //
            // txtEdisonDatabase
            //
            txtEdisonDatabase.Location = new Point(15, 36);
            txtEdisonDatabase.Margin = new Padding(0);
            txtEdisonDatabase.Name = "txtEdisonDatabase";
            txtEdisonDatabase.Size = new Size(338, 23);
            txtEdisonDatabase.TabIndex = 1;
            //
            // cancelButton
            //
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(344, 479);
            cancelButton.Margin = new Padding(3, 4, 3, 4);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(87, 28);
            cancelButton.TabIndex = 13;
            cancelButton.Text = "Avbryt";
            cancelButton.UseVisualStyleBackColor = true;
            //
            // okButton
            //
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(251, 479);
            okButton.Margin = new Padding(3, 4, 3, 4);
            okButton.Name = "okButton";
            okButton.Size = new Size(87, 28);
            okButton.TabIndex = 12;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += okButton_Click;
            //
            // buttonOpenFileDialog
            //
            buttonOpenFileDialog.Location = new Point(356, 36);
            buttonOpenFileDialog.Margin = new Padding(3, 4, 3, 4);
            buttonOpenFileDialog.Name = "buttonOpenFileDialog";
            buttonOpenFileDialog.Size = new Size(78, 25);
            buttonOpenFileDialog.TabIndex = 2;
            buttonOpenFileDialog.Text = "Bläddra...";
            buttonOpenFileDialog.UseVisualStyleBackColor = true;
            buttonOpenFileDialog.Click += openFileDialogButton_Click;
            //
            // chkDetailedLogging
            //
            chkDetailedLogging.AutoSize = true;
            chkDetailedLogging.BackColor = Color.Transparent;
            chkDetailedLogging.CheckAlign = ContentAlignment.TopLeft;
            chkDetailedLogging.Location = new Point(15, 87);
            chkDetailedLogging.Name = "chkDetailedLogging";
            chkDetailedLogging.Size = new Size(214, 19);
            chkDetailedLogging.TabIndex = 4;
            chkDetailedLogging.Text = "Spara detaljerade uppgifter i loggen";
            chkDetailedLogging.UseVisualStyleBackColor = false;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.BackColor = Color.Transparent;
            label1.Location = new Point(12, 121);
            label1.Margin = new Padding(0);
            label1.Name = "label1";
            label1.Size = new Size(188, 15);
            label1.TabIndex = 5;
            label1.Text = "&Synkroniseringsintervall (minuter):";
            //
            // combo_synkIntervall
            //
            combo_synkIntervall.DropDownStyle = ComboBoxStyle.DropDownList;
            combo_synkIntervall.FormattingEnabled = true;
            combo_synkIntervall.Items.AddRange(new object[] { "1", "5", "10", "30", "60" });
            combo_synkIntervall.Location = new Point(203, 118);
            combo_synkIntervall.Name = "combo_synkIntervall";
            combo_synkIntervall.Size = new Size(42, 23);
            combo_synkIntervall.TabIndex = 6;
            //
            // lblErrorNotificationMailAdress
            //
            lblErrorNotificationMailAdress.AutoSize = true;
            lblErrorNotificationMailAdress.Location = new Point(18, 19);
            lblErrorNotificationMailAdress.Name = "lblErrorNotificationMailAdress";
            lblErrorNotificationMailAdress.Size = new Size(170, 15);
            lblErrorNotificationMailAdress.TabIndex = 0;
            lblErrorNotificationMailAdress.Text = "Mailadress för felmeddelanden";
            //
            // listBoxErrorNotificationMailAdresses
            //
            listBoxErrorNotificationMailAdresses.FormattingEnabled = true;
            listBoxErrorNotificationMailAdresses.ItemHeight = 15;
            listBoxErrorNotificationMailAdresses.Location = new Point(21, 48);
            listBoxErrorNotificationMailAdresses.Name = "listBoxErrorNotificationMailAdresses";
            listBoxErrorNotificationMailAdresses.SelectionMode = SelectionMode.MultiExtended;
            listBoxErrorNotificationMailAdresses.Size = new Size(392, 64);
            listBoxErrorNotificationMailAdresses.Sorted = true;
            listBoxErrorNotificationMailAdresses.TabIndex = 1;
            listBoxErrorNotificationMailAdresses.SelectedIndexChanged += OnSelect;
            listBoxErrorNotificationMailAdresses.DoubleClick += buttonEditMailaddress_Click;
            //
            // buttonAddNewErrorNotificationMailAddress
            //
            buttonAddNewErrorNotificationMailAddress.Location = new Point(186, 273);
            buttonAddNewErrorNotificationMailAddress.Name = "buttonAddNewErrorNotificationMailAddress";
            buttonAddNewErrorNotificationMailAddress.Size = new Size(75, 23);
            buttonAddNewErrorNotificationMailAddress.TabIndex = 9;
            buttonAddNewErrorNotificationMailAddress.Text = "Ny";
            buttonAddNewErrorNotificationMailAddress.UseVisualStyleBackColor = true;
            buttonAddNewErrorNotificationMailAddress.Click += buttonAddNewMailAddress_Click;
            //
            // buttonEditErrorNotificationMailaddress
            //
            buttonEditErrorNotificationMailaddress.Location = new Point(267, 273);
            buttonEditErrorNotificationMailaddress.Name = "buttonEditErrorNotificationMailaddress";
            buttonEditErrorNotificationMailaddress.Size = new Size(75, 23);
            buttonEditErrorNotificationMailaddress.TabIndex = 10;
            buttonEditErrorNotificationMailaddress.Text = "Ändra";
            buttonEditErrorNotificationMailaddress.UseVisualStyleBackColor = true;
            buttonEditErrorNotificationMailaddress.Click += buttonEditMailaddress_Click;
            //
            // buttonRemoveErrorNotificationMailAddress
            //
            buttonRemoveErrorNotificationMailAddress.Location = new Point(348, 273);
            buttonRemoveErrorNotificationMailAddress.Name = "buttonRemoveErrorNotificationMailAddress";
            buttonRemoveErrorNotificationMailAddress.Size = new Size(75, 23);
            buttonRemoveErrorNotificationMailAddress.TabIndex = 11;
            buttonRemoveErrorNotificationMailAddress.Text = "Ta bort";
            buttonRemoveErrorNotificationMailAddress.UseVisualStyleBackColor = true;
            buttonRemoveErrorNotificationMailAddress.Click += buttonRemoveMailAddress_Click;
            //
            // labelErrorMessage
            //
            labelErrorMessage.AutoSize = true;
            labelErrorMessage.ForeColor = Color.Red;
            labelErrorMessage.Location = new Point(12, 59);
            labelErrorMessage.Name = "labelErrorMessage";
            labelErrorMessage.Size = new Size(32, 15);
            labelErrorMessage.TabIndex = 3;
            labelErrorMessage.Text = "error";
            //
            // chkNightDisable
            //
            chkNightDisable.AutoSize = true;
            chkNightDisable.Location = new Point(275, 121);
            chkNightDisable.Name = "chkNightDisable";
            chkNightDisable.Size = new Size(173, 19);
            chkNightDisable.TabIndex = 7;
            chkNightDisable.Text = "Ingen nattlig synkronisering";
            chkNightDisable.UseVisualStyleBackColor = true;
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new Point(18, 151);
            label2.Name = "label2";
            label2.Size = new Size(131, 15);
            label2.TabIndex = 2;
            label2.Text = "Utgående SMTP-server:";
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Location = new Point(18, 203);
            label3.Name = "label3";
            label3.Size = new Size(92, 15);
            label3.TabIndex = 6;
            label3.Text = "Användarnamn:";
            //
            // groupBox1
            //
            groupBox1.Controls.Add(chkLyckadeOverforingar);
            groupBox1.Controls.Add(txtSMTPSender);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(lblErrorNotificationMailAdress);
            groupBox1.Controls.Add(btnSMTPTest);
            groupBox1.Controls.Add(txtSMTPPassword);
            groupBox1.Controls.Add(txtSMTPUsername);
            groupBox1.Controls.Add(txtSMTPServer);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(checkBoxUseSSL);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(listBoxErrorNotificationMailAdresses);
            groupBox1.Location = new Point(12, 154);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(419, 318);
            groupBox1.TabIndex = 8;
            groupBox1.TabStop = false;
            groupBox1.Text = "Inställningar för felmeddelandemail";
            //
            // chkLyckadeOverforingar
            //
            chkLyckadeOverforingar.AutoSize = true;
            chkLyckadeOverforingar.Location = new Point(18, 290);
            chkLyckadeOverforingar.Name = "chkLyckadeOverforingar";
            chkLyckadeOverforingar.Size = new Size(242, 19);
            chkLyckadeOverforingar.TabIndex = 11;
            chkLyckadeOverforingar.Text = "Skicka mail även för lyckade överföringar";
            chkLyckadeOverforingar.UseVisualStyleBackColor = true;
            //
            // txtSMTPSender
            //
            txtSMTPSender.Location = new Point(158, 174);
            txtSMTPSender.Name = "txtSMTPSender";
            txtSMTPSender.Size = new Size(255, 23);
            txtSMTPSender.TabIndex = 5;
            //
            // label5
            //
            label5.AutoSize = true;
            label5.Location = new Point(18, 177);
            label5.Name = "label5";
            label5.Size = new Size(65, 15);
            label5.TabIndex = 4;
            label5.Text = "Avsändare:";
            //
            // btnSMTPTest
            //
            btnSMTPTest.Location = new Point(272, 287);
            btnSMTPTest.Name = "btnSMTPTest";
            btnSMTPTest.Size = new Size(141, 25);
            btnSMTPTest.TabIndex = 12;
            btnSMTPTest.Text = "Skicka testmail";
            btnSMTPTest.UseVisualStyleBackColor = true;
            btnSMTPTest.Click += btnSMTPTest_Click;
            //
            // txtSMTPPassword
            //
            txtSMTPPassword.Location = new Point(158, 227);
            txtSMTPPassword.Name = "txtSMTPPassword";
            txtSMTPPassword.Size = new Size(255, 23);
            txtSMTPPassword.TabIndex = 9;
            txtSMTPPassword.UseSystemPasswordChar = true;
            //
            // txtSMTPUsername
            //
            txtSMTPUsername.Location = new Point(158, 200);
            txtSMTPUsername.Name = "txtSMTPUsername";
            txtSMTPUsername.Size = new Size(255, 23);
            txtSMTPUsername.TabIndex = 7;
            //
            // txtSMTPServer
            //
            txtSMTPServer.Location = new Point(158, 148);
            txtSMTPServer.Name = "txtSMTPServer";
            txtSMTPServer.Size = new Size(255, 23);
            txtSMTPServer.TabIndex = 3;
            //
            // checkBoxUseSSL
            //
            checkBoxUseSSL.AutoSize = true;
            checkBoxUseSSL.Location = new Point(164, 256);
            checkBoxUseSSL.Name = "checkBoxUseSSL";
            checkBoxUseSSL.Size = new Size(88, 19);
            checkBoxUseSSL.TabIndex = 10;
            checkBoxUseSSL.Text = "Använd SSL";
            checkBoxUseSSL.UseVisualStyleBackColor = true;
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Location = new Point(18, 230);
            label4.Name = "label4";
            label4.Size = new Size(59, 15);
            label4.TabIndex = 8;
            label4.Text = "Lösenord:";
            //
            // SettingsDialog
            //
            AcceptButton = okButton;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.ControlLight;
            CancelButton = cancelButton;
            ClientSize = new Size(446, 520);
            Controls.Add(chkNightDisable);
            Controls.Add(labelErrorMessage);
            Controls.Add(combo_synkIntervall);
            Controls.Add(label1);
            Controls.Add(chkDetailedLogging);
            Controls.Add(buttonOpenFileDialog);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Controls.Add(txtEdisonDatabase);
            Controls.Add(labelEdisonDatabasePath);
            Controls.Add(buttonRemoveErrorNotificationMailAddress);
            Controls.Add(buttonEditErrorNotificationMailaddress);
            Controls.Add(buttonAddNewErrorNotificationMailAddress);
            Controls.Add(groupBox1);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(3, 4, 3, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SettingsDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Inställningar";
            Load += SettingsDialog_Load;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
