/*
 * Builds the service's NLog configuration from three targets: a trace file, a colored console and
 * an error file. Each target gets rules for the CyvaVan.Service, Module, Common and Devices logger
 * patterns. PrepareConfiguration overrides the base configurator and calls one setup method per
 * target. The file paths come from the base class GetFileName, and since no rule is final, one
 * event can reach several targets.
 */
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Logger;
using NLog;
using NLog.Config;
using NLog.Targets;


namespace CyvaVan.Service.Logger
{
  public class ServiceNLogConfigurator : NLogConfigurator
  {
    #region Constants

    // trace file definitions
    private const string ServiceTraceFileName = "Service_Trace.log";

    /// <summary>
    /// The onexception parts render only when an exception is attached, so a failing call adds a
    /// short note with the exception type and, in parentheses, its message, and sends the reader to
    /// the error file for details.
    /// </summary>
    private const string ServiceTraceLayout =
      @"${longdate} | ${threadid} | ${uppercase:${level}}: ${logger:shortName=true} | ${message} " +
      @"${onexception:inner=An exception }" +
      @"${exception:format=Type:maxInnerExceptionLevel=0}" +
      @"${onexception:inner= (}" +
      @"${exception:format=Message}" +
      @"${onexception:inner=) has occurred. Please see the errors log file for details.}";

    // error file definitions
    private const string ServiceErrorFileName = "Service_Error.log";

    /// <summary>
    /// Unlike the trace layout, this writes the full exception through format tostring on its own
    /// line and adds the machine name and assembly version.
    /// </summary>
    private const string ServiceErrorsLayout =
      @"${longdate} | ${threadid} | ${machinename} | ${assembly-version} | ${logger:shortName=true} | ${message} " +
      @"${onexception:inner=${newline}}" +
      @"${exception:format=tostring}" +
      @"${newline}";

    // console log definitions
    private const string ConsoleName = "consoleLog";

    private const string ConsoleLayout =
      @"${logger:shortName=true}: ${message} ${exception:format=tostring}";


    // archiving
    private const ArchiveNumberingMode ArchiveNumbering = ArchiveNumberingMode.Rolling;

    #endregion Constants

    public ServiceNLogConfigurator(ISettingsShared settings):base(settings)
    {}

    protected override LoggingConfiguration PrepareConfiguration()
    {
      // Each target gets its own rules, so an error from CyvaVan.Service is written to the trace
      // file, the console and the error file.
      var config = new LoggingConfiguration();

      SetupServiceTraceLog(config);
      SetupConsoleLog(config);
      SetupServiceErrorLog(config);

      return config;
    }
    
    #region Service Error Log

    private void SetupServiceErrorLog(LoggingConfiguration config)
    {
      // The size limit is 1024 * 1024 * 100 = 104,857,600 bytes; once a file passes it, the file
      // is archived.
      var fileTarget = new FileTarget
      {
        Name = ServiceErrorFileName,
        FileName = GetFileName(ServiceErrorFileName),
        Layout = ServiceErrorsLayout,
        ArchiveAboveSize = 1024 * 1024 * 100,  // archive files greater than 100 MB
        MaxArchiveFiles = 1,                   // maximum number of archived files to keep
        ArchiveNumbering = ArchiveNumbering,
      };

      // The target is registered under the same name as its file constant; the rules below take
      // Error as the minimum level, so Error and Fatal events from all four patterns land here.
      config.AddTarget(ServiceErrorFileName, fileTarget);

      // what to log?
      config.LoggingRules.Add(new LoggingRule("CyvaVan.Service.*", LogLevel.Error, fileTarget));

      config.LoggingRules.Add(new LoggingRule("CyvaVan.Module.*", LogLevel.Error, fileTarget));

      config.LoggingRules.Add(new LoggingRule("CyvaVan.Common.*", LogLevel.Error, fileTarget));

      config.LoggingRules.Add(new LoggingRule("CyvaVan.Devices.*", LogLevel.Error, fileTarget));
    }

    #endregion

    #region Console Log

    private void SetupConsoleLog(LoggingConfiguration config)
    {
      // The console takes Debug and above from every pattern, so only Trace events are left out of
      // it.
      var consoleTarget = new ColoredConsoleTarget
      {
        Name = ConsoleName,
        Layout = ConsoleLayout,
      };

      config.AddTarget(ConsoleName, consoleTarget);

      // what to log?
      config.LoggingRules.Add(new LoggingRule("CyvaVan.Service.*", LogLevel.Debug, consoleTarget));

      config.LoggingRules.Add(new LoggingRule("CyvaVan.Module.*", LogLevel.Debug, consoleTarget));

      config.LoggingRules.Add(new LoggingRule("CyvaVan.Common.*", LogLevel.Debug, consoleTarget));

      config.LoggingRules.Add(new LoggingRule("CyvaVan.Devices.*", LogLevel.Debug, consoleTarget));
    }

    #endregion

    #region Service Trace Log

    private void SetupServiceTraceLog(LoggingConfiguration config)
    {
      var fileTarget = new FileTarget
      {
        Name = ServiceTraceFileName,
        FileName = GetFileName(ServiceTraceFileName),
        Layout = ServiceTraceLayout,
        ArchiveAboveSize = 1024 * 1024 * 100,  // archive files greater than 100 MB
        MaxArchiveFiles = 1,                   // maximum number of archived files to keep
        ArchiveNumbering = ArchiveNumbering,
      };

      config.AddTarget(ServiceTraceFileName, fileTarget);

      // what to log?
      config.LoggingRules.Add(new LoggingRule("CyvaVan.Service.*", LogLevel.Trace, fileTarget));

      // The service's own loggers write everything from Trace up, while module, common and device
      // loggers are held to Info and above.
      config.LoggingRules.Add(new LoggingRule("CyvaVan.Module.*", LogLevel.Info, fileTarget));

      config.LoggingRules.Add(new LoggingRule("CyvaVan.Common.*", LogLevel.Info, fileTarget));

      config.LoggingRules.Add(new LoggingRule("CyvaVan.Devices.*", LogLevel.Info, fileTarget));
    }

    #endregion
  }
}
