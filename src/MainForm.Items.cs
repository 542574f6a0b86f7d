/*
 * Gathers shop item data into the list view and exports it. getItemData_Remote posts an item URL
 * to an API and adds a four-column row when the reported sales reach mSvrScore. getGoodsInfos
 * reads a mobile detail page into a dictionary of favourites, sales, promotion type, seller and
 * school. Export reads the rows back, uploads every item ID found through uploadItems, and writes
 * the kept rows to a CSV. mGatherItems is shared by the export handler and uploadItems, and both
 * empty it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace Lannovik
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Each row's ID is queued for upload before the filters run, so filtered rows are still
        /// uploaded. Example: rows id=11, id=12 with 月售 in its sales text and id=13 with 天津 in its
        /// school, all boxes unchecked, give a CSV with only the id=11 URL while 11, 12 and 13 are
        /// all uploaded.
        /// </summary>
        void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                mGatherItems.Clear();

                StringBuilder str = new StringBuilder();

                foreach (ListViewItem item in listView1.Items)
                {
                    // Column 0 is the item URL, 2 the sales text and 3 the school text; a row with
                    // fewer than four columns throws and ends the whole export.
                    string url = item.SubItems[0].Text;
                    string sales = item.SubItems[2].Text;
                    string school = item.SubItems[3].Text;
                    string itemID = getItemIdFromUrl(url);

                    mGatherItems.Add(itemID);

                    if (sales.IndexOf("月售") != -1 && !cbIncludeMonthlySales.Checked) continue;
                    if (school.IndexOf("天津") != -1 && !cbIncludeTianjin.Checked) continue;

                    // With the box checked a line becomes URL,ID, e.g. ...?id=11,11; a URL without
                    // id= gets a trailing comma.
                    if (cbAppendItemId.Checked)
                    {
                        url += "," + itemID;
                    }

                    str.AppendLine(url);
                }

                if (mGatherItems.Count > 0)
                {
                    uploadItems();
                }

                // The CSV goes to the current directory as the keyword plus .csv, overwriting any
                // earlier file; the viewer starts only after it is written.
                System.IO.File.WriteAllText(txtKeyword.Text + ".csv", str.ToString());

                Process.Start("EXPORT_VIEWER", Application.StartupPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // Runs whether or not the export failed, so every click leaves the button disabled.
            btnExport.Enabled = false;
        }      

        /// <summary>
        /// Sends all queued IDs in one body, e.g. 11, 12 and 13 become "ids"=11,12,13, then empties
        /// the queue.
        /// </summary>
        void uploadItems()
        {
            string data = String.Join(",", mGatherItems.ToArray());

            UploadDataAsync("http://collector.example/upload", "\"ids\"=" + data);

            mGatherItems.Clear();
        }

        void listView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo info;
            ListViewItem item;

            info = listView1.HitTest(e.X, e.Y);
            item = info.Item;

            if (info == null || item == null)
            {
                return;
            }

            string url = item.SubItems[0].Text;

            // Starts the row's URL as a process, with the program folder as its argument.
            Process.Start(url, Application.StartupPath);
        }

        /// <summary>
        /// Returns true whenever a non-empty answer was read without throwing, even when its status
        /// is not OK; an empty answer or any exception, such as a missing key or non-numeric sales
        /// count, gives false.
        /// </summary>
        bool getItemData_Remote(string url)
        {
            WebClient webClient = new WebClient();
            webClient.Headers.Add("Accept-Ranges", "*/*");
            bool success = false;

            try
            {
                webClient.Headers.Add("Cookie: Bearer " + Utils.Access_Token);

                byte[] response = webClient.UploadData("http://api.example/item", Encoding.UTF8.GetBytes(url));
                string result = Encoding.UTF8.GetString(response);

                if (String.IsNullOrEmpty(result))
                {
                    Error(url + " EMPTY_RESPONSE");
                }
                else
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(result);

                    bool isSale = jo["STATUS_KEY"].Value<string>() == "STATUS_OK";

                    if (isSale == true)
                    {
                        // Links are recorded once per MD5 of the URL, whether or not the sales
                        // pass the threshold.
                        String linkKey = MD5(url);
                        if (linkList.ContainsKey(linkKey) == false)
                            linkList.Add(linkKey, url);

                        string saleCount = jo["data"]["salesCount"].Value<string>();

                        // With mSvrScore 100, a sales count of 120 adds a row and 80 does not; the
                        // row holds URL, sales, end time and one more field.
                        if (Convert.ToDecimal(saleCount) >= mSvrScore)
                        {
                            ListViewItem item = listView1.Items.Add(url);
                            item.SubItems.Add(saleCount);
                            item.SubItems.Add(jo["data"]["endTime"].Value<string>());
                            item.SubItems.Add(jo["data"]["SECOND_FIELD_KEY"].Value<string>());
                        }
                    }
                    else
                    {
                        Error(url + " -- " + jo["MESSAGE_KEY"].Value<string>());
                    }

                    success = true;
                }
            }
            catch (Exception)
            {
                Error("Get Item Information occurs error!!! Check your network! " + url);
            }

            return success;
        }

        /// <summary>
        /// Accepts a certificate only when there are no policy errors; the detail fetches install
        /// it process-wide through ServicePointManager, so it governs every later HTTPS request.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Any network, parse or missing-key error is swallowed and the entries set so far are
        /// returned, so an unreachable page gives an empty dictionary.
        /// </summary>
        Dictionary<string, string> getGoodsInfos_old(string url)
        {
            string itemId = getItemIdFromUrl(url);
            Dictionary<string, string> result = new Dictionary<string, string>();
            string gUrl = "https://shop.m.taobao.com/shop/detail.htm?item_id=" + itemId;
            HttpWebRequest webreq = WebRequest.Create(gUrl) as HttpWebRequest;
            webreq.Method = "GET";
            webreq.UserAgent = "Mozilla/5.0 (iPhone; U; CPU iPhone OS 4_3_3 like Mac OS X; en-us) AppleWebKit/533.17.9 (KHTML, like Gecko) Version/5.0.2 Mobile/8J2 Safari/6533.18.5";
            webreq.Referer = url;
            webreq.AllowAutoRedirect = false;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
            webreq.ProtocolVersion = HttpVersion.Version10;
            try
            {
                HttpWebResponse webres = webreq.GetResponse() as HttpWebResponse;

                var st = webres.GetResponseStream();
                StreamReader sr = new StreamReader(st);
                string thedata = sr.ReadToEnd();
                webres.Close();

                JObject _json = (JObject)JsonConvert.DeserializeObject(thedata);
                if (_json["ret"][0].Value<string>().ToUpper().IndexOf("SUCCESS") != -1)
                {
                    String goodsInfos = _json["data"]["dynamicData"][0]["fields"].Value<string>().Replace("\\\"", "").Replace("\\", "");
                    // Tries a salesCount value first and only then a quoted digit string under
                    // salescounter; they land under different keys, so at most one is set.
                    Match m = Regex.Match(goodsInfos, @"""salesCount"":(\w+)", RegexOptions.IgnoreCase | RegexOptions.Singleline);///"salesCount":(\w+)

                    if (m.Success)
                    {
                        result["月销量"] = m.Groups[1].Value;
                    }
                    else
                    {
                        m = Regex.Match(goodsInfos, @"salescounter"":""(\d+)""", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                        if (m.Success)
                        {
                            result["salescounter"] = m.Groups[1].Value;
                        }
                    }
                    result["满减类型"] = "";

                    // Takes the first promotion whose type contains 满就减, marking it official when
                    // its first promotionList entry has mjpromId; otherwise the type stays empty.
                    if (_json["data"]["api.mtop.item.marketing.list.taobao.mgn_colors"]["data"] != null)
                    {
                        foreach (JToken item in _json["data"]["api.mtop.item.marketing.list.taobao.mgn_colors"]["data"])
                        {
                            if (item["type"].Value<string>().IndexOf("满就减") != -1)
                            {
                                result["满减类型"] = "满就减";
                                if (item["promotionList"][0]["mjpromId"] != null)
                                {
                                    result["满减类型"] = "官方满就减";
                                }

                                break;
                            }
                        }
                    }

                    JToken seller = _json["data"]["seller"];
                    if (seller != null)
                    {
                        result["掌柜"] = seller["nick"].Value<string>();
                        result["学校"] = seller["shopIndustry"][1]["NAME_KEY"].Value<string>();
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Same request and error handling as getGoodsInfos_old, but the apiStack value is itself a
        /// JSON string and is parsed a second time after its backslash-quote pairs are removed. A
        /// failure before the favourites count is stored yields an empty dictionary.
        /// </summary>
        public Dictionary<string, string> getGoodsInfos(string url)
        {
            string itemId = getItemIdFromUrl(url);
            Dictionary<string, string> result = new Dictionary<string, string>();
            string gUrl = "http://h5.m.taobao.com/awp/core/detail.htm?id=" + itemId + "&key=xz";
            HttpWebRequest webreq = WebRequest.Create(gUrl) as HttpWebRequest;
            webreq.Method = "GET";
            webreq.UserAgent = "Mozilla/5.0 (iPhone; U; CPU iPhone OS 4_2_1 like Mac OS X; en-us) AppleWebKit/530.0 (KHTML, like Gecko) Version/4.3.4 Safari/530.13";

            webreq.Referer = url;
            webreq.AllowAutoRedirect = false;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
            webreq.ProtocolVersion = HttpVersion.Version10;

            try
            {
                HttpWebResponse webres = webreq.GetResponse() as HttpWebResponse;

                var st = webres.GetResponseStream();
                StreamReader sr = new StreamReader(st);
                string thedata = sr.ReadToEnd();
                webres.Close();

                JObject _json = (JObject)JsonConvert.DeserializeObject(thedata);
                if (_json["ret"][0].Value<string>().ToUpper().IndexOf("SUCCESS") != -1)
                {
                    String goodsInfos = _json["data"]["apiStack"][0]["value"].Value<string>().Replace("\\\"", "");
                    JObject _goodsInfos = (JObject)JsonConvert.DeserializeObject(goodsInfos);
                    result["收藏"] = _goodsInfos["GROUP_KEY"]["item"]["favcount"].Value<string>();
                    result["满减类型"] = "";
                    JToken protection = _goodsInfos["consumerProtection"];
                    if (protection == null)
                    {
                        protection = _json["data"]["api.mtop.item.marketing.list.taobao.mgn_colors"];
                    }
                    if (protection != null && protection.HasValues)
                    {
                        bool isBreak = false;
                        foreach (JToken item in protection["services"])
                        {
                            // A service whose text contains 交易成功 sets monthly sales to 0; while it
                            // is 0, the first rawSoldTotalCount in that service's data replaces it
                            // and ends both loops. Example: that text with data
                            // [{rawSoldTotalCount: 356}] gives 356. Without such a text the key is
                            // never set.
                            if (item["text"].Value<string>().IndexOf("交易成功") != -1)
                            {
                                result["月销量"] = "0";
                            }
                            if (item["data"] != null && result.ContainsKey("月销量") && result["月销量"].Equals("0"))
                            {
                                foreach (JToken subitem in item["data"])
                                {
                                    if (subitem["rawSoldTotalCount"] != null)
                                    {
                                        result["月销量"] = subitem["rawSoldTotalCount"].Value<string>();
                                        isBreak = true;
                                        break;
                                    }
                                }

                            }

                            if (isBreak)
                            {
                                break;
                            }
                        }
                    }

                    JToken seller = _json["data"]["seller"];
                    if (seller != null)
                    {
                        result["掌柜"] = seller["nick"].Value<string>();
                        result["学校"] = seller["shopIndustry"][1]["NAME_KEY"].Value<string>();
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Returns the digits after the first id= in the URL, or an empty string when there are
        /// none. Example: ...?id=11 gives 11, and since the match is not anchored, ?uid=3&amp;id=11
        /// gives 3.
        /// </summary>
        string getItemIdFromUrl(string url)
        {
            string result;
            Match m = Regex.Match(url, "id=([\\d]+)");
            if (m.Groups.Count <= 1)
            {
                result = "";
            }
            else
            {
                result = m.Groups[1].ToString();
            }
            return result;
        }
    }
}
