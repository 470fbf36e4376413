/*
 * Drives the running site like a browser. A shared cookie container keeps the sign-in and session
 * cookies. Each HTML response replaces Html and Url, which Fields, Options and Post read, so calls
 * follow the page flow: Open, then SignIn on the sign-in page it landed on. Sheet reads a
 * downloaded workbook's first sheet as rows of text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

// 以瀏覽器的方式使用啟動中的網站:Cookie、表單欄位、下載的 Excel
public class Browser
{
    public static readonly string Site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";
    /// <summary>
    /// The ROC year the site works in.
    /// </summary>
    public static readonly int Year = DateTime.Today.Year - 1911;
    public readonly CookieContainer Cookies = new CookieContainer();
    public string Html, Url;
    private readonly HttpClient client;

    public Browser()
    {
        client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies });
    }

    public Browser Open(string path)
    {
        Send(Site + path, null);
        return this;
    }

    public Browser SignIn(string unit)
    {
        // Posts whatever form is current, so Open must have ended on the sign-in page.
        Post("TBUser", "王小明", "TBUnit", unit, "BtnLogin", "登入");
        return this;
    }

    // 送出目前頁面的表單,依序為要變更的欄位名稱、值
    public HttpResponseMessage Post(params string[] changes)
    {
        // Starts from the page's current values, hidden fields included, so unchanged controls
        // post back as a browser would.
        Dictionary<string, string> form = Fields();
        for (int i = 0; i < changes.Length; i += 2)
        {
            form[changes[i]] = changes[i + 1];
        }
        return Send(Url, form);
    }

    public Dictionary<string, string> Fields()
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input ([^>]*)>"))
        {
            Dictionary<string, string> attrs = Regex.Matches(m.Groups[1].Value, "(\\w+)=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(a => a.Groups[1].Value, a => WebUtility.HtmlDecode(a.Groups[2].Value));
            // Submit inputs are left out, so only a button named in the changes is sent and marks
            // which one was clicked.
            if (attrs["type"] != "submit")
            {
                form[attrs["name"]] = attrs.ContainsKey("value") ? attrs["value"] : "";
            }
        }
        foreach (Match m in Regex.Matches(Html, "<select name=\"(\\w+)\""))
        {
            form[m.Groups[1].Value] = Selected(m.Groups[1].Value);
        }
        return form;
    }

    private string SelectBody(string name)
    {
        return Regex.Match(Html, "<select name=\"" + name + "\".*?</select>", RegexOptions.Singleline).Value;
    }

    public List<string> Options(string name)
    {
        return Regex.Matches(SelectBody(name), "value=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
    }

    public string Selected(string name)
    {
        // Relies on selected coming before value in the markup; with none selected the first
        // option counts, as in a browser.
        Match m = Regex.Match(SelectBody(name), "selected=\"selected\" value=\"([^\"]*)\"");
        return m.Success ? m.Groups[1].Value : Options(name)[0];
    }

    // 下載的 Excel 第一個工作表,每列為各儲存格文字
    public static List<string[]> Sheet(HttpResponseMessage res)
    {
        Assert.Equal("application/vnd.ms-excel", res.Content.Headers.ContentType.MediaType);
        ISheet sheet = new HSSFWorkbook(res.Content.ReadAsStreamAsync().Result).GetSheetAt(0);
        return Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r).Cells.Select(c => c.ToString()).ToArray()).ToList();
    }

    private HttpResponseMessage Send(string url, Dictionary<string, string> form)
    {
        HttpResponseMessage res = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form)).Result;
        res.EnsureSuccessStatusCode();
        // Only HTML updates the page state, so after a file download the next Post still uses the
        // previous page's form.
        if (res.Content.Headers.ContentType.MediaType == "text/html")
        {
            Html = res.Content.ReadAsStringAsync().Result;
            // The final address after redirects, e.g. the sign-in page.
            Url = res.RequestMessage.RequestUri.ToString();
        }
        return res;
    }
}
