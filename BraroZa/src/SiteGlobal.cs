/*
 * Holds application-wide settings, read once from the web.config appSettings in the static
 * constructor and shared by all requests through static properties with public setters.
 */
using System;
using System.Web;
using System.Web.Configuration;

public static class SiteGlobal
{

    public static string ConnectionInfo { get; set; }
    public static string splinter { get; set; }
    public static string InstantMin { get; set; }
    public static Boolean InstantMMLinkConfig { get; set; }
    public static Boolean ClassLinkConfig { get; set; }
    public static Boolean ManageLinkConfig { get; set; }
    public static Boolean GroupLinkConfig { get; set; }
    public static Boolean UnixLinkConfig { get; set; }
    public static string MSServers { get; set; }
    public static string Version { get; set; }
    public static int DateFormat { get; set; }
    public static Boolean SCOMAuth { get; set; }
    public static string timeFormatZero { get; set; }
    public static string timeFormatOne { get; set; }
    public static string timeFormatTwo { get; set; }

    /// <summary>
    /// A missing boolean key becomes false and a missing DateFormat becomes 0, because Convert
    /// returns those for a null string. Unparsable text throws here, and every later access then
    /// throws a TypeInitializationException.
    /// </summary>
    static SiteGlobal()
    {
        ConnectionInfo = WebConfigurationManager.AppSettings["ConnectionInfo"];
        splinter = WebConfigurationManager.AppSettings["splinter"];
        InstantMin = WebConfigurationManager.AppSettings["InstantMin"];
        InstantMMLinkConfig = Convert.ToBoolean(WebConfigurationManager.AppSettings["InstantMMLinkConfig"]);
        ClassLinkConfig = Convert.ToBoolean(WebConfigurationManager.AppSettings["ClassLinkConfig"]);
        ManageLinkConfig = Convert.ToBoolean(WebConfigurationManager.AppSettings["ManageLinkConfig"]);
        GroupLinkConfig = Convert.ToBoolean(WebConfigurationManager.AppSettings["GroupLinkConfig"]);
        UnixLinkConfig = Convert.ToBoolean(WebConfigurationManager.AppSettings["UnixLinkConfig"]);
        Version = WebConfigurationManager.AppSettings["Version"];
        DateFormat = Convert.ToInt16(WebConfigurationManager.AppSettings["DateFormat"]);
        SCOMAuth = Convert.ToBoolean(WebConfigurationManager.AppSettings["SCOMAuth"]);

        // DateFormat picks one of these patterns: 0 is month-first 12-hour, 1 is day-first 12-hour
        // and 2 is day-first 24-hour; all three stop at minutes.
        timeFormatZero = "MM/dd/yyyy hh:mm tt";
        timeFormatOne = "dd/MM/yyyy hh:mm tt";
        timeFormatTwo = "dd/MM/yyyy HH:mm";

        MSServers = WebConfigurationManager.AppSettings["MSServers"];


    }
 
}
