/*
 * Form where the user types a new status, prefilled with Strings.DefaultStatus. A model update
 * only shows the form. Ok writes the text into ViewData["Status"], sets the wait cursor, raises
 * the "Ok" view state and hides the form; Cancel raises "Cancel" and hides it. The invisible image
 * buttons share these two handlers with the menu items. Resizing stretches the header and the text
 * box to the form width and updates Common.Instance.ClientRectangle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TouchUI.System.Mobile.Mvc;
using System.Mobile.Mvc;
using SolroLin.Mobile.Properties;

namespace SolroLin.Mobile
{
    /// <summary>
    /// Status update view.
    /// </summary>
    public class StatusView : ViewForm
    {
        #region Methods

        /// <summary>
        /// Initialize all controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.imgBtnCancel = new TouchUI.System.Mobile.Mvc.ImageButton();
            this.ImgbtnOk = new TouchUI.System.Mobile.Mvc.ImageButton();
            this.StatusTextbox = new TouchUI.System.Mobile.Mvc.ViewTextBox();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.OkBtn = new System.Windows.Forms.MenuItem();
            this.CancelBtn = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Trebuchet MS", 9F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(0, 111);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(240, 21);
            this.label1.Text = "Update my Status";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // imgBtnCancel
            // 
            this.imgBtnCancel.Location = new System.Drawing.Point(177, 227);
            this.imgBtnCancel.Name = "imgBtnCancel";
            this.imgBtnCancel.Size = new System.Drawing.Size(40, 32);
            this.imgBtnCancel.TabIndex = 6;
            this.imgBtnCancel.Visible = false;
            this.imgBtnCancel.Click += new System.EventHandler(this.imgBtnCancel_Click);
            // 
            // ImgbtnOk
            // 
            this.ImgbtnOk.Location = new System.Drawing.Point(29, 227);
            this.ImgbtnOk.Name = "ImgbtnOk";
            this.ImgbtnOk.Size = new System.Drawing.Size(43, 32);
            this.ImgbtnOk.TabIndex = 5;
            this.ImgbtnOk.Visible = false;
            this.ImgbtnOk.Click += new System.EventHandler(this.ImgbtnOk_Click);
            // 
            // StatusTextbox
            // 
            this.StatusTextbox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(153)))));
            this.StatusTextbox.Dock = System.Windows.Forms.DockStyle.Top;
            this.StatusTextbox.Location = new System.Drawing.Point(0, 0);
            this.StatusTextbox.Name = "StatusTextbox";
            this.StatusTextbox.Size = new System.Drawing.Size(240, 108);
            this.StatusTextbox.TabIndex = 0;
            this.StatusTextbox.TextBackColor = System.Drawing.Color.White;
            this.StatusTextbox.TextForeColor = System.Drawing.Color.Black;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.OkBtn);
            this.mainMenu1.MenuItems.Add(this.CancelBtn);
            // 
            // OkBtn
            // 
            this.OkBtn.Text = "Ok";
            this.OkBtn.Click += new System.EventHandler(this.ImgbtnOk_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.Click += new System.EventHandler(this.imgBtnCancel_Click);
            // 
            // StatusView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.imgBtnCancel);
            this.Controls.Add(this.ImgbtnOk);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.StatusTextbox);
            this.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.Menu = this.mainMenu1;
            this.Name = "StatusView";
            this.Resize += new System.EventHandler(this.StatusView_Resize);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Release unmanaged resources.
        /// </summary>
        /// <param name="disposing"><value>false</value> if we are destroying object from it's destructor.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public StatusView()
        {
            InitializeComponent();
            this.label1.Text = Strings.UpdateStatusHeader;
            // The default status is set only here and nothing in this class resets it, so when
            // OnModelUpdated shows the form again it keeps the last text.
            this.StatusTextbox.Text = Strings.DefaultStatus;
            this.CancelBtn.Text = Strings.Cancel;
            this.OkBtn.Text = Strings.Ok;
        }
        #endregion

        #region Eventhandling

        /// <summary>
        /// Model update event handling.
        /// </summary>
        /// <param name="sender">Parameter ignored.</param>
        /// <param name="e">Parameter ignored.</param>
        void OnModelUpdated(object sender, EventArgs e)
        {
            this.Show();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Owns inputPanel1, which InitializeComponent creates with this container, so Dispose
        /// releases it through this field.
        /// </summary>
        private IContainer components;
        private TouchUI.System.Mobile.Mvc.ViewTextBox StatusTextbox;
        private System.Windows.Forms.Label label1;
        private ImageButton ImgbtnOk;
        private TouchUI.System.Mobile.Mvc.ImageButton imgBtnCancel;

        #endregion

        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private MainMenu mainMenu1;
        private MenuItem OkBtn;
        private MenuItem CancelBtn;

        private void imgBtnCancel_Click(object sender, EventArgs e)
        {
            OnViewStateChanged("Cancel");
            this.Hide();
        }

        private void ImgbtnOk_Click(object sender, EventArgs e)
        {
            // The text is stored before the state change is raised, so the handler of "Ok" reads
            // what was just entered.
            ViewData["Status"] = StatusTextbox.Text;
            Cursor.Current = Cursors.WaitCursor;
            OnViewStateChanged("Ok");
            this.Hide();
        }

        private void StatusView_Resize(object sender, EventArgs e)
        {
            Common.Instance.ClientRectangle = Screen.PrimaryScreen.WorkingArea;
            // Keeps the working area's position and width but takes the height from this form.
            Common.Instance.ClientRectangle = new Rectangle(Screen.PrimaryScreen.WorkingArea.X, Screen.PrimaryScreen.WorkingArea.Y,
                                                               Screen.PrimaryScreen.WorkingArea.Width, this.Height);
            this.label1.Width = this.Width;
            this.StatusTextbox.Width = this.Width;
            this.Refresh();
        }

    }
}
