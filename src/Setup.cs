/*
 * A modal dialog whose controls are public, so the calling form can fill them before ShowDialog
 * and read them back after it returns. OK and Cancel carry DialogResult values and are also the
 * Accept and Cancel buttons, so Enter or Escape closes the dialog with the same result. The caller
 * then knows which one was chosen. The dialog checks none of the values itself.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Freqdb
{
	/// <summary>
	/// The radio, port and scan settings; Freqdb fills the fields and reads them back after OK.
	/// </summary>
	public class Setup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// DropDownList style: the user can only pick an entry the caller has put in the list,
		/// never type one.
		/// </summary>
		public System.Windows.Forms.ComboBox cbRadioAddress;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.TextBox tbPauseTime;
		public System.Windows.Forms.CheckBox ckbZuluTime;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Unlike the radio list, this box is editable, so any port name can be typed; the speed
		/// box likewise offers five rates but accepts others.
		/// </summary>
		public System.Windows.Forms.ComboBox cbComPort;
		private System.Windows.Forms.Label label4;
		public System.Windows.Forms.ComboBox cbComPortSpeed;
		public System.Windows.Forms.CheckBox ckbNewRadioAdded;
		private System.Windows.Forms.Label label5;
		public System.Windows.Forms.TextBox tbNewRadioName;
		private System.Windows.Forms.Label label6;
		public System.Windows.Forms.TextBox tbNewRadioAddress;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Setup()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.cbRadioAddress = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbPauseTime = new System.Windows.Forms.TextBox();
			this.ckbZuluTime = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cbComPort = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cbComPortSpeed = new System.Windows.Forms.ComboBox();
			this.ckbNewRadioAdded = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbNewRadioName = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.tbNewRadioAddress = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Radio";
			// 
			// cbRadioAddress
			// 
			this.cbRadioAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRadioAddress.Location = new System.Drawing.Point(120, 8);
			this.cbRadioAddress.Name = "cbRadioAddress";
			this.cbRadioAddress.Size = new System.Drawing.Size(168, 21);
			this.cbRadioAddress.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 44);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Pause time (s)";
			// 
			// tbPauseTime
			// 
			this.tbPauseTime.Location = new System.Drawing.Point(120, 40);
			this.tbPauseTime.Name = "tbPauseTime";
			this.tbPauseTime.Size = new System.Drawing.Size(48, 20);
			this.tbPauseTime.TabIndex = 3;
			// 
			// ckbZuluTime
			// 
			this.ckbZuluTime.Location = new System.Drawing.Point(8, 68);
			this.ckbZuluTime.Name = "ckbZuluTime";
			this.ckbZuluTime.Size = new System.Drawing.Size(280, 24);
			this.ckbZuluTime.TabIndex = 4;
			this.ckbZuluTime.Text = "Times in the file are UTC (Zulu)";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 108);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 16);
			this.label3.TabIndex = 5;
			this.label3.Text = "COM port";
			// 
			// cbComPort
			// 
			this.cbComPort.Location = new System.Drawing.Point(120, 104);
			this.cbComPort.Name = "cbComPort";
			this.cbComPort.Size = new System.Drawing.Size(168, 21);
			this.cbComPort.TabIndex = 6;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 140);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(104, 16);
			this.label4.TabIndex = 7;
			this.label4.Text = "Speed";
			// 
			// cbComPortSpeed
			// 
			this.cbComPortSpeed.Items.AddRange(new object[] {
			"1200",
			"2400",
			"4800",
			"9600",
			"19200"});
			this.cbComPortSpeed.Location = new System.Drawing.Point(120, 136);
			this.cbComPortSpeed.Name = "cbComPortSpeed";
			this.cbComPortSpeed.Size = new System.Drawing.Size(80, 21);
			this.cbComPortSpeed.TabIndex = 8;
			// 
			// ckbNewRadioAdded
			// 
			this.ckbNewRadioAdded.Location = new System.Drawing.Point(8, 164);
			this.ckbNewRadioAdded.Name = "ckbNewRadioAdded";
			this.ckbNewRadioAdded.Size = new System.Drawing.Size(280, 24);
			this.ckbNewRadioAdded.TabIndex = 9;
			this.ckbNewRadioAdded.Text = "New radio added";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 204);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(104, 16);
			this.label5.TabIndex = 10;
			this.label5.Text = "New radio name";
			// 
			// tbNewRadioName
			// 
			this.tbNewRadioName.Location = new System.Drawing.Point(120, 200);
			this.tbNewRadioName.Name = "tbNewRadioName";
			this.tbNewRadioName.Size = new System.Drawing.Size(168, 20);
			this.tbNewRadioName.TabIndex = 11;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 236);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(104, 16);
			this.label6.TabIndex = 12;
			this.label6.Text = "New radio address";
			// 
			// tbNewRadioAddress
			// 
			this.tbNewRadioAddress.Location = new System.Drawing.Point(120, 232);
			this.tbNewRadioAddress.Name = "tbNewRadioAddress";
			this.tbNewRadioAddress.Size = new System.Drawing.Size(48, 20);
			this.tbNewRadioAddress.TabIndex = 13;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(120, 264);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(80, 24);
			this.btOK.TabIndex = 14;
			this.btOK.Text = "OK";
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			// 
			// btCancel
			// 
			this.btCancel.Location = new System.Drawing.Point(208, 264);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(80, 24);
			this.btCancel.TabIndex = 15;
			this.btCancel.Text = "Cancel";
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			// 
			// Setup
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(304, 297);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.tbNewRadioAddress);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.tbNewRadioName);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.ckbNewRadioAdded);
			this.Controls.Add(this.cbComPortSpeed);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cbComPort);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.ckbZuluTime);
			this.Controls.Add(this.tbPauseTime);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cbRadioAddress);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "Setup";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Setup";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
