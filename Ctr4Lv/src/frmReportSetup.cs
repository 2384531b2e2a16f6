/*
 * Shows a modal dialog that collects a cold-treatment date range, a maximum and minimum
 * temperature and a step interval, with limits and defaults chosen by the temperature unit passed
 * to the constructor. The constructor builds the designer layout first, then replaces the icon,
 * unit labels and numeric limits. Callers read the choices through the properties once the dialog
 * returns OK. The OK handler keeps the dialog open with an error marker while the maximum is not
 * above the minimum or the step is not positive, and the Cancel button or Escape closes it with
 * Cancel.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Ctr4Lv
{
	public class frmReportSetup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox uxPeriodGroup;
		private System.Windows.Forms.DateTimePicker uxStopDateTime;
		private System.Windows.Forms.DateTimePicker uxStartDateTime;
		private System.Windows.Forms.Label uxStopLabel;
		private System.Windows.Forms.Label uxStartLabel;
		private System.Windows.Forms.GroupBox uxRangeGroup;
		private System.Windows.Forms.Label uxMaxTempLabel;
		private System.Windows.Forms.Label uxIntervalLabel;
		private System.Windows.Forms.Label uxMinTempLabel;
		private System.Windows.Forms.NumericUpDown uxMinTempNumeric;
		private System.Windows.Forms.NumericUpDown uxMaxTempNumeric;
		private System.Windows.Forms.NumericUpDown uxIntervalNumeric;
		private System.Windows.Forms.Button uxOKBtn;
		private System.Windows.Forms.Button uxCancelBtn;
		private System.Windows.Forms.Label lblUnit2;
		private System.Windows.Forms.Label lblUnit3;
		private System.Windows.Forms.Label lblUnit1;
		private System.Windows.Forms.ErrorProvider errorProvider;
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the error provider, which is created with this container, so
			// disposing it releases that provider too.
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReportSetup));
			
			uxPeriodGroup = new System.Windows.Forms.GroupBox();
			this.uxStopDateTime = new System.Windows.Forms.DateTimePicker();
			this.uxStartDateTime = new System.Windows.Forms.DateTimePicker();
			this.uxStopLabel = new System.Windows.Forms.Label();
			this.uxStartLabel = new System.Windows.Forms.Label();
			this.uxRangeGroup = new System.Windows.Forms.GroupBox();
			this.lblUnit2 = new System.Windows.Forms.Label();
			this.lblUnit3 = new System.Windows.Forms.Label();
			this.uxIntervalNumeric = new System.Windows.Forms.NumericUpDown();
			this.uxMinTempNumeric = new System.Windows.Forms.NumericUpDown();
			this.uxMaxTempNumeric = new System.Windows.Forms.NumericUpDown();
			this.uxIntervalLabel = new System.Windows.Forms.Label();
			this.uxMinTempLabel = new System.Windows.Forms.Label();
			this.uxMaxTempLabel = new System.Windows.Forms.Label();
			this.lblUnit1 = new System.Windows.Forms.Label();
			this.uxOKBtn = new System.Windows.Forms.Button();
			this.uxCancelBtn = new System.Windows.Forms.Button();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.uxPeriodGroup.SuspendLayout();
			this.uxRangeGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uxIntervalNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uxMinTempNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uxMaxTempNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// uxPeriodGroup
			// 
			this.uxPeriodGroup.Controls.Add(this.uxStopDateTime);
			this.uxPeriodGroup.Controls.Add(this.uxStartDateTime);
			this.uxPeriodGroup.Controls.Add(this.uxStopLabel);
			this.uxPeriodGroup.Controls.Add(this.uxStartLabel);
			this.uxPeriodGroup.Location = new System.Drawing.Point(9, 5);
			this.uxPeriodGroup.Name = "uxPeriodGroup";
			this.uxPeriodGroup.Size = new System.Drawing.Size(325, 54);
			this.uxPeriodGroup.TabIndex = 0;
			this.uxPeriodGroup.TabStop = false;
			this.uxPeriodGroup.Text = "Cold Treatment period";
			// 
			// uxStopDateTime
			// 
			this.uxStopDateTime.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.uxStopDateTime.Location = new System.Drawing.Point(233, 20);
			this.uxStopDateTime.Name = "uxStopDateTime";
			this.uxStopDateTime.Size = new System.Drawing.Size(81, 20);
			this.uxStopDateTime.TabIndex = 3;
			// 
			// uxStartDateTime
			// 
			this.uxStartDateTime.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.uxStartDateTime.Location = new System.Drawing.Point(79, 20);
			this.uxStartDateTime.Name = "uxStartDateTime";
			this.uxStartDateTime.Size = new System.Drawing.Size(81, 20);
			this.uxStartDateTime.TabIndex = 1;
			// 
			// uxStopLabel
			// 
			this.uxStopLabel.AutoSize = true;
			this.uxStopLabel.Location = new System.Drawing.Point(172, 24);
			this.uxStopLabel.Name = "uxStopLabel";
			this.uxStopLabel.Size = new System.Drawing.Size(58, 13);
			this.uxStopLabel.TabIndex = 2;
			this.uxStopLabel.Text = "Stop Date:";
			// 
			// uxStartLabel
			// 
			this.uxStartLabel.AutoSize = true;
			this.uxStartLabel.Location = new System.Drawing.Point(6, 24);
			this.uxStartLabel.Name = "uxStartLabel";
			this.uxStartLabel.Size = new System.Drawing.Size(58, 13);
			this.uxStartLabel.TabIndex = 0;
			this.uxStartLabel.Text = "Start Date:";
			// 
			// uxRangeGroup
			// 
			this.uxRangeGroup.Controls.Add(this.lblUnit2);
			this.uxRangeGroup.Controls.Add(this.lblUnit3);
			this.uxRangeGroup.Controls.Add(this.uxIntervalNumeric);
			this.uxRangeGroup.Controls.Add(this.uxMinTempNumeric);
			this.uxRangeGroup.Controls.Add(this.uxMaxTempNumeric);
			this.uxRangeGroup.Controls.Add(this.uxIntervalLabel);
			this.uxRangeGroup.Controls.Add(this.uxMinTempLabel);
			this.uxRangeGroup.Controls.Add(this.uxMaxTempLabel);
			this.uxRangeGroup.Controls.Add(this.lblUnit1);
			this.uxRangeGroup.Location = new System.Drawing.Point(9, 65);
			this.uxRangeGroup.Name = "uxRangeGroup";
			this.uxRangeGroup.Size = new System.Drawing.Size(325, 89);
			this.uxRangeGroup.TabIndex = 1;
			this.uxRangeGroup.TabStop = false;
			this.uxRangeGroup.Text = "Cold Treatment Temperature range";
			// 
			// lblUnit2
			// 
			this.lblUnit2.AutoSize = true;
			this.lblUnit2.Location = new System.Drawing.Point(291, 26);
			this.lblUnit2.Name = "lblUnit2";
			this.lblUnit2.Size = new System.Drawing.Size(18, 13);
			this.lblUnit2.TabIndex = 8;
			this.lblUnit2.Text = "˚C";
			// 
			// lblUnit3
			// 
			this.lblUnit3.AutoSize = true;
			this.lblUnit3.Location = new System.Drawing.Point(137, 58);
			this.lblUnit3.Name = "lblUnit3";
			this.lblUnit3.Size = new System.Drawing.Size(18, 13);
			this.lblUnit3.TabIndex = 7;
			this.lblUnit3.Text = "˚C";
			// 
			// uxIntervalNumeric
			// 
			this.uxIntervalNumeric.DecimalPlaces = 1;
			this.uxIntervalNumeric.Increment = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.uxIntervalNumeric.Location = new System.Drawing.Point(79, 54);
			this.uxIntervalNumeric.Name = "uxIntervalNumeric";
			this.uxIntervalNumeric.Size = new System.Drawing.Size(56, 20);
			this.uxIntervalNumeric.TabIndex = 5;
			// 
			// uxMinTempNumeric
			// 
			this.uxMinTempNumeric.DecimalPlaces = 1;
			this.uxMinTempNumeric.Location = new System.Drawing.Point(233, 22);
			this.uxMinTempNumeric.Minimum = new decimal(new int[] {
			100,
			0,
			0,
			-2147483648});
			this.uxMinTempNumeric.Name = "uxMinTempNumeric";
			this.uxMinTempNumeric.Size = new System.Drawing.Size(56, 20);
			this.uxMinTempNumeric.TabIndex = 3;
			// 
			// uxMaxTempNumeric
			// 
			this.uxMaxTempNumeric.DecimalPlaces = 1;
			this.uxMaxTempNumeric.Location = new System.Drawing.Point(79, 22);
			this.uxMaxTempNumeric.Minimum = new decimal(new int[] {
			100,
			0,
			0,
			-2147483648});
			this.uxMaxTempNumeric.Name = "uxMaxTempNumeric";
			this.uxMaxTempNumeric.Size = new System.Drawing.Size(56, 20);
			this.uxMaxTempNumeric.TabIndex = 1;
			// 
			// uxIntervalLabel
			// 
			this.uxIntervalLabel.AutoSize = true;
			this.uxIntervalLabel.Location = new System.Drawing.Point(6, 58);
			this.uxIntervalLabel.Name = "uxIntervalLabel";
			this.uxIntervalLabel.Size = new System.Drawing.Size(70, 13);
			this.uxIntervalLabel.TabIndex = 4;
			this.uxIntervalLabel.Text = "Step Interval:";
			// 
			// uxMinTempLabel
			// 
			this.uxMinTempLabel.AutoSize = true;
			this.uxMinTempLabel.Location = new System.Drawing.Point(172, 26);
			this.uxMinTempLabel.Name = "uxMinTempLabel";
			this.uxMinTempLabel.Size = new System.Drawing.Size(60, 13);
			this.uxMinTempLabel.TabIndex = 2;
			this.uxMinTempLabel.Text = "Min Temp.:";
			// 
			// uxMaxTempLabel
			// 
			this.uxMaxTempLabel.AutoSize = true;
			this.uxMaxTempLabel.Location = new System.Drawing.Point(6, 26);
			this.uxMaxTempLabel.Name = "uxMaxTempLabel";
			this.uxMaxTempLabel.Size = new System.Drawing.Size(63, 13);
			this.uxMaxTempLabel.TabIndex = 0;
			this.uxMaxTempLabel.Text = "Max Temp.:";
			// 
			// lblUnit1
			// 
			this.lblUnit1.AutoSize = true;
			this.lblUnit1.Location = new System.Drawing.Point(137, 26);
			this.lblUnit1.Name = "lblUnit1";
			this.lblUnit1.Size = new System.Drawing.Size(18, 13);
			this.lblUnit1.TabIndex = 6;
			this.lblUnit1.Text = "˚C";
			// 
			// uxOKBtn
			// 
			this.uxOKBtn.Location = new System.Drawing.Point(178, 160);
			this.uxOKBtn.Name = "uxOKBtn";
			this.uxOKBtn.Size = new System.Drawing.Size(75, 23);
			this.uxOKBtn.TabIndex = 2;
			this.uxOKBtn.Text = "OK";
			this.uxOKBtn.UseVisualStyleBackColor = true;
			this.uxOKBtn.Click += new System.EventHandler(this.uxOKBtn_Click);
			// 
			// uxCancelBtn
			// 
			this.uxCancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.uxCancelBtn.Location = new System.Drawing.Point(259, 160);
			this.uxCancelBtn.Name = "uxCancelBtn";
			this.uxCancelBtn.Size = new System.Drawing.Size(75, 23);
			this.uxCancelBtn.TabIndex = 3;
			this.uxCancelBtn.Text = "Cancel";
			this.uxCancelBtn.UseVisualStyleBackColor = true;
			this.uxCancelBtn.Click += new System.EventHandler(this.uxCancelBtn_Click);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// frmReportSetup
			// 
			this.AcceptButton = this.uxOKBtn;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.uxCancelBtn;
			this.ClientSize = new System.Drawing.Size(343, 187);
			this.Controls.Add(this.uxCancelBtn);
			this.Controls.Add(this.uxOKBtn);
			this.Controls.Add(this.uxRangeGroup);
			this.Controls.Add(this.uxPeriodGroup);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmReportSetup";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "CT Summary Report Setup";
			this.uxPeriodGroup.ResumeLayout(false);
			this.uxPeriodGroup.PerformLayout();
			this.uxRangeGroup.ResumeLayout(false);
			this.uxRangeGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.uxIntervalNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uxMinTempNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uxMaxTempNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// temperatureUnit is shown after a degree sign in all three unit labels and chooses the
		/// Celsius or Fahrenheit limits below.
		/// </summary>
		public frmReportSetup(string temperatureUnit)
		{
			
			// InitializeComponent must run first, since the lines below overwrite the designer's
			// icon, unit labels and numeric limits.
			InitializeComponent();
			
			
			
			// Place the current ICON
			string our_installation_path = AppDomain.CurrentDomain.BaseDirectory;
			// The path is built from the application's base directory, so it does not depend on
			// the current working directory.
			string icon_file = Path.Combine(our_installation_path, "LogView.ico");
			// Without this file, the icon from the form's resources stays in place.
			if(File.Exists(icon_file)) {
				this.Icon = new Icon(icon_file);	
			} 
			
			
			// set the ˚C with either C or F
			this.lblUnit1.Text = string.Concat("˚",temperatureUnit);
			this.lblUnit2.Text = string.Concat("˚",temperatureUnit);
			this.lblUnit3.Text = string.Concat("˚",temperatureUnit);
			
			// Any unit other than "C" (compared case-insensitively) gets the Fahrenheit limits.
			if(temperatureUnit.Equals("C",StringComparison.InvariantCultureIgnoreCase)) {
				// Minimum and Maximum are set before Value because NumericUpDown throws when Value
				// falls outside them. The designer leaves Maximum at 100, so setting 122 first
				// would fail.
				this.uxMaxTempNumeric.Minimum = this.uxMinTempNumeric.Minimum = -100;
				this.uxMaxTempNumeric.Maximum = this.uxMinTempNumeric.Maximum = 100;
				this.uxMaxTempNumeric.Value = +50;
				this.uxMinTempNumeric.Value = -50;
				this.uxIntervalNumeric.Value = 0.5m;
			} else {
				// These bounds and defaults are the Celsius ones converted: -100 ˚C is -148 ˚F and
				// 50 ˚C is 122 ˚F.
				this.uxMaxTempNumeric.Minimum = this.uxMinTempNumeric.Minimum = -148;
				// The upper bound follows the same conversion: 100 ˚C is 212 ˚F.
				this.uxMaxTempNumeric.Maximum = this.uxMinTempNumeric.Maximum = 212;
				this.uxMaxTempNumeric.Value = +122;
				// -58 ˚F is the Celsius default of -50 ˚C converted.
				this.uxMinTempNumeric.Value = -58;
				this.uxIntervalNumeric.Value = 1;
			}
		}
		
		/// <summary>
		/// The pickers use the short format and show only the date, but Value still carries a time
		/// of day.
		/// </summary>
		public DateTime StartDate
		{
			get { return this.uxStartDateTime.Value; }
			set { this.uxStartDateTime.Value = value; }
		}
		
		public DateTime StopDate
		{
			get { return this.uxStopDateTime.Value; }
			set { this.uxStopDateTime.Value = value; }
		}
		
		/// <summary>
		/// A value set here must lie within the limits the constructor chose for the unit, or
		/// NumericUpDown throws.
		/// </summary>
		public decimal MaxTemp
		{
			get { return this.uxMaxTempNumeric.Value; }
			set { this.uxMaxTempNumeric.Value = value; }
		}
		
		public decimal MinTemp
		{
			get { return this.uxMinTempNumeric.Value; }
			set { this.uxMinTempNumeric.Value = value; }
		}
		
		public decimal StepInterval
		{
			get { return this.uxIntervalNumeric.Value; }
			set { this.uxIntervalNumeric.Value = value; }
		}
		
		private void uxOKBtn_Click(object sender, System.EventArgs e)
		{
			// The dialog closes with OK only once the input is valid; invalid input keeps it open.
			if(this.uxMaxTempNumeric.Value <= this.uxMinTempNumeric.Value) {
				this.errorProvider.SetError(this.uxMaxTempNumeric, "The maximum temperature must be larger than the minimum");	
				this.DialogResult = DialogResult.None;
				return;
			} else {
				// This is only checked once the temperatures are in order, so one click reports
				// one problem.
				if(this.uxIntervalNumeric.Value <= 0) {
				this.errorProvider.SetError(this.uxIntervalNumeric, "The step interval must be larger than zero");	
					this.DialogResult = DialogResult.None;
					return;	
				}
			}	
			// Setting DialogResult on a form shown with ShowDialog closes it and becomes the value
			// ShowDialog returns.
			this.DialogResult = DialogResult.OK;
		}
		
		private void uxCancelBtn_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
