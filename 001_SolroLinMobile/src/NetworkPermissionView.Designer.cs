namespace SolroLin.Mobile
{
    partial class NetworkPermissionView
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label label1;
        private TouchUI.System.Mobile.Mvc.ImageButton ImgbtnOk;
        private TouchUI.System.Mobile.Mvc.ImageButton imgBtnCancel;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem OkBtn;
        private System.Windows.Forms.MenuItem CancelBtn;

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

        #region Component Designer generated code

        /// <summary>
        /// Windows CE: Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            label1 = new System.Windows.Forms.Label();
            imgBtnCancel = new TouchUI.System.Mobile.Mvc.ImageButton();
            ImgbtnOk = new TouchUI.System.Mobile.Mvc.ImageButton();
            inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel(components);
            mainMenu1 = new System.Windows.Forms.MainMenu();
            OkBtn = new System.Windows.Forms.MenuItem();
            CancelBtn = new System.Windows.Forms.MenuItem();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Dock = System.Windows.Forms.DockStyle.Top;
            label1.Font = new System.Drawing.Font("Trebuchet MS", 9F, System.Drawing.FontStyle.Regular);
            label1.Location = new System.Drawing.Point(0, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(240, 62);
            label1.Text = "Is this program allowed to use internet connectivity?";
            label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // imgBtnCancel
            // 
            imgBtnCancel.Location = new System.Drawing.Point(177, 227);
            imgBtnCancel.Name = "imgBtnCancel";
            imgBtnCancel.Size = new System.Drawing.Size(40, 32);
            imgBtnCancel.TabIndex = 6;
            imgBtnCancel.Visible = false;
            imgBtnCancel.Click += new System.EventHandler(imgBtnCancel_Click);
            // 
            // ImgbtnOk
            // 
            ImgbtnOk.Location = new System.Drawing.Point(29, 227);
            ImgbtnOk.Name = "ImgbtnOk";
            ImgbtnOk.Size = new System.Drawing.Size(43, 32);
            ImgbtnOk.TabIndex = 5;
            ImgbtnOk.Visible = false;
            ImgbtnOk.Click += new System.EventHandler(ImgbtnOk_Click);
            // 
            // mainMenu1
            // 
            mainMenu1.MenuItems.Add(OkBtn);
            mainMenu1.MenuItems.Add(CancelBtn);
            // 
            // OkBtn
            // 
            OkBtn.Text = "Yes";
            OkBtn.Click += new System.EventHandler(ImgbtnOk_Click);
            // 
            // CancelBtn
            // 
            CancelBtn.Text = "No";
            CancelBtn.Click += new System.EventHandler(imgBtnCancel_Click);
            // 
            // NetworkPermissionView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            AutoScroll = true;
            ClientSize = new System.Drawing.Size(240, 268);
            Controls.Add(imgBtnCancel);
            Controls.Add(ImgbtnOk);
            Controls.Add(label1);
            ForeColor = System.Drawing.SystemColors.ControlLight;
            Menu = mainMenu1;
            Name = "SplashView";
            ResumeLayout(false);

        }

        #endregion
    }
}
