/*
 * Searches a paged JSON listing built from a keyword, a checkbox flag and a filter text, fetches
 * the details of each item URL on every page, and adds a row to listView1 for each item whose
 * score reaches the chosen minimum. button1_Click reads the inputs into fields, creates the shared
 * mWebClient, asks getTotalPage for the page count, and calls getPageData per page, which hands
 * each URL to ProcessItemData and its retrying getItemData. Pages that yield no items are kept in
 * mErrorPages, and btnReCo_Click retries them later with the same fields and client. Problems are
 * written with a timestamp to richTextBox2, and the Thread.Sleep pauses block the UI thread during
 * a run.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lannovik{
	public partial class MainForm : Form{
		/// <summary>
		/// Pause in milliseconds after each item and between retried pages.
		/// </summary>
		private const int SLEEP_MS = 1000;
		private List<string> mGatherItems = new List<string>();
		private int mRetryCount;
		/// <summary>
		/// Maps the MD5 hex of each URL whose details loaded to the URL; a repeated URL is not
		/// added again, so it never throws on duplicates.
		/// </summary>
		private Dictionary<string,string> linkList = new Dictionary<string,string>();
		/// <summary>
		/// Minimum score copied from nudSvrScore when a search starts; comparison is inclusive.
		/// </summary>
		private decimal mSvrScore;
		// Failed pages, zero-based.
		private List<int> mErrorPages = new List<int>();
		/// <summary>
		/// Created by button1_Click; getTotalPage, getPageData and btnReCo_Click all depend on it
		/// having run first.
		/// </summary>
		private WebClient mWebClient;
		private string mKeyword;
		private bool mIsBaoYou;
		private string mFilter;

		public MainForm(){
			InitializeComponent();
		}

		/// <summary>
		/// Hashes the UTF-8 bytes and writes each of the 16 bytes as two lowercase hex digits,
		/// giving 32 characters; byte 0x0A becomes "0a".
		/// </summary>
		private string MD5(string text){
			byte[] hash;
			StringBuilder sb;
			using(System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
			{
				hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
			}
			sb = new StringBuilder();
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}

		// Page is zero-based. Returns how many items the page had, 0 when it fails.
		private int getPageData(int page){
			string pgUrl;
			JObject rp;
			JToken items;
			int itemCount;
			itemCount = 0;
			try
			{
				// The one-based page number is appended, so page 0 requests page=1.
				pgUrl = string.Format(Helpers.StringTable.GetString(7228), mKeyword, mIsBaoYou, mFilter) + "&page=" + (page + 1);
				// A body that is not a JSON object makes the cast throw, which the catch turns
				// into a return of 0.
				rp = (JObject)JsonConvert.DeserializeObject(Encoding.UTF8.GetString(mWebClient.DownloadData(pgUrl)));
				items = rp == null ? null : rp["items"];
				if(items == null)
				{
					Error("page " + (page + 1) + ": no items");
					return 0;
				}
				// Each item is fully processed, retries and pause included, before the next; an
				// exception on a later item returns 0 even though earlier items were already
				// added.
				foreach (JToken item in items)
				{
					ProcessItemData(item["url"].Value<string>());
					itemCount++;
				}
			}
			catch (Exception ex)
			{
				Error("page " + (page + 1) + ": " + ex.Message);
				return 0;
			}
			return itemCount;
		}

		/// <summary>
		/// Adds fixed header lines; ismobile chooses between two of them and json between two
		/// others, while the rest are always added.
		/// </summary>
		private WebClient CreateWebClient(bool json = false, bool ismobile = false){
			WebClient wc = new WebClient();
			wc.Headers.Add(Helpers.StringTable.GetString(2840));
			if(ismobile)
			{
				wc.Headers.Add(Helpers.StringTable.GetString(3108));
			}
			else
			{
				wc.Headers.Add(Helpers.StringTable.GetString(2864));
			}
			wc.Headers.Add(Helpers.StringTable.GetString(3404));
			if(json)
			{
				wc.Headers.Add(Helpers.StringTable.GetString(3468));
			}
			else
			{
				wc.Headers.Add(Helpers.StringTable.GetString(3558));
			}
			wc.Headers.Add(Helpers.StringTable.GetString(3634));
			wc.Headers.Add(Helpers.StringTable.GetString(3684));
			return wc;
		}

		/// <summary>
		/// Items whose id is already in mGatherItems are skipped without any pause; otherwise
		/// SLEEP_MS is waited after the last attempt, whether it succeeded or not.
		/// </summary>
		private void ProcessItemData(string url){
			string itemId;
			bool itemLoaded;

			itemId = getItemIdFromUrl(url);
			if(mGatherItems.IndexOf(itemId) != -1)
			{
				return;
			}
			mRetryCount = 0;
			itemLoaded = getItemData(url);
			// Up to three attempts in all: the first call plus two retries, 2 seconds apart.
			// mRetryCount is reset just above, so earlier items' retries do not count here.
			while(!itemLoaded && mRetryCount < 2)
			{
				Thread.Sleep(2000);
				itemLoaded = getItemData(url);
				mRetryCount++;
			}
			Thread.Sleep(SLEEP_MS);
		}

		private bool getItemData(string url){
			return getItemData_Local(url, "");
		}

		/// <summary>
		/// Returns false, touching neither linkList nor the list view, unless the details hold both
		/// required keys; true means details loaded, even when the row is withheld for a low score.
		/// </summary>
		private bool getItemData_Local(string url, string svr_score = ""){
			Dictionary<string,string> dict;
			string newLink,strScore;
			ListViewItem lvi = null;
			dict = getGoodsInfos(url);
			if(!dict.ContainsKey(Helpers.StringTable.GetString(6540)))
			{
				return false;
			}
			if(!dict.ContainsKey(Helpers.StringTable.GetString(6554)))
			{
				return false;
			}
			newLink = MD5(url);
			if(!linkList.ContainsKey(newLink))
			{
				linkList.Add(newLink, url);
			}
			// A score text decimal.Parse cannot read throws out through ProcessItemData into
			// getPageData's catch.
			strScore = dict[Helpers.StringTable.GetString(6568)];
			// With mSvrScore 4.8, a score of "4.8" is shown and "4.79" is not; columns are URL,
			// score and two further detail values.
			if(decimal.Parse(strScore) >= mSvrScore)
			{
				lvi = listView1.Items.Add(url);
				lvi.SubItems.Add(strScore);
				lvi.SubItems.Add(dict[Helpers.StringTable.GetString(6598)]);
				lvi.SubItems.Add(dict[Helpers.StringTable.GetString(6612)]);
			}
			return true;
		}

		/**
		 * 获取天猫的服务评分
		 */
		private decimal getTmallServiceScore(string strResponse){
			decimal score;
			HtmlAgilityPack.HtmlDocument doc;
			HtmlNodeCollection infoNodes;
			HtmlNode scoreNode;
			string temp;
			score = 0M;
			doc = new HtmlAgilityPack.HtmlDocument();
			doc.LoadHtml(strResponse);
			infoNodes = doc.DocumentNode.SelectNodes(Helpers.StringTable.GetString(6626));
			if(infoNodes == null)
			{
				return score;
			}
			foreach (HtmlNode node in infoNodes)
			{
				if(node.InnerText.Replace(Helpers.StringTable.GetString(6686), "").IndexOf(Helpers.StringTable.GetString(6692)) == -1)
				{
					continue;
				}
				scoreNode = node.SelectSingleNode(Helpers.StringTable.GetString(6700));
				if(scoreNode == null)
				{
					continue;
				}
				temp = Regex.Replace(scoreNode.InnerText, Helpers.StringTable.GetString(6772), "");
				// A failed TryParse sets score to 0, so a score is never left over from a
				// rejected node. The first score that parses ends the search, and 0 is returned
				// when none does.
				if(decimal.TryParse(temp, out score))
				{
					break;
				}
			}
			return score;
		}
		/**
		 * 获取淘宝的服务评分
		 */
		private decimal getTaobaoServiceScore(string strResponse){
			decimal score;
			HtmlAgilityPack.HtmlDocument doc;
			HtmlNode node;
			HtmlNodeCollection infoNodes;
			HtmlNode child;
			string temp;
			HtmlNodeCollection newInfoNodes;
			HtmlNode newChildNode;
			string newTemp;
			score = 0M;
			doc = new HtmlAgilityPack.HtmlDocument();
			doc.LoadHtml(strResponse);
			node = doc.DocumentNode.SelectSingleNode(Helpers.StringTable.GetString(6794));
			if(node != null)
			{
				infoNodes = node.SelectNodes(Helpers.StringTable.GetString(6854));
				if(infoNodes == null)
				{
					return score;
				}
				foreach (HtmlNode infoNode in infoNodes)
				{
					if(infoNode.InnerText.Replace(Helpers.StringTable.GetString(6862), "").IndexOf(Helpers.StringTable.GetString(6868)) == -1)
					{
						continue;
					}
					// The null-conditional makes a missing intermediate node yield null, so that
					// node is skipped.
					child = infoNode.SelectSingleNode(Helpers.StringTable.GetString(6876))?.SelectSingleNode(Helpers.StringTable.GetString(6884));
					if(child == null)
					{
						continue;
					}
					temp = Regex.Replace(child.InnerText, Helpers.StringTable.GetString(6890), "");
					if(decimal.TryParse(temp, out score))
					{
						break;
					}
				}
				return score;
			}
			newInfoNodes = doc.DocumentNode.SelectNodes(Helpers.StringTable.GetString(6912));
			if(newInfoNodes == null)
			{
				return score;
			}
			foreach (HtmlNode newInfoNode in newInfoNodes)
			{
				if(newInfoNode.InnerText.Replace(Helpers.StringTable.GetString(6990), "").IndexOf(Helpers.StringTable.GetString(6996)) == -1)
				{
					continue;
				}
				newChildNode = newInfoNode.SelectSingleNode(Helpers.StringTable.GetString(7004));
				if(newChildNode == null)
				{
					continue;
				}
				newTemp = Regex.Replace(newChildNode.InnerText, Helpers.StringTable.GetString(7054), "");
				if(decimal.TryParse(newTemp, out score))
				{
					break;
				}
			}
			return score;
		}

		private void Error(string errMsg){
			// Line is a formatted timestamp, the message and a stored suffix.
			richTextBox2.AppendText(string.Concat(DateTime.Now.ToString(Helpers.StringTable.GetString(7076)), errMsg, Helpers.StringTable.GetString(7098)));
		}

		/// <summary>  
		/// DateTime转换成unix时间  
		/// </summary>  
		public static double ConvertDateTimeInt(DateTime time){
			DateTime startTime;
			startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)); // 当地时区
			return (time - startTime).TotalSeconds;
		}

		private void btnReCo_Click(object sender, EventArgs e){
			int errorCount;
			int page;
			int index;
			errorCount = mErrorPages.Count;
			if(errorCount > 0)
			{
				Error(Helpers.StringTable.GetString(7104));
				// Walks from the last index down so RemoveAt never shifts entries not yet retried;
				// a page leaves the list only when it returns items.
				for(index = errorCount - 1; index >= 0; index--){
					page = mErrorPages[index];
					if(getPageData(page) > 0)
					{
						mErrorPages.RemoveAt(index);
						Error(string.Concat(Helpers.StringTable.GetString(7126), page + 1, Helpers.StringTable.GetString(7134)));
					}
					else
					{
						Error(string.Concat(Helpers.StringTable.GetString(7150), page + 1, Helpers.StringTable.GetString(7158)));
					}
					Thread.Sleep(SLEEP_MS);
				}
			}
			// Returning here keeps btnReCo enabled while any page still fails.
			if(mErrorPages.Count > 0)
			{
				MessageBox.Show(Helpers.StringTable.GetString(7184));
				return;
			}
			MessageBox.Show(Helpers.StringTable.GetString(7212));
			btnReCo.Enabled = false;
		}

		/// <summary>
		/// Requests the listing without a page number; returns 0 on a null body, a missing nested
		/// value or a status text that differs after lowercasing, and missing outer keys throw into
		/// button1_Click's catch.
		/// </summary>
		private int getTotalPage(){
			string pgUrl;
			JObject rp;
			int totalPageNumber;
			totalPageNumber = 0;
			pgUrl = string.Format(Helpers.StringTable.GetString(7228), mKeyword, mIsBaoYou, mFilter);
			rp = (JObject)JsonConvert.DeserializeObject(Encoding.UTF8.GetString(mWebClient.DownloadData(pgUrl)));
			if(rp == null)
			{
				return totalPageNumber;
			}
			if(rp[Helpers.StringTable.GetString(7578)][Helpers.StringTable.GetString(7590)] == null)
			{
				return totalPageNumber;
			}
			if(!string.Equals(rp[Helpers.StringTable.GetString(7604)][Helpers.StringTable.GetString(7616)][Helpers.StringTable.GetString(7630)].Value<string>().ToLower(), Helpers.StringTable.GetString(7646)))
			{
				return totalPageNumber;
			}
			totalPageNumber = rp[Helpers.StringTable.GetString(7658)][Helpers.StringTable.GetString(7670)][Helpers.StringTable.GetString(7684)][Helpers.StringTable.GetString(7696)].Value<int>();
			return totalPageNumber;
		}

		private decimal parseNumber(string value){
			string result;
			decimal number;
			// Removes every match of the stored pattern, then returns 0 when the rest does not
			// parse.
			result = Regex.Replace(value, Helpers.StringTable.GetString(7718), "");
			if (decimal.TryParse(result, out number))
			return number;
			return 0M;
		}

		private void button1_Click(object sender, EventArgs e){
			int totalPage;
			int page;
			mKeyword = txtKeyword.Text;
			mIsBaoYou = cbBaoYou.Checked;
			mFilter = txtFilter.Text;
			mSvrScore = nudSvrScore.Value;
			// Only the failed-page list is cleared; earlier rows and linkList stay.
			mErrorPages.Clear();
			try
			{
				mWebClient = CreateWebClient(true);
				totalPage = getTotalPage();
				for(page = 0; page < totalPage; page++){
					// A page with no items is counted as failed, like one that threw.
					if(getPageData(page) == 0)
					{
						mErrorPages.Add(page);
					}
				}
			}
			catch (Exception ex)
			{
				// A failure in CreateWebClient or getTotalPage stops the run before any page is
				// fetched.
				Error(ex.ToString());
			}
			btnReCo.Enabled = mErrorPages.Count > 0;
		}

		private void button2_Click(object sender, EventArgs e){
			// Exits only when the user confirms with OK.
			if(MessageBox.Show(Helpers.StringTable.GetString(7740), Helpers.StringTable.GetString(7754), MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
				Application.Exit();
			}
		}
		

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e){
			// Runs whenever the form is closing, with a stored string and an empty second
			// argument.
			UploadData(Helpers.StringTable.GetString(7762), "");
		}
	}
}
