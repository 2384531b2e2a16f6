namespace Ctr4Lv
{
    partial class frmUSDAReportSetup
    {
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUSDAReportSetup));
            this.uxPeriodGroup = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.numUDstopHour = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.numUDstartHour = new System.Windows.Forms.NumericUpDown();
            this.uxStopDateTime = new System.Windows.Forms.DateTimePicker();
            this.uxStartDateTime = new System.Windows.Forms.DateTimePicker();
            this.uxStopLabel = new System.Windows.Forms.Label();
            this.uxStartLabel = new System.Windows.Forms.Label();
            this.uxOKBtn = new System.Windows.Forms.Button();
            this.uxCancelBtn = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.chkTextualOnly = new System.Windows.Forms.CheckBox();
            this.chkPrefix0 = new System.Windows.Forms.CheckBox();
            this.opt1decimal = new System.Windows.Forms.RadioButton();
            this.opt2decimals = new System.Windows.Forms.RadioButton();
            this.uxPeriodGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUDstopHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUDstartHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // uxPeriodGroup
            // 
            this.uxPeriodGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.uxPeriodGroup.Controls.Add(this.opt2decimals);
            this.uxPeriodGroup.Controls.Add(this.opt1decimal);
            this.uxPeriodGroup.Controls.Add(this.chkPrefix0);
            this.uxPeriodGroup.Controls.Add(this.label3);
            this.uxPeriodGroup.Controls.Add(this.label4);
            this.uxPeriodGroup.Controls.Add(this.numUDstopHour);
            this.uxPeriodGroup.Controls.Add(this.label2);
            this.uxPeriodGroup.Controls.Add(this.label1);
            this.uxPeriodGroup.Controls.Add(this.numUDstartHour);
            this.uxPeriodGroup.Controls.Add(this.uxStopDateTime);
            this.uxPeriodGroup.Controls.Add(this.uxStartDateTime);
            this.uxPeriodGroup.Controls.Add(this.uxStopLabel);
            this.uxPeriodGroup.Controls.Add(this.uxStartLabel);
            this.uxPeriodGroup.Location = new System.Drawing.Point(9, 5);
            this.uxPeriodGroup.Name = "uxPeriodGroup";
            this.uxPeriodGroup.Size = new System.Drawing.Size(325, 99);
            this.uxPeriodGroup.TabIndex = 0;
            this.uxPeriodGroup.TabStop = false;
            this.uxPeriodGroup.Text = "USDA report period";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(282, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "hours";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(172, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Stop Time:";
            // 
            // numUDstopHour
            // 
            this.numUDstopHour.Location = new System.Drawing.Point(233, 47);
            this.numUDstopHour.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.numUDstopHour.Name = "numUDstopHour";
            this.numUDstopHour.Size = new System.Drawing.Size(43, 20);
            this.numUDstopHour.TabIndex = 7;
            this.numUDstopHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(128, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "hours";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Start Time:";
            // 
            // numUDstartHour
            // 
            this.numUDstartHour.Location = new System.Drawing.Point(79, 47);
            this.numUDstartHour.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.numUDstartHour.Name = "numUDstartHour";
            this.numUDstartHour.Size = new System.Drawing.Size(43, 20);
            this.numUDstartHour.TabIndex = 4;
            this.numUDstartHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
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
            // uxOKBtn
            // 
            this.uxOKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uxOKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.uxOKBtn.Location = new System.Drawing.Point(178, 110);
            this.uxOKBtn.Name = "uxOKBtn";
            this.uxOKBtn.Size = new System.Drawing.Size(75, 23);
            this.uxOKBtn.TabIndex = 2;
            this.uxOKBtn.Text = "OK";
            this.uxOKBtn.UseVisualStyleBackColor = true;
            this.uxOKBtn.Click += new System.EventHandler(this.uxOKBtn_Click);
            // 
            // uxCancelBtn
            // 
            this.uxCancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uxCancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.uxCancelBtn.Location = new System.Drawing.Point(259, 110);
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
            // chkTextualOnly
            // 
            this.chkTextualOnly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkTextualOnly.AutoSize = true;
            this.chkTextualOnly.Checked = true;
            this.chkTextualOnly.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTextualOnly.Location = new System.Drawing.Point(9, 114);
            this.chkTextualOnly.Name = "chkTextualOnly";
            this.chkTextualOnly.Size = new System.Drawing.Size(109, 17);
            this.chkTextualOnly.TabIndex = 4;
            this.chkTextualOnly.Text = "Clean textual only";
            this.chkTextualOnly.UseVisualStyleBackColor = true;
            // 
            // chkPrefix0
            // 
            this.chkPrefix0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkPrefix0.AutoSize = true;
            this.chkPrefix0.Checked = true;
            this.chkPrefix0.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPrefix0.Location = new System.Drawing.Point(9, 73);
            this.chkPrefix0.Name = "chkPrefix0";
            this.chkPrefix0.Size = new System.Drawing.Size(61, 17);
            this.chkPrefix0.TabIndex = 10;
            this.chkPrefix0.Text = "Prefix 0";
            this.chkPrefix0.UseVisualStyleBackColor = true;
            // 
            // opt1decimal
            // 
            this.opt1decimal.AutoSize = true;
            this.opt1decimal.Checked = true;
            this.opt1decimal.Location = new System.Drawing.Point(161, 72);
            this.opt1decimal.Name = "opt1decimal";
            this.opt1decimal.Size = new System.Drawing.Size(70, 17);
            this.opt1decimal.TabIndex = 11;
            this.opt1decimal.TabStop = true;
            this.opt1decimal.Text = "1 decimal";
            this.opt1decimal.UseVisualStyleBackColor = true;
            this.opt1decimal.Visible = false;
            // 
            // opt2decimals
            // 
            this.opt2decimals.AutoSize = true;
            this.opt2decimals.Location = new System.Drawing.Point(242, 72);
            this.opt2decimals.Name = "opt2decimals";
            this.opt2decimals.Size = new System.Drawing.Size(75, 17);
            this.opt2decimals.TabIndex = 12;
            this.opt2decimals.Text = "2 decimals";
            this.opt2decimals.UseVisualStyleBackColor = true;
            this.opt2decimals.Visible = false;
            // 
            // frmUSDAReportSetup
            // 
            this.AcceptButton = this.uxOKBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.uxCancelBtn;
            this.ClientSize = new System.Drawing.Size(343, 137);
            this.Controls.Add(this.chkTextualOnly);
            this.Controls.Add(this.uxCancelBtn);
            this.Controls.Add(this.uxOKBtn);
            this.Controls.Add(this.uxPeriodGroup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUSDAReportSetup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "USDA Report Setup";
            this.uxPeriodGroup.ResumeLayout(false);
            this.uxPeriodGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUDstopHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUDstartHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox uxPeriodGroup;
        private System.Windows.Forms.DateTimePicker uxStopDateTime;
        private System.Windows.Forms.DateTimePicker uxStartDateTime;
        private System.Windows.Forms.Label uxStopLabel;
        private System.Windows.Forms.Label uxStartLabel;
        private System.Windows.Forms.Button uxOKBtn;
        private System.Windows.Forms.Button uxCancelBtn;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numUDstartHour;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numUDstopHour;
        private System.Windows.Forms.CheckBox chkTextualOnly;
        private System.Windows.Forms.CheckBox chkPrefix0;
        private System.Windows.Forms.RadioButton opt2decimals;
        private System.Windows.Forms.RadioButton opt1decimal;
    }
}
