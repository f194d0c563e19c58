/*
 * Builds a page that draws a flotr radar chart from query-string values. Page_Load first copies
 * the six query values into fields, marks the response as uncacheable, registers the flotr scripts
 * and sizes the container div. SetRadarScript reads the same fields to emit an inline script that
 * declares one series per group and draws them into that div, so it depends on Page_Load having
 * filled the fields first.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Globalization;
public partial class Common_UserControls_flotr_radar : System.Web.UI.Page
{
    private string m_KeyWidth = "";
    private string m_KeyHeight = "";
    private string m_KeyMaxValue = "";
    private string m_KeyPointerName = "";
    private string m_KeyPointerGroup = "";
    private string m_KeyPointerValue = "";
    
   /// <summary>
   /// Each field keeps the query value exactly as Server.UrlDecode returns it; nothing is validated
   /// here.
   /// </summary>
   private void GetRequestValue()
   {
       m_KeyWidth = Server.UrlDecode(Request.QueryString["width"]);
       m_KeyHeight = Server.UrlDecode(Request.QueryString["height"]);
       m_KeyMaxValue = Server.UrlDecode(Request.QueryString["maxvalue"]);
       m_KeyPointerName = Server.UrlDecode(Request.QueryString["pointername"]);
       m_KeyPointerGroup = Server.UrlDecode(Request.QueryString["pointergroup"]);
       m_KeyPointerValue = Server.UrlDecode(Request.QueryString["pointervalue"]);
   }

    #region Page Event

    protected void Page_Load(object sender, EventArgs e)
    {
        GetRequestValue();
        #region 清除快取

        //清除快取
        HtmlMeta hm = new HtmlMeta();
        hm.HttpEquiv = "expires";
        hm.Content = "0";
        this.Header.Controls.Add(hm);


        // Together with the expires meta tag, these settings stop server, proxy and browser
        // caching, so every request renders from its own query values.
        Response.Cache.SetNoServerCaching();
        Response.Cache.SetCacheability(System.Web.HttpCacheability.NoCache);
        Response.Cache.SetNoStore();
        Response.Cache.SetExpires(new DateTime(1900, 1, 1, 0, 0, 0, 0));
        #endregion
        #region Set flotr library
        // Scripts are registered in this order because the generated script uses document.observe
        // and $ from prototype, and Flotr from flotr.js; each key registers its file only once.
        this.Page.ClientScript.RegisterClientScriptInclude("prototype"
             , ProjSettings.ResolveURL("Common/Scripts/flotr/prototype.js", this.Page));

        this.Page.ClientScript.RegisterClientScriptInclude("excanvas"
             , ProjSettings.ResolveURL("Common/Scripts/flotr/excanvas.js", this.Page));

        this.Page.ClientScript.RegisterClientScriptInclude("base64"
            , ProjSettings.ResolveURL("Common/Scripts/flotr/base64.js", this.Page));

        this.Page.ClientScript.RegisterClientScriptInclude("canvas2image"
            , ProjSettings.ResolveURL("Common/Scripts/flotr/canvas2image.js", this.Page));

        this.Page.ClientScript.RegisterClientScriptInclude("canvastext"
            , ProjSettings.ResolveURL("Common/Scripts/flotr/canvastext.js", this.Page));

        this.Page.ClientScript.RegisterClientScriptInclude("flotr"
            , ProjSettings.ResolveURL("Common/Scripts/flotr/flotr.js", this.Page));

        #endregion

        // Width and height go into the style as pixel values without checking.
        divContainer.Attributes["style"] = "width:" + m_KeyWidth + "px;height:" + m_KeyHeight + "px";
    }
    #endregion

    protected string SetRadarScript()
    {
        StringBuilder OutPut = new StringBuilder(512);
        OutPut.AppendLine("<script type='text/javascript'>");
        OutPut.AppendLine("/* Wait till dom's finished loading*/");
        OutPut.AppendLine("document.observe('dom:loaded', function() {");
        OutPut.AppendLine("    /* Fill series s1 ... sn*/");
        // A single var statement declares s1..sn separated by commas; the semicolon at the end of
        // the series loop closes it.
        OutPut.AppendLine("    var ");

        // Example: pointergroup "A,B" with pointervalue "1,2;3,4" gives
        // s1={label:'A',data:[[0,1],[1,2]]} and s2={label:'B',data:[[0,3],[1,4]]}.
        for (int z = 0; z < m_KeyPointerGroup.Split(',').Length; z++)
        {
            if (z != 0) 
            { 
                OutPut.AppendLine(","); 
            }

            // Encoding stops a quote in a group name from ending the single-quoted label literal.
            OutPut.AppendLine("    s" + (z + 1) + "={label:'" + HttpUtility.JavaScriptStringEncode(m_KeyPointerGroup.Split(',')[z]) + "',data:[");
            // Group z takes the z-th ';'-separated segment, so pointervalue needs at least as many
            // segments as there are groups.
            string inputString = m_KeyPointerValue.Split(';')[z] ;
            for (int i = 0; i < inputString.Split(',').Length; i++)
            {
                if (i != 0) 
                { 
                    OutPut.AppendLine(","); 
                }

                // The x value is the position i, which matches the tick index given to the i-th
                // pointer name below, so each value sits on its named axis.
                OutPut.AppendLine("[" + i + "," + ToScriptNumber(inputString.Split(',')[i]) + "]");
            }
            OutPut.AppendLine("]}");
        }

        OutPut.AppendLine("              ;");
        OutPut.AppendLine("    /* Draw the graph*/");
        // The chart is drawn into divContainer through its ClientID, the same div that Page_Load
        // sized.
        OutPut.AppendLine("    var f = Flotr.draw($('" + divContainer.ClientID + "'), [");

        for (int i = 0; i < m_KeyPointerGroup.Split(',').Length; i++)
        {
            if (i != 0) 
            { 
                OutPut.AppendLine(","); 
            }

            OutPut.AppendLine("s" + (i + 1));
        }

        OutPut.AppendLine("], {");
        OutPut.AppendLine("        HtmlText: false,");
        OutPut.AppendLine("        radar: { show: true },");
        OutPut.AppendLine("        grid: { circular: true, minorHorizontalLines: true },");
        OutPut.AppendLine("        legend: { position: 'nw',backgroundColor: '#D2E8FF',labelBoxMargin:10,margin: 1,backgroundOpacity: 0.5 },");
        // An unparsable maxvalue becomes null in the script.
        OutPut.AppendLine("        yaxis: { min: 0, max: " + ToScriptNumber(m_KeyMaxValue) + ", minorTickFreq: 2 },");
        OutPut.AppendLine("        xaxis: { ticks: [");

        for (int i = 0; i < m_KeyPointerName.Split(',').Length; i++)
        {
            if (i != 0) 
            { 
                OutPut.AppendLine(","); 
            }

            OutPut.AppendLine("[" + i + ",'" + HttpUtility.JavaScriptStringEncode(m_KeyPointerName.Split(',')[i]) + "']");
        }

        OutPut.AppendLine("] }");
        OutPut.AppendLine("    });");
        OutPut.AppendLine("});");
        OutPut.AppendLine("</script>");
        return OutPut.ToString();
    }

    /// <summary>
    /// Parses with the invariant culture and writes back with "R", so the script gets a '.' decimal
    /// and the exact double whatever the server culture. Null, unparsable, NaN and infinite input
    /// all give the literal null; for example " 2.5 " gives 2.5 and "abc" gives null.
    /// </summary>
    private static string ToScriptNumber(string value)
    {
        double number;
        if (value != null
            && double.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number)
            && !double.IsNaN(number) && !double.IsInfinity(number))
        {
            return number.ToString("R", CultureInfo.InvariantCulture);
        }
        return "null";
    }
}
