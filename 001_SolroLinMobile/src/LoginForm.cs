using System;
using System.Drawing;
using System.Windows.Forms;
using TouchUI.System.Mobile.Mvc;
using SolroLin.Mobile.Properties;
using System.Mobile.Mvc;

namespace SolroLin.Mobile
{
    /// <summary>
    /// Login form with a verifier code and an ok and cancel button
    /// </summary>
    public partial class LoginForm : ViewForm, IView<LoginModel>
    {

		#region Constructorator
		/// <summary>
		/// Initializes a new instance of the <see cref="SolroLin.Mobile.LoginForm"/> class.
		/// </summary>
		public LoginForm() : base () {
            InitializeComponent();
            // The designer text is replaced with the localized header after the components exist.
            this.explainLabel.Text = Strings.VerifierCodeHeader;
        }
        #endregion

		#region Override
		/// <summary>
		/// Show the Login form
		/// </summary>
		public new void Show() {
            // Let the NavigatorService be aware
            NavigatorService.TopMost = this;
            // now show this thingy
            base.Show();
        }


		/// <summary>
		/// Raises the model updated event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void OnModelUpdated(Object sender, System.EventArgs e) {
            // In the error state the tiny placeholder label is enlarged to cover the form and
            // shows the exception message in place of the input fields.
            if (this.Model.ExceptionOccured) {
                // update label position to fit the size
                this.ExceptionLbl.Location = new Point(3, 13);
                this.ExceptionLbl.Size = new Size(234, 215);
                this.ExceptionLbl.Text = Model.ExceptionMessage;
                this.Text = Strings.ErrorHeader;
            }
            // Show the ExceptionLabel
            this.ExceptionLbl.Visible = Model.ExceptionOccured;
            // Hide the inputFields
            this.VerifierCodeTbx.Visible = !Model.ExceptionOccured;
            this.explainLabel.Visible = !Model.ExceptionOccured;
            // Show the Ok button
            this.ImgBtnOk.Visible = true;
            this.ImgBtnOk.Enabled = true;
            // Show myself
            this.Show();
            // the context is visible
            base.OnViewStateChanged("Visible");
        }

		/// <summary>
		/// Update view with the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		protected override void OnUpdateView(String key) {
        }
		#endregion

		#region View Data
		/// <summary>
		/// Gets or sets the view data.
		/// </summary>
		/// <value>The view data.</value>
		public ViewDataDictionary<LoginModel> ViewData { get; set; }
		/// <summary>
		/// Gets or sets the model.
		/// </summary>
		/// <value>The model.</value>
		public LoginModel Model {
			// ViewData must be assigned before Model is used, otherwise both accessors throw.
			get { return ViewData.Model; }
			set { ViewData.Model = value; }
		}
		#endregion

		#region Button Click Event Handlers
		/// <summary>
		/// Raises the OK btn click event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void OkBtn_Click(object sender, EventArgs e) {
            // In the error state Ok only hides the form; no verifier code is sent.
            if (!this.Model.ExceptionOccured) {
                // collect the verifier code string
                this.ViewData["VerifierCode"] = VerifierCodeTbx.Text;
                // The wait cursor stays until something resets it, for example
                // NavigateToErrorHandling.
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // fire the event
                base.OnViewStateChanged("Ok");
            }
            // close myself
            this.Hide();
        }

		/// <summary>
		/// Raises the verifier code tbx got focus event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void VerifierCodeTbx_GotFocus(object sender, EventArgs e) {
			// The soft keyboard is shown only while the verifier code box has focus.
			this.inputPanel1.Enabled = true;

		}

		/// <summary>
		/// Raises the verifier code tbx lost focus event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void VerifierCodeTbx_LostFocus(object sender, EventArgs e) {
			this.inputPanel1.Enabled = false;
		}

		/// <summary>
		/// Clicks the cancel btn.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void CancelBtn_Click(object sender, EventArgs e) {
			// Cancel on the login form ends the whole application rather than going back.
			System.Windows.Forms.Application.Exit();
		}

		private void LoginForm_Resize(object sender, EventArgs e)
		{
			// The first assignment is overwritten at once; the second keeps the working area's
			// position and width but uses the form's height.
			Common.Instance.ClientRectangle = Screen.PrimaryScreen.WorkingArea;
			Common.Instance.ClientRectangle = new Rectangle(Screen.PrimaryScreen.WorkingArea.X, Screen.PrimaryScreen.WorkingArea.Y, Screen.PrimaryScreen.WorkingArea.Width, this.Height);
			// The input and label are stretched to the form width so they follow screen rotation
			// or resizing.
			this.VerifierCodeTbx.Width = this.Width;
			this.explainLabel.Width = this.Width;
			this.Refresh();
		}

		#endregion
	}
}
