/*
 * A modal dialog for entering one notification mail address. It checks the address on every edit
 * and can send a test mail to it. The constructor keeps the existing address list and the starting
 * address. OnLoad fills the text box, and each TextChanged runs ValideraMailadress. That method
 * lowercases the text, parses it with MailAddress and checks it against the list. It then picks
 * one of three state setters (OK, EMPTY, NOTOK), which set the icon, tooltip, button enablement
 * and DialogResult. The caller reads errorNotificationMailAddress after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Mail;
using System.Windows.Forms;
using OBVATOR.Core;

namespace OBVATOR.GUI
{
    /// <summary>
    /// Used through ShowDialog: OK can only close the dialog while the current text passes
    /// validation.
    /// </summary>
    public class FormErrorNotificationMailAddress : Form
    {
        /// <summary>
        /// Every item must be a string, because Cast&lt;string&gt; throws otherwise and only format
        /// errors are caught during validation.
        /// </summary>
        private readonly ListBox.ObjectCollection _alreadyRegisteredAddresses;
        /// <summary>
        /// The starting address. It is shown on load and is the one value exempt from the duplicate
        /// check.
        /// </summary>
        private readonly string _mailAddress;

        private const string _validationMsg_OK = "";
        /// <summary>
        /// Tooltip text for the empty state.
        /// </summary>
        private const string _validationMsg_Tom = "Du måste ange en mailadress.";
        /// <summary>
        /// Shown both as the icon tooltip and in labelMessage.
        /// </summary>
        private const string _validationMsg_AdressenFinnsRedan = "Adressen finns redan.";
        private const string _validationMsg_AdressenHarFelFormat = "Adressen har fel format.";

        /// <summary>
        /// Owns both ToolTips and the ImageList, so Dispose releases them through this container.
        /// </summary>
        private IContainer components;
        private Button buttonOk;
        private Button buttonAvbryt;
        private TextBox textBoxMailAddressReceiverOfNotification;
        private Label label1;
        private Button buttonVerifyMail;
        private ToolTip toolTip_ButtonVerifyMail;
        private PictureBox pictureBoxMailCorrectnesStatusIcon;
        private ImageList imageMailStatusIcons;
        private ToolTip toolTip_MailAddressStatusMessage;
        private Label labelMessage;

        /// <summary>
        /// The collection is stored by reference, not copied, so items added to the list box later
        /// are still seen by the duplicate check.
        /// </summary>
        public FormErrorNotificationMailAddress(ListBox.ObjectCollection alreadyRegisteredAddresses, string mailAddress)
        {
            _alreadyRegisteredAddresses = alreadyRegisteredAddresses;
            _mailAddress = mailAddress;
            InitializeComponent();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // This assignment raises TextChanged only if the text differs. The explicit call below
            // covers the case where it does not.
            textBoxMailAddressReceiverOfNotification.Text = _mailAddress;

            // This sets the initial icon and button state and clears the designer placeholder text
            // in labelMessage.
            ValideraMailadress();
        }


        /// <summary>
        /// The OK button's DialogResult is applied before this runs, so a failed validation resets
        /// it to None and the dialog stays open.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            ValideraMailadress();
        }

        private void ValideraMailadress()
        {
            // Two catches are needed because FormatException does not derive from
            // ArgumentException.
            try
            {
                // Comparing with the OK message constant is what sends blank input to the EMPTY
                // state, so editing that constant changes this test as well.
                if (_validationMsg_OK != textBoxMailAddressReceiverOfNotification.Text)
                {
                    // Assigning Text raises TextChanged again when the case changes, so validation
                    // re-runs on the lowercased text. The duplicate check below uses
                    // case-sensitive ==. The caret is put back where it was, so typing goes on there.
                    var caret = textBoxMailAddressReceiverOfNotification.SelectionStart;
                    textBoxMailAddressReceiverOfNotification.Text = textBoxMailAddressReceiverOfNotification.Text.ToLower();
                    textBoxMailAddressReceiverOfNotification.SelectionStart = caret;
                    // The MailAddress is built only for its exceptions: FormatException for a
                    // malformed address, ArgumentException for an empty one. The instance is
                    // discarded.
                    new MailAddress(textBoxMailAddressReceiverOfNotification.Text);
                    // An address equal to the one passed in is not a duplicate, so an entry being
                    // edited can keep its own value.
                    if (_alreadyRegisteredAddresses.Cast<string>().Any(item => item == textBoxMailAddressReceiverOfNotification.Text)
                        && !string.Equals(_mailAddress,textBoxMailAddressReceiverOfNotification.Text))
                    {
                        // The format is valid here, so Verify stays enabled.
                        SetMailAddressStatusInWindowTo_NOTOK(_validationMsg_AdressenFinnsRedan, true);
                        // This is set after the NOTOK call because that call clears labelMessage.
                        this.labelMessage.Text = _validationMsg_AdressenFinnsRedan;
                    }
                    else
                    {
                        // Reached only when parsing succeeded and no other list entry matches.
                        SetMailAddressStatusInWindowTo_OK();
                    }
                }
                else
                {
                    SetMailAddressStatusInWindowTo_EMPTY();
                }
            }
            catch (FormatException)
            {
                // The format is invalid, so Verify is disabled as well as OK.
                SetMailAddressStatusInWindowTo_NOTOK(_validationMsg_AdressenHarFelFormat, false);
            }
            catch (ArgumentException)
            {
                // Handled exactly like a malformed address.
                SetMailAddressStatusInWindowTo_NOTOK(_validationMsg_AdressenHarFelFormat, false);
            }
        }

        /// <summary>
        /// DialogResult is left alone here, so an OK click whose validation passes keeps
        /// DialogResult.OK and the dialog closes.
        /// </summary>
        private void SetMailAddressStatusInWindowTo_OK()
        {
            toolTip_MailAddressStatusMessage.SetToolTip(this.pictureBoxMailCorrectnesStatusIcon, _validationMsg_OK);
            this.pictureBoxMailCorrectnesStatusIcon.Image = imageMailStatusIcons.Images["iconMailAddressOk"];
            this.buttonOk.Enabled = true;
            this.buttonVerifyMail.Enabled = true;
            this.labelMessage.Text = "";
        }

        /// <summary>
        /// OK and Verify are both disabled, so neither can act on blank input.
        /// </summary>
        private void SetMailAddressStatusInWindowTo_EMPTY()
        {
            toolTip_MailAddressStatusMessage.SetToolTip(this.pictureBoxMailCorrectnesStatusIcon, _validationMsg_Tom);
            this.pictureBoxMailCorrectnesStatusIcon.Image = imageMailStatusIcons.Images["iconMailAddressError"];
            // Focus goes back to the text box so the user can keep typing after a rejected OK
            // click.
            this.textBoxMailAddressReceiverOfNotification.Focus();
            this.buttonOk.Enabled = false;
            this.buttonVerifyMail.Enabled = false;
            this.labelMessage.Text = "";
            // When this runs from the OK click, the reset cancels the close that the button
            // started.
            this.DialogResult = DialogResult.None;
        }

        /// <summary>
        /// OK is always disabled here. The flag controls only the Verify button, so a duplicate
        /// address can still be test-mailed.
        /// </summary>
        private void SetMailAddressStatusInWindowTo_NOTOK(string errorMessage, Boolean showActiveValidateButton)
        {
            toolTip_MailAddressStatusMessage.SetToolTip(this.pictureBoxMailCorrectnesStatusIcon, errorMessage);
            this.pictureBoxMailCorrectnesStatusIcon.Image = imageMailStatusIcons.Images["iconMailAddressError"];
            this.textBoxMailAddressReceiverOfNotification.Focus();
            this.buttonOk.Enabled = false;
            this.buttonVerifyMail.Enabled = showActiveValidateButton;
            this.labelMessage.Text = "";
            this.DialogResult = DialogResult.None;
        }

        private void textBoxErrorNotificationMailAddress_OnTextChanged(object sender, EventArgs e)
        {
            // This runs after every keystroke and paste, and again when the lowercasing reassigns
            // Text.
            ValideraMailadress();
        }

        /// <summary>
        /// After validation this is the lowercased text from the box.
        /// </summary>
        public string errorNotificationMailAddress
        {
            // This reads the box directly, so it reflects whatever text is there when called.
            get { return textBoxMailAddressReceiverOfNotification.Text; }
        }

        /// <summary>
        /// Sends one test mail to the address in the box, using the SMTP values from
        /// ObvatorSettings. The call is synchronous, so the UI is blocked until it returns.
        /// </summary>
        private void buttonVerifyMail_Click(object sender, EventArgs eventArguments)
        {
            // The finally block puts the cursor back even when sending throws.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The recipient list holds only the address being tested, not the registered
                // addresses.
                List<string> InternalTestMailAddressestList = new List<string>();
                InternalTestMailAddressestList.Add(this.textBoxMailAddressReceiverOfNotification.Text);
                SmtpEmailSender ew = new SmtpEmailSender(new SmtpConfiguration(InternalTestMailAddressestList, ObvatorSettings.SMTPSender, ObvatorSettings.SMTPServer, ObvatorSettings.SMTPUsername, ObvatorSettings.SMTPPassword, ObvatorSettings.UseSSL), null);
                string htmlBody = "Detta mejl har skickats från programmet OBVATOR (Edison Workflow Integration) som körs på någon av dina datorer." + "\n" +
                                  "Det enda syftet är att testa att sändningen fungerar och att den e-postadress som angetts i programmet stämmer." + "\n\n" +
                                  "(Detta är ett automatiskt mejl som du inte kan svara på.)";
                ew.SendMessage("Test av OBVATOR mailfunktion", htmlBody, null, false);
                MessageBox.Show("Ett testmail har skickats. Det ska dyka upp i din mailbox inom ett par minuter.", "Mailtest", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception error)
            {
                // Every exception from building the sender or sending is caught here. Its message
                // is shown instead of leaving the click handler.
                MessageBox.Show(error.Message, "Fel vid utskick av mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Child controls are disposed by the base Form through its Controls collection. Only the
        /// non-control components need the explicit call here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton makes Enter click OK and so run validation, and CancelButton makes Escape
        /// close with Cancel. The key names given to the ImageList entries here must match the keys
        /// the state setters look up. A mismatch makes the indexer return null and leaves the
        /// status icon blank.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormErrorNotificationMailAddress));
            this.buttonOk = new Button();
            this.buttonAvbryt = new Button();
            this.textBoxMailAddressReceiverOfNotification = new TextBox();
            this.label1 = new Label();
            this.buttonVerifyMail = new Button();
            this.toolTip_ButtonVerifyMail = new ToolTip(this.components);
            this.pictureBoxMailCorrectnesStatusIcon = new PictureBox();
            this.imageMailStatusIcons = new ImageList(this.components);
            this.toolTip_MailAddressStatusMessage = new ToolTip(this.components);
            this.labelMessage = new Label();
            ((ISupportInitialize)(this.pictureBoxMailCorrectnesStatusIcon)).BeginInit();
            this.SuspendLayout();
            //
            // buttonOk
            //
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(265, 85);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            //
            // buttonAvbryt
            //
            this.buttonAvbryt.DialogResult = DialogResult.Cancel;
            this.buttonAvbryt.Location = new Point(346, 85);
            this.buttonAvbryt.Name = "buttonAvbryt";
            this.buttonAvbryt.Size = new Size(75, 23);
            this.buttonAvbryt.TabIndex = 2;
            this.buttonAvbryt.Text = "Avbryt";
            this.buttonAvbryt.UseVisualStyleBackColor = true;
            //
            // textBoxMailAddressReceiverOfNotification
            //
            this.textBoxMailAddressReceiverOfNotification.Location = new Point(12, 25);
            this.textBoxMailAddressReceiverOfNotification.Name = "textBoxMailAddressReceiverOfNotification";
            this.textBoxMailAddressReceiverOfNotification.Size = new Size(386, 20);
            this.textBoxMailAddressReceiverOfNotification.TabIndex = 0;
            this.textBoxMailAddressReceiverOfNotification.TextChanged += new EventHandler(this.textBoxErrorNotificationMailAddress_OnTextChanged);
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(57, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Mailadress";
            //
            // buttonVerifyMail
            //
            this.buttonVerifyMail.Location = new Point(12, 85);
            this.buttonVerifyMail.Name = "buttonVerifyMail";
            this.buttonVerifyMail.Size = new Size(75, 23);
            this.buttonVerifyMail.TabIndex = 5;
            this.buttonVerifyMail.Text = "Verifiera";
            this.toolTip_ButtonVerifyMail.SetToolTip(this.buttonVerifyMail, "Öppnar ett mail ställt till mottagaren, för att verifiera att adressen är korrekt.");
            this.buttonVerifyMail.UseVisualStyleBackColor = true;
            this.buttonVerifyMail.Click += new EventHandler(this.buttonVerifyMail_Click);
            //
            // pictureBoxMailCorrectnesStatusIcon
            //
            this.pictureBoxMailCorrectnesStatusIcon.Location = new Point(404, 26);
            this.pictureBoxMailCorrectnesStatusIcon.Name = "pictureBoxMailCorrectnesStatusIcon";
            this.pictureBoxMailCorrectnesStatusIcon.Size = new Size(17, 19);
            this.pictureBoxMailCorrectnesStatusIcon.TabIndex = 6;
            this.pictureBoxMailCorrectnesStatusIcon.TabStop = false;
            //
            // imageMailStatusIcons
            //
            this.imageMailStatusIcons.ImageStream = ((ImageListStreamer)(resources.GetObject("imageMailStatusIcons.ImageStream")));
            this.imageMailStatusIcons.TransparentColor = Color.Transparent;
            this.imageMailStatusIcons.Images.SetKeyName(0, "iconMailAddressError");
            this.imageMailStatusIcons.Images.SetKeyName(1, "iconMailAddressOk");
            //
            // labelMessage
            //
            this.labelMessage.AutoSize = true;
            this.labelMessage.Location = new Point(15, 52);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new Size(71, 13);
            this.labelMessage.TabIndex = 7;
            this.labelMessage.Text = "errorMessage";
            //
            // FormErrorNotificationMailAddress
            //
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonAvbryt;
            this.ClientSize = new Size(429, 120);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.pictureBoxMailCorrectnesStatusIcon);
            this.Controls.Add(this.buttonVerifyMail);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxMailAddressReceiverOfNotification);
            this.Controls.Add(this.buttonAvbryt);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormErrorNotificationMailAddress";
            this.ShowIcon = false;
            this.Text = "E-postadress";
            this.Load += new EventHandler(this.OnLoad);
            ((ISupportInitialize)(this.pictureBoxMailCorrectnesStatusIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
