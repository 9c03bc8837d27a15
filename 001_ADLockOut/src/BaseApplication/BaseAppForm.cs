using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using SystemLibrary;

namespace BaseApplication
{
    /// <summary>
    /// The base of the program's main form: logging, timing, the registration state, the domain
    /// dialog, help and feedback.
    /// </summary>
    public class BaseAppForm : Form
    {
        public static string m_productGuid;
        public static string m_purchaseLink;

        protected Logger m_logger;
        protected HighPerformanceTimer m_timer = new HighPerformanceTimer();
        /// <summary>
        /// Keeps a directory load and a search from overlapping.
        /// </summary>
        protected object m_locker = new object();
        protected string m_feedbackLink;
        /// <summary>
        /// The user guide, relative to the program's folder.
        /// </summary>
        protected string m_helpFilePath;
        protected RegistrationManager m_registrationManager;
        protected ProductRegisterCodes m_productRegCodes;
        /// <summary>
        /// Limited until CheckProductRestriction finds the product registered.
        /// </summary>
        protected bool m_limitedFunctionality = true;
        /// <summary>
        /// Rows from this index on are masked while the functionality is limited.
        /// </summary>
        protected int m_rowsFromAD_RegLimit = 10;
        /// <summary>
        /// Null when the domain information could not be gathered.
        /// </summary>
        protected DomainInfoForm m_domainInfoForm;
        protected ADLibrary.ADManager m_ADManager;

        public BaseAppForm(string applicationName)
        {
            m_logger = new Logger(applicationName);

            try
            {
                m_domainInfoForm = new DomainInfoForm();
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR, "Could not gather the domain information. ", ex);
            }
        }

        /// <summary>
        /// The functionality is limited while the product is not registered.
        /// </summary>
        protected void CheckProductRestriction()
        {
            m_limitedFunctionality = m_registrationManager.GetRegistrationStatus() != REGISTRATION_STATUS.RGS_ALREADY_REGISTERED;
        }

        protected void ProcessRegisterToolStripMenuItemClick(object sender, EventArgs e)
        {
            m_registrationManager.OfferRegisterProduct(this, m_productRegCodes);
            CheckProductRestriction();
        }

        /// <summary>
        /// Opens the user guide with the desktop's viewer.
        /// </summary>
        protected void ShowHelp()
        {
            OpenWithDesktop(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, m_helpFilePath));
        }

        /// <summary>
        /// Opens the feedback page in the default browser.
        /// </summary>
        protected void ShowFeedbackForm()
        {
            OpenWithDesktop(m_feedbackLink);
        }

        private void OpenWithDesktop(string target)
        {
            try
            {
                // Mono's shell execute does not reach the desktop's opener, so there it is named.
                bool unix = Environment.OSVersion.Platform == PlatformID.Unix;
                Process.Start(unix ? "xdg-open" : target, unix ? "\"" + target + "\"" : "");
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR, "Could not open " + target + ". ", ex);
                MessageBox.Show(this, "Could not open " + target + ". " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Asks for a line of feedback and queues it, with the machine's facts, for the log.
        /// </summary>
        protected void ShowFeedbackControl()
        {
            using (DialogForm feedbackBox = new DialogForm("Feedback", 360, 80))
            {
                TextBox feedbackText = feedbackBox.AddField("Your feedback:", 10);
                feedbackBox.AddButton("Send", DialogResult.OK, 194, 75);
                feedbackBox.AddButton("Cancel", DialogResult.Cancel, 275, 75);

                if (feedbackBox.ShowDialog(this) == DialogResult.OK)
                {
                    InformationCenter.Instance.AddFeedback(feedbackText.Text + Environment.NewLine + InformationCenter.Instance.GetSystemInfo());
                }
            }
        }
    }
}
