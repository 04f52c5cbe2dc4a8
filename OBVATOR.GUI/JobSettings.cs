using System;
using System.Linq;
using System.Windows.Forms;
using Edison.Model;
using OBVATOR.Core;

namespace OBVATOR.GUI
{
    /// <summary>
    /// The dialog for one synchronisation job, driven by JobSettingsPresenter. With Company set it
    /// edits that company's job; otherwise it lists the companies that have no job yet.
    /// </summary>
    public partial class JobSettings : Form, IJobSettingsView
    {
        private readonly JobSettingsPresenter _presenter;

        public JobSettings(Configuration configuration)
        {
            InitializeComponent();
            _presenter = new JobSettingsPresenter(this, configuration);
        }

        /// <summary>
        /// The company whose job is edited; null for a new job. Set before the dialog is shown.
        /// </summary>
        public Company Company { get; set; }

        public bool CanChangeCompany
        {
            set { comboCompany.Enabled = value; }
        }

        public Company SelectedCompany
        {
            get { return comboCompany.SelectedItem as Company; }
        }

        public string RALTAVEXServerName
        {
            get { return txtServerName.Text; }
            set { txtServerName.Text = value; }
        }

        public string RALTAVEXDatabase
        {
            get { return txtDatabase.Text; }
            set { txtDatabase.Text = value; }
        }

        public bool RALTAVEXUseWindowsAuthentication
        {
            get { return chkWindowsAuthentication.Checked; }
            set { chkWindowsAuthentication.Checked = value; }
        }

        public string RALTAVEXUserName
        {
            get { return txtUserName.Text; }
            set { txtUserName.Text = value; }
        }

        public string RALTAVEXPassword
        {
            get { return txtPassword.Text; }
            set { txtPassword.Text = value; }
        }

        public string RALTAVEXCompanyId
        {
            get { return txtCompanyId.Text; }
            set { txtCompanyId.Text = value; }
        }

        public FiscalYear SelectedFiscalYear
        {
            get { return comboFiscalYear.SelectedItem as FiscalYear; }
        }

        public RALTAVEXType ChosenRALTAVEXType
        {
            get { return (RALTAVEXType)comboRALTAVEXType.SelectedItem; }
            set { comboRALTAVEXType.SelectedItem = value; }
        }

        /// <summary>
        /// The type list starts on Palette, the first company is selected so that its fiscal years
        /// are loaded.
        /// </summary>
        private void JobSettings_Load(object sender, EventArgs e)
        {
            labelErrorMessage.Text = "";
            comboRALTAVEXType.Items.AddRange(Enum.GetValues(typeof(RALTAVEXType)).Cast<object>().ToArray());
            ChosenRALTAVEXType = RALTAVEXType.Palette;
            _presenter.Initialize(Company);
            if (comboCompany.Items.Count > 0)
            {
                comboCompany.SelectedIndex = 0;
            }
        }

        public void AddCompany(Company company)
        {
            comboCompany.Items.Add(company);
        }

        public void ClearFiscalYears()
        {
            comboFiscalYear.Items.Clear();
        }

        /// <summary>
        /// The first year added is selected until the presenter selects a saved one.
        /// </summary>
        public void AddFiscalYear(FiscalYear fiscalYear)
        {
            comboFiscalYear.Items.Add(fiscalYear);
            if (comboFiscalYear.SelectedIndex == -1)
            {
                comboFiscalYear.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The saved year is a separate object from the listed ones, so it is matched by start date.
        /// </summary>
        public void SetSelectedFiscalYear(FiscalYear fiscalYear)
        {
            var year = comboFiscalYear.Items.Cast<FiscalYear>().FirstOrDefault(y => y.StartDate == fiscalYear.StartDate);
            if (year != null)
            {
                comboFiscalYear.SelectedItem = year;
            }
        }

        public void ReportConnectionTest(bool success, string message)
        {
            MessageBox.Show(message, "Test av anslutningen", MessageBoxButtons.OK,
                success ? MessageBoxIcon.Information : MessageBoxIcon.Error);
        }

        public void SetError(string message)
        {
            labelErrorMessage.Text = message;
        }

        public void ResetError()
        {
            labelErrorMessage.Text = "";
        }

        public void NoMoreCompaniesToConfigure()
        {
            SetError("Alla företag har redan ett synkningsjobb.");
            okButton.Enabled = false;
            btnTestConnection.Enabled = false;
        }

        private void comboCompany_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedCompany != null)
            {
                _presenter.SelectedCompanyChanged(SelectedCompany);
            }
        }

        /// <summary>
        /// User name and password are used only without Windows authentication.
        /// </summary>
        private void chkWindowsAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            txtUserName.Enabled = !chkWindowsAuthentication.Checked;
            txtPassword.Enabled = !chkWindowsAuthentication.Checked;
        }

        /// <summary>
        /// The presenter reports the outcome itself; what it throws (no company chosen, a type that
        /// cannot be built) is shown as the error text.
        /// </summary>
        private void btnTestConnection_Click(object sender, EventArgs e)
        {
            var current = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            ResetError();
            try
            {
                if (SelectedCompany == null)
                {
                    SetError("Välj ett företag.");
                    return;
                }

                _presenter.TestConnection();
            }
            catch (Exception ex)
            {
                SetError(ex.Message);
            }
            finally
            {
                Cursor.Current = current;
            }
        }

        /// <summary>
        /// okButton has DialogResult.OK; it is reset to None so that the dialog stays open when
        /// nothing could be saved.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (SelectedCompany == null)
            {
                SetError("Välj ett företag.");
                DialogResult = DialogResult.None;
                return;
            }

            try
            {
                if (!_presenter.SaveSettings())
                {
                    DialogResult = DialogResult.None;
                }
            }
            catch (Exception ex)
            {
                SetError(ex.Message);
                DialogResult = DialogResult.None;
            }
        }
    }
}
