namespace SolroLin.Mobile
{
	partial class LoginForm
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
			this.ExceptionLbl = new System.Windows.Forms.Label();
			this.explainLabel = new System.Windows.Forms.Label();
			this.ImgBtnOk = new TouchUI.System.Mobile.Mvc.ImageButton();
			this.VerifierCodeTbx = new TouchUI.System.Mobile.Mvc.ViewTextBox();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.OkBtn = new System.Windows.Forms.MenuItem();
			this.CancelBtn = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// ExceptionLbl
			// 
			this.ExceptionLbl.BackColor = System.Drawing.Color.Black;
			this.ExceptionLbl.ForeColor = System.Drawing.Color.White;
			this.ExceptionLbl.Location = new System.Drawing.Point(1, 1);
			this.ExceptionLbl.Name = "ExceptionLbl";
			this.ExceptionLbl.Size = new System.Drawing.Size(2, 2);
			this.ExceptionLbl.Text = "ExceptionLabel";
			// 
			// explainLabel
			// 
			this.explainLabel.BackColor = System.Drawing.Color.White;
			this.explainLabel.Font = new System.Drawing.Font("Trebuchet MS", 9F, System.Drawing.FontStyle.Regular);
			this.explainLabel.ForeColor = System.Drawing.Color.Black;
			this.explainLabel.Location = new System.Drawing.Point(4, 63);
			this.explainLabel.Name = "explainLabel";
			this.explainLabel.Size = new System.Drawing.Size(233, 20);
			this.explainLabel.Text = "Enter the verifierCode and click Ok";
			this.explainLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// ImgBtnOk
			// 
			this.ImgBtnOk.Location = new System.Drawing.Point(101, 189);
			this.ImgBtnOk.Name = "ImgBtnOk";
			this.ImgBtnOk.Size = new System.Drawing.Size(41, 36);
			this.ImgBtnOk.TabIndex = 9;
			this.ImgBtnOk.Visible = false;
			this.ImgBtnOk.Click += new System.EventHandler(this.OkBtn_Click);
			// 
			// VerifierCodeTbx
			// 
			this.VerifierCodeTbx.BackColor = System.Drawing.Color.FromArgb(0, 102, 153);
			this.VerifierCodeTbx.Location = new System.Drawing.Point(0, 86);
			this.VerifierCodeTbx.Name = "VerifierCodeTbx";
			this.VerifierCodeTbx.Size = new System.Drawing.Size(240, 45);
			this.VerifierCodeTbx.TabIndex = 10;
			this.VerifierCodeTbx.GotFocus += new System.EventHandler(this.VerifierCodeTbx_GotFocus);
			this.VerifierCodeTbx.LostFocus += new System.EventHandler(this.VerifierCodeTbx_LostFocus);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.OkBtn);
			this.mainMenu1.MenuItems.Add(this.CancelBtn);
			// 
			// OkBtn
			// 
			this.OkBtn.Text = "Ok";
			this.OkBtn.Click += new System.EventHandler(this.OkBtn_Click);
			// 
			// CancelBtn
			// 
			this.CancelBtn.Text = "Cancel";
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// LoginForm
			// 
			this.AutoScroll = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.VerifierCodeTbx);
			this.Controls.Add(this.ImgBtnOk);
			this.Controls.Add(this.explainLabel);
			this.Controls.Add(this.ExceptionLbl);
			this.Menu = this.mainMenu1;
			this.Name = "LoginForm";
			this.Resize += new System.EventHandler(this.LoginForm_Resize);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label ExceptionLbl;
		private System.Windows.Forms.Label explainLabel;
		private TouchUI.System.Mobile.Mvc.ImageButton ImgBtnOk;
		private TouchUI.System.Mobile.Mvc.ViewTextBox VerifierCodeTbx;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem OkBtn;
		private System.Windows.Forms.MenuItem CancelBtn;
	}
}
