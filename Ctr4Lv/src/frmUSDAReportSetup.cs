/*
 * Dialog for choosing a report period, where the start and the stop are each a date plus a whole
 * hour, along with two check-box options and, when enabled, a choice of one or two decimals. The
 * caller sets the properties before showing the form and reads them back after it closes.
 * StartDate and StopDate split a DateTime across a date picker and an hour spinner and join them
 * again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ctr4Lv
{
    public partial class frmUSDAReportSetup : Form
    {
        public frmUSDAReportSetup()
        {
            InitializeComponent();

            // Looks

            string sAppFolder = AppDomain.CurrentDomain.BaseDirectory;
            string sIconFile = System.IO.Path.Combine(sAppFolder, "LogView.ico");
            // The designer icon stays in place if the file is absent.
            if (System.IO.File.Exists(sIconFile)) this.Icon = new System.Drawing.Icon(sIconFile);
        }

        public DateTime StartDate
        {
            get
            {
                // This assumes the picker holds midnight, as the setter leaves it.
                return uxStartDateTime.Value.AddHours((int)numUDstartHour.Value);
            }
            set
            {
                uxStartDateTime.Value = new DateTime(value.Year, value.Month, value.Day, 0, 0, 0);
                numUDstartHour.Value = value.Hour;
            }
        }
        public DateTime StopDate
        {
            get
            {
                DateTime dt = uxStopDateTime.Value;
                dt = dt.AddHours((int)numUDstopHour.Value);
                // The stop is the last second of the chosen hour: 5 March with hour 14 gives 5
                // March 14:59:59.
                dt = dt.AddMinutes(59);
                return dt.AddSeconds(59);
            }
            set
            {
                // Stepping back one second makes an exclusive hour boundary inclusive. 15:00 gives
                // hour 14, and midnight of 6 March gives 5 March at hour 23.
                DateTime dt = value.AddHours(1).AddSeconds(-1);
                uxStopDateTime.Value = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
                numUDstopHour.Value = dt.Hour;
            }
        }
        public bool TextualOnly
        {
            get
            {
                return chkTextualOnly.Checked;
            }
            set
            {
                chkTextualOnly.Checked = value;
            }
        }
        public bool Prefix0
        {
            get
            {
                return chkPrefix0.Checked;
            }
            set
            {
                chkPrefix0.Checked = value;
            }
        }

        private byte m_SupportedNoOfDecimals = 1;
        public byte SupportedNoOfDecimals
        {
            get
            {
                return m_SupportedNoOfDecimals;
            }
            set
            {
                // Values above 2, or equal to the current value, are ignored. The initial 1
                // matches the designer state, with the radio buttons hidden and 1 decimal checked.
                if (value > 2 || value == m_SupportedNoOfDecimals) { }
                else
                {
                    m_SupportedNoOfDecimals = value;
                    if (value < 2)
                    {
                        opt1decimal.Checked = true;
                        opt1decimal.Visible = false;
                        opt2decimals.Visible = false;
                    }
                    else
                    {
                        opt1decimal.Visible = true;
                        opt2decimals.Visible = true;
                        opt2decimals.Checked = true;
                    }
                }
            }
        }
        public byte SelectedNoOfDecimals
        {
            get
            {
                // Any state other than 2 decimals checked reports 1, including when the radio
                // buttons are hidden.
                if (opt2decimals.Checked) return 2; else return 1;
            }
        }

        /// <summary>
        /// The button's DialogResult.OK closes the form.
        /// </summary>
        private void uxOKBtn_Click(object sender, EventArgs e)
        {

        }
        private void uxCancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

    }
}
