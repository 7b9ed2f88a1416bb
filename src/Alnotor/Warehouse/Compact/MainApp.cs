/*
 * Static hub of the running client: it holds the Android context, the settings document, the open
 * base, the current user and warehouse, and session-backed flags. StartupInitializeFirst sets the
 * context, creates the main folder and starts the log; StartupInitialize then prepares Documents
 * and the settings file. GetAppInfo picks a base to open without asking. SelectApp loads that base
 * and fetches it from its server through RefreshAppInfo when its configuration is missing. A
 * document passed in by another app is saved when a base opens and sent back by ReplyToCaller.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Alnotor.CompactForms;
using Alnotor.DataExchanging;
using Alnotor.Infrastructure;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;

namespace Alnotor.Warehouse.Compact
{
  /// <summary>Состояние работающего приложения: настройки, открытая база, пользователь и склад.</summary>
  public static class MainApp
  {
    private static ConfigurationDocument _configuration;
    private static DebuggerConnection _debugger;
    private static string _intentDocumentId;

    public static Context Context { get; set; }
    public static string ApplicationId { get; set; }
    public static bool IsIntentWithDocument { get; set; }
    public static bool ShowBottomPanel { get; set; } = true;
    public static AppInstanceInfo CurrentApp { get; set; }
    public static User CurrentUser { get; set; }
    public static Warehouse CurrentWarehouse { get; set; }
    /// <summary>Почему не удались последние StartupInitialize или SelectApp.</summary>
    public static string LastError { get; private set; }

    /// <summary>Настройки клиента, MainPath/Settings.xml.</summary>
    public static ConfigurationDocument Configuration
    {
      // Created on first use; a missing Settings.xml gives an empty document, and the file is
      // written only by SaveDocument.
      get { return _configuration ?? (_configuration = new ConfigurationDocument(PathConfiguration.MainPath + "/Settings.xml")); }
    }

    public static string LaunchDirectory
    {
      get { return PathConfiguration.MainPath; }
    }

    public static string ProgramVersion
    {
      // Requires Context, which StartupInitializeFirst sets.
      get { return Context.PackageManager.GetPackageInfo(Context.PackageName, 0).VersionName; }
    }

    public static bool IsDebug
    {
      get { return Configuration["android"].GetBoolean("debug", false); }
    }

    public static DebuggerConnection Debugger
    {
      // Null unless android/debug is "true"; otherwise created once and reused.
      get { return IsDebug ? _debugger ?? (_debugger = new DebuggerConnection()) : null; }
    }

    public static bool EndAppFlag
    {
      // Read from the session on every access, so values written by ActionForm or ExitAppForm take
      // effect at once.
      get { return FormStack.Session.GetBoolean("EndApp", false); }
    }

    public static bool ChangeAppFlag
    {
      get { return FormStack.Session.GetBoolean("ChangeApp", false); }
    }

    public static Warehouse CurrentWarehouseWithNull
    {
      get { return CurrentWarehouse; }
    }

    public static string CurrentWarehouseId
    {
      get { return CurrentWarehouse?.Id; }
    }

    public static UserGroup CurrentGroup
    {
      // Null when no user is logged in.
      get { return CurrentUser == null ? null : Environment.UserGroups.Find(g => g.Id == CurrentUser.GroupId); }
    }

    public static void StartupInitializeFirst(Activity activity)
    {
      // Set first because ProgramVersion, NotifyFileChanged and ReplyToCaller all use Context.
      Context = activity;
      Directory.CreateDirectory(PathConfiguration.MainPath);
      InitLogger(activity);
    }

    public static bool StartupInitialize()
    {
      try
      {
        Directory.CreateDirectory(PathConfiguration.MainPath + "/Documents");
        // Writes an empty settings file only on first run; an existing file is left untouched.
        if (!File.Exists(Configuration.FileName))
          Configuration.SaveDocument();
        return true;
      }
      catch (Exception ex)
      {
        // The caller gets false and can show LastError instead of handling an exception.
        LastError = string.Format(LR.Get("Ошибка инициализации приложения: {0}"), ex.Message);
        Log.Write("StartupInitialize", ex);
        return false;
      }
    }

    public static void InitLogger(Context context)
    {
      Log.Initialize(PathConfiguration.MainPath + "/Log");
    }

    public static void RegisterDeviceId()
    {
      if (!Config.Config.Instance.NeedDeviceId)
        return;
      // Stored and saved at once, only when the build's AppSettings.xml sets NeedDeviceId.
      Configuration.AppSettings["DeviceId"] = Build.Serial;
      Configuration.SaveDocument();
    }

    public static void Pause()
    {
      try
      {
        // Saving here keeps in-memory changes such as LastAppId if the process is later killed; a
        // failure is only logged.
        Configuration.SaveDocument();
      }
      catch (Exception ex)
      {
        Log.Write("Pause", ex);
      }
    }

    /// <summary>Bluetooth-сканер мог быть переключён, пока приложение было в фоне.</summary>
    public static void Resume()
    {
      UpdateBTScannerStatus();
    }

    public static void UpdateBTScannerStatus()
    {
      Controls.BottomBar.Current?.SetScannerStatus(FormStack.OwnerForm.IsBluetoothScannerEnabled);
    }

    /// <summary>Делает файл видимым по USB.</summary>
    public static void NotifyFileChanged(string path)
    {
      MediaScannerConnection.ScanFile(Context, new[] { path }, null, null);
    }

    /// <summary>База, открываемая без вопроса: Session["AppId"], иначе последняя открытая.</summary>
    public static AppInstanceInfo GetAppInfo()
    {
      // Example: Session AppId "x" wins; if it is empty, LastAppId is used; if both are empty, the
      // result is null.
      string id = FormStack.Session.GetString("AppId");
      if (string.IsNullOrEmpty(id))
        id = Configuration.AppSettings["LastAppId"];
      if (string.IsNullOrEmpty(id))
        return null;
      var info = AppInstanceInfo.SearchEarlyConnectedApps(false).FindById(id);
      // Also null when the id is not among the known bases or the base belongs to another app
      // type.
      return info == null || Config.Config.Instance.IsAppFiltered(info) ? null : info;
    }

    /// <summary>Обновляет базу с сервером: app.xml и Configuration.xml. При ошибке сведения возвращаются без изменений.</summary>
    public static AppInstanceInfo RefreshAppInfo(AppInstanceInfo info, bool silent)
    {
      // A local base with no server address is returned as it is.
      if (string.IsNullOrEmpty(info.MSServerAddress))
        return info;
      try
      {
        var service = ManagerService.GetService("http://" + info.MSServerAddress + "/" + info.Id);
        var fresh = (AppInstanceInfo)Serializer.Deserialize(service.GetServerAppInstanceById(info.Id));
        string configuration = service.GetText(info.Id + "/Configuration.xml");
        // Parsed only as a check: malformed XML throws here, before any file is written, so the
        // old files stay in place.
        XElement.Parse(configuration);
        // The server copy keeps the local id, server address and paths, so server values for these
        // are ignored.
        fresh.Id = info.Id;
        fresh.MSServerAddress = info.MSServerAddress;
        fresh.ConfigurationPath = info.ConfigurationPath;
        fresh.DocumentsPath = info.DocumentsPath;
        Directory.CreateDirectory(fresh.ConfigurationPath);
        File.WriteAllText(fresh.ConfigurationPath + "/Configuration.xml", configuration);
        fresh.Save();
        return fresh;
      }
      catch (Exception ex)
      {
        // silent only suppresses the log entry; the result is the same.
        if (!silent)
          Log.Write(string.Format(LR.Get("Не удалось обновить базу {0} с сервера {1}"), info.Name, info.MSServerAddress), ex);
        return info;
      }
    }

    /// <summary>Открывает базу: загружает её конфигурацию и делает текущей. UnauthorizedAccessException: база сначала требует принудительной авторизации.</summary>
    public static void SelectApp(AppInstanceInfo info, Action<bool> callback, bool quick)
    {
      try
      {
        // Downloads only when the base has no local configuration yet.
        if (!File.Exists(info.ConfigurationPath + "/Configuration.xml"))
          info = RefreshAppInfo(info, false);
        Environment.Load(info.ConfigurationPath);
      }
      catch (Exception ex)
      {
        LastError = string.Format(LR.Get("Не удалось открыть базу {0}: {1}"), info.Name, ex.Message);
        Log.Write(LastError, ex);
        // On failure the callback gets false and CurrentApp stays unchanged.
        callback(false);
        return;
      }
      // Set before the authorization check, so when the exception is thrown the base is already
      // current. ApplicationId, LastAppId, the intent document and the callback are then skipped,
      // and the caller must catch the exception.
      CurrentApp = info;
      if (Environment.ForceAuth && !IsForceAuthorized())
        throw new UnauthorizedAccessException(LR.Get("Для работы с базой требуется авторизация."));
      ApplicationId = info.Id;
      Common.AppBaseId = info.Id;
      // Changes only the in-memory settings; the file is written by a later SaveDocument such as
      // in Pause.
      Configuration.AppSettings["LastAppId"] = info.Id;
      if (IsIntentWithDocument)
        SaveIntentDocument();
      if (!string.IsNullOrEmpty(info.MSServerAddress))
        CheckUpdate.Check(info.MSServerAddress);
      callback(true);
    }

    private static bool IsForceAuthorized()
    {
      string pwd = BarcodeLoginForm.ForceAuthPwd;
      // The name and password must both match one user; an empty password always fails.
      return !string.IsNullOrEmpty(pwd) && Environment.Users.Any(u => u.Name == BarcodeLoginForm.ForceAuthUser && u.CheckPassword(pwd));
    }

    /// <summary>Документ, переданный другим приложением, сохраняется в документы открытой базы.</summary>
    private static void SaveIntentDocument()
    {
      // Cleared before the attempt, so a document that fails to save is not retried on the next
      // base opened.
      IsIntentWithDocument = false;
      try
      {
        string text = FormStack.Session.GetString("IntentDocumentString");
        // Text starting with "<" after leading whitespace is parsed as XML; other text such as
        // "123" becomes the content of a Document element.
        var doc = new Document(text.TrimStart().StartsWith("<") ? XElement.Parse(text) : new XElement("Document", text));
        if (string.IsNullOrEmpty(doc.Id))
          doc.Id = Guid.NewGuid().ToString();
        DocumentStorage.Persist(doc);
        // Kept so ReplyToCaller can load the stored version.
        _intentDocumentId = doc.Id;
      }
      catch (Exception ex)
      {
        Log.Write("IntentDocument", ex);
      }
    }

    /// <summary>Отвечает запустившему приложению: широковещательное сообщение Session["IntentReply"] с документом.</summary>
    public static void ReplyToCaller()
    {
      string action = FormStack.Session.GetString("IntentReply");
      if (string.IsNullOrEmpty(action))
        return;
      // Cleared so the reply is broadcast only once.
      FormStack.Session["IntentReply"] = null;
      // The reply carries the stored document when one was saved and a base is open, otherwise the
      // string originally received.
      var doc = _intentDocumentId == null || CurrentApp == null ? null : DocumentStorage.Load(_intentDocumentId);
      var intent = new Intent(action);
      intent.PutExtra("IntentDocument", doc?.ToString() ?? FormStack.Session.GetString("IntentDocumentString"));
      Context.SendBroadcast(intent);
    }

    public static void ProcessLogin()
    {
      FormStack.OwnerForm.ProcessLogin();
    }

    public static void DeinitializeAllDataAndServices()
    {
      // Only user, warehouse and Environment are cleared; CurrentApp and the settings document
      // remain.
      CurrentUser = null;
      CurrentWarehouse = null;
      Environment.Clear();
    }
  }
}
