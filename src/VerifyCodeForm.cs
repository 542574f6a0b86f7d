/*
 * A dialog with a browser filling the window above an OK button; callers load the page through the
 * public WebBrowser field.
 */
using System;
using System.Windows.Forms;

namespace Lannovik
{
    /// <summary>
    /// Shows a verification page; on OK, Cookie holds what the page set.
    /// </summary>
    public class VerifyCodeForm : Form
    {
        public WebBrowser WebBrowser = new WebBrowser();
        public string Cookie = "";

        public VerifyCodeForm()
        {
            Button btnOK = new Button();
            WebBrowser.Dock = DockStyle.Fill;
            btnOK.Text = "OK";
            btnOK.Dock = DockStyle.Bottom;
            btnOK.Click += btnOK_Click;
            Controls.Add(WebBrowser);
            Controls.Add(btnOK);
            ClientSize = new System.Drawing.Size(800, 600);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With nothing loaded, Cookie stays empty; the dialog still returns OK, as setting
            // DialogResult closes a modal form.
            if (WebBrowser.Document != null)
            {
                Cookie = WebBrowser.Document.Cookie;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
