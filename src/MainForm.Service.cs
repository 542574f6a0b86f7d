using System;
using System.Windows.Forms;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using HtmlAgilityPack;

namespace Lannovik
{
    public partial class MainForm : Form
    {
        private void showVerifyForm(string url, WebClient client) 
        {
            var form = new VerifyCodeForm();
            form.WebBrowser.Navigate(new Uri(url));
            // The cookie is added only when the dialog returns OK; on cancel the client is left
            // unchanged, and the form is disposed either way.
            if (form.ShowDialog() == DialogResult.OK)
            {
                client.Headers.Add(HttpRequestHeader.Cookie, form.Cookie);
            }
            form.Dispose();
        }

        private void checkValidate()
        {
            var jsonResult = UploadData("/SyncGetter/checkValidate");
            var jo = (JObject)JsonConvert.DeserializeObject(jsonResult);
            // Any error value other than "ok" shows the validate text and closes this form.
            if (jo["error"].ToString() != "ok")
            {
                MessageBox.Show(jo["validate"].Value<string>());
                this.Close();
            }
        }

        /// <summary>
        /// 异步上传数据
        /// </summary>
        private void UploadDataAsync(string action, string postData = "")
        {
            var client = new WebClient();

            if (Utils.Access_Token != "")
            {
                client.Headers.Add("Access_Token", Utils.Access_Token);
            }

            // Only actions ending in loginParams are sent as JSON; other requests carry no
            // explicit content type.
            if (action.EndsWith("loginParams"))
            {
                client.Headers.Add(HttpRequestHeader.ContentType, "application/json");
            }
            
            // No completion handler is attached, so the reply and any failure go unobserved.
            // An absolute address stays as it is; a path goes to the local service.
            var address = action.Contains("://") ? action : "http://127.0.0.1:" + SelfMini.PORT + action;
            client.UploadDataAsync(new Uri(address), CommonUtils.EncodeUTF8(postData));
        }

        /// <summary>
        /// 同步上传数据
        /// </summary>
        private string UploadData(string action, string postData = "")
        {
            var client = new WebClient();
            if (Utils.Access_Token != "")
            {
                client.Headers.Add("Access_Token", Utils.Access_Token);
            }
            
            if (action.EndsWith("loginParams"))
            {
                client.Headers.Add(HttpRequestHeader.ContentType, "application/json");
            }

            // Unlike the async variant, the action here is always appended to the local address as
            // a path.
            var buff = client.UploadData("http://127.0.0.1:" + SelfMini.PORT + action, CommonUtils.EncodeUTF8(postData));
            return CommonUtils.DecodeUTF8(buff);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("已处理的链接数量也会清空，请确认！", "清理内存", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                // The call blocks until the service replies; the reply text is ignored.
                UploadData("/SyncGetter/clear", "");
                MessageBox.Show("clear done");
            }
        }

        private void showItemsCount()
        {
            var res = UploadData("/SyncGetter/getItemsCount", "");
            // The raw reply is shown as the count without parsing.
            CommonUtils.Error("完成任务数量：" + res);
        }
    }
}
