/*
 * Starts the site once through site/start.sh and polls until Manage.aspx answers; Dispose stops it
 * through stop.sh. WebForm parses a page's HTML into the list of fields its form would submit,
 * lets tests change them and posts them back as multipart data. Each Post returns a new WebForm
 * built from the response. Set changes the current form in place, so a test that reuses a form
 * carries its edits into later posts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Tests
{
    /// <summary>The site started by site/start.sh on 127.0.0.1, on a state folder of its own.</summary>
    public class Site : IDisposable
    {
        /// <summary>
        /// The port must match the PORT passed to start.sh below.
        /// </summary>
        public const string Url = "http://127.0.0.1:8095/";
        /// <summary>
        /// Has a fixed name, so each test can rebuild a Sandbox there while the site keeps running
        /// on it.
        /// </summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "braroza-site-state");
        /// <summary>
        /// Emptied before each start and handed both to start.sh and to stop.sh.
        /// </summary>
        public static readonly string Work = Path.Combine(Path.GetTempPath(), "braroza-site-work");
        static readonly string Root = FindRoot();

        public Site()
        {
            new Sandbox(Folder);
            if (Directory.Exists(Work))
                Directory.Delete(Work, true);
            ProcessStartInfo start = new ProcessStartInfo("bash", Path.Combine(Root, "site", "start.sh")) { UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = "8095";
            start.EnvironmentVariables["BRAROZA_WORK"] = Work;
            // Waits only for the script to exit, so readiness is polled after it.
            Process.Start(start).WaitForExit();
            // Tries once a second, up to 120 times; if the site never answers, the constructor
            // still returns, and the tests then fail on their first request.
            for (int i = 0; i < 120; i++)
            {
                try
                {
                    WebForm.Get("Manage.aspx");
                    return;
                }
                catch (Exception)
                {
                    Thread.Sleep(1000);
                }
            }
        }

        public void Dispose()
        {
            Process.Start("bash", Path.Combine(Root, "site", "stop.sh") + " " + Work).WaitForExit();
        }

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "site", "start.sh")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }
    }

    /// <summary>A page of the site and its form, posted back the way a browser would.</summary>
    public class WebForm
    {
        /// <summary>
        /// The name prefix of controls inside ContentPlaceHolder1; the rendered id attributes use
        /// "ctl00_ContentPlaceHolder1_" instead.
        /// </summary>
        const string Prefix = "ctl00$ContentPlaceHolder1$";
        static readonly HttpClient Client = new HttpClient();

        /// <summary>Where the page's form posts back to.</summary>
        public readonly string Path;
        public readonly string Html;
        /// <summary>
        /// Kept in order with repeated names allowed, so a multiple selection sends one pair per
        /// chosen option.
        /// </summary>
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        WebForm(string path, HttpResponseMessage response)
        {
            // The body is read before the status check, so a failure message carries the page.
            Html = response.Content.ReadAsStringAsync().Result;
            if (response.StatusCode != HttpStatusCode.OK)
                throw new Exception(path + ": " + response.StatusCode + "\n" + Html);
            // The action attribute is HTML-decoded, so "&amp;" becomes "&", and Post later
            // resolves it against Site.Url.
            Path = WebUtility.HtmlDecode(Regex.Match(Html, "<form\\b[^>]*\\baction=\"([^\"]*)\"").Groups[1].Value);
            foreach (Match input in Regex.Matches(Html, "<input\\b[^>]*>"))
            {
                Dictionary<string, string> a = Attributes(input.Value);
                string type = a.ContainsKey("type") ? a["type"] : "text";
                // An input counts when it is named, not disabled, and not a submit or file input.
                // A checkbox or radio counts only when checked. A missing value sends "on" for a
                // radio and "" otherwise.
                if (a.ContainsKey("name") && !a.ContainsKey("disabled") && type != "submit" && type != "file" &&
                    ((type != "checkbox" && type != "radio") || a.ContainsKey("checked")))
                    fields.Add(new KeyValuePair<string, string>(a["name"], a.ContainsKey("value") ? a["value"] : (type == "radio" ? "on" : "")));
            }
            foreach (Match select in Regex.Matches(Html, "<select\\b([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                Dictionary<string, string> a = Attributes(select.Groups[1].Value);
                List<Dictionary<string, string>> options = Regex.Matches(select.Groups[2].Value, "<option\\b[^>]*>").Cast<Match>().Select(o => Attributes(o.Value)).ToList();
                List<Dictionary<string, string>> chosen = options.Where(o => o.ContainsKey("selected")).ToList();
                // A list with no selected option sends its first option, unless it has a size
                // attribute; then it sends nothing.
                if (chosen.Count == 0 && !a.ContainsKey("size") && options.Count > 0)
                    chosen.Add(options[0]);
                if (!a.ContainsKey("disabled"))
                    fields.AddRange(chosen.Select(o => new KeyValuePair<string, string>(a["name"], o["value"])));
            }
            foreach (Match area in Regex.Matches(Html, "<textarea\\b([^>]*)>(.*?)</textarea>", RegexOptions.Singleline))
                fields.Add(new KeyValuePair<string, string>(Attributes(area.Groups[1].Value)["name"], WebUtility.HtmlDecode(Regex.Replace(area.Groups[2].Value, "^\r?\n", ""))));
        }

        static Dictionary<string, string> Attributes(string tag)
        {
            // Only name="value" pairs count, and names are lowercased; on a repeated name the
            // first one wins.
            return Regex.Matches(tag, "([\\w-]+)=\"([^\"]*)\"").Cast<Match>()
                .GroupBy(m => m.Groups[1].Value.ToLower()).ToDictionary(g => g.Key, g => WebUtility.HtmlDecode(g.First().Groups[2].Value));
        }

        public static WebForm Get(string path)
        {
            return new WebForm(path, Client.GetAsync(Site.Url + path).Result);
        }

        /// <summary>The value of a control of the page, by its ID.</summary>
        public string Value(string id)
        {
            // Returns the first value, or null when the control sends no field.
            return fields.Where(f => f.Key == Prefix + id).Select(f => f.Value).FirstOrDefault();
        }

        /// <summary>The text of a label or other element, by its ID.</summary>
        public string Text(string id)
        {
            // The lazy match stops at the first "</", so for an element holding markup this is
            // only the text before its first closing tag.
            Match m = Regex.Match(Html, "id=\"ctl00_ContentPlaceHolder1_" + id + "\"[^>]*>(.*?)</", RegexOptions.Singleline);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        public bool Shows(string id)
        {
            // Looks only for the rendered id, so a control the server did not render counts as not
            // shown.
            return Html.Contains("id=\"ctl00_ContentPlaceHolder1_" + id + "\"");
        }

        /// <summary>Sets a control's value (several values for a multiple selection; none to clear it).</summary>
        public WebForm Set(string id, params string[] values)
        {
            // Replaces every earlier value of the control, which also clears a multiple selection.
            fields.RemoveAll(f => f.Key == Prefix + id);
            fields.AddRange(values.Select(v => new KeyValuePair<string, string>(Prefix + id, v)));
            return this;
        }

        /// <summary>Posts the form back, as a click on a button or a change of an AutoPostBack control.</summary>
        public WebForm Post(string id, bool isButton = true, string upload = null)
        {
            MultipartFormDataContent content = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> f in fields.Where(f => f.Key != "__EVENTTARGET"))
                content.Add(new StringContent(f.Value), f.Key);
            // A click sends an empty event target plus the button's own name with "x". A change
            // sends the control's name as the target. Any parsed __EVENTTARGET is dropped first,
            // so only one is sent.
            content.Add(new StringContent(isButton ? "" : Prefix + id), "__EVENTTARGET");
            if (isButton)
                content.Add(new StringContent("x"), Prefix + id);
            if (upload != null)
                content.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(upload)), Prefix + "MyFileUpload", "objects.csv");
            // This form's fields stay as they were, so it can be posted again.
            return new WebForm(Path, Client.PostAsync(Site.Url + Path, content).Result);
        }
    }
}
