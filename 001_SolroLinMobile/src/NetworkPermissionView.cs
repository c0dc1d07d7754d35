/*
 * Asks whether the program may use the network and reports the answer to its controller as the
 * view-state key "Yes" or "No", hiding itself afterwards. The constructor replaces the designer
 * texts with localized strings, and a model update shows the form again.
 */
using System;
using System.Windows.Forms;
using SolroLin.Mobile.Properties;
using TouchUI.System.Mobile.Mvc;
using Microsoft.WindowsCE.Forms;
using System.Mobile.Mvc;

namespace SolroLin.Mobile
{
    public partial class NetworkPermissionView : ViewForm
    {
        public NetworkPermissionView()
        {
            InitializeComponent();

            label1.Text = Strings.Connectivity;
            CancelBtn.Text = Strings.No;
            OkBtn.Text = Strings.Yes;
        }

        private void OnModelUpdated(object sender, EventArgs e)
        {
            Show();
        }

        private void imgBtnCancel_Click(object sender, EventArgs e)
        {
            OnViewStateChanged("No");
            Hide();
        }

        private void ImgbtnOk_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            OnViewStateChanged("Yes");
            Hide();
        }
    }
}
