/*
 * Supplies the PDF control library with this application's directories under the application data
 * folder, and routes the library's log messages into the application's logging under one fixed
 * tag. The user cache directory depends on whether a user is logged in, which is read from the
 * connect service on every access.
 */
using System.IO;
using System.Windows.Threading;
using System;
using CommonServiceLocator;

using QuareFen.MSConnect;
using QuareFen.Logging;
using PDF.Controls;
using MSAppNS;
using LogLevel = PDF.LogLevel;

namespace PDFCommon
{
  public class Environment : PDF.Controls.Environment
  {
    public Environment(Dispatcher dispatcher, int xObjectCacheSize, string productName)
        : base(dispatcher, xObjectCacheSize, productName, registeringPrism: true)
    {
    }

    public override string TesseractDir
    {
      get
      {
        return Path.Combine(PathConstants.ApplicationDataDirectory, "tessdata");
      }
    }

    public override string CacheDir
        => Path.Combine(PathConstants.ApplicationDataDirectory, "cache");

    public override string UserCacheDir
    {
      get
      {
        // The service is looked up on each read, so the path follows login and logout without any
        // refresh step.
        var service = ServiceLocator.Current.GetInstance<IMSConnectService>();
        var user = ((IUserProvider)service).User;
        return user.IsLogged
            ? Path.Combine(PathConstants.ApplicationDataDirectory, "UserCache", user.Account)
            : CacheDir;
      }
    }

    public override void Log(LogLevel level, string message)
    {
      const string tag = "PDF";
      switch (level)
      {
        case LogLevel.Debug:
          QuareFen.Logging.Log.WriteDebug(tag, message);
          break;
        case LogLevel.Info:
        // Info and Release share the release log; a level not listed here writes nothing, as the
        // switch has no default.
        case LogLevel.Release:
          QuareFen.Logging.Log.WriteRelease(tag, message);
          break;
        case LogLevel.Error:
          QuareFen.Logging.Log.WriteError(tag, message);
          break;
      }
    }
  }
}
