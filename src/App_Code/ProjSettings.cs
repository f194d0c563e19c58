using System.Web.UI;

public class ProjSettings
{
    /// <summary>
    /// Returns the URL of a path that is relative to the site's root, e.g. "Common/Scripts/flotr/flotr.js".
    /// </summary>
    public static string ResolveURL(string url, Page page)
    {
        // Prefixing "~/" makes ResolveUrl resolve from the application root.
        return page.ResolveUrl("~/" + url);
    }
}
