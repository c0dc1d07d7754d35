/*
 * Form where the user enters a person's name and a company to search for. OnModelUpdated fills the
 * two boxes from the ViewData entries "Name" and "Company", or empties them when an entry is
 * absent. It then shows the form as the navigator's top-most view and resets the cursor. Ok, or
 * Enter in the name box, writes both boxes back to ViewData, sets the wait cursor and raises the
 * "Ok" view state; Cancel raises "Cancel". Neither handler hides the form, and the wait cursor set
 * on Ok stays until the next model update restores it.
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
    /// People search view.
    /// </summary>
    public class SearchView : ViewForm
    {
        #region Fields

        /// <summary>
        /// Owns inputPanel1, which InitializeComponent creates with this container; Dispose
        /// releases it through this field.
        /// </summary>
        private IContainer components;
        private TouchUI.System.Mobile.Mvc.ViewTextBox SearchTextbox;
        private System.Windows.Forms.Label label1;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem Okbtn;
        private System.Windows.Forms.MenuItem CancelBtn;
        /// <summary>
        /// The two image buttons are invisible but wired to the same handlers as the menu items, so
        /// the menu is the visible way to confirm or cancel.
        /// </summary>
        private ImageButton imgBtnCancel;
        private ImageButton ImgbtnOk;
        private ViewTextBox companyNameTextBox;

        #endregion

        #region Destructor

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

        #region Methods

        /// <summary>
        /// Initialize all controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.SearchTextbox = new TouchUI.System.Mobile.Mvc.ViewTextBox();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.Okbtn = new System.Windows.Forms.MenuItem();
            this.CancelBtn = new System.Windows.Forms.MenuItem();
            this.imgBtnCancel = new TouchUI.System.Mobile.Mvc.ImageButton();
            this.ImgbtnOk = new TouchUI.System.Mobile.Mvc.ImageButton();
            this.companyNameTextBox = new TouchUI.System.Mobile.Mvc.ViewTextBox();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.Font = new System.Drawing.Font("Trebuchet MS", 9F, System.Drawing.FontStyle.Regular);
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(3, 81);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(223, 50);
            this.label1.Text = "Search people";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            //
            // SearchTextbox
            //            
            this.SearchTextbox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(102)), ((System.Byte)(153)));
            this.SearchTextbox.Dock = System.Windows.Forms.DockStyle.Top;
            this.SearchTextbox.Location = new System.Drawing.Point(0, 0);
            this.SearchTextbox.Name = "SearchTextbox";
            this.SearchTextbox.Size = new System.Drawing.Size(240, 39);
            this.SearchTextbox.TabIndex = 0;
            this.SearchTextbox.TextBackColor = System.Drawing.Color.White;
            this.SearchTextbox.TextForeColor = System.Drawing.Color.Black;
            this.SearchTextbox.EnterPressed += new EventHandler(SearchTextbox_EnterPressed);
            // 
            // mainMenu1
            //
            this.mainMenu1.MenuItems.Add(this.Okbtn);
            this.mainMenu1.MenuItems.Add(this.CancelBtn);
            // 
            // Okbtn
            //
            this.Okbtn.Text = "Ok";
            this.Okbtn.Click += new System.EventHandler(this.ImgbtnOk_Click);
            // 
            // CancelBtn
            //
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.Click += new System.EventHandler(this.imgBtnCancel_Click);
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
            // companyNameTextBox
            // 
            this.companyNameTextBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(102)), ((System.Byte)(153)));
            this.companyNameTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.companyNameTextBox.Location = new System.Drawing.Point(0, 39);
            this.companyNameTextBox.Name = "companyNameTextBox";
            this.companyNameTextBox.Size = new System.Drawing.Size(240, 39);
            this.companyNameTextBox.TabIndex = 8;
            this.companyNameTextBox.TextBackColor = System.Drawing.Color.White;
            this.companyNameTextBox.TextForeColor = System.Drawing.Color.Black;
            // 
            // SearchView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.companyNameTextBox);
            this.Controls.Add(this.imgBtnCancel);
            this.Controls.Add(this.ImgbtnOk);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.SearchTextbox);
            this.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.Menu = this.mainMenu1;
            this.Name = "SearchView";
            this.Text = "  ";
            this.Resize += new System.EventHandler(this.SearchView_Resize);
            this.ResumeLayout(false);

        }
        
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public SearchView()
        {
            InitializeComponent();
            // Replaces the designer text of the header and the menu items with text from Strings.
            this.label1.Text = Strings.SearchHeader;
            this.CancelBtn.Text = Strings.Cancel;
            this.Okbtn.Text = Strings.Ok;
        }

        #endregion

        /// <summary>
        /// Hides the base Show rather than overriding it. Only calls made through a SearchView
        /// reference, such as the one in OnModelUpdated, register the form with
        /// NavigatorService.TopMost first; a call through a ViewForm reference skips that step.
        /// </summary>
        public new void Show()
        {
            NavigatorService.TopMost = this;
            base.Show();
        }

        #region Eventhandling

        /// <summary>
        /// Model update event handling.
        /// </summary>
        /// <param name="sender">Parameter ignored.</param>
        /// <param name="e">Parameter ignored.</param>
        void OnModelUpdated(object sender, EventArgs e)
        {
            // A missing entry clears its box, so values from an earlier search do not linger when
            // the model lacks them.
            if (ViewData["Name"] != null)
            {
                SearchTextbox.Text = ViewData["Name"].ToString();
            }
            else
            {
                SearchTextbox.Text = string.Empty;
            }
            if (ViewData["Company"] != null)
            {
                companyNameTextBox.Text = ViewData["Company"].ToString();
            }
            else
            {
                companyNameTextBox.Text = string.Empty;
            }
            this.Show();
            Cursor.Current = Cursors.Default;
        }


        #endregion

        private void imgBtnCancel_Click(object sender, EventArgs e)
        {
            OnViewStateChanged("Cancel");
        }

        private void ImgbtnOk_Click(object sender, EventArgs e)
        {
            // Both fields are written before the state change is raised, so the handler of "Ok"
            // sees the current text.
            ViewData["Name"] = SearchTextbox.Text;
            ViewData["Company"] = companyNameTextBox.Text;
            Cursor.Current = Cursors.WaitCursor;
            OnViewStateChanged("Ok");
        }

        private void SearchTextbox_EnterPressed(object sender, EventArgs e)
        {
            // Pressing Enter in the name box submits the name and company exactly as the Ok menu
            // item does.
            ImgbtnOk_Click(this, new EventArgs());
        }

        private void SearchView_Resize(object sender, EventArgs e)
        {
            Common.Instance.ClientRectangle = Screen.PrimaryScreen.WorkingArea;
            // Keeps the working area's position and width but takes the height from this form.
            Common.Instance.ClientRectangle = new Rectangle(Screen.PrimaryScreen.WorkingArea.X, Screen.PrimaryScreen.WorkingArea.Y,
                                                               Screen.PrimaryScreen.WorkingArea.Width, this.Height);
            this.label1.Width = this.Width;
            this.SearchTextbox.Width = this.Width;
            this.companyNameTextBox.Width = this.Width;
            this.Refresh();
        }

    }
}
