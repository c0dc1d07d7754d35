/*
 * Form for sending a network invitation to the person held in ApplicationManager.LastPerson, with
 * an editable subject and body that start with text from Strings. When the model is updated, the
 * form shows that person's name, enables Ok only if a person is set, and shows itself. Ok copies
 * the subject and body into ViewData under "subject" and "body", raises the "Ok" view state and
 * hides the form; Cancel raises "Cancel" and hides it. Resizing stretches the labels and text
 * boxes to the form width and updates the shared Common.Instance.ClientRectangle.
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
    /// Network invitation view.
    /// </summary>
    public class InviteView : ViewForm
    {
        #region Fields

        /// <summary>
        /// Owns inputPanel1, which InitializeComponent creates with this container, so Dispose
        /// releases it through this field.
        /// </summary>
        private IContainer components;
        private TouchUI.System.Mobile.Mvc.ViewTextBox BodyTxtBox;


        #endregion

        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private MainMenu mainMenu1;
        private MenuItem OkBtn;
        private MenuItem CancelBtn;
        private Label ToLabel;
        private Label nameLabel;
        private ViewTextBox subjectTxtBox;

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public InviteView()
        {
            InitializeComponent();
            // Replaces the designer text of the boxes, labels and menu items with text from
            // Strings.
            this.subjectTxtBox.Text = Strings.InviteSubjectText;
            this.ToLabel.Text = Strings.InviteHeader;
            this.BodyTxtBox.Text = Strings.InviteBodyText;
            this.CancelBtn.Text = Strings.Cancel;
            this.OkBtn.Text = Strings.Ok;
            this.nameLabel.Text = string.Empty;
            // Ok stays disabled until OnModelUpdated finds a recipient in
            // ApplicationManager.LastPerson.
            this.OkBtn.Enabled = false;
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
            // With no person, the name is cleared and Ok is disabled again, so a recipient from an
            // earlier update is not kept.
            if (ApplicationManager.LastPerson != null)
            {
                this.nameLabel.Text = ApplicationManager.LastPerson.Name;
                this.OkBtn.Enabled = true;
            }
            else
            {
                this.nameLabel.Text = string.Empty;
                this.OkBtn.Enabled = false;
            }
            this.Show();
        }

        #endregion

        private void imgBtnCancel_Click(object sender, EventArgs e)
        {
            OnViewStateChanged("Cancel");
            this.Hide();
        }

        private void ImgbtnOk_Click(object sender, EventArgs e)
        {
            // Both values are stored before the state change is raised, so the handler of "Ok"
            // reads the current subject and body.
            ViewData["subject"] = subjectTxtBox.Text;
            ViewData["body"] = BodyTxtBox.Text;
            // The wait cursor covers the handling of the "Ok" state and is reset only after the
            // form is hidden.
            Cursor.Current = Cursors.WaitCursor;
            OnViewStateChanged("Ok");
            this.Hide();
            Cursor.Current = Cursors.Default;
        }

        private void StatusView_Resize(object sender, EventArgs e)
        {
            Common.Instance.ClientRectangle = Screen.PrimaryScreen.WorkingArea;
            // Keeps the working area's position and width but takes the height from this form.
            Common.Instance.ClientRectangle = new Rectangle(Screen.PrimaryScreen.WorkingArea.X, Screen.PrimaryScreen.WorkingArea.Y,
                                                               Screen.PrimaryScreen.WorkingArea.Width, this.Height);
            this.ToLabel.Width = this.Width;
            this.nameLabel.Width = this.Width;
            this.subjectTxtBox.Width = this.Width;
            this.BodyTxtBox.Width = this.Width;
            this.Refresh();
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

        #region Methods

        /// <summary>
        /// Initialize all controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.BodyTxtBox = new TouchUI.System.Mobile.Mvc.ViewTextBox();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.OkBtn = new System.Windows.Forms.MenuItem();
            this.CancelBtn = new System.Windows.Forms.MenuItem();
            this.ToLabel = new System.Windows.Forms.Label();
            this.nameLabel = new System.Windows.Forms.Label();
            this.subjectTxtBox = new TouchUI.System.Mobile.Mvc.ViewTextBox();
            this.SuspendLayout();
            // 
            // BodyTxtBox
            // 
            this.BodyTxtBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(153)))));
            this.BodyTxtBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BodyTxtBox.Location = new System.Drawing.Point(0, 147);
            this.BodyTxtBox.Name = "BodyTxtBox";
            this.BodyTxtBox.Size = new System.Drawing.Size(240, 121);
            this.BodyTxtBox.TabIndex = 0;
            this.BodyTxtBox.TextBackColor = System.Drawing.Color.White;
            this.BodyTxtBox.TextForeColor = System.Drawing.Color.Black;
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
            // ToLabel
            // 
            this.ToLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ToLabel.Font = new System.Drawing.Font("Trebuchet MS", 9F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular)));
            this.ToLabel.Location = new System.Drawing.Point(0, 0);
            this.ToLabel.Name = "ToLabel";
            this.ToLabel.Size = new System.Drawing.Size(240, 20);
            this.ToLabel.Text = "Invite to network :";
            this.ToLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // nameLabel
            // 
            this.nameLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.nameLabel.Font = new System.Drawing.Font("Trebuchet MS", 9F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)));
            this.nameLabel.Location = new System.Drawing.Point(0, 20);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(240, 20);
            this.nameLabel.Text = "name";
            this.nameLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // subjectTxtBox
            // 
            this.subjectTxtBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(153)))));
            this.subjectTxtBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.subjectTxtBox.Location = new System.Drawing.Point(0, 94);
            this.subjectTxtBox.Name = "subjectTxtBox";
            this.subjectTxtBox.Size = new System.Drawing.Size(240, 53);
            this.subjectTxtBox.TabIndex = 9;
            this.subjectTxtBox.TextBackColor = System.Drawing.Color.White;
            this.subjectTxtBox.TextForeColor = System.Drawing.Color.Black;
            // 
            // InviteView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.subjectTxtBox);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.ToLabel);
            this.Controls.Add(this.BodyTxtBox);
            this.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.Menu = this.mainMenu1;
            this.Name = "InviteView";
            this.Resize += new System.EventHandler(this.StatusView_Resize);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
