/*
 * Acts as the launcher activity and the single host window for every form: it runs the permission
 * prompts, detects the handheld by its lowercase build manufacturer and model, builds the drawer
 * or side-panel layout, and drives start-up through database choice, configured start, login and
 * exit operations, login, warehouse choice and the main form. Control moves in steps. OnCreate
 * leads through the permission chain into StartAfterRequestPermissions, which starts
 * InitializeThread for style and hardware, then InitLayout on the UI thread, then AfterOnLoad on
 * another thread, and from there each closed form advances the flow in FormStack_Closed. The steps
 * share state through FormStack.Session keys such as QuickRun, AppId, UserId and currentUser, and
 * through the _startOn…Handler flags, which record which operation an ActionForm is running.
 * Update checks, crash handling, restarts and saving of instance state hang off the activity
 * lifecycle methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Android;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using Android.Content;
using Android.Preferences;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Bluetooth;
using Android.Provider;
using Android.Net;
using Android.Locations;
using Android.Security;
using Android.Telephony;

using Android.Support.V7.App;

using Alnotor.Barcoding;
using Alnotor.CompactForms;
using Alnotor.Barcoding.Hardware;
using Alnotor.Compact.Core.AzurPOS;
using Alnotor.Compact.Core.Bluebird;
using Alnotor.Compact.Core.Newland;
using Alnotor.Compact.Core.Zebra;
using Alnotor.Compact.Core.CSI;
using Alnotor.Compact.Core.Urovo;
using Alnotor.Compact.Core.Urovo.i6200s;
using Alnotor.Compact.Core.UrovoV5100;
using Alnotor.Compact.Core.Chainway;
using Alnotor.Compact.Core.Aisino;
using Alnotor.Compact.Core.Atol;
using Alnotor.Compact.Core.BixolonXQ840;
using Alnotor.Compact.Core.M3;
using Alnotor.Compact.Hardware.Atol.SmartSlim;
using Alnotor.Compact.Core.SmartLite;
using Alnotor.Compact.Hardware.CheckWay.MobileComputers;
using Alnotor.Compact.Hardware.EmdkX.CC600;
using Alnotor.Compact.Hardware.Sunmi;
using Alnotor.Compact.Hardware.iData;
using Alnotor.Compact.Hardware.CSI;
using Alnotor.Compact.Core.Hytera;
using Alnotor.Hardware.CipherLab;
using Alnotor.Warehouse.Compact.Exchanging;
using Alnotor.Warehouse.Compact.Newland;
using Alnotor.Warehouse.Compact.Honeywell;
using Alnotor.Warehouse.Compact.ZebraMC36;
using Alnotor.Compact.Core;

using Resource = MobileSMARTS.Resource;
using Alnotor.Warehouse.Compact.PiTECH;
using Alnotor.Warehouse.Compact.Alps;
using Android.Net.Wifi;
using Alnotor.Warehouse.Compact.Config;

using System.Diagnostics;

using Environment = Alnotor.Warehouse.Environment;
using Alnotor.Warehouse.Compact.MobilebaseDS9;
using Alnotor.Warehouse.Compact.Camera;

namespace Alnotor.Warehouse.Compact
{
  using DialogResult = Alnotor.CompactForms.DialogResult;

  /// <summary>
  /// Базовая форма. Аналогична форме в Windows. Содержит элементы, присущие всем формам.
  /// </summary>
  [IntentFilter(new string[] { Intent.ActionMain }, Categories = new string[] { "android.intent.category.EVOTOR", Intent.CategoryDefault, Intent.CategoryLauncher })]
  [Activity(Label = "Mobile SMARTS", MainLauncher = true, Icon = "@drawable/MobileSMARTS", Name = "alnotor.warehouse.compact.BaseForm", Theme = "@style/AppTheme.NoActionBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, WindowSoftInputMode = Android.Views.SoftInput.AdjustPan, HardwareAccelerated = true)]
  [IntentFilter(new string[] { Intent.ActionView }, Categories = new string[] { Intent.CategoryBrowsable, Intent.CategoryDefault }, DataScheme = "mobilesmarts")]
  [IntentFilter(new string[] { ExtraKey }, Categories = new string[] { Intent.CategoryDefault })]
  [IntentFilter(new string[] { "com.symbol.datawedge.api.RESULT_ACTION" }, Categories = new string[] { Intent.CategoryDefault })]
  [MetaData("ru.evotor.launcher.BACKGROUND_COLOR", Value = "#30541B")]
  public class BaseForm : MainActivity, Java.Lang.Thread.IUncaughtExceptionHandler
  {
    // Action prefix for launches by other apps. It is declared as an intent-filter action on the
    // class and matched with StartsWith in TryParseIntent, so any action that begins with this
    // text takes the external-launch branch.
    public const string ExtraKey = "com.alnotor.mobilesmarts";

    private Android.Support.Design.Widget.NavigationView _navigationView;

    // Result of MainApp.StartupInitialize on the worker thread. AfterOnLoad reads it, and when it
    // is false the normal start-up stops and either an error form is shown or the app exits.
    private bool _startupInitialized;
    const string FontName = "Tahoma";
    // Root view built by GetMaintViewlayout. It is cached so the layout is rebuilt only when the
    // navigation-panel mode changes. It stays null until InitLayout runs, and
    // OnConfigurationChanged uses that to skip rebuilding too early.
    private View _panelLayout;
    // True while the configured exit operation runs in an ActionForm. FormStack_Closed checks it
    // so the exit operation does not start twice, and so that closing that form completes the
    // exit.
    private bool _startOnExitHandler;
    // Created together with the activity, so the unconditional unregister calls in OnDestroy
    // always have an instance. The matching registration happens in OnCreate.
    private MobileSMARTS.UsbBroadcastReceiver _usbCheckState = new MobileSMARTS.UsbBroadcastReceiver();

    private Alnotor.Warehouse.Compact.Exchanging.ConnectivityChangeBroadcastReceiver _connectionCheckState = new Alnotor.Warehouse.Compact.Exchanging.ConnectivityChangeBroadcastReceiver();

    /// <summary>
    /// Ресивер для отслеживания действий по блокировке устройства
    /// </summary>
    private MobileSMARTS.ScreenLockReceiver screenLockReceiver = new MobileSMARTS.ScreenLockReceiver();

    // Created only when SetLockTaskAppIfNeed sends a broadcast to the helper. RegisterLockAcquired
    // and OnDestroy unregister it and reset it to null, so it is never unregistered twice.
    private LockReceiver lockReceiver;

    // True while the crash-log question started in OnCreate is pending. During that time
    // OnConfigurationChanged does only the base handling, because the layout it would rebuild does
    // not exist yet.
    private bool IsCrashDetectedAskToSendLogs;

    // Lets OnResume register the screen on/off receiver only once per activity, and lets OnDestroy
    // unregister it only when it really was registered.
    private bool registered = false;

    #region Проверка обновлений
    // Progress dialog of the download in flight. It is shared by the code that starts a download,
    // the progress handler and the completion handler, which hides it and clears it.
    private ProgressMessage progress = null;
    // Target file of the current download. The completion handler passes this path to the
    // installer.
    private string updateFilePath = null;
    #endregion

    // Toolbar menu captured just before a layout rebuild. OnCreateOptionsMenu copies its items
    // into the menu of the new toolbar and then clears it.
    private IMenu oldMenu = null;
    private LinearLayout bottomBarLayout;

    // Set only for some plugin devices in InitPluginIfAvailable. When it is set, DispatchKeyEvent
    // prefers it over any strategy offered by the current device.
    private IHasKeyboardProcessingStrategy keyboardProcessingStrategy;

    #region Static launch options

    public override bool HasCamera => Alnotor.Warehouse.Compact.Camera.Device.Current != null;

    public override void GlobalCameraClick()
    {
      AndroidMobileComputer.GlobalCameraClick();
    }

    public override void InitGlobalCameraScannerIfNeed()
    {
      AndroidMobileComputer.InitGlobalCameraScanner();
    }

    public override bool IsHardScannerPresent
    {
      get
      {
        // Before hardware detection has created a device this reports no hardware scanner.
        var mc = CommonDevice.Current;
        return mc != null && mc.IsHardwareScanner;
      }
    }

    public override void TurnOnScanner()
    {
      var mc = CommonDevice.Current;
      if (mc != null)
        mc.TurnOnScanner();
    }

    public override void TurnOffScanner()
    {
      var mc = CommonDevice.Current;
      if (mc != null)
        mc.TurnOffScanner();
    }

    public override bool IsTurnedOnScanner
    {
      get
      {
        var mc = CommonDevice.Current;
        // The null-conditional chain makes a missing device or scanner read as switched off rather
        // than throw.
        return mc?.Scanner?.IsTurnedOn == true;
      }
    }
    
    public override bool IsBluetoothScannerEnabled
    {
      get
      {
        return Alnotor.Warehouse.Compact.Preferences.PreferenceUtils.Instance.ExternalScannerEnabled;
      }
    }

    public override void ShowRfidPicture(int level)
    {
      // Works only when the bottom bar is the app's own BottomBar type. For any other bar, or
      // before the bar exists, the call does nothing. HideRfidPicture below follows the same rule.
      var bar = bottomBar as Alnotor.Warehouse.Compact.Controls.BottomBar;
      if (bar != null)
        bar.ShowRfidPicture(level);
    }

    public override void HideRfidPicture()
    {
      var bar = bottomBar as Alnotor.Warehouse.Compact.Controls.BottomBar;
      if (bar != null)
        bar.HideRfidPicture();
    }
    /// <summary>
    /// Вид устройства на экран приложения по умолчанию
    /// </summary>
    public override ScreenOrientation ScreenOrientationDefault
    {
      get
      {
        // Resolution order: the style setting ScreenOrientation (Landscape, Portrait or Auto, in
        // any case), then the device's preferred orientation, then Landscape for kiosks, then
        // Sensor for a screen size of 6.5 or more and Portrait below that. For example, with no
        // setting, no device preference, no kiosk and a size of 5.0, the result is Portrait.
        var ret = ScreenOrientation.Unspecified;
        var screenOrientationsString = MainApp.Configuration["style"]["ScreenOrientation"];
        if (!string.IsNullOrEmpty(screenOrientationsString))
        {
          if (string.Compare(screenOrientationsString, "Landscape", StringComparison.OrdinalIgnoreCase) == 0)
            ret = ScreenOrientation.SensorLandscape;
          else if (string.Compare(screenOrientationsString, "Portrait", StringComparison.OrdinalIgnoreCase) == 0)
            ret = ScreenOrientation.Portrait;
          else if(string.Compare(screenOrientationsString, "Auto", StringComparison.OrdinalIgnoreCase) == 0)
            ret = ScreenOrientation.Unspecified;
        }

        // Auto, unknown text and a missing setting all leave Unspecified here, so each of them
        // falls through to the device and screen-size rules.
        if (ret == ScreenOrientation.Unspecified)
        {       
          bool noPreferrerOrientation = true;
          if (CommonDevice.Current != null)
          {
            if (CommonDevice.Current.PreferredScreenOrientation.HasValue)
            {
              noPreferrerOrientation = false;
              ret = CommonDevice.Current.PreferredScreenOrientation.Value;
            }
          }

          if (noPreferrerOrientation)
          {
            if (FormOptions.Kiosk)
            {
              ret = ScreenOrientation.Landscape;
            }
            else
            {
              // GetScreenSize comes from the base class; only the 6.5 threshold is decided here.
              if (GetScreenSize() >= 6.5)
                ret = ScreenOrientation.Sensor;
              else
                ret = ScreenOrientation.Portrait;
            }
          }
        }
        return ret;
      }
    }

    /// <summary>
    /// Вид устройства на экран приложения с учётом настроек
    /// </summary>
    public int ScreenOrientationPreferenced
    {
      get
      {
        // orientationValue21 switches the user override on and orientationValue22 holds the chosen
        // index. The result is 0 for "use the default", otherwise the stored index plus one:
        // stored 0 gives 1 and stored 2 gives 3.
        var preferences = PreferenceManager.GetDefaultSharedPreferences(this);
        if (preferences.GetBoolean("orientationValue21", false))
          return preferences.GetInt("orientationValue22", 0) + 1;
        else
          return 0;
      }
    }

    public void UpdateOrientation()
    {
      var ret = ScreenOrientation.Unspecified;
      // Maps the preference value. 0 follows ScreenOrientationDefault, 1 leaves the choice to the
      // sensor, 2 is sensor landscape and 3 is portrait. Any other value keeps Unspecified. For
      // example, a stored index of 1 yields 2 and forces SensorLandscape.
      switch (ScreenOrientationPreferenced)
      {
        case 0:
          ret = ScreenOrientationDefault;
          break;
        case 1:
          ret = ScreenOrientation.Unspecified;
          break;
        case 2:
          ret = ScreenOrientation.SensorLandscape;
          break;
        case 3:
          ret = ScreenOrientation.Portrait;
          break;
      }

      RequestedOrientation = ret;
    }

    /// <summary>
    /// Обновляет ориентацию экрана
    /// </summary>
    public override void UpdateScreenOrientation()
    {
      // The orientation is requested first so the rebuilt layout matches it. UpdateTheme comes
      // last because the rebuild creates a new toolbar that needs theming.
      UpdateOrientation();
      _panelLayout = GetMaintViewlayout(_layoutMain, _navigationMenuManager, IsLandscape());
      UpdateTheme();
    }

    public override void UpdateLeftMenuConfig()
    {
      bool? leftMenuLandscape = null;
      // Without a stored leftPanelbehavior the computed default applies. AsInConfig also takes the
      // default, Show turns the quick-actions panel on, and any other stored value turns it off.
      // The result is used the next time GetMaintViewlayout builds the layout.
      var root = PreferenceManager.GetDefaultSharedPreferences(this);
      if (root.Contains("leftPanelbehavior"))
      {
        int behavior = root.GetInt("leftPanelbehavior", (int)LeftPanelBehavior.Show);
        if (behavior == (int)LeftPanelBehavior.AsInConfig)
          leftMenuLandscape = LeftMenuLandscapeShowDefault;
        else
          leftMenuLandscape = behavior == (int)LeftPanelBehavior.Show;
      }
      else
        leftMenuLandscape = LeftMenuLandscapeShowDefault;
      if (leftMenuLandscape != null)
      {
        if (leftMenuLandscape != null)
        {
          showQuickActionsMenu = leftMenuLandscape.Value;
          return;
        }
      }
      showQuickActionsMenu = LeftMenuLandscapeShowDefault;
    }

    public override bool LeftMenuLandscapeShowDefault
    {
      get
      {
        // Kiosks never show the panel. Otherwise the device's own preference decides (hidden is
        // inverted to shown), then the style setting ShowQuickActionsMenu if it parses as a
        // boolean, and true remains when neither is given. Text such as "yes" does not parse and
        // so leaves true.
        bool ret = true;
        if (FormOptions.Kiosk)
          ret = false;
        else
        {
          bool hasPreferedQuickActionsVisibility = false;
          if (CommonDevice.Current != null)
          {
            if (CommonDevice.Current.PreferredLeftMenuLandscapeHidden.HasValue)
            {
              hasPreferedQuickActionsVisibility = true;
              ret = !CommonDevice.Current.PreferredLeftMenuLandscapeHidden.Value;
            }
          }
          if (!hasPreferedQuickActionsVisibility)
          {
            var quickActionsMenuVisibilityText = MainApp.Configuration["style"]["ShowQuickActionsMenu"];
            bool showQuickActionMenuValue;
            if (!string.IsNullOrEmpty(quickActionsMenuVisibilityText))
            {
              if (bool.TryParse(quickActionsMenuVisibilityText, out showQuickActionMenuValue))
                ret = showQuickActionMenuValue;
            }
          }
        }

        return ret;
      }
    }

    public override bool? ActionBarHidingConfigured
    {
      get
      {
        // ForceHideActionBar overrides ShowActionBar. A null result means "not configured", so
        // callers fall back to hardware rules or defaults. Any text other than "true", in any
        // case, means hide, so both "False" and "no" return true.
        if (MainApp.Configuration["style"].GetBoolean("ForceHideActionBar", false))
          return true;
        var barVisibilityText = MainApp.Configuration["style"]["ShowActionBar"];
        if (string.IsNullOrEmpty(barVisibilityText))
          return null;
        return barVisibilityText.ToLower() != "true";
      }
    }

    public override bool ActionBarShowDefault
    {
      get
      {
        // Hardware forcing wins over the configuration, and with no configuration at all the bar
        // is shown.
        if (ActionBarHidingHardwareForced)
          return false;
        var conf = ActionBarHidingConfigured;
        if (conf == null)
          return true;
        return !conf.Value;
      }
    }

    public override bool ActionBarHidingHardwareForced
    {
      get
      {
        // Kiosks always hide the bar. When a device is known, its own preference decides, and no
        // preference means the bar is not hidden. When no device exists yet, low-density screens
        // hide it.
        bool hiding = false;
        if (FormOptions.Kiosk)
          hiding = true;
        else
        {
          var comp = CommonDevice.Current;
          if (comp != null)
          {
            if (comp.PreferredActionBarHidden != null)
            {
              hiding = comp.PreferredActionBarHidden.Value;
            }
          }
          else
          {
            hiding = Resources.DisplayMetrics.DensityDpi == DisplayMetricsDensity.Low;
          }
        }

        return hiding;
      }
    }

    public override bool? BottomBarHidingConfigured
    {
      get
      {
        // Only "true", in any case, hides the bar. Other non-empty text returns false, and empty
        // or missing text returns null.
        var barVisibilityText = MainApp.Configuration["style"]["HideBottomBar"];
        if (string.IsNullOrEmpty(barVisibilityText))
          return null;
        return barVisibilityText.ToLower() == "true";
      }
    }

    public override ViewStates BottomBarVisibility
    {
      get
      {
        // The bar is Gone only when the configuration explicitly asks for hiding; both unset and
        // false keep it visible.
        if (BottomBarHidingConfigured != null)
        {
          if (BottomBarHidingConfigured.Value)
            return ViewStates.Gone;
        }
        return ViewStates.Visible;
      }
    }

    public override string CurrentAppId
    {
      get
      {
        return MainApp.ApplicationId;
      }
    }

    public override void ShowFloatingButton()
    {
      FloatingActionButton.Default.Show();
    }

    public override void HideFloatingButton()
    {
      FloatingActionButton.Default.Hide();
    }

    public override Drawable FloatingButtonDrawable
    {
      get
      {
        return FloatingActionButton.Default.FloatingButtonDrawable;
      }
      set
      {
        FloatingActionButton.Default.SetFloatingButtonDrawable(value);
      }
    }

    protected override void RaiseFloatingButtonClickEvent()
    {
      // The click is raised on a pool thread, so this method returns before the click handler
      // runs.
      ThreadPool.QueueUserWorkItem(x =>
      {
        FloatingActionButton.Default.RaiseFloatingButtonClickEvent();
      });
    }

    public override bool RaiseFloatingButtonClickIfScannerActive()
    {
      // With a hardware scanner false is returned and the camera route is not used. Otherwise the
      // click is raised synchronously, but only while the camera preview is on screen, and true
      // tells the caller it was handled.
      bool isHardwareScanner = false;
      if (CommonDevice.Current != null)
        isHardwareScanner = CommonDevice.Current.IsHardwareScanner;
      if (isHardwareScanner)
        return false;
      if (Alnotor.Warehouse.Compact.Camera.Device.Current != null && Alnotor.Warehouse.Compact.Camera.Device.Current.IsShowing)
      {
        FloatingActionButton.Default.RaiseFloatingButtonClickEvent();
        return true;
      }
      return false;
    }
    #endregion

    private static void RegisterNewApp(Alnotor.Infrastructure.AppInstanceInfo selected)
    {
      // Loads the known databases, extracting the demo when none exist, and fills the default
      // paths of the new entry. When an entry with the same id is already registered, its
      // configuration and documents paths are kept, so scanning a database code again does not
      // move its local files.
      var checkedList = GetCheckedAppList(true, true);
      Alnotor.Infrastructure.AppInstanceInfo.FillPathes(selected);
      var oldSelected = checkedList.FindById(selected.Id);
      if (oldSelected == null)
      {
        selected.Save();
      }
      else
      {
        UpdateBase(selected, oldSelected);
      }
    }

    private static void UpdateBase(Alnotor.Infrastructure.AppInstanceInfo info, Alnotor.Infrastructure.AppInstanceInfo old)
    {
      // Only these two paths are copied from the existing entry; every other field comes from the
      // new description that is saved.
      info.ConfigurationPath = old.ConfigurationPath;
      info.DocumentsPath = old.DocumentsPath;
      info.Save();
    }

    /// <summary>
    /// Попробовать добавить новую базу
    /// </summary>
    /// <param name="appInstance">Строка описания базы</param>
    /// <param name="addressPort">Адрес базы</param>
    private static bool TryAddAndSelect(string appInstance, string addressPort)
    {
      // Succeeds only when the text deserializes into a database description that the
      // configuration does not filter out. On success the server address is attached, the entry is
      // saved, and the session keys QuickRun and AppId make the later start-up open that database
      // directly. Any exception is logged and yields false.
      bool result = false;
      try
      {
        if (!string.IsNullOrEmpty(appInstance))
        {
          var des = DataExchanging.Serializer.Deserialize(appInstance) as Alnotor.Infrastructure.AppInstanceInfo;
          if (des != null && !Alnotor.Warehouse.Compact.Config.Config.Instance.IsAppFiltered(des))
          {
            des.MSServerAddress = addressPort;
            RegisterNewApp(des);
            FormStack.Session["QuickRun"] = true;
            FormStack.Session["AppId"] = des.Id;
            result = true;
          }
        }
      }
      catch (System.Exception ex)
      {
        Alnotor.Log.Write(ex);
      }
      return result;
    }

    private bool CaptureScannedBaseString(string url)
    {
      // Handles only strings with the app's own URI scheme. The parsed connection string supplies
      // a main host, optional alternate hosts and a base identifier. The description and server
      // address obtained from a host are then passed to TryAddAndSelect.
      bool result = false;
      string error = null;
      if (url.StartsWith("mobilesmarts://"))
      {
        try
        {
          Alnotor.Infrastructure.MSConnectionString bf = null;
          try
          {
            bf = Alnotor.Infrastructure.MSConnectionString.Parse(url);
          }
          catch (Exception ex)
          {
            // A parse failure is kept as a message and makes the method return false, instead of
            // letting the exception escape.
            error = ex.Message;
          }
          if (error == null && !string.IsNullOrEmpty(bf.MainHost))
          {
            var scheme = bf.UrlScheme;
            // The app's own scheme is replaced by http for the service request; any other scheme
            // from the parsed string is used unchanged.
            if (scheme == "mobilesmarts")
              scheme = "http";
            var srcInstanceInfo = Alnotor.Infrastructure.ManagerService.GetService(scheme + "://" + bf.MainHost + "/" + bf.BaseIdentifierAsString);
            if (srcInstanceInfo != null)
            {
              // The same Timeout value of 5000 is also set for every alternate host queried below.
              srcInstanceInfo.Timeout = 5000;
              bool faulted = false;
              string appInstance = null;
              string address = null;
              try
              {
                appInstance = srcInstanceInfo.GetServerAppInstanceById(bf.BaseIdentifierAsString);
                address = srcInstanceInfo.AddressPort;
              }
              catch (System.Exception /*ex*/)
              {
                faulted = true;
              }

              // Alternate hosts are tried only when the main host's query threw. A null service
              // for the main host ends processing without trying them. The loop stops at the first
              // host whose query completes without an exception.
              if (faulted && bf.HaveAltHosts)
              {
                foreach (var s in bf.AltHosts)
                {
                  faulted = false;
                  try
                  {
                    srcInstanceInfo = Alnotor.Infrastructure.ManagerService.GetService(scheme + "://" + s + "/" + bf.BaseIdentifierAsString);
                    if (srcInstanceInfo != null)
                    {
                      srcInstanceInfo.Timeout = 5000;
                      appInstance = srcInstanceInfo.GetServerAppInstanceById(bf.BaseIdentifierAsString);
                      address = srcInstanceInfo.AddressPort;
                    }
                  }
                  catch (System.Exception /*ex*/)
                  {
                    faulted = true;
                  }
                  if (!faulted)
                    break;
                }
              }
              // Both the description and the address must be present; otherwise nothing is
              // registered and false is returned.
              if (!string.IsNullOrEmpty(appInstance) && !string.IsNullOrEmpty(address))
              {
                result = TryAddAndSelect(appInstance, address);
              }
            }
          }
        }
        catch (System.Exception ex)
        {
          Alnotor.Log.Write(LR.Get("Ошибка при сканировании штрихкода базы."), ex);
        }
      }
      return result;
    }

    private bool TryParseIntent()
    {
      // Handles two kinds of launch. A view intent that carries data is treated as a scanned
      // database string. An action that starts with ExtraKey is a launch by another app, and its
      // extras AppId, IntentReply and IntentDocument are copied into the session. Only the first
      // kind can return true, so after the second kind StartAfterRequestPermissions still tries to
      // restore saved state.
      bool result = false;

      if (Intent.Action == Intent.ActionView && !string.IsNullOrEmpty(Intent.DataString))
      {
        result = CaptureScannedBaseString(Intent.DataString);
      }
      else if (!string.IsNullOrEmpty(Intent.Action) && Intent.Action.StartsWith(ExtraKey))
      {
        FormStack.Session["IntentRun"] = true;
        MainApp.ApplicationId = null;
        var id = Intent.Extras == null ? "" : Intent.Extras.GetString("AppId", "");
        if (!string.IsNullOrEmpty(id))
          FormStack.Session["AppId"] = id;
        var intentReply = Intent.Extras == null ? string.Empty : Intent.Extras.GetString("IntentReply", string.Empty);
        if (!string.IsNullOrEmpty(intentReply))
          FormStack.Session["IntentReply"] = intentReply;
        var intentDocument = Intent.Extras == null ? string.Empty : Intent.Extras.GetString("IntentDocument", string.Empty);
        if (!string.IsNullOrEmpty(intentDocument))
        {
          // IsIntentWithDocument marks that a document came with the launch; the document text
          // itself waits in the session under IntentDocumentString.
          MainApp.IsIntentWithDocument = true;
          FormStack.Session["IntentDocumentString"] = intentDocument;
        }
      }
      return result;
    }

    /// <summary>
    /// Попытка прочитать запуск для установки программы в качестве автозапуска
    /// </summary>
    private bool TryParseAutorunIntent()
    {
      // A SetAutoRun extra set to true stores autoRun=true in the default preferences; a false or
      // missing extra changes nothing. StartAfterRequestPermissions ignores the returned flag.
      bool result = false;
      if (Intent.HasExtra("SetAutoRun"))
      {
        if (Intent.Extras.GetBoolean("SetAutoRun", false))
        {
          var preferences = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(this);
          if (preferences != null)
          {
            preferences.Edit().PutBoolean("autoRun", true).Commit();
          }
          result = true;
        }
      }
      return result;
    }

    #region Закрепление киоска на устройстве
    private void RegisterLockAcquired()
    {
      // Records lockAcquired=true and then drops the helper receiver, since the result it waited
      // for is no longer needed. It is also called directly when no receiver was registered, hence
      // the null check.
      var definedPreferences = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(this);
      var editor = definedPreferences.Edit();
      editor.PutBoolean("lockAcquired", true);
      editor.Commit();

      if (lockReceiver != null)
      {
        UnregisterReceiver(lockReceiver);
        lockReceiver = null;
      }
    }


    /// <summary>
    /// Установка режима блокировки указанного приложения
    /// </summary>
    private void SetLockTaskAppIfNeed()
    {
      try
      {

        // If the device policy already permits lock-task mode for this package, that is recorded
        // at once. Otherwise the first broadcast receiver that answers the helper action gets a
        // broadcast naming this package, sent with a required permission, and a LockReceiver waits
        // for its result. If a helper service also answers, it is stopped, started and stopped
        // again, and the lock is recorded without waiting for a reply. Failures are logged at
        // extended level only.
        var devicePolicyManager = (Android.App.Admin.DevicePolicyManager)GetSystemService(Context.DevicePolicyService);

        if (!devicePolicyManager.IsLockTaskPermitted(PackageName))
        {
          var installHelperIntent = new Intent("alnotor.InstallHelper");
          // Only the first matching receiver is used. Its package, together with a fixed receiver
          // class name, makes the broadcast explicit.
          var lst = PackageManager.QueryBroadcastReceivers(installHelperIntent, PackageInfoFlags.Receivers);
          bool hasReceivers = false;
          if (lst != null && lst.Count > 0)
          {
            var recvPack = lst[0];
            var componentName = new ComponentName(recvPack.ActivityInfo.PackageName, "alnotor.warehouse.compact.InstallHelperReceiver");
            installHelperIntent.SetPackage(recvPack.ActivityInfo.PackageName);
            installHelperIntent.SetComponent(componentName);

            installHelperIntent.PutExtra("PackageName", PackageName);
            lockReceiver = new LockReceiver(RegisterLockAcquired);
            RegisterReceiver(lockReceiver, new IntentFilter("alnotor.InstallHelper.Result"));
            SendBroadcast(installHelperIntent, "com.alnotor.InstallHelperPermission");
            hasReceivers = true;
          }

          if (hasReceivers)
          {
            lst = PackageManager.QueryIntentServices(installHelperIntent, PackageInfoFlags.Services);
            if (lst != null && lst.Count > 0)
            {
              var svcComponent = new ComponentName(lst[0].ServiceInfo.PackageName, lst[0].ServiceInfo.Name);
              var svcIntent = new Intent(installHelperIntent);
              svcIntent.SetComponent(svcComponent);
              svcIntent.PutExtra("PackageName", PackageName);

              StopService(svcIntent);
              // From API level 26 a service started while the app may be in the background has to
              // go through StartForegroundService; lower levels use StartService.
              if ((int)Build.VERSION.SdkInt >= 26)
                StartForegroundService(svcIntent);
              else
                StartService(svcIntent);
              StopService(svcIntent);
              RegisterLockAcquired();
            }
          }
        }
        else
        {
          RegisterLockAcquired();
        }

      }
      catch (System.Exception ex)
      {
        Alnotor.Log.Write("SetLockTaskAppIfNeed", ex, Alnotor.Log.LogType.Extended);
      }
    }
    #endregion

    private void InitMonoSQliteSerialized()
    {
      try
      {
        // Called first in OnCreate so it runs before other start-up code opens a connection,
        // because SQLite accepts a threading-mode setting only before the library is initialized.
        // A failure is logged and start-up continues.
        Mono.Data.Sqlite.SqliteConnection.SetConfig(Mono.Data.Sqlite.SQLiteConfig.Serialized);
      }
      catch (System.Exception)
      {
        Alnotor.Log.Write(LR.GetLog("Error setting Mono.Data.Sqlite.SQLiteConfig.Serialized"), Log.LogType.Extended);
      }
    }

    protected override void OnCreate(Bundle bundle)
    {
      InitMonoSQliteSerialized();

      Intent intent = Intent;
      if (intent != null)
      {
        Bundle bundle2 = intent.Extras;
        // Only a bundle flagged WasInPreferenceActivity is kept. It is stored whole in the session
        // under the same key.
        if (bundle2 != null && bundle2.GetBoolean("WasInPreferenceActivity", false))
          FormStack.Session["WasInPreferenceActivity"] = bundle2;
      }

      // Both receivers are registered here, and OnDestroy unregisters them without any check.
      RegisterReceiver(_usbCheckState, new IntentFilter("android.hardware.usb.action.USB_STATE"));
      RegisterReceiver(_connectionCheckState, new IntentFilter("android.net.conn.CONNECTIVITY_CHANGE"));

      // Read before base.OnCreate. When it is set, the permission prompts and the rest of start-up
      // wait until the crash-log dialog completes or is cancelled.
      bool crashFlag = CompactForms.CrashDetect.CrashDetector.IsCrashedPreviously(this);

      base.OnCreate(bundle);

      TextBlock.OnUrlDirection += OnUrlDirection;

      if (!crashFlag) //если не было краша - запускаем программу и дальше
      {
        FormStack.OwnerForm = this;
        LR.InitializeAssets();
        // Normal path: the permission chain that starts here ends in StartAfterRequestPermissions.
        RequestPermissionsAndStart(true, bundle);
      }
      else
      {
        FormStack.OwnerForm = this;
        MainApp.InitLogger(this);
        IsCrashDetectedAskToSendLogs = true;
        Alnotor.LR.InitializeAssets();
        // Unsubscribing first leaves a single subscription even if OnCreate runs again in the same
        // process. When the dialog finishes, the handler resumes the permission chain.
        CompactForms.CrashDetect.CrashDetector.CrashLogsSendingCompleteOrCanceled -= CrashDetector_CrashLogsSendingCompleteOrCanceled;
        CompactForms.CrashDetect.CrashDetector.CrashLogsSendingCompleteOrCanceled += CrashDetector_CrashLogsSendingCompleteOrCanceled;
        CompactForms.CrashDetect.CrashDetector.AskAndSendCrashLogsIfNeed(this, bundle);
      }
    }

    private void OnUrlDirection(string strDirection, string actionType)
    {
      try
      {
        // A file: link opens the local file in a viewer for the given MIME type; any other text is
        // parsed as a URI and opened with a view intent. For example, "file:/sdcard/a.pdf" becomes
        // the path "/sdcard/a.pdf". Errors, such as no app being able to handle the intent, are
        // logged.
        if (strDirection.StartsWith("file:"))
        {
          string strPath = strDirection.Substring(5);
          if (!string.IsNullOrEmpty(strPath))
          {
            var intent = new Intent(Intent.ActionView);
            var file = new Java.IO.File(strPath);
            Android.Net.Uri path = null;
            // From API 24 a plain file URI cannot be handed to another app, so a content URI from
            // the app's file provider is used and read access is granted; older versions use the
            // file URI directly.
            if ((int)Build.VERSION.SdkInt >= 24)
            {
              path = Android.Support.V4.Content.FileProvider.GetUriForFile(this, "com.alnotor.android.MobileSMARTS.v3.provider", file);
              intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            }
            else
            {
              path = Android.Net.Uri.FromFile(file);
            }
            intent.SetDataAndType(path, actionType);
            intent.AddFlags(ActivityFlags.NewTask);
            this.StartActivity(intent);
          }
        }
        else
        {
          var uri = Android.Net.Uri.Parse(strDirection);
          Intent launchBrowser = new Intent(Intent.ActionView, uri);
          this.StartActivity(launchBrowser);
        }
      }
      catch (Exception ex)
      {
        Alnotor.Log.Write(ex);
      }
    }

    private void CrashDetector_CrashLogsSendingCompleteOrCanceled(object sender, EventArgs e)
    {
      // The crash state is cleared and the handler detached before start-up resumes, so a later
      // completion event does not start the chain a second time. The sender is used as the
      // saved-state bundle and becomes null if it is not a Bundle.
      IsCrashDetectedAskToSendLogs = false;
      CompactForms.CrashDetect.CrashDetector.CrashLogsSendingCompleteOrCanceled -= CrashDetector_CrashLogsSendingCompleteOrCanceled;
      var bundle = sender as Bundle;
      RequestPermissionsAndStart(true, bundle);
    }

    #region Перезапуск приложения
    public override void RestartApplication(int errorCode = 0, bool crash = false)
    {
      // Schedules this activity to launch again one second later through a one-shot pending
      // intent, then ends the process. The alarm outlives the process, and that is what brings the
      // app back. The crash extra marks a relaunch after a crash.
      var intent = new Intent(this, Java.Lang.Class.FromType(typeof(BaseForm)));
      if (crash)
        intent.PutExtra("crash", true);
      intent.AddFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
      var p = Android.App.PendingIntent.GetActivity(Android.App.Application.Context, 999, intent, PendingIntentFlags.OneShot);

      var am = (AlarmManager)Android.App.Application.Context.GetSystemService(Android.App.Application.AlarmService);
      // Exact timing that is also allowed while the device is idle on API 23 and above, exact
      // timing on 19–22, and plain Set below 19, where Set is itself exact.
      if ((int)Build.VERSION.SdkInt >= 19)
      {
        if ((int)Build.VERSION.SdkInt >= 23)
        {
          am.SetExactAndAllowWhileIdle(AlarmType.Rtc, Java.Lang.JavaSystem.CurrentTimeMillis() + 1000, p);
        }
        else
        {
          am.SetExact(AlarmType.Rtc, Java.Lang.JavaSystem.CurrentTimeMillis() + 1000, p);
        }
      }
      else
      {
        am.Set(AlarmType.Rtc, Java.Lang.JavaSystem.CurrentTimeMillis() + 1000, p);
      }
      FinishApplication(errorCode);
    }

    public override void FinishApplication(int errorCode = 0)
    {
      // Order of shutdown: the crash detector is told this is a normal close, devices are
      // released, the activity finishes, and the process exits with errorCode. Nothing after Exit
      // runs.
      CompactForms.CrashDetect.CrashDetector.OnApplicationClosing(this);
      CommonDevice.DisposeAll();
      this.Finish();
      Java.Lang.JavaSystem.Exit(errorCode);
    }
    #endregion

    #region Проверка и предоставление разрешений

    #region Camera permission

    private void CheckAndRequestCameraPermission(Bundle bundle)
    {
      // Camera is the last step of the chain. Start-up continues whether the permission is granted
      // or refused, because both callbacks call StartAfterRequestPermissions; a refusal only loses
      // camera scanning.
      if (CheckHavePermission(Android.Manifest.Permission.Camera))
      {
        StartAfterRequestPermissions(bundle);
        return;
      }
      else
      {
        var ok = new System.Action(() =>
        {
          CheckAndRequestPermissions(new string[] { Android.Manifest.Permission.Camera }, () => StartAfterRequestPermissions(bundle), () => StartAfterRequestPermissions(bundle), true);
        });
        var message = LR.Get("Для возможности использования камеры устройства для сканирования штрихкодов необходимо получить разрешение на доступ к камере.\n\nИначе вы не сможете воспользоваться удобной функцией приложения.");
        ShowMessagePermission(this, message, ok);
      }
    }
    #endregion

    #region Read phone state
    private void CheckAndRequestPhoneStatePermission(Bundle bundle)
    {
      // From Android 10 (Q) this step is skipped entirely and the chain goes straight to the
      // camera.
      if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
      {
        CheckAndRequestCameraPermission(bundle);
        return;
      }

      // A prompt is needed only when the configuration requires a device id and the permission is
      // missing. Both outcomes register the device id and move on to the camera step.
      if (!Alnotor.Warehouse.Compact.Config.Config.Instance.NeedDeviceId || CheckHavePermission(Android.Manifest.Permission.ReadPhoneState))
      {
        CheckAndRequestCameraPermission(bundle);
      }
      else
      {
        var ok = new System.Action(() =>
        {
          CheckAndRequestPermissions(new string[] { Android.Manifest.Permission.ReadPhoneState }, () => {
            MainApp.RegisterDeviceId();
            CheckAndRequestCameraPermission(bundle);
          }, () => { 
            MainApp.RegisterDeviceId();
            CheckAndRequestCameraPermission(bundle); }, true);
        });
        var message = LR.Get("Для возможности получения серийного номера или IMEI приложению требуется разрешение на доступ к состоянию устройства.\n\nБез этого разрешения у вас возникнут трудности с получением лицензии на программу.");
        ShowMessagePermission(this, message, ok);
      }
    }
    #endregion

    #region Write external storage
    private void CheckAndRequestStoragePermission(bool first, Bundle bundle)
    {
      // First step of the chain: storage, then phone state, then camera, then
      // StartAfterRequestPermissions. Only this step can stop the app.
      if (CheckHavePermission(Android.Manifest.Permission.WriteExternalStorage))
      {
        CheckAndRequestPhoneStatePermission(bundle);
        return;
      }
      else
      {
        var ok = new System.Action(() =>
        {
          CheckAndRequestPermissions(new string[] { Android.Manifest.Permission.WriteExternalStorage }, () => {
            // The logger is initialized here, right after storage access is granted.
            MainApp.InitLogger(this);
            CheckAndRequestPhoneStatePermission(bundle);
          }, () => {
            // This callback checks the permission again. If it is still missing, a toast is shown
            // and the app closes after 1000 ms; otherwise the chain continues after the same
            // delay.
            bool start = true;
            if (Android.Support.V4.Content.ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
            {
              Toast.MakeText(this, LR.Get("Без разрешения на доступ к файлам дальнейшая работа невозможна!"), ToastLength.Long).Show();
              start = false;
            }
            new Handler().PostDelayed(() =>
            {
              if (start)
              {
                CheckAndRequestPhoneStatePermission(bundle);
              }
              else
                FinishApplication();
            }, 1000);
          },
          first);
        });
        var message = LR.Get("Для работы приложения необходимо получить разрешение на доступ к файлам.\n\nЭто обязательно - без данного разрешения приложение не может работать и будет закрыто.");
        ShowMessagePermission(this, message, ok);
      }
    }
    #endregion

    private void RequestPermissionsAndStart(bool first, Bundle bundle)
    {
      // Localization assets are loaded before the first prompt because every prompt text goes
      // through LR.Get.
      LR.InitializeAssets();
      CheckAndRequestStoragePermission(first, bundle);
    }
    #endregion

    private void StartAfterRequestPermissions(Bundle bundle)
    {
      if (System.Threading.Thread.CurrentThread.Name != "GUI")
        System.Threading.Thread.CurrentThread.Name = "GUI";
      // Order matters here. Contexts and configuration extensions are set before the form stack is
      // cleared and start-up initialization runs. The launch intent or saved state is copied into
      // the session before the worker starts, because AfterOnLoad and Login read QuickRun, AppId
      // and related keys. FormStack.Closed is subscribed last, after the splash is launched.
      InitUnhandledExceptionHandler();
      SetLockTaskAppIfNeed();
      TryParseAutorunIntent();
      if (MainApp.Context == null)
        MainApp.Context = this;
      Alnotor.Common.Context = this;
      // Runs on a pool thread and swallows any failure; nothing later waits for it.
      Task.Run(() =>
      {
        try
        {
          Alnotor.Common.LinkerDoNotLink();
          Alnotor.GO.PadLeft("1", 0);
          Alnotor.GO.PadLeft("1", 0, " ");
          VolumeControlStream = Android.Media.Stream.Music;
        }
        catch
        {
        }
      });
      Alnotor.Warehouse.Compact.Config.Config.LoadAssetsExtentions();
      FormStack.ClearFormStack();

      try
      {
        // Views left in a previous session's workspace are removed before the form stack is
        // rebuilt; a failure here is only logged.
        if (ActionSession.ActiveSession != null && ActionSession.ActiveSession.Workspace != null)
        {
          ActionSession.ActiveSession.Workspace.RemoveAllViews();
        }
      }
      catch (Exception ex)
      {
        Alnotor.Log.Write("StartAfterRequestPermissions", ex);
      }


      FormStack.OwnerForm = this;
      Alnotor.Common.RunOnStartup();
      
      MainApp.StartupInitializeFirst(this);

      FloatingActionButton.DbDirectory = Alnotor.Warehouse.PathConfiguration.MainPath;

      // Saved state is restored only when the launch intent did not already register a scanned
      // database, so a scanned code takes precedence over a restored session.
      if (!TryParseIntent())
      {
        LoadStateFromBundle(bundle);
      }
      // Kiosk mode is decided before the worker starts, because the orientation, quick-menu and
      // action-bar defaults all read FormOptions.Kiosk.
      FormOptions.Kiosk = IsKiosk();
      // Slow start-up work and hardware detection run on this thread while the splash screen below
      // is on display.
      new Thread(InitializeThread).Start();

      //создаем окно загрузки
      StartActivity(new Intent(this, typeof(Splash)));

      // From here on, closing each form advances start-up in FormStack_Closed.
      FormStack.Closed += FormStack_Closed;

      Alnotor.Warehouse.Compact.Services.ExchangeIntentService.CheckStart();
    }

    protected override void OnPause()
    {
      base.OnPause();
      Alnotor.Log.Write("base.OnPause()", Log.LogType.Extended);

      // Common.Context is set only in StartAfterRequestPermissions, so a pause before the
      // permissions are settled skips the rest. The update events are detached here and attached
      // again in OnResume, so update dialogs only appear while the activity is in front.
      if (Alnotor.Common.Context == null)
        return;
      MainApp.Pause();
      Alnotor.Log.Write("MainApp.Pause()", Log.LogType.Extended);
      Alnotor.Infrastructure.CheckUpdate.UpdateAvailable -= BaseForm_UpdateAvailable;
      Alnotor.Infrastructure.CheckUpdate.UpdateUnavailable -= CheckUpdate_UpdateUnavailable;
      Alnotor.Infrastructure.CheckUpdate.PluginsUpdateAvailable -= CheckUpdate_PluginsUpdateAvailable;

      CompactForms.CrashDetect.CrashDetector.OnApplicationClosing(this);
      Alnotor.Log.Write("CompactForms.CrashDetect.CrashDetector.OnApplicationClosing(this)", Log.LogType.Extended);
    }

    protected override void OnResume()
    {
      base.OnResume();
      Alnotor.Log.Write("base.OnResume()", Log.LogType.Extended);
      if (Alnotor.Common.Context == null)
        return;

      // The screen on/off receiver is registered on the first resume only; OnDestroy unregisters
      // it.
      if (!registered)
      {
        var intentFilter = new IntentFilter();
        intentFilter.AddAction(Intent.ActionScreenOff);
        intentFilter.AddAction(Intent.ActionScreenOn);

        RegisterReceiver(screenLockReceiver, intentFilter);
        registered = true;
      }

      MainApp.Resume();
      Alnotor.Log.Write("MainApp.Resume()", Log.LogType.Extended);
      Alnotor.Infrastructure.CheckUpdate.UpdateAvailable += BaseForm_UpdateAvailable;
      Alnotor.Infrastructure.CheckUpdate.UpdateUnavailable += CheckUpdate_UpdateUnavailable;
      Alnotor.Infrastructure.CheckUpdate.PluginsUpdateAvailable += CheckUpdate_PluginsUpdateAvailable;
    }
    #region Проверка обновлений

    #region Обновление плагинов
    private void CheckUpdate_PluginsUpdateAvailable(object sender, EventArgs e)
    {
      try
      {
        ThreadPool.QueueUserWorkItem(state =>
        {
          // The sender is an array of plugin update descriptions. On a pool thread each one is
          // offered in turn, and the thread blocks on the event until the dialog is answered. The
          // first Yes starts a download to a uniquely named file and ends the loop, so one event
          // starts at most one download; No moves on to the next plugin.
          var x = sender as Alnotor.Infrastructure.CheckUpdate.SoftwareVersionDescription[];
          bool isBreak = false;
          using (ManualResetEvent waitEvent = new ManualResetEvent(false))
          {
            foreach (var obj in x)
            {
              waitEvent.Reset();
              MessageBox.Show(String.Format(LR.Get("Доступно обновление\n {0}\n версия {1}.\n Скачать обновление и обновить сейчас?"), obj.ProductName, obj.Version.ToString()),
                 LR.Get("Обновление"), MessageBoxButtons.YesNo, new[] { LR.Get("Да"), LR.Get("Нет") }, x1 =>
                 {
                   if (x1 == DialogResult.Yes)
                   {
                     progress = new ProgressMessage(LR.Get("Скачивание обновления"), true);
                     try
                     {
                       progress.Show();
                       string dir = MainApp.LaunchDirectory + "/Updates/";
                       if (!System.IO.Directory.Exists(dir))
                         System.IO.Directory.CreateDirectory(dir);
                       updateFilePath = dir + "update" + Guid.NewGuid().ToString() + ".apk";
                       Alnotor.Infrastructure.CheckUpdate.DownloadProgress += CheckUpdate_DownloadProgress;
                       Alnotor.Infrastructure.CheckUpdate.DownloadComplete += CheckUpdate_DownloadComplete;
                       Alnotor.Infrastructure.CheckUpdate.Download(obj.FilePath, updateFilePath);
                     }
                     catch (Exception ex)
                     {
                       // A failure to start the download is reported through the completion
                       // handler, which also hides the progress dialog and detaches the handlers.
                       CheckUpdate_DownloadComplete(null, new System.ComponentModel.AsyncCompletedEventArgs(ex, false, null));
                     }
                     finally
                     {
                       // Set in finally so that a failed start also ends the loop.
                       isBreak = true;
                     }
                   }
                   // Released on every answer, including No; without it the loop thread would wait
                   // forever.
                   waitEvent.Set();
                 });
              waitEvent.WaitOne();
              if (isBreak)
                break;
            }
          }
        });
      }
      catch (Exception)
      {
      }
    }
    #endregion

    private void CheckUpdate_UpdateUnavailable(object sender, EventArgs e)
    {
      // Only the support date of the first outdated license appears in the message.
      var expiredLstLics = Alnotor.Licensing.LicenseExpirationHelper.GetOutdatedLicsIfAvailable();
      if (expiredLstLics.Count > 0)
      {
        // лицензия закончилась...
        MessageBox.Show(String.Format(LR.Get("Новая версия приложения не обнаружена.\nВ то же время срок подписки на обновления истек {0}.\nДля возможности обновления требуется продление подписки.")
                         , expiredLstLics[0].SupportUntilDate.Value.ToShortDateString()),
                         LR.Get("Обновление"));
      }
      else
      {
        MessageBox.Show(LR.Get("Новая версия приложения не обнаружена."),
                         LR.Get("Обновление"));
      }
    }

    private void UpdateMessageResult(DialogResult result, Alnotor.Infrastructure.CheckUpdate.SoftwareVersionDescription obj)
    {
      // Yes and OK download the package in chunks to a fixed file name, and the Cancel button on
      // the progress dialog cancels the token. Cancel, the third button of the question in
      // BaseForm_UpdateAvailable, stores this version under LastCheckUpdateVersion. No does
      // nothing.
      if (result == DialogResult.Yes || result == DialogResult.OK)
      {
        System.Threading.CancellationTokenSource cancelTokenSource = new System.Threading.CancellationTokenSource();
        var cancelToken = cancelTokenSource.Token;
        progress = new ProgressMessage(LR.Get("Скачивание обновления"), true, false, LR.Get("Отмена"),
          () => cancelTokenSource.Cancel());
        try
        {
          progress.Show();
          string dir = MainApp.LaunchDirectory + "/Updates/";
          if (!System.IO.Directory.Exists(dir))
            System.IO.Directory.CreateDirectory(dir);
          // Unlike plugin updates, the app update always uses this single file name, so a new
          // download overwrites an earlier one.
          updateFilePath = dir + "update.apk";
          Alnotor.Infrastructure.CheckUpdate.DownloadProgress += CheckUpdate_DownloadProgress;
          Alnotor.Infrastructure.CheckUpdate.DownloadComplete += CheckUpdate_DownloadComplete;
          Alnotor.Infrastructure.CheckUpdate.DownloadChunked(obj.FilePath, updateFilePath, cancelToken);
        }
        catch (Exception ex)
        {
          CheckUpdate_DownloadComplete(null, new System.ComponentModel.AsyncCompletedEventArgs(ex, false, null));
        }
      }
      else if (result == DialogResult.Cancel)
      {
        var definedPreferences = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(FormStack.OwnerForm);
        if (definedPreferences != null)
        {
          var editor = definedPreferences.Edit();
          editor.PutString("LastCheckUpdateVersion", obj.Version.ToString());
          editor.Commit();
        }
      }
    }

    private void BaseForm_UpdateAvailable(object sender, EventArgs e)
    {
      try
      {
        ThreadPool.QueueUserWorkItem(state =>
        {
          // The sender is the update description. With an outdated support license only a notice
          // is shown. A forced update shows a single OK button that starts the download as if it
          // were confirmed. Otherwise the user chooses Yes, No or the third button. A licensing
          // exception thrown during these checks ends in a notice instead.
          var obj = sender as Alnotor.Infrastructure.CheckUpdate.SoftwareVersionDescription;
          try
          {
            var expiredLstLics = Alnotor.Licensing.LicenseExpirationHelper.GetOutdatedLicsIfAvailable();
            if (expiredLstLics.Count > 0)
            {
              // лицензия закончилась...
              MessageBox.Show(String.Format(LR.Get("Доступно обновление приложения с версии {0} до {1}. В то же время {2} истек срок подписки на обновления.\nДля возможности обновления требуется продление подписки.")
                               , MainApp.ProgramVersion, obj.Version.ToString(), expiredLstLics[0].SupportUntilDate.Value.ToShortDateString()),
                               LR.Get("Обновление"));
            }
            else
            {
              if (obj.Forced)
              {
                MessageBox.Show(String.Format(LR.Get("A forced update to version {1} will be downloaded")
                  , MainApp.ProgramVersion, obj.Version.ToString()),
                  LR.Get("Обновление"), MessageBoxButtons.OK, new[] { LR.Get("OK") }, x => UpdateMessageResult(DialogResult.OK, obj));
              }
              else
              {
                MessageBox.Show(String.Format(LR.Get("Доступно обновление приложения с версии {0} до {1}. Скачать обновление и обновить сейчас?")
                  , MainApp.ProgramVersion, obj.Version.ToString()),
                  LR.Get("Обновление"), MessageBoxButtons.YesNoCancel, new[] { LR.Get("Да"), LR.Get("Нет"), LR.Get("Больше не спрашивать") }, x => UpdateMessageResult(x, obj));
              }
            }
          }
          catch (Alnotor.Licensing.SupportUntilLicensingException)
          {
            MessageBox.Show(String.Format(LR.Get("Выпущена новая версия программы {0}, но обновление невозможно, так как истек срок подписки на обновление.\n<a href =\"https://www.alnotor.ru/support/70236/\">Читать подробнее</a>"),
              obj.Version.ToString()),
              LR.Get("Обновление"));
          }
        });
      }
      catch (Exception)
      {
      }
    }

    private void CheckUpdate_DownloadComplete(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
      // Both handlers are attached once per download, so they are detached here on every outcome
      // before the result is examined.
      Alnotor.Infrastructure.CheckUpdate.DownloadProgress -= CheckUpdate_DownloadProgress;
      Alnotor.Infrastructure.CheckUpdate.DownloadComplete -= CheckUpdate_DownloadComplete;
      progress.Hide();
      progress = null;
      // On success the file is installed. A cancellation and an error each get their own message,
      // and only errors are logged.
      if (!e.Cancelled && e.Error == null)
      {
        MainApp.NotifyFileChanged(updateFilePath);
        AndroidOps.Install(this, updateFilePath);
      }
      else if (e.Cancelled)
      {
        MessageBox.Show(LR.Get("Обновление приложения прервано."), LR.Get("Обновление"));
      }
      else if (e.Error != null)
      {
        Alnotor.Log.Write(e.Error.Message, e.Error);
        MessageBox.Show(LR.Get("Ошибка при скачивании файла обновления приложения."), LR.Get("Обновление"));
      }
    }

    private void CheckUpdate_DownloadProgress(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
      try
      {
        if (progress != null)
        {
          progress.Indeterminate = false;
          // A total of -1 means the size is unknown, so the bar shows whole megabytes received,
          // clamped to 0–100. For example, 37,500,000 bytes shows 37, and anything from
          // 100,000,000 bytes shows 100. Otherwise the reported percentage is used.
          if (e.TotalBytesToReceive == -1)
          {
            progress.ProgressValue = Convert.ToInt32(e.BytesReceived / 1000000);
            if (progress.ProgressValue > 100)
              progress.ProgressValue = 100;
            if (progress.ProgressValue < 0)
              progress.ProgressValue = 0;
          }
          else
          {
            progress.ProgressValue = e.ProgressPercentage;
          }
        }
      }
      catch
      {
      }
    }
    #endregion

    #region Загрузка состояния
    private void LoadStateFromBundle(Bundle bundle)
    {
      // Only a bundle written by SaveInstanceState counts, and it is recognized by StateTime. For
      // example, state saved at 10:00 and restored at 10:25 is ignored. Otherwise QuickRun is set
      // and the saved app, user, warehouse and document ids are copied to the session for the
      // quick-start path.
      if (bundle == null || !bundle.ContainsKey("StateTime"))
        return;
      DateTime stateDT = new DateTime(bundle.GetLong("StateTime"));
      // Диалог неуместен, если идет более 20 минут бездействия программы.
      if ((DateTime.Now - stateDT).TotalMinutes > 20)
        return;
      FormStack.Session["QuickRun"] = true;
      if (bundle.ContainsKey("AppId"))
        FormStack.Session["AppId"] = bundle.GetString("AppId");
      if (bundle.ContainsKey("UserId"))
        FormStack.Session["UserId"] = bundle.GetString("UserId");
      if (bundle.ContainsKey("WarehouseId"))
        FormStack.Session["WarehouseId"] = bundle.GetString("WarehouseId");
      if (bundle.ContainsKey("OpenedDocumentId"))
        FormStack.Session["OpenedDocumentId"] = bundle.GetString("OpenedDocumentId");
      if (bundle.ContainsKey("OpenedDocumentTypeName"))
        FormStack.Session["OpenedDocumentTypeName"] = bundle.GetString("OpenedDocumentTypeName");
    }
    #endregion
    #region Аппаратура
    private bool IsKiosk()
    {
      // True for any of the listed build manufacturer and model pairs, all compared in lowercase,
      // or when the current device reports itself as a price checker.
      return IsNewlandKiosk() || IsAtolKiosk() || IsCK100() || IsCSIKiosk() || IsCheckWayKiosk() || IsZebraKiosk() || (CommonDevice.Current != null && CommonDevice.Current.IsPriceChecker);
    }

    private bool IsZebraKiosk()
    {
      string manufacturer = Build.Manufacturer.ToLower();
      string model = Build.Model.ToLower();
      return manufacturer.StartsWith("zebra") && model.StartsWith("cc6");
    }

    private static bool IsCheckWayKiosk()
    {
      string manufacturer = Build.Manufacturer.ToLower();
      string model = Build.Model.ToLower();
      return manufacturer == "sinovoip" && model == "checkway-id1101";
    }

    private static bool IsNewlandKiosk()
    {
      string manufacturer = Build.Manufacturer.ToLower();
      string model = Build.Model.ToLower();
      return (manufacturer == "zdmid" || manufacturer == "rockchip" || manufacturer == "newland") && model.StartsWith("nq");
    }

    private static bool IsAtolKiosk()
    {
      string manufacturer = Build.Manufacturer.ToLower();
      string model = Build.Model.ToLower();
      return manufacturer == "allwinner" && model == "quad-core a64 p3";
    }

    private static bool IsCK100()
    {
      string manufacturer = Build.Manufacturer.ToLower();
      string model = Build.Model.ToLower();
      return manufacturer == "rockchip" && model.StartsWith("ck100");
    }

    private static bool IsCSIKiosk()
    {
      string manufacturer = Build.Manufacturer.ToLower();
      string model = Build.Model.ToLower();
      return manufacturer == "poslab" && model == "pchk-z83";
    }

    private void AfterInitHardwareThread()
    {
      // Runs only once a device object exists. Keyboard, orientation and the quick-actions flag
      // are settled before the action bar manager and bottom bar are created. InitLayout places
      // that bottom bar and reads the quick-actions flag, so it is posted to the UI thread last.
      SetHardKeyboard();
      UpdateOrientation();
      UpdateLeftMenuConfig();

      _actionBarManager = new Alnotor.CompactForms.ActionBar.ActionBarManager(this);
      _actionBarManager.SearchSrcText = Resource.Id.search_src_text;
      _actionBarManager.SearchMagIcon = Resource.Id.search_mag_icon;
      _actionBarManager.SearchCloseBtn = Resource.Id.search_close_btn;
      _actionBarManager.IcSearch = Resource.Drawable.ic_search;
      _actionBarManager.OverflowIcon = Resource.Drawable.ic_menu_overflow;
      _actionBarManager.IcBack = Resource.Drawable.ic_menu_back;
      _actionBarManager.IcMenuSave = Resource.Drawable.ic_menu_save;
      bottomBar = new Alnotor.Warehouse.Compact.Controls.BottomBar(this);
      bottomBar.Visibility = BottomBarVisibility;

      RunOnUiThread(InitLayout);

      MainExchangerSingleton.Current.InitExchangeProgressDisplay();
    }

    private void MainPreviewScanner_Scan(object sender, ScanEventArgs e)
    {
      // Wi-Fi connection barcodes are intercepted whichever form is open. The data goes into the
      // session, the Wi-Fi form opens, and Handled stops any further processing of the scan.
      if (e.BarcodeData.IsBarcodeWiFiConnection())
      {
        FormStack.Session["BarcodeData"] = e.BarcodeData;
        FormStack.Show(typeof(Alnotor.Warehouse.Compact.Forms.WiFiConnectionForm));
        e.Handled = true;
      }
    }

    #region Инициализация
    private void InitializeThread()
    {
      // Resource ids are copied into base-class fields, and then the style and hardware are set
      // up. When InitHardware leaves no device because a plugin download question is still
      // pending, the answer to that question calls AfterInitHardwareThread instead of this method.
      _startupInitialized = MainApp.StartupInitialize();

      _resBatteryRunOut = Resource.Mipmap.ResourceBatteryRunOut;
      _resCell = Resource.Mipmap.ResourceCell;
      _resError = Resource.Mipmap.ResourceError;
      _resIncoming = Resource.Mipmap.ResourceIncoming;
      _resBarcode = Resource.Mipmap.ResourceBarcode;
      _resRfid = Resource.Mipmap.ResourceRFID;
      _resMessage = Resource.Mipmap.ResourceMessage;
      _resScan = Resource.Drawable.Scan;
      _resCheckList = Resource.Drawable.CheckList;
      _resCamera = Resource.Drawable.Camera;
      _resBtnDefault = Resource.Drawable.BtnDefault;
      _resBtnFocused = Resource.Drawable.BtnFocused;
      _resBtnPressed = Resource.Drawable.BtnPressed;
      DemoTextShape = Resource.Drawable.TextShapeDemo;

      WriteAndroidInfoToLog();

      InitializeStyle();

      InitHardware();
      if (CommonDevice.Current != null)
        AfterInitHardwareThread();
    }
    #endregion

    #region Стиль

    private static bool SetFontSizesFromConfiguration(out float nList, out float nNormalSmall, out float nNormal, out float nLarge)
    {
      // Reads four stored integer sizes, where 0 means not set. The result becomes false when any
      // size is missing, the preferences are missing or reading fails. Each out value can still be
      // used on its own: ResetFonts ignores the result and applies every non-zero size.
      bool result = true;
      nList = nNormalSmall = nNormal = nLarge = 0;
      using (var pref = Android.Support.V7.Preferences.PreferenceManager.GetDefaultSharedPreferences(Alnotor.Common.Context))
      {
        try
        {
          if (pref == null)
            return false;

          nNormalSmall = pref.GetInt("normalSmall", 0);
          if (nNormalSmall == 0)
            result = false;

          nNormal = pref.GetInt("normal", 0);
          if (nNormal == 0)
            result = false;
          nLarge = pref.GetInt("large", 0);
          if (nLarge == 0)
            result = false;

          nList = pref.GetInt("list", 0);
          if (nList == 0)
            result = false;
        }
        catch (Exception ex)
        {
          result = false;
          Log.Write(LR.Get("Error getting font settings from shared preferences"), ex);
        }
      }
      return result;
    }

    private void InitializeStyle()
    {
      // The style becomes current before InitDefaultFonts and ResetFonts run, because both write
      // into FormStyle.CurrentStyle. The resource ids assigned afterwards are read later from the
      // same object.
      var FormStyleDefault = new FormStyle(Resources);
      FormStyleDefault.BackColor = Android.Graphics.Color.White;
      FormStyleDefault.ForeColor = Android.Graphics.Color.Black;

      FormStyle.CurrentStyle = FormStyleDefault;
      InitDefaultFonts();
      ResetFonts();

      FormStyleDefault.ButtonBackgroundResId = Resource.Drawable.ButtonBackground;
      FormStyleDefault.FlatButtonGreenBackgroundResId = Resource.Drawable.FlatButtonGreenBackground;
      FormStyleDefault.FlatButtonBlueBackgroundResId = Resource.Drawable.FlatButtonBlueBackground;
      FormStyleDefault.FlatButtonGreyBackgroundResId = Resource.Drawable.FlatButtonGreyBackground;

      FormStyleDefault.SlideDownAnimationResId = Resource.Animation.slide_down;
      FormStyleDefault.SlideUpAnimationResId = Resource.Animation.slide_up;

      FormStyleDefault.CheckBoxButtonResId = Resource.Drawable.CheckButton;
      FormStyleDefault.ListItemSelected = Resource.Drawable.listItemSelected;
      FormStyleDefault.ToggleButton = Resource.Drawable.ToggleBtnMain;
      FormStyleDefault.CollapseExpandResId = Resource.Drawable.CollapseExpand;
    }
    #endregion
    public override bool IsDebugging
    {
      get
      {
        return MainApp.Debugger != null && MainApp.Debugger.IsPanelConnected;
      }
    }

    /// <summary>
    /// Обновляет представление, если нужно с учетом ориентации
    /// </summary>
    /// <param name="main"></param>
    /// <param name="navigationMenuManage"></param>
    /// <param name="land"></param>
    private View GetMaintViewlayout(RelativeLayout main, Alnotor.CompactForms.ActionBar.NavigationMenuManager navigationMenuManage, bool land = false)
    {
      bool isActionVisible;

      // The side panel appears only when quick actions are enabled and either the display or the
      // requested orientation is landscape; otherwise the menu goes into a drawer. If that mode
      // matches the one the action bar already uses and a layout exists, the cached layout is
      // returned unchanged.
      bool showNavPanel = showQuickActionsMenu && (land || RequestedOrientation == ScreenOrientation.Landscape || RequestedOrientation == ScreenOrientation.SensorLandscape || RequestedOrientation == ScreenOrientation.ReverseLandscape);

      if (FormStack.OwnerForm.ActionBarManager != null && showNavPanel == FormStack.OwnerForm.ActionBarManager.IsInLandscapeMode && _panelLayout != null)
        return _panelLayout;

      lock (_createLockObject)
      {
        // An Android view can have only one parent, so the navigation view and the content are
        // detached from the previous layout before they are added to the new one.
        if (navigationMenuManage.NavigationView != null && navigationMenuManage.NavigationView.Parent != null)
          ((ViewGroup)navigationMenuManage.NavigationView.Parent).RemoveView(navigationMenuManage.NavigationView);

        if (main != null && main.Parent != null)
          ((ViewGroup)main.Parent).RemoveView(main);


        View panelLayout;
        if (!showNavPanel)
        {
          panelLayout = LayoutInflater.From(this).Inflate(Resource.Layout.DrawerLayoutPanel, null);
          var rlPanelBasePanelLayout = (ViewGroup)panelLayout.FindViewById(Resource.Id.drawer_layout);
          try
          {
            navigationMenuManage.NavigationView.SetBackgroundColor(Color.White);
            var navHeaderLogo = navigationMenuManage.NavigationView.GetHeaderView(0).FindViewById(Resource.Id.ivLogo);

            if (navHeaderLogo != null)
            {
              navHeaderLogo.SetPadding(0, (int)Resources.GetDimension(Resource.Dimension.navigation_header_topbar_height), 0, 0);
              navHeaderLogo.Invalidate();
            }
          }
          catch (Exception ex)
          {
            Log.Write(LR.Get("Не удалось настроить панель главного меню"), ex);
          }

          // Drawer mode: the menu is attached at the start edge with wrapped width and full
          // height.
          var pl = new Android.Support.V4.Widget.DrawerLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent, (int)GravityFlags.Start);
          rlPanelBasePanelLayout.AddView(navigationMenuManage.NavigationView, pl);
        }
        else
        {
          panelLayout = LayoutInflater.From(this).Inflate(Resource.Layout.LinearLayoutPanel, null);
          ViewGroup panelLayoutToViewGroup = (ViewGroup)panelLayout;
          navigationMenuManage.NavigationView.Visibility = ViewStates.Visible;
          navigationMenuManage.NavigationView.Background = null;
          try
          {
            var navHeaderLogo = navigationMenuManage.NavigationView.GetHeaderView(0).FindViewById(Resource.Id.ivLogo);
            if (navHeaderLogo != null)
            {
              navHeaderLogo.SetPadding(0, 0, 0, 0);
              navHeaderLogo.Invalidate();
            }

          }
          catch (Exception ex)
          {
            Log.Write(LR.Get("Не удалось настроить панель главного меню"), ex);
          }
          DisplayMetrics metrics = new DisplayMetrics();
          WindowManager.DefaultDisplay.GetMetrics(metrics);
          // Side-panel mode gives the menu 40% of the longer screen side, so a 1280×720 display
          // gives 512 pixels in either orientation.
          var param = new LinearLayout.LayoutParams((int)(Math.Max(metrics.WidthPixels, metrics.HeightPixels) * 0.4), ViewGroup.LayoutParams.MatchParent);
          panelLayoutToViewGroup.AddView(navigationMenuManage.NavigationView, 0, param);
        }
        // Action-bar visibility is captured before the content changes, so the refresh below can
        // restore it.
        isActionVisible = SupportActionBar == null || SupportActionBar.IsShowing;

        this.SetContentView(panelLayout);
        panelLayout.ContentDescription = "Panel Layout";
        contentLayout = panelLayout;
        var toolbar = (Android.Support.V7.Widget.Toolbar)(panelLayout.FindViewById(Resource.Id.toolbar));

        // The old toolbar's menu is kept so OnCreateOptionsMenu can copy it into the menu of the
        // toolbar set up next.
        oldMenu = menu;
        SetSupportActionBar(toolbar);
        menu = toolbar.Menu;

        toolbar.ContentDescription = "Toolbar";

        var drawerLayout = (Android.Support.V4.Widget.DrawerLayout)(panelLayout.FindViewById(Resource.Id.drawer_layout));
        navigationMenuManage.Drawer = drawerLayout;
        // The drawer toggle is created for the new drawer and told whether the side panel is in
        // use.
        ActionBarManager.InitializeActionBarDrawerToggle(drawerLayout, toolbar, showNavPanel);

        var _mainPanelLayout = (RelativeLayout)panelLayout.FindViewById(Resource.Id.main);

        var _pl = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        _mainPanelLayout.AddView(main, _pl);

        //обновить, иначе кнопки на боттом баре положение не верное имеют
        System.Threading.ThreadPool.QueueUserWorkItem(x =>
        {
          if (bottomBar != null)
          {
            FormStack.OwnerForm.ActionBarManager.SetActionBarVisibility(!isActionVisible);
            FormStack.OwnerForm.ActionBarManager.SetActionBarVisibility(isActionVisible);
          }
        }, null);

        return panelLayout;
      }
    }

    public override bool OnCreateOptionsMenu(IMenu menu)
    {
      // After a rebuild, every item of the previous toolbar menu that has no submenu is added
      // again with its group, id, order, title, icon and visibility, and is always shown as an
      // action. The action bar manager then reapplies its state on the UI thread.
      if (oldMenu != null)
      {
        lock (_createLockObject)
        {
          for (int i = 0; i < oldMenu.Size(); i++)
          {
            IMenuItem curMenuItem = oldMenu.GetItem(i);
            if (!curMenuItem.HasSubMenu)
            {
              IMenuItem mItem = menu.Add(curMenuItem.GroupId, curMenuItem.ItemId, curMenuItem.Order, curMenuItem.TitleFormatted);
              mItem.SetIcon(curMenuItem.Icon);
              mItem.SetShowAsAction(ShowAsAction.Always);
              mItem.SetVisible(curMenuItem.IsVisible);
            }
          }
          oldMenu = null;
        }

        FormStack.InvokeIfNeeded(() =>
        {
          ActionBarManager.Apply();
        }, false);

      }
      return base.OnCreateOptionsMenu(menu);
    }
    #endregion

    #region Screen orientations

    private bool IsLandscape()
    {
      DisplayMetrics metrics = new DisplayMetrics();
      WindowManager.DefaultDisplay.GetMetrics(metrics);
      int width = metrics.WidthPixels;
      int height = metrics.HeightPixels;
      // A square display counts as portrait.
      return width > height;
    }
    #endregion

    private void SetPrimaryColorTextState()
    {
      try
      {
        // One TypedValue is reused for both lookups. The primary text color goes to the menu item
        // text and the secondary color to the icon tint; any failure leaves the default colors.
        var primaryColor = new TypedValue();

        // Основной цвет текста темы.
        if (this.Theme.ResolveAttribute(Android.Resource.Attribute.TextColorPrimary, primaryColor, true))
        {
          var primary = Android.Support.V4.Content.ContextCompat.GetColorStateList(this, primaryColor.ResourceId);
          _navigationView.ItemTextColor = primary;
        }
        // Вторичный цвет текста темы.
        if (this.Theme.ResolveAttribute(Android.Resource.Attribute.TextColorSecondary, primaryColor, true))
        {
          var primary = Android.Support.V4.Content.ContextCompat.GetColorStateList(this, primaryColor.ResourceId);
          _navigationView.ItemIconTintList = primary;
        }
      }
      catch { }
    }

    private void InitLayout()
    {
      // Builds the content tree: a bottom-bar container pinned to the bottom with a generated id,
      // the form area placed above that id, and two floating buttons anchored to the same
      // container. GetMaintViewlayout wraps the tree in the window layout, and AfterOnLoad
      // continues start-up on a new thread.
      _layoutMain = new RelativeLayout(this);
      _layoutMain.ContentDescription = "Layout Main";

      _navigationView = new Android.Support.Design.Widget.NavigationView(this);
      _navigationView.InflateHeaderView(Resource.Layout.HeaderView);
      _navigationView.SetFitsSystemWindows(true);

      _navigationMenuManager = new Alnotor.CompactForms.ActionBar.NavigationMenuManager(this, _navigationView, Resource.Id.MainMenuItemLayout);
      SetPrimaryColorTextState();

      _panelLayout = GetMaintViewlayout(_layoutMain, _navigationMenuManager, IsLandscape());

      #region BottomBar

      RelativeLayout.LayoutParams bottomBarLayoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
      bottomBarLayoutParams.AddRule(LayoutRules.AlignParentBottom);

      bottomBarLayout = new LinearLayout(this);
      bottomBarLayout.ContentDescription = "BottomBar layout";
      // A generated id is needed because the form area and both floating buttons are positioned
      // relative to this container.
      bottomBarLayout.Id = Alnotor.Common.GetNextId();

      //Должен быть в главном представлении главный layout
      _layoutMain.AddView(bottomBarLayout, bottomBarLayoutParams);

      #endregion

      #region layout

      RelativeLayout.LayoutParams mainLayoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
      mainLayoutParams.AddRule(LayoutRules.Above, bottomBarLayout.Id);

      _layout = new RelativeLayout(this);

      //Должен быть в главном представлении главный layout
      _layoutMain.AddView(_layout, mainLayoutParams);

      #endregion

      RelativeLayout.LayoutParams layoutParams;

      #region bottomBar

      layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
      bottomBar.ContentDescription = "BottomBar";
      bottomBarLayout.AddView(bottomBar, layoutParams);

      #endregion

      #region floatingControlHolder
      FloatingActionButton.NewOp.Create(this, _layoutMain, bottomBarLayout.Id, Resource.Mipmap.ic_add_white_36dp, 0);
      FloatingActionButton.NewOp.SetFloatingButtonResorceImage(Resource.Drawable.ic_add_white_36dp);
      // Only the NewOp button gets a custom background color; the Default button keeps its own and
      // shows a barcode icon.
      FloatingActionButton.NewOp.CustomBackgroundColor = new Color(255, 127, 35);

      FloatingActionButton.Default.Create(this, _layoutMain, bottomBarLayout.Id, Resource.Mipmap.ic_add_white_36dp, 1);
      FloatingActionButton.Default.SetFloatingButtonResorceImage(Resource.Drawable.ic_barcode_scan);

      #endregion floatingControlHolder

      // The thread starts only after the layout exists, so the forms that AfterOnLoad opens have a
      // window to live in.
      new Thread(new ThreadStart(AfterOnLoad)).Start();
    }

    public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
    {
      // Before start-up, or while the crash-log question is open, only the base handling runs.
      // Otherwise the layout is rebuilt for the new orientation, and the drawer toggle and hard
      // keyboard are updated. The camera preview is hidden and the camera turned off around the
      // base call, then restored to its earlier state. Views are invalidated later with the
      // arguments 4 and 250.
      if (IsCrashDetectedAskToSendLogs || Common.Context == null)
      {
        base.OnConfigurationChanged(newConfig);
        return;
      }
      CompactForms.FormStack.UpdateDisplayMetricsParams();
      if (_panelLayout != null)
      {
        // Takes the orientation from the new configuration rather than from the current display
        // metrics.
        _panelLayout = GetMaintViewlayout(_layoutMain, _navigationMenuManager, newConfig.Orientation == Android.Content.Res.Orientation.Landscape);
        UpdateTheme();
        ActionBarManager.RefreshTitle();
      }
      if (base.ActionBarManager != null)
      {
        var toggle = ActionBarManager.GetActionBarDrawerToggle();
        if (toggle != null)
          toggle.OnConfigurationChanged(newConfig);
      }
      SetHardKeyboard();

      bool isCameraDeviceShowing = false;
      bool isCameraDeviceTurnedOn = false;
      if (Alnotor.Warehouse.Compact.Camera.Device.Current != null)
      {
        isCameraDeviceShowing = Alnotor.Warehouse.Compact.Camera.Device.Current.IsShowing;
        isCameraDeviceTurnedOn = Alnotor.Warehouse.Compact.Camera.Device.Current.IsTurnedOn;
        if (isCameraDeviceShowing)
          Alnotor.Warehouse.Compact.Camera.Device.Current.HideCameraPreviewUI();
        if (isCameraDeviceTurnedOn)
          Alnotor.Warehouse.Compact.Camera.Device.Current.TurnOff();
      }
      base.OnConfigurationChanged(newConfig);
      if (Alnotor.Warehouse.Compact.Camera.Device.Current != null)
      {
        if (isCameraDeviceTurnedOn)
          Alnotor.Warehouse.Compact.Camera.Device.Current.TurnOn();
        if (isCameraDeviceShowing)
          Alnotor.Warehouse.Compact.Camera.Device.Current.ShowCameraPreviewUI(false);
      }
      CompactForms.FormStack.DefferedInvalidateAllViews(4, 250);
    }

    protected override void OnPostCreate(Bundle savedInstanceState)
    {
      base.OnPostCreate(savedInstanceState);
      if (Common.Context == null)
        return;

      // Keeps the drawer toggle icon in step with the drawer once the activity has been created.
      if (base.ActionBarManager != null)
      {
        var toggle = ActionBarManager.GetActionBarDrawerToggle();
        if (toggle != null)
          toggle.SyncState();
      }
    }
    #region Layout

    private void SetFormLayout()
    {
      // Runs on the UI thread: the splash closes, and in kiosk mode the device enters lock mode.
      // In kiosk mode CommonDevice.Current must already be set when this runs.
      FormStack.OwnerForm.RunOnUiThread(() =>
      {
        Splash.Close(true);
        //установка режима киоска если применимо
        if (FormOptions.Kiosk)
          CommonDevice.Current.EnterLockMode();
      });
    }
    #endregion

    #region Обработка команд

    public override bool DispatchTouchEvent(MotionEvent ev)
    {
      try
      {
        // The base dispatch runs first, so markup handling sees a touch only after the views have
        // processed it. Any exception is logged and the touch is reported as not handled.
        var result =  base.DispatchTouchEvent(ev);
        if (Alnotor.CompactForms.TextMarkup.HasMakruper)
        {
          Alnotor.CompactForms.TextMarkup.OnGlobalTouchEvent(ev);
        }
        return result;
      }
      catch (System.Exception ex)
      {
        Alnotor.Log.Write(Alnotor.LR.Get("Ошибка при обработке DispatchTouchEvent"), ex);
        return false;
      }

    }

    public override bool DispatchKeyEvent(KeyEvent e)
    {
      Log.LogCatDiag($"{e.Action} {e.KeyCode}, EventTime={e.EventTime},DownTime={e.DownTime}, repeat={e.RepeatCount}", "KEYWATCHER");

      // The key strategy set by InitPluginIfAvailable takes precedence, then one offered by the
      // current device; without either, normal Android dispatch is used. With a strategy, the
      // remapped key becomes zero or more events, and each of them is dispatched in order.
      IHasKeyboardProcessingStrategy strategy;
      if (keyboardProcessingStrategy != null) strategy = keyboardProcessingStrategy;
      else if ((strategy = CommonDevice.Current as IHasKeyboardProcessingStrategy) != null) { }
      else strategy = null;

      if (strategy == null) return base.DispatchKeyEvent(e);
      var events = strategy.GetActualEvents(RemapKey(e));
      var result = false;
      // keyEventInternal is called before the || so that every event is dispatched even after one
      // has been handled; the result is true if any event was.
      foreach (var ke in events) result = keyEventInternal(ke) || result;

      return result;
    }
    #endregion

    public override IBarcodeSender BarcodeSender
    {
      get
      {
        return CommonDevice.Current;
      }
    }

    #region Диалоговые окна

    private void FormStack_Closed(object sender, EventArgs e)
    {
      // Drives start-up by the type of the form that closed. While the app is ending, the exit
      // operation runs once; with none configured, the app either returns to database selection or
      // exits and saves the configuration. Otherwise the login, database and warehouse forms lead
      // to the next step, and a closed ActionForm continues whichever operation flag is set.
      if (sender.GetType() == typeof(ExitAppForm))
        return;

      if (MainApp.EndAppFlag && !_startOnExitHandler)
      {
        if (!BeginOnExitHandler())
        {
          if (MainApp.ChangeAppFlag)
          {
            SelectApp(false);
          }
          else
          {
            Exit(true);
          }
        }
      }
      else
      {
        if (sender.GetType() == typeof(BarcodeLoginForm))
        {
          PostLogin();
        }
        else if (sender.GetType() == typeof(Alnotor.Warehouse.Compact.Infrastructure.AppSelection.AppSelectionForm))
        {
          // PostSelectApp runs on a new thread, so this handler returns before the database starts
          // opening.
          System.Threading.Thread thr = new System.Threading.Thread(new System.Threading.ThreadStart(PostSelectApp));
          thr.Start();
        }
        else if (sender.GetType() == typeof(WarehouseSelectionForm))
        {
          // Acts only when no form remains open. With no warehouse chosen the app returns to
          // login; otherwise the main form starts.
          if (FormStack.StackCount == 0)
          {
            if (MainApp.CurrentWarehouseWithNull == null)
              Login();
            else
              StartMainForm();
          }
        }
        else if (sender.GetType() == typeof(MainForm))
        {
          // Closing the main form without a current database does nothing. With one, the app
          // switches database or returns to login, unless an exit operation is already running.
          if (MainApp.CurrentApp == null)
            return;
          if (!_startOnExitHandler)
          {
            if (MainApp.ChangeAppFlag)
            {
              if (!BeginOnExitHandler())
                SelectApp(false);
            }
            else
            {
              Login();
            }
          }
        }
        else if (sender.GetType() == typeof(ShowErrorForm))
        {
          if (FormStack.StackCount == 0)
            SelectApp(false);
        }
        else if (sender.GetType() == typeof(ActionForm))
        {
          // The flags are checked in this order, and each is cleared before acting, so a later
          // ActionForm close does not repeat the step.
          if (_startOnLoginHandler)
          {
            _startOnLoginHandler = false;
            FormStack.Show(typeof(MainForm));
            SetFormLayout();
            CompactForms.WaitMessage.Hide(this);
          }
          else if (_startOnStartHandler)
          {
            _startOnStartHandler = false;
            if (MainApp.EndAppFlag)
              Exit(false);
            else
              Login();
          }
          else if (_startOnStartLoginHandler)
          {
            var af = sender as ActionForm;
            _startOnStartLoginHandler = false;
            // An aborted login operation, or an app that is ending, exits without saving. If no
            // user results, the login is reopened with a message unless BackFinish is set to true,
            // in which case the app exits.
            if (af.IsAborted || MainApp.EndAppFlag)
            {
              Exit(false);
            }
            else
            {
              if (!CheckLogin())
              {
                if (!FormStack.Session.Contains("BackFinish") || !((bool)FormStack.Session["BackFinish"]))
                {
                  Alnotor.Warehouse.Baloon.ShowErrorAnyway(LR.Get("Пользователь не выбран"), 3000);
                  ProcessLogin();
                }
                else
                  Exit(false);
              }
            }
          }
          else if (_startOnExitHandler)
          {
            _startOnExitHandler = false;
            if (FormStack.Session["ChangeApp"] != null && (bool)FormStack.Session["ChangeApp"])
              SelectApp(false);
            else
              Exit(true);
          }
        }
      }
    }
    #endregion

    private void PostSelectApp()
    {
      // A selection made in the database form arrives in the session. If none was made, the app
      // exits and saves the configuration.
      Alnotor.Infrastructure.AppInstanceInfo selectedAppInfo =
        FormStack.Session["selectedApp"] as Alnotor.Infrastructure.AppInstanceInfo;
      if (selectedAppInfo != null)
      {
        BarcodeLoginForm.IsForceAuth = false;
        RunApp(selectedAppInfo);
      }
      else
        Exit(true);
    }

    private void RunApp(Alnotor.Infrastructure.AppInstanceInfo selectedAppInfo, System.Action unAuthAction = null)
    {
      // Opens the database with a full refresh. On success the start operation runs, or Login when
      // none is configured. unAuthAction is passed through for the case of missing access rights.
      CallSelectApp(selectedAppInfo, fResult =>
      {
        if (fResult)
        {
          if (!BeginOnStartHandler())
            Login();
        }
      }, unAuthAction: unAuthAction);
    }

    private void CallSelectApp(Alnotor.Infrastructure.AppInstanceInfo info, Action<bool> callback, bool quick = false, System.Action unAuthAction = null)
    {
      // Refreshes the database description from the server unless quick is set, switches
      // localization to the database's documents folder, and opens it. The callback runs after
      // every selection attempt, including a failed one, which shows the error form first. Without
      // access rights, branding is reset, login is forced and the callback receives false. The
      // finally block always closes the splash and the wait message.
      ShowWaitMessage(LR.Get("...обновление информации о базе...") + "\r\n" + LR.Get("...подождите..."));
      try
      {
        if (!quick)
          info = MainApp.RefreshAppInfo(info, false);
        Alnotor.Common.AppBaseId = info.Id;
        LR.Initialize(info.GetDocumentsPath());
        CompactForms.WaitMessage.Hide(this);
        ShowWaitMessage(LR.Get("...открытие базы...") + "\r\n" + LR.Get("...подождите..."));
        try
        {
          MainApp.SelectApp(info,
            fResult =>
            {
              if (!fResult)
              {
                CompactForms.WaitMessage.Hide(this);
                FormStack.Show(typeof(ShowErrorForm));
                SetFormLayout();
              }
              LR.InitializeBaseOnly(info.GetDocumentsPath());
              FormStack.InvokeIfNeeded(() =>
              {
                UpdateActionBar(GetAppFolder(info));
              }, false);

              try
              {
                MainApp.Configuration.SaveDocument();
              }
              catch (Exception)
              {                  
                Log.Write(LR.GetLog("Не удалось сохранить config файл клиента"), Log.LogType.Extended);
              }
              // The result is reported to the caller only after branding and the configuration
              // save are done.
              if (callback != null)
                callback(fResult);
            }, quick);
        }
        catch (System.UnauthorizedAccessException)
        {
          if (unAuthAction != null)
            unAuthAction();
          FormStack.InvokeIfNeeded(() =>
          {
            // сброс настроек стиля перед сменой базы
            Alnotor.CompactForms.TextMarkup.CssStyleFolderDB = "";
            Rebranding.HasBrandNameApplied = false;
            Alnotor.CompactForms.TextMarkup.CssStyleFolderDB = info.GetDocumentsPath();
            UpdateActionBar(GetAppFolder(info));
            if (!Rebranding.HasBrandNameApplied)
              ActionBarManager.SetTitle(LR.Get("Авторизация"));
          }, false);
          // Forcing authorization makes the next CheckLogin reopen the database through RunApp.
          BarcodeLoginForm.IsForceAuth = true;
          MainApp.ProcessLogin();
          callback?.Invoke(false);
        }
      }
      catch (Exception ex)
      {
        Log.Write("CallSelectApp error", ex);
      }
      finally
      {
        Log.Write("Select App finally start...", Log.LogType.Extended);
        SetFormLayout();
        Log.Write("Select App finally after SetFormLayout...", Log.LogType.Extended);
        CompactForms.WaitMessage.Hide(this);
        Log.Write("Select App finally exit...", Log.LogType.Extended);
      }
    }

    public void ShowWaitMessage(string text)
    {
      // The text goes to the splash while it is open; otherwise a wait dialog shows it.
      if (!Splash.SetMessage(text))
        CompactForms.WaitMessage.Show(LR.Get(text), this, false, false);
    }

    private string GetAppFolder(Alnotor.Infrastructure.AppInstanceInfo info)
    {
      if (info == null)
        return "";
      try
      {
        // Returns the part of the configuration path after "Documents/", which is 10 characters
        // long; for example ".../Documents/Shop1" gives "Shop1". If the marker is missing or sits
        // at index 0, or the path is null, the database id is returned instead.
        int n = info.ConfigurationPath.IndexOf("Documents/", StringComparison.Ordinal);
        if (n > 0)
        {
          return info.ConfigurationPath.Substring(n + 10);
        }
      }
      catch
      {
        return info.Id;
      }

      return info.Id;
    }

    private void AskPlugin()
    {
      // Only the first missing plugin is considered, and it is deployed from assets only if its
      // package ships inside the app.
      string[] notFound = Alnotor.Warehouse.Compact.Plugins.PluginManagerBase.NotFoundPlugins();
      if (notFound.Length != 0 && Alnotor.Warehouse.Compact.Plugins.PluginManagerBase.IsPluginFileInMainApp(notFound[0]))
        AndroidOps.DeployFromAsset(this, notFound[0] + ".apk", Alnotor.Warehouse.Compact.Plugins.PluginManagerBase.PluginsAssetsDir);
    }

    private void AfterOnLoad()
    {
      AskPlugin();
      // This message is filled by the firmware checks during hardware detection and is shown once
      // loading has finished.
      if (_incompatibleFirmwareMessage != null)
        MessageBox.Show(FormStack.OwnerForm, _incompatibleFirmwareMessage, LR.Get("Внимание!!!"));
      // When start-up initialization failed, the session key startupExit decides between closing
      // the app and showing the error form.
      if (!_startupInitialized)
      {
        //остановка начальной загрузки
        if (Convert.ToBoolean(FormStack.Session["startupExit"]))
          Exit(false);
        else
        {
          FormStack.Show(typeof(ShowErrorForm));
          SetFormLayout();
        }
        return;
      }
      RunOnUiThread(() =>
      {
        // CommonDevice.Current is set here, because this method starts from InitLayout, which is
        // posted only after a device exists or after AfterInitHardwareInt has put a fallback in
        // place.
        CommonDevice.Current.PreviewScan += MainPreviewScanner_Scan;
        MainApp.UpdateBTScannerStatus();
      });
      // Проверяем, можно ли сразу открыть последнюю базу без выбора из списка
      try
      {
        // If a last-used database is known, it opens directly, taking the quick path when QuickRun
        // is set; a quick run goes to Login even if selection failed. Otherwise, or after an
        // exception, SelectApp runs and auto-selects a single database.
        Alnotor.Infrastructure.AppInstanceInfo info = MainApp.GetAppInfo();
        if (info != null)
        {
          CallSelectApp(info, fResult =>
          {
            if (FormStack.Session.GetBoolean("QuickRun", false))
              Login();
            else
            {
              if (fResult)
              {
                if (!BeginOnStartHandler())
                  Login();
              }
            }
          }, FormStack.Session.GetBoolean("QuickRun", false));
          return;
        }
      }
      catch (System.Exception ex) { Alnotor.Log.Write(ex); }

      // Позволяем выбрать базу
      SelectApp(true, fResult =>
      {
        if (fResult)
        {
          if (!BeginOnStartHandler())
            Login();
        }
      });
    }

    private void SelectApp(bool autoSelectIfOne, Action<bool> callback = null)
    {
      // Releases the current database, clears the ChangeApp and EndApp session flags and starts a
      // new log. A forced id opens that database if it is listed and not filtered. With no
      // databases, with auto-select off, with more than one unfiltered database, or with a single
      // demo database while no app type is configured, the selection form opens and the callback
      // receives false. Otherwise the single database opens through CallSelectApp.
      MainApp.CurrentApp = null;
      MainApp.DeinitializeAllDataAndServices();
      FormStack.Session["ChangeApp"] = null;
      FormStack.Session["EndApp"] = null;

      Alnotor.Diagnostics.DiagnosticsHelper.SetNewLog();

      Alnotor.Infrastructure.AppInstanceInfoList lst = GetCheckedAppList(true, true);
      // forceSelectAppId is used once, because it is cleared before the lookup.
      string idBase = FormStack.Session["forceSelectAppId"] as string;

      //если указана конкретно id базы - открываем её
      if (!string.IsNullOrEmpty(idBase))
      {
        FormStack.Session["forceSelectAppId"] = null;
        if (lst != null)
        {
          var f = lst.FindById(idBase);
          if (f != null && !Alnotor.Warehouse.Compact.Config.Config.Instance.IsAppFiltered(f))
          {
            RunApp(f);
            return;
          }
        }
      }

      if (lst == null || lst.Count == 0)
      {
        FormStack.InvokeIfNeeded(() =>
        {
          UpdateActionBar(string.Empty);
        }, false);
        FormStack.Show(typeof(Alnotor.Warehouse.Compact.Infrastructure.AppSelection.AppSelectionForm));
        SetFormLayout();
        if (callback != null)
          callback(false);
        return;
      }

      // Если всего одна новая база - выбираем её
      if (lst.Where(x => !Alnotor.Warehouse.Compact.Config.Config.Instance.IsAppFiltered(x)).Count() == 1 && autoSelectIfOne)
      {
        Alnotor.Infrastructure.AppInstanceInfo selectedApp = lst.Where(x => !Alnotor.Warehouse.Compact.Config.Config.Instance.IsAppFiltered(x)).FirstOrDefault();
        if (selectedApp != null)
        {
          if (!string.IsNullOrEmpty(Alnotor.Warehouse.Compact.Config.Config.Instance?.AppTypeId) ||
                 !selectedApp.IsDemo)
          {
            CallSelectApp(selectedApp, callback);
            return;
          }
        }
      }

      FormStack.InvokeIfNeeded(() =>
      {
        UpdateActionBar(string.Empty);
      }, false);

      // Иначе список доступных баз в руки пользователю
      FormStack.Session["avaibleApps"] = lst;
      FormStack.Show(typeof(Alnotor.Warehouse.Compact.Infrastructure.AppSelection.AppSelectionForm));
      SetFormLayout();
      if (callback != null)
        callback(false);
    }

    private static Alnotor.Infrastructure.AppInstanceInfoList GetCheckedAppList(bool extractDemoIfNotExist, bool needAll)
    {
      // When no database was connected earlier and an app type is configured, the demo is
      // extracted if required and the search is repeated once with extraction turned off, so
      // recursion goes at most one level deep. Otherwise the search result is returned as is,
      // which may be null or empty.
      Alnotor.Infrastructure.AppInstanceInfoList lst = Alnotor.Infrastructure.AppInstanceInfo.SearchEarlyConnectedApps(needAll);
      if (lst != null && lst.Count != 0)
        return lst;

      if (extractDemoIfNotExist && !string.IsNullOrEmpty(Alnotor.Warehouse.Compact.Config.Config.Instance.AppTypeId))
      {
        if (Alnotor.Warehouse.Compact.Config.Config.Instance.NeedExtractDemo)
          Alnotor.Warehouse.Compact.Config.Config.ExtractDemoConfig();
        return GetCheckedAppList(false, needAll);
      }

      return lst;
    }

    private void SelectWarehouse()
    {
      // On a quick run the saved warehouse id is tried first. After that the user's warehouse
      // count decides: with none a message is shown and the app exits without saving, with one
      // that warehouse is used, and with more the selection form opens.
      if (MainApp.CurrentUser == null)
        return;
      if (FormStack.Session.GetBoolean("QuickRun", false))
      {
        string warehouseId = FormStack.Session.GetString("WarehouseId");
        if (!string.IsNullOrEmpty(warehouseId))
        {
          Alnotor.Warehouse.Warehouse wh = Environment.Warehouses.FindById(warehouseId);
          if (wh != null)
          {
            MainApp.CurrentWarehouse = wh;
            StartMainForm();
            return;
          }
        }
      }
      switch (MainApp.CurrentUser.WarehouseIds.Count)
      {
        case 0:
          MessageBox.Show(LR.Get("Для данного пользователя недоступен ни один склад."));
          Exit(false);
          return;
        case 1:
          MainApp.CurrentWarehouse = MainApp.CurrentUser.GetWarehouse(0);
          StartMainForm();
          return;
        default:
          FormStack.Show(typeof(WarehouseSelectionForm));
          SetFormLayout();
          CompactForms.WaitMessage.Hide(this);
          return;
      }
    }

    private static void PreloadDocs(bool silent)
    {
      try
      {
        // Refreshes the document descriptions of the current group's document types. The
        // hideDemoDocumentTypes setting decides whether demo types are passed in. In silent mode a
        // failure is only logged.
        if (MainApp.CurrentGroup != null)
          Alnotor.Warehouse.DocumentStorage.UpdateDescriptions(
            MainApp.CurrentGroup.GetDocumentTypes(
              MainApp.Configuration.AppSettings.GetBoolean("hideDemoDocumentTypes")));
      }
      catch (System.Exception ex)
      {
        Alnotor.Log.Write(LR.Get("Ошибка в файлах документов."), ex);
        if (!silent)
          MessageBox.Show(LR.Get("Ошибка в файлах документов. ") + ex.Message);
      }
    }

    private void StartMainForm()
    {
      try
      {
        PreloadDocs(true);
        try
        {
          bool begin = false;
          // A quick run skips the group's login-user operation and opens the main form directly.
          if (!FormStack.Session.GetBoolean("QuickRun", false))
            begin = BeginOnLoginUserHandler();

          if (!begin)
          {
            FormStack.Show(typeof(MainForm));
            SetFormLayout();
          }
        }
        catch (System.Exception ex)
        {
          // A failing login-user operation shows its message and exits without saving; the wait
          // message is hidden in every case.
          Alnotor.Log.Write("MainForm.BeginOnLoginUserHandler", ex);
          MessageBox.Show("MainForm.BeginOnLoginUserHandler: " + ex.Message);
          Exit(false);
        }
      }
      finally
      {
        CompactForms.WaitMessage.Hide(this);
      }
    }
    #region Обработка старт-операций

    private bool _startOnStartHandler;
    private bool _startOnStartLoginHandler;

    private bool BeginOnStartHandler()
    {
      // Returns false when no start operation with actions is configured. Otherwise it looks for
      // an interactive action, counting an action whose check throws as interactive, sets
      // _startOnStartHandler and opens the operation in an ActionForm. The splash closes only for
      // interactive operations, and FormStack_Closed continues once that form closes.
      _startOnStartHandler = false;
      Alnotor.Warehouse.Operation startHandler = Environment.OnStartHandler;
      if (startHandler == null || startHandler.Actions == null || startHandler.Actions.Count == 0)
        return false;
      bool hasInteractiveAction = false;
      foreach (Alnotor.Warehouse.Action a in startHandler.Actions)
      {
        try
        {
          if (a.Interactive)
          {
            hasInteractiveAction = true;
            break;
          }
        }
        catch (System.Exception ex)
        {
          Alnotor.Log.Write("BeginOnStartHandler", ex);
          hasInteractiveAction = true;
          break;
        }
      }
      startHandler.ParentActivity = null;
      _startOnStartHandler = true;
      CompactForms.WaitMessage.Show(LR.Get("...обработка запуска...") + "\r\n" + LR.Get("...подождите..."), this);
      FormStack.Session["editedDocument"] = startHandler;
      FormStack.Show(typeof(ActionForm), false);
      if (hasInteractiveAction)
        SetFormLayout();
      return true;
    }

    private bool _startOnLoginHandler;
    private string _incompatibleFirmwareMessage;

    private string GetVendorModel()
    {
      return Build.Manufacturer.ToLower() + Build.Model.ToLower();
    }

    private bool BeginOnLoginHandler()
    {
      // Same pattern as BeginOnStartHandler, but for the login operation and its flag
      // _startOnStartLoginHandler; in addition, the wait message is hidden right after the form
      // opens.
      _startOnStartLoginHandler = false;
      Alnotor.Warehouse.Operation loginStartHandler = Environment.OnLoginHandler;
      if (loginStartHandler == null || loginStartHandler.Actions == null || loginStartHandler.Actions.Count == 0)
        return false;
      bool hasInteractiveAction = false;
      foreach (Alnotor.Warehouse.Action a in loginStartHandler.Actions)
      {
        try
        {
          if (a.Interactive)
          {
            hasInteractiveAction = true;
            break;
          }
        }
        catch (System.Exception ex)
        {
          Alnotor.Log.Write("BeginOnStartHandler", ex);
          hasInteractiveAction = true;
          break;
        }
      }
      loginStartHandler.ParentActivity = null;
      _startOnStartLoginHandler = true;
      CompactForms.WaitMessage.Show(LR.Get("...обработка запуска...") + "\r\n" + LR.Get("...подождите..."), this);
      FormStack.Session["editedDocument"] = loginStartHandler;
      FormStack.Show(typeof(ActionForm), false);
      CompactForms.WaitMessage.Hide(this);
      if (hasInteractiveAction)
        SetFormLayout();
      return true;
    }

    private void Login()
    {
      // Automatic login is tried in this order: the saved user id on a quick run, a forced second
      // login, a single user whose password is empty or the MD5 of an empty string, and then
      // autologin. Each success goes through PostLogin. If all of them fail, the login UI is
      // shown.
      if (FormStack.Session.GetBoolean("QuickRun", false))
      {
        //Вход в программу с id пользователя
        string idUser = FormStack.Session.GetString("UserId");
        if (!string.IsNullOrEmpty(idUser))
        {
          Alnotor.Warehouse.User user = Environment.Users.FindById(idUser);
          if (user != null)
          {
            FormStack.Session["currentUser"] = user;
            PostLogin();
            return;
          }
        }
      }
      if (BarcodeLoginForm.TryForceAuthSecondLogin())
      {
        PostLogin();
        return;
      }
      if (Environment.Users.Count == 1)
      {
        if (Environment.Users[0].Password == "" || Alnotor.Warehouse.MD5.IsMD5FromEmptyString(Environment.Users[0].Password))
        {
          FormStack.Session["currentUser"] = Environment.Users[0];
          PostLogin();
          return;
        }
      }
      if(BarcodeLoginForm.TryAutologin())
      {
        PostLogin();
        return;
      }

      //если не удалось автоматом войти
      MainApp.ProcessLogin();
      SetFormLayout();
      CompactForms.WaitMessage.Hide(this);
    }

    private void PostLogin()
    {
      // A login that yields no user exits without saving the configuration.
      if (!CheckLogin())
      {
        Exit(false);
      }
    }

    private bool CheckLogin()
    {
      // Under forced authorization with a password and an open database, the database is reopened
      // on a pool thread with a message about missing rights, and the call counts as successful.
      // Otherwise a user must be waiting in the session. The warehouse is cleared first, so
      // SelectWarehouse always chooses one again.
      if (FormStack.Session.Contains("alreadyLogined") && (bool)FormStack.Session["alreadyLogined"])
        FormStack.Session["alreadyLogined"] = false;
      if (BarcodeLoginForm.IsForceAuth && !string.IsNullOrEmpty(BarcodeLoginForm.ForceAuthPwd) && MainApp.CurrentApp != null)
      {
        ThreadPool.QueueUserWorkItem(t =>
        {
          RunApp(MainApp.CurrentApp, () => { Alnotor.Warehouse.Baloon.ShowErrorAnyway(LR.Get("Пользователю недостаточно прав для работы на устройстве"), 3000); });
        });
        return true;
      }
      var user = FormStack.Session["currentUser"] as Alnotor.Warehouse.User;
      if (user == null)
        return false;
      MainApp.CurrentWarehouse = null;
      MainApp.CurrentUser = user;
      SelectWarehouse();
      return true;
    }

    private bool BeginOnLoginUserHandler()
    {
      // Uses the start operation named by the current group. Its flag, _startOnLoginHandler, makes
      // FormStack_Closed open the main form when the ActionForm closes.
      _startOnLoginHandler = false;
      if (MainApp.CurrentGroup == null || string.IsNullOrEmpty(MainApp.CurrentGroup.OnStartHandlerName))
        return false;
      Alnotor.Warehouse.Operation startHandler = Environment.Operations.FindByName(MainApp.CurrentGroup.OnStartHandlerName);
      if (startHandler == null || startHandler.Actions == null || startHandler.Actions.Count == 0)
        return false;
      bool hasInteractiveAction = false;
      foreach (Alnotor.Warehouse.Action a in startHandler.Actions)
      {
        try
        {
          if (a.Interactive)
          {
            hasInteractiveAction = true;
            break;
          }
        }
        catch (System.Exception ex)
        {
          Alnotor.Log.Write("BeginOnStartHandler", ex);
          hasInteractiveAction = true;
          break;
        }
      }
      startHandler.ParentActivity = null;
      _startOnLoginHandler = true;
      FormStack.Session["editedDocument"] = startHandler;
      CompactForms.WaitMessage.Show(LR.Get("...вход пользователя...") + "\r\n" + LR.Get("...подождите..."), this);
      FormStack.Show(typeof(ActionForm), false);
      if (hasInteractiveAction)
        SetFormLayout();
      return true;
    }

    public override void ProcessLogin()
    {
      // Runs the configured login operation if there is one; otherwise the barcode login form
      // opens.
      if (!BeginOnLoginHandler())
        FormStack.Show(typeof(BarcodeLoginForm));
    }

    private bool BeginOnExitHandler()
    {
      // Unlike the other operation starters, this one opens the ActionForm without checking for
      // interactive actions, showing a wait message or closing the splash.
      _startOnExitHandler = false;
      Alnotor.Warehouse.Operation exitStartHandler = Environment.OnExitHandler;
      if (exitStartHandler == null || exitStartHandler.Actions == null || exitStartHandler.Actions.Count == 0)
        return false;
      exitStartHandler.ParentActivity = null;
      _startOnExitHandler = true;
      FormStack.Session["editedDocument"] = exitStartHandler;

      FormStack.Show(typeof(ActionForm), false);
      return true;
    }
    #endregion
    private void Exit(bool savedoc)
    {
      // Saves the configuration and reports the file change when asked. DisposeAll runs again in
      // finally so devices are released even if saving throws. Leaving kiosk lock mode, releasing
      // devices and finishing are each guarded separately, so one failure does not skip the
      // others.
      try
      {
        if (savedoc)
        {
          MainApp.Configuration.SaveDocument();
          MainApp.NotifyFileChanged(MainApp.Configuration.FileName);
        }
        CommonDevice.DisposeAll();
      }
      catch (System.Exception ex)
      {
        Alnotor.Log.Write("Exit", ex);
      }
      finally
      {
        try
        {
          #region Снимаем блокировку
          if (FormOptions.Kiosk && CommonDevice.Current != null)
            CommonDevice.Current.ExitLockMode();
          #endregion
        }
        catch (System.Exception ex)
        {
          Log.Write("Ошибка выхода из режима блокировки интерфейса киоска" , ex, Log.LogType.Maximal);
        }

        try
        {
          CommonDevice.DisposeAll();
        }
        catch (System.Exception ex)
        {
          Log.Write("Ошибка освобождения ресурсов CommonDevice", ex, Log.LogType.Maximal);
        }
       
        try
        {
          FinishApplication();
        }
        catch (System.Exception ex)
        {
          Log.Write("Ошибка завершения приложения", ex, Log.LogType.Maximal);
        }
      }
    }

    public override void DumpLogcat()
    {
      try
      {
        string fullPath = System.IO.Path.Combine(Alnotor.Warehouse.PathConfiguration.MainPath, "logcat.log");
        // In logcat, -d dumps the current log and exits, -v long selects the output format and -f
        // writes to the file. WaitFor blocks until the dump is finished, and only then is the file
        // change reported.
        string[] commandA = { "logcat", "-d", "-v", "long", "-f", fullPath };

        Java.Lang.Runtime.GetRuntime().Exec(commandA).WaitFor();

        MainApp.NotifyFileChanged(fullPath);
      }
      catch (System.Exception ex)
      {
        Alnotor.Log.Write(LR.Get("Ошибка создания файла logcat"), ex);
      }
    }

    private static void WriteAndroidInfoToLog()
    {
      if (MainApp.Configuration == null)
        return;
      // Runs only when the setting android/debug parses as true, so "True" also works. It then
      // logs every public static property of Build through reflection.
      string debugFlag = MainApp.Configuration["android"]["debug"];
      if (string.IsNullOrEmpty(debugFlag))
        return;
      bool debugFlagParsed;
      bool.TryParse(debugFlag, out debugFlagParsed);
      if (!debugFlagParsed)
        return;
      Alnotor.Log.Write("Android.OS.Build:");
      foreach (System.Reflection.PropertyInfo pi in
        typeof(Android.OS.Build).GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public))
      {
        Alnotor.Log.Write("\t" + pi.Name + " = " + pi.GetValue(null));
      }
    }

    #region Обработка FATAL-падений
    private void InitUnhandledExceptionHandler()
    {
      try
      {
        // Both .NET unhandled exceptions and Java uncaught exceptions are routed to this class;
        // the Java handler is set for the current thread and as the default for all others.
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        Java.Lang.Thread.CurrentThread().UncaughtExceptionHandler = this;
        Java.Lang.Thread.DefaultUncaughtExceptionHandler = this;
      }
      catch (System.Exception ex)
      {
        Log.Write("Set unhandled exception handlers failed", ex);
      }
    }

    private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      // Only logs the exception; the handler itself does not end the process.
      if (e.ExceptionObject is Exception)
      {
        Log.Write("CurrentDomain_UnhandledException", (Exception)e.ExceptionObject);
      }
      else
      {
        Log.Write("CurrentDomain_UnhandledException: " + e.ExceptionObject);
      }
    }

    public void UncaughtException(Java.Lang.Thread thread, Java.Lang.Throwable ex)
    {
      // Logs the exception with the thread name when it has one. If autorun is set the app
      // restarts with exit code 2 and the crash flag; otherwise it finishes with exit code 2.
      var msg = "UncaughtException";
      if (thread != null && !string.IsNullOrEmpty(thread.Name))
      {
        msg = msg + ": " + thread.Name;
      }
      Log.Write(msg, ex);
      if (StartupReceiver.AutoRunSet)
        RestartApplication(2, true);
      else
        FinishApplication(2);
    }
    #endregion

    /// <summary>
    /// Сохранение состояния формы в случаи уничтожения Activity (смена языка на устройстве)
    /// </summary>
    /// <param name="outState"></param>
    protected override void OnSaveInstanceState(Bundle outState)
    {
      SaveInstanceState(outState);
      base.OnSaveInstanceState(outState);
    }

    private static void SaveInstanceState(Bundle outState)
    {
      // Writes state only while an action session has an open document; without one, no StateTime
      // is written and LoadStateFromBundle ignores the bundle. Documents of a virtual type are
      // neither written nor persisted, but the app, user and warehouse ids and the time still are.
      if (ActionSession.ActiveSession != null && ActionSession.ActiveSession.Document != null)
      {
        Alnotor.Warehouse.Document doc = ActionSession.ActiveSession.Document;
        if (doc != null && doc.DocumentType != null && !doc.DocumentType.Virtual)
        {
          outState.PutString("OpenedDocumentId", doc.Id);
          outState.PutString("OpenedDocumentTypeName", doc.DocumentTypeName);
          Alnotor.Warehouse.DocumentStorage.Persist(doc);
        }
        if (MainApp.CurrentApp != null)
          outState.PutString("AppId", MainApp.CurrentApp.Id);
        if (MainApp.CurrentUser != null)
          outState.PutString("UserId", MainApp.CurrentUser.Id);
        if (MainApp.CurrentWarehouse != null)
          outState.PutString("WarehouseId", MainApp.CurrentWarehouseId);
        outState.PutLong("StateTime", DateTime.Now.Ticks);
      }
    }

    protected override void OnRestoreInstanceState(Bundle savedInstanceState)
    {
      base.OnRestoreInstanceState(savedInstanceState);
    }

    public override void OnRestoreInstanceState(Bundle savedInstanceState, PersistableBundle persistentState)
    {
      base.OnRestoreInstanceState(savedInstanceState, persistentState);
    }

    protected override void OnDestroy()
    {
      // lockReceiver may already have been unregistered by RegisterLockAcquired, hence the null
      // check and the swallowed exception. The USB and connectivity receivers were registered in
      // OnCreate, so they are unregistered unconditionally. When the activity is finishing, the
      // process is killed after the log shuts down.
      if (lockReceiver != null)
      {
        try
        {
          UnregisterReceiver(lockReceiver);
        }
        catch (Exception)
        {
        }
        lockReceiver = null;
      }
      UnregisterReceiver(_connectionCheckState);
      if (registered)
        UnregisterReceiver(screenLockReceiver);
      UnregisterReceiver(_usbCheckState);
      if (MainApp.IsDebug)
      {
        MainApp.Debugger.Dispose();
      }
      base.OnDestroy();
      Alnotor.Log.Shutdown();

      if (IsFinishing)
      {
        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
      }
    }

    private void UpdateActionBar(string baseFolder)
    {
      try
      {
        // The logo comes from the database's own caption, then the general caption, then a default
        // chosen from three densities, and is scaled to the app icon size. HasLogoCaptionApplied
        // records whether a custom caption was used. The side logo follows the same order. A brand
        // name from the database or the general branding becomes the title only when one exists.
        // Errors are logged.
        bool hasLogoCaption = false;
        var logo = Rebranding.GetBaseLogotypeCaption(baseFolder) ?? Rebranding.GetLogotypeCaption();

        if (logo == null)
        {
          var options = new BitmapFactory.Options();
          // InScaled=false keeps the bitmap's own pixel size, because BitmapFactory then does not
          // scale it for the screen density.
          options.InScaled = false;
          logo = Rebranding.GetLogotypeCaptionDefault(Resources, Resource.Drawable.logoCaptionCE15, Resource.Drawable.logoCaptionCE1, Resource.Drawable.logoCaptionCE05, options);
        }
        else
          hasLogoCaption = true;

        if (ActionBarManager != null)
        {
          int iconSize = Resources.GetDimensionPixelSize(Android.Resource.Dimension.AppIconSize);
          logo = Bitmap.CreateScaledBitmap(logo, iconSize, iconSize, true);
          ActionBarManager.SetLogo(new BitmapDrawable(logo));
          Rebranding.HasLogoCaptionApplied = hasLogoCaption;
        }

        UpdateTheme();

        if (_navigationView != null)
        {
          var logoView = (ImageView)_navigationView.GetHeaderView(0).FindViewById(Resource.Id.ivLogo);
          if (logoView != null)
          {
            Bitmap logoSide = Rebranding.GetBaseLogotypeSide(baseFolder) ?? Rebranding.GetBaseLogotypeSide();
            if (logoSide != null)
              logoView.SetImageBitmap(logoSide);

            else
            {
              //установка лого по умолчанию если не получилось
              Bitmap logoDef = Rebranding.GetLogotypeSideDefault(Resources, Resource.Drawable.logoSideCE15, Resource.Drawable.logoSideCE1, Resource.Drawable.logoSideCE05);
              if (logoDef != null)
                logoView.SetImageBitmap(logoDef);
            }
          }
        }


        string brand = null;
        bool hasBrandName = false;

        if (Rebranding.HasBaseBrandName(baseFolder))
        {
          brand = Rebranding.GetBaseBrandName(baseFolder);
          hasBrandName = true;
        }
        else if (Rebranding.HasBrandName)
        {
          brand = Rebranding.GetBrandName();
          hasBrandName = true;
        }
        if (hasBrandName)
        {
          if (ActionBarManager != null)
            ActionBarManager.SetTitle(brand);
          Rebranding.HasBrandNameApplied = true;
        }
      }
      catch (Exception ex)
      {
        Alnotor.Log.Write("UpdateActionBar", ex);
      }
    }

    public override void ResetFonts(bool defaults = false)
    {
      // Starts from the default sizes. Unless defaults is requested, every non-zero stored size
      // replaces its default. The stored normalSmall value sets NormalFont and the stored normal
      // value sets BiggerFont. The large font is bold.
      base.ResetFonts(defaults);
      float nListResource = FormStyle.CurrentStyle.DefaultListFont.Size;
      float nNormalSmallResource = FormStyle.CurrentStyle.DefaultNormalFont.Size;
      float nNormalResources = FormStyle.CurrentStyle.DefaultBiggerFont.Size;
      float nLargeResource = FormStyle.CurrentStyle.DefaultLargeFont.Size;

      if (!defaults)
      {
        float nList;
        float nNormalSmall;
        float nNormal;
        float nLarge;
        SetFontSizesFromConfiguration(out nList, out nNormalSmall, out nNormal, out nLarge);
        if (nList != 0)
          nListResource = nList;

        if (nNormalSmall != 0)
          nNormalSmallResource = nNormalSmall;

        if (nNormal != 0)
          nNormalResources = nNormal;

        if (nLarge != 0)
          nLargeResource = nLarge;
      }
      FormStyle.CurrentStyle.ListFont = new Font(FontName, nListResource, TypefaceStyle.Normal);
      FormStyle.CurrentStyle.NormalFont = new Font(FontName, nNormalSmallResource, TypefaceStyle.Normal);
      FormStyle.CurrentStyle.BiggerFont = new Font(FontName, nNormalResources, TypefaceStyle.Normal);
      FormStyle.CurrentStyle.LargeFont = new Font(FontName, nLargeResource, TypefaceStyle.Bold);
    }

    public override object CreateDefaultMobileComputer()
    {
      // An existing Android device object is reused; otherwise a new one is created.
      if (CommonDevice.Current != null && CommonDevice.Current is AndroidMobileComputer)
        return CommonDevice.Current;
      return AndroidMobileComputer.CreateAndroidMobile();
    }

    public void UpdateTheme()
    {
      // Theming is marshalled to the UI thread, and errors are only logged.
      FormStack.InvokeIfNeeded(() =>
    {
      try
      {
        base.ActionBarManager.UpdateTheme();
        _navigationMenuManager.UpdateTheme();
      }
      catch (Exception ex)
      {
        Alnotor.Log.Write("UpdateTheme", ex);
      }
    }, false);
    }

    private bool CheckTC55IncompatibleFirmware(BuildVersionCodes code, string stringCode)
    {
      // Returns true when the OS API level is below the required one, and stores the warning that
      // AfterOnLoad shows. For example, a device on API 21 measured against LollipopMr1 (22)
      // returns true.
      var result = false;
      if ((int)Build.VERSION.SdkInt < (int)code)
      {
        result = true;
        _incompatibleFirmwareMessage = String.Format(LR.Get("На ТСД установлена прошивка версии {0}. Для корректной работы требуется как минимум версия {1} Рекомендуется обновить версию!"),
                              Build.VERSION.Release, stringCode);
      }
      return result;
    }

    private static void WaitUntilPluginScannerConnected(MobileComputer comp)
    {
      if (comp != null)
      {
        // Polls every 100 ms for at most 100 rounds, about 10 seconds in all, and returns as soon
        // as the device is connected. A null device returns at once.
        for (int i = 10000; i > 0 && !comp.IsConnected; i -= 100)
        {
          System.Threading.Thread.Sleep(100);
        }
      }
    }
    #region Загрузка аппаратуры

    private bool _loadPluginRequested;

    // Keys are the lowercase manufacturer and model joined with no separator, matching pdtName in
    // LoadPlugin.
    private HashSet<string> PDTRequiringDeviceRebootAfterInstallationPlugin = new HashSet<string> { "idata95w series" };

    private bool InitPluginIfAvailable()
    {
      // Returns false when no plugin applies to this device. Some models get extra setup here, and
      // for some of them firmware older than 5.1.1 disables loading. Otherwise any running plugin
      // service is stopped, the plugin is loaded with a 30-second timeout, and true is returned
      // even when the plugin still has to be downloaded.
      _loadPluginRequested = false;
      var (intentName, fileName) = GetMobileComputerPluginInfoIfAvailable();
      if (string.IsNullOrEmpty(intentName) && string.IsNullOrEmpty(fileName))
      {
        return false;
      }
      string manufacturer = Build.Manufacturer.ToLower();
      string model = Build.Model.ToLower();
      TimeSpan waitingTime = TimeSpan.FromSeconds(30);
      bool needLoadPlugin = true;

      switch (manufacturer)
      {
        case "alps":
          {
            if (model == "simphone" || model == "n5s")
            {
              // These two models use DpadCenter as Enter, and their strategy turns the release of
              // the pound key into a full press.
              FormOptions.EnterKey = Keycode.DpadCenter;
              long poundEventTime = 0;
              keyboardProcessingStrategy = KeyboardProcessingStrategy.Create(key =>
              {
                // Example: a pound key down at 1000 is swallowed and noted. An up at 1150 is 150
                // after it, more than 100, so a Down copy at 1150 and the original Up moved to
                // 1170 are emitted. An up only 50 after the last pound event is swallowed.
                if (key.KeyCode == Keycode.Pound && key.Action == KeyEventActions.Up && key.EventTime - poundEventTime > 100)
                {
                  poundEventTime = key.EventTime;
                  var up = key.WithKeyAction(KeyEventActions.Down);
                  var down = key.WithEventTime(key.EventTime + 20);
                  return new[] { up, down };
                }

                if (key.KeyCode == Keycode.Pound)
                {
                  poundEventTime = key.EventTime;
                  return Enumerable.Empty<KeyEvent>();
                }

                return new[] { key };
              });
            }
            break;
          }
        case "seuic":
        case "autoid":  // есть прошивка выпущенная после 15-го года с таким производителем
          {
            if (model == "pdt-60p" || model == "pdt-90p" || model == "pdt-90f" || model == "pdt-d3p" || model == "autoid q7" || model == "cruise1")
            {
              // The firmware check also stores the warning that AfterOnLoad shows later.
              if (!CheckTC55IncompatibleFirmware(BuildVersionCodes.LollipopMr1, "5.1.1."))
              {
                MainApp.ShowBottomPanel = false;
              }
              else
              {
                needLoadPlugin = false;
              }
            }
            break;
          }
        case "i9":
          {
            if (model == "i9")
              MainApp.ShowBottomPanel = false;
            break;
          }
        case "unknown":
          {
            //тут тоже что выше так получилось
            if (model == "pdt-60p" || model == "pdt-90p")
            {
              if (!CheckTC55IncompatibleFirmware(BuildVersionCodes.LollipopMr1, "5.1.1."))
              {
                MainApp.ShowBottomPanel = false;
              }
              else
              {
                needLoadPlugin = false;
              }
            }
          }
          break;
      }

      if (needLoadPlugin)
      {
        // Any running instance of the plugin service is stopped before a new connection is made.
        TryStopPlugin(intentName);
        LoadPlugin(intentName, fileName, waitingTime);
        return true;
      }

      return false;
    }

    private void InitKnownHardwareInt()
    {
      // When a plugin took over, nothing else is done. Otherwise the lowercase manufacturer and
      // model choose a device class, and some classes also hide the bottom panel. With no match
      // Current stays null, and AfterInitHardwareInt then supplies a fallback.
      if (InitPluginIfAvailable())
        return;
      string manufacturer = Build.Manufacturer.ToLower();
      string model = Build.Model.ToLower();
      switch (manufacturer)
      {
        #region IData
        case "android":
          if (model == "a25")
            CommonDevice.Current = new iData25MobileComputer(Alnotor.Common.Context);
          break;
        #endregion
        #region Newland
        case "newland":
          if (model.StartsWith("nq1000"))
            CommonDevice.Current = new NQ1000MobileComputer();
          else if (model.StartsWith("nq700"))
            CommonDevice.Current = new Nq700MobileComputer(Alnotor.Common.Context);
          else if (model == "nquire 300")
            CommonDevice.Current = new Nq300MobileComputer(Alnotor.Common.Context);
          else if (model == "nls-nft10")
            CommonDevice.Current = new NFT10MobileComputer(Alnotor.Common.Context);
          else if (model == "nls-n7")
            CommonDevice.Current = new N7MobileComputer(Alnotor.Common.Context);
          break;
        #endregion
        #region Bluebird
        case "bluebird":
          if (model == "ef400")
            CommonDevice.Current = new EF400MobileComputer(Alnotor.Common.Context);
          break;
        #endregion
        #region CheckWay
        case "sinovoip":
          if (model == "checkway-id1101")
            CommonDevice.Current = new CheckWayID1101MobileComputer(ApplicationContext);
          break;
        #endregion
        #region CSI
        case "poslab":
          if (model == "pchk-z83")
            CommonDevice.Current = new Z83MobileComputer();
          break;
        #endregion
        #region Rockchip
        case "rockchip":
          if (model.StartsWith("ck100"))
            CommonDevice.Current = new CK100MobileComputer();
          else if (model.StartsWith("nq1000"))
            CommonDevice.Current = new NQ1000MobileComputer();
          else if (model.StartsWith("nq700"))
            CommonDevice.Current = new Nq700MobileComputer(Alnotor.Common.Context);
          break;
        #endregion
        #region M3
        case "m3mobile":
        case "emdoor":
          switch (model)
          {
            case "m3sm15w":
            case "m3sm15n":
            case "m3sm15x":

            case "m3ul20x":
            case "m3ul20w":
            case "m3ul20f":

            case "sl10":
            case "sl10-n":
            case "sl10-w":
            case "sl10k-n":
            case "sl10k-w":
            case "m3sl10":
              CommonDevice.Current = new M3MobileComputer(ApplicationContext);
              break;
            case "m3us20w":
            case "m3us20x":
              CommonDevice.Current = new M3us20wMobileComputer(ApplicationContext);
              break;
            default:
              // Any other model of this branch gets the same generic class as the listed models.
              CommonDevice.Current = new M3MobileComputer(ApplicationContext);
              break;
          }
          break;
        #endregion
        #region Vanstone
        case "vanstone":
          if (model == "a90")
            CommonDevice.Current = new AisinoMobileComputer();
          break;
        #endregion
        #region Atol
        case "atol":
          {
            if (model == "atol smart.lite")
            {
              CommonDevice.Current = new AtolSmartLiteMobileComputer(ApplicationContext);
              MainApp.ShowBottomPanel = false;
            }
            else if (model == "smart.slim plus" || model == "smart_slim_plus")
            {
              CommonDevice.Current = new AtolSmartSlimPlusMobileComputer(ApplicationContext);
              MainApp.ShowBottomPanel = false;
            }
            else if (model == "atol smart.slim")
            {
              CommonDevice.Current = new AtolSmartSlimMobileComputer(ApplicationContext);
              MainApp.ShowBottomPanel = false;
            }
            break;
          }
        #endregion
        #region Hytera
        case "hytera":
          if (model == "ptc760")
            CommonDevice.Current = new HyteraMobileComputer();
          break;
        #endregion
        #region Newland KIOSK
        case "zdmid":
          if (model == "nquire1000")
          {
            CommonDevice.Current = new NQ1000MobileComputer();
          }
          else if (model == "nq700")
            CommonDevice.Current = new Nq700MobileComputer(Alnotor.Common.Context);
          break;
        #endregion Newland
        #region Chainway
        case "wtk":
        case "handheld":
        case "chainway":
        case "sim":
          switch (model)
          {
            case "c61":
            case "c66":
              CommonDevice.Current = new ChainwayC60MobileComputer(ApplicationContext, true);
              break;
            case "c71":
              CommonDevice.Current = new ChainwayC71MobileComputer(ApplicationContext);
              break;
            case "c72":
            case "c72e":
            case "c70":
            case "c76":
              CommonDevice.Current = new ChainwayC72MobileComputer(ApplicationContext);
              break;
            case "c6000":
            case "handheld":
              CommonDevice.Current = new ChainwayC6000MobileComputer(ApplicationContext);
              break;
            case "c4000":
              CommonDevice.Current = new ChainwayMobileComputer(ApplicationContext);
              break;
            case "c4050-q4":
            case "c4050":
              CommonDevice.Current = new ChainwayC4050MobileComputer(ApplicationContext);
              break;
          }
          break;
        #endregion
        #region CipherLab
        case "cipherlab":
        case "mobiwire":
        case "coship":
          switch (model)
          {
            case "9700a":
              CommonDevice.Current = new CipherLab9700MobileComputer(ApplicationContext);
              break;
            case "rk25":
            case "rk25wo":
            case "rk95":
              CommonDevice.Current = new CipherLabRK25MobileComputer(ApplicationContext);
              MainApp.ShowBottomPanel = false;
              break;
            case "cipherlab rs30":
            case "mercury":
            case "rs50":
            case "rs51_hs":
              CommonDevice.Current = new CipherLabRS50MobileComputer(ApplicationContext);
              MainApp.ShowBottomPanel = false;
              break;
            case "rs35":
              CommonDevice.Current = new CipherLabRS30MobileComputer(ApplicationContext);
              MainApp.ShowBottomPanel = false;
              break;
          }
          break;
        #endregion
        #region Zebra
        case "zebra technologies":
          if (model.StartsWith("cc6"))
          {
            CommonDevice.Current = new CC600MobileComputer(ApplicationContext);
            break;
          }
          switch (model)
          {
            case "tc26":
              CommonDevice.Current = new ZebraDataWedgeMobileComputer(ApplicationContext, true);
              break;
            case "mc36":
              CommonDevice.Current = new ZebraMC36MobileComputer(ApplicationContext);
              MainApp.ShowBottomPanel = false;
              break;
            case "mc33":
              CommonDevice.Current = new MC33MobileComputer(ApplicationContext);
              MainApp.ShowBottomPanel = false;
              break;
            case "tc20":
              CommonDevice.Current = new TC20MobileComputer(ApplicationContext);
              break;
            case "tc21":
              CommonDevice.Current = new TC21MobileComputer(ApplicationContext);
              break;
            case "tc25":
              CommonDevice.Current = new TC25MobileComputer(ApplicationContext);
              break;
            case "tc55":
              CommonDevice.Current = new TC55MobileComputer(ApplicationContext);
              CheckTC55IncompatibleFirmware(BuildVersionCodes.Kitkat, "4.4.X.");
              break;
            case "tc52":
              CommonDevice.Current = new TC52MobileComputer(ApplicationContext);
              break;
            case "tc51":
            case "tc56":
              CommonDevice.Current = new TC56MobileComputer(ApplicationContext);
              CheckTC55IncompatibleFirmware(BuildVersionCodes.Kitkat, "4.4.X.");
              break;
            case "tc8000":
              CommonDevice.Current = new TC8000MobileComputer(ApplicationContext);
              MainApp.ShowBottomPanel = false;
              break;
            case "tc75":
              CommonDevice.Current = new TC75MobileComputer(ApplicationContext);
              break;
            case "ec30":
              CommonDevice.Current = new EC30MobileComputer(ApplicationContext);
              break;
            case "mc93":
              CommonDevice.Current = new MC93MobileComputer(ApplicationContext);
              break;
            case "mc2200":
              CommonDevice.Current = new MC2200MobileComputer(ApplicationContext);
              break;
            case "wt6000":
              CommonDevice.Current = new WT6000MobileComputer();
              break;
            // Unlisted models of this manufacturer get the branch's generic class.
            default:
              CommonDevice.Current = new ZebraMobileComputer(ApplicationContext);
              break;
          }
          break;
        #endregion
        #region Motorola
        case "motorola solutions":
          if (model == "mc40n0" || model == "tc55" || model == "et1")
          {
            CommonDevice.Current = new MotorolaMobileComputer();
          }
          else if (model == "mc32n0")
          {
            MainApp.ShowBottomPanel = false;
            // On JellyBean the older class is used. On other versions the soft keyboard is kept
            // hidden on the UI thread and the newer class receives the activity.
            if (Build.VERSION.SdkInt == BuildVersionCodes.JellyBean)
            {
              CommonDevice.Current = new MotorolaMobileComputer();
            }
            else
            {
              FormStack.Invoke(new ThreadStart(() => Window.SetSoftInputMode(SoftInput.StateAlwaysHidden)), false);
              CommonDevice.Current = new MC32N0MobileComputer(this);
            }
          }
          break;
        #endregion
        #region Foxconn
        case "foxconn":
        case "foxconn international holdings limited":
          if (model == "cn51 nn0" || model == "d75e")
          {
            CommonDevice.Current = new HoneywellDataCollectionMobileComputer(ApplicationContext, false);
            MainApp.ShowBottomPanel = false;
          }
          else if (model == "dolphin 70e black")
          {
            CommonDevice.Current = new HoneywellMobileComputer();
            MainApp.ShowBottomPanel = false;
          }
          break;
        #endregion
        #region Honeywell
        case "honeywell":
        case "universal global scientific industrial co., ltd.":
          switch (model)
          {
            case "glory50":
            case "eda60":
            case "eda70":
            case "eda50":
            case "eda51":
            case "scanpal eda50":
              CommonDevice.Current = new HoneywellDataCollectionMobileComputer(ApplicationContext, false);
              MainApp.ShowBottomPanel = false;
              break;
            case "eda50k":
            case "eda60k":
            case "eda61k":
            case "cx75 bn0":
            case "cx75 an0":
            case "cx75 ac0":
            case "cn80":
              CommonDevice.Current = new HoneywellDataCollectionMobileComputer(ApplicationContext, true);
              MainApp.ShowBottomPanel = false;
              break;
            case "ck65":
              CommonDevice.Current = new HoneywellCK65MobileComputer(ApplicationContext);
              MainApp.ShowBottomPanel = false;
              break;
            case "eda51k":
              CommonDevice.Current = new HoneywellEDA51KMobileComputer(ApplicationContext);
              MainApp.ShowBottomPanel = false;
              break;
            case "ct40":
              CommonDevice.Current = new HoneywellCT40MobileComputer(ApplicationContext);
              break;
            case "ct60":
            case "eda71_g":
              CommonDevice.Current = new HoneywellCT60MobileComputer(ApplicationContext);
              break;
          }
          break;
        #endregion
        #region PiTECH
        case "pitech":
          if (model == "lpt82")
          {
            CommonDevice.Current = new PiTECHMobileComputer();
            MainApp.ShowBottomPanel = false;
          }
          break;
        #endregion
        #region Alps
        case "alps":
          if (model == "ww808_emmc")
          {
            CommonDevice.Current = new AlpsMobileComputer();
            MainApp.ShowBottomPanel = false;
          }
          else if (model == "magcomm82_slt_cb_kk")
          {
            CommonDevice.Current = new PiTECHMobileComputer();
            MainApp.ShowBottomPanel = false;
          }
          else if (model == "pda" || model == "moby_one")
          {
            CommonDevice.Current = new CSIMobileOneComputer(ApplicationContext);
          }
          break;
        #endregion
        #region DS9
        case "daishin":
          if (model.StartsWith("ds9"))
          {
            CommonDevice.Current = new MobileBaseDS9MobileComputer(ApplicationContext);
            MainApp.ShowBottomPanel = false;
          }
          else if (model.StartsWith("ds2"))
          {
            CommonDevice.Current = new MobileBaseDS9MobileComputer(ApplicationContext, false);
          }
          else if (model.StartsWith("ds5"))
          {
            CommonDevice.Current = new MobileBaseDS5MobileComputer(ApplicationContext);
            MainApp.ShowBottomPanel = false;
          }
          break;
        #endregion
        #region Unknown
        case "unknown":
          switch (model)
          {
            case "ks8223":
              CommonDevice.Current = new AzurPosMobileComputer();
              break;
            case "v5000s":
            case "i6200s":
            case "sq41":
            case "sq42":
            case "sq43":
            case "sq44":
            case "sq50":
            case "sq51":
            case "sq60":
              CommonDevice.Current = new UrovoMobileComputer();
              MainApp.ShowBottomPanel = false;
              break;
            case "i6200 series":
              CommonDevice.Current = new UrovoMobileComputer();
              break;
          }
          break;
        #endregion
        #region Urovo
        case "urovo":
          if (model == "p8100")
            CommonDevice.Current = new UrovoP8100MobileComputer();
          else
            CommonDevice.Current = new UrovoMobileComputer();
          break;
        case "ubx":
          if (model == "i9000s")
          {
            CommonDevice.Current = new Urovo9000MobileComputer();
          }
          else if (model == "sq46" || model == "u2")
          {
            CommonDevice.Current = new UrovoUBXSQ46MobileComputer();
          }
          else if (model == "sq31q")
            CommonDevice.Current = new UrovoV5100MobileComputer(ApplicationContext);
          else CommonDevice.Current = new UrovoMobileComputer();
          break;
        #endregion
        #region Qualcomm
        case "qualcomm":
          if (model == "c60")
          {
            CommonDevice.Current = new ChainwayC60MobileComputer(ApplicationContext, true);
          }
          else if (model.ToLower().StartsWith("i6"))
          {
            CommonDevice.Current = new UrovoMobileComputer();
          }
          break;
        #endregion
        #region Sunmi
        case "sunmi":
          {
            if (model == "m2__max")
            {
              CommonDevice.Current = new SunmiM2MaxMobileComputer();
            }
          }
          break;
        #endregion
        #region Atol
        case "allwinner":
          // Compares the raw model string ignoring case, which matches the lowercase comparisons
          // used elsewhere.
          if ("quad-core a64 p3".Equals(Build.Model, StringComparison.OrdinalIgnoreCase))
            CommonDevice.Current = new AtolKioskMobileComputer(ApplicationContext);
          else if (model.Equals("xq-840") || model.Equals("xq-84x"))
            CommonDevice.Current = new BixolonXQ840MobileComputer(ApplicationContext, MainLooper);
          break;
          #endregion
      }
    }

    /// <summary>
    /// Возвращает сведения о плагине сканера для текущего устройства
    /// </summary>
    public override (string intentName, string fileName) GetMobileComputerPluginInfoIfAvailable()
    {
      // Maps the lowercase manufacturer and model to the service action and apk file of a scanner
      // plugin. Both stay empty when no plugin applies. The pair is also written to the platform
      // log.
      string manufacturer = Android.OS.Build.Manufacturer.ToLower();
      string model = Android.OS.Build.Model.ToLower();
      string intentName = string.Empty;
      string fileName = string.Empty;
      Alnotor.Log.LogCat($"{manufacturer}:{model}", "MOBILESMARTS");
      switch (manufacturer)
      {
        #region IData
        case "idata":
          if (model == "95w series")
          {
            intentName = "alnotor.com.plugin.idatabarcodescanner";
            fileName = "com.alnotor.android.MobileSMARTS.v3.iData.apk";
          }
          break;
        #endregion IData
        case "kaicom":
        case "kaili":
          if (model == "k7" || model == "k901")
          {
            intentName = "alnotor.com.plugin.kaicombarcodescanner";
            fileName = "com.alnotor.android.MobileSMARTS.v3.Kaicom.apk";
          }
          break;
        case "atol":
          if ((model == "smart.pro"))
          {
            intentName = "alnotor.com.plugin.AtolSmartProbarcodescanner";
            fileName = "com.alnotor.android.MobileSMARTS.v3.AtolSmartPro.apk";
          }
          break;
        case "casio computer co., ltd.":
          if (model == "it-g400")
          {
            intentName = "alnotor.com.plugin.casioitg400barcodescanner";
            fileName = "com.alnotor.android.MobileSMARTS.v3.Casio.apk";
          }
          break;
        #region Alps
        case "alps":
          switch (model)
          {
            case "atol smart.pro":
              intentName = "alnotor.com.plugin.AtolSmartProbarcodescanner";
              fileName = "com.alnotor.android.MobileSMARTS.v3.AtolSmartPro.apk";
              break;
            case "simphone":
              intentName = "alnotor.com.plugin.newlandn2sbarcodescanner";
              fileName = "com.alnotor.android.MobileSMARTS.v3.Newland.apk";
              break;
            case "n5s":
              intentName = "alnotor.com.plugin.newlandn5sbarcodescanner";
              fileName = "com.alnotor.android.MobileSMARTS.v3.NewlandN5S.apk";
              break;
            case "thimfone":
            case "n7000-ce":
              intentName = "alnotor.com.plugin.newlandn5000barcodescanner";
              fileName = "com.alnotor.android.MobileSMARTS.v3.N5000.apk";
              break;
            case "n7000r":
              intentName = "alnotor.com.plugin.newlandn7000rbarcodescanner";
              fileName = "com.alnotor.android.MobileSMARTS.v3.NewlandN7000R.apk";
              break;
          }
          break;
        #endregion Alps
        #region Newland
        case "newland":
        case "droi":
          if ((model == "nls-mt65") || (model == "nls-mt65w") || (model == "nls-mt66") || (model == "nls-mt90"))
          {
            intentName = "alnotor.com.plugin.newlandnlsmt65barcodescanner";
            fileName = "com.alnotor.android.MobileSMARTS.NLSMT65W.apk";
          }
          break;
        #endregion Newland
        #region JB
        case "jb":
          switch (model)
          {
            case "ht380k":
              {
                // Reads a system property by reflection on the hidden SystemProperties class.
                // Whether its text contains SOFT chooses between two plugins.
                var getSystemProperty = Java.Lang.Class.ForName("android.os.SystemProperties").GetDeclaredMethod("get", Java.Lang.Class.FromType(typeof(Java.Lang.String)));
                var jiebaoVersion = getSystemProperty.Invoke(null, new Java.Lang.String("ro.jiebao.version"));
                if (jiebaoVersion.ToString().Contains("SOFT"))
                {
                  intentName = "com.alnotor.barcoding.DT92BarcodeService";
                  fileName = "com.alnotor.android.MobileSMARTS.v3.DT92.apk";
                }
                else
                {
                  intentName = "alnotor.com.plugin.dt92_3680BarcodeService";
                  fileName = "com.alnotor.android.MobileSMARTS.v3.DT_92_3680.apk";
                }
                break;
              }
            case "jb-ht380d":
              {
                intentName = "alnotor.com.plugin.dt94";
                fileName = "com.alnotor.android.MobileSMARTS.v3.dt94.apk";
                break;
              }
          }
          break;
        #endregion JB
        #region Bbpos
        case "bbpos":
          if (model == "bbpos_wsc10")
          {
            intentName = "alnotor.com.plugin.bbposwsc10barcodescanner";
          }
          break;
        #endregion Bbpos     
        #region Seuic
        case "seuic":
        case "autoid":  // есть прошивка выпущенная после 15-го года с таким производителем
          // This gate applies to every model of these manufacturers and also stores the firmware
          // warning.
          if (!CheckTC55IncompatibleFirmware(BuildVersionCodes.LollipopMr1, "5.1.1."))
          {
            intentName = "alnotor.com.plugin.seuicpdtbarcodescanner";
            fileName = "com.alnotor.android.MobileSMARTS.v3.Seuic.apk";
          }
          break;
        case "i9":
          if (model == "i9")
          {
            intentName = "alnotor.com.plugin.dt990barcodescanner";
            fileName = "com.alnotor.android.MobileSMARTS.v3.DT99.apk";
          }
          break;
        case "unknown":  //тут тоже что выше так получилось
          if (model == "pdt-60p" || model == "pdt-90p")
          {
            if (!CheckTC55IncompatibleFirmware(BuildVersionCodes.LollipopMr1, "5.1.1."))
            {
              intentName = "alnotor.com.plugin.seuicpdtbarcodescanner";
              fileName = "com.alnotor.android.MobileSMARTS.v3.Seuic.apk";
            }
          }
          break;
        #endregion Seuic
        #region Unitech
        case "zdj":
          if (model.StartsWith("ea360"))
          {
            intentName = "alnotor.com.plugin.unitechea360barcodescanner";
            fileName = "com.alnotor.android.MobileSMARTS.v3.Unitechea360.apk";
          }
          break;
        case "ubx":
          if (model.StartsWith("ea600"))
          {
            intentName = "alnotor.com.plugin.unitechea600barcodescanner";
            fileName = "com.alnotor.android.MobileSMARTS.v3.Unitechea600.apk";
          }
          break;
        #endregion Unitech
        #region PiTECH
        case "portable innovation technology":
          if (model == "st93")
          {
            intentName = "alnotor.com.plugin.TouchDroidbarcodescanner";
            fileName = "com.alnotor.android.MobileSMARTS.v3.TouchDroid.apk";
          }
          break;
        #endregion PiTECH
        #region PointMobile
        case "pointmobile":
        case "point mobile co., ltd.":
          switch (model)
          {
            case "pm80":
            case "pm66":
            case "pm550":
            case "pm451":
              intentName = "alnotor.com.plugin.PointMobilebarcodescanner";
              fileName = "com.alnotor.android.MobileSMARTS.v3.PointMobile.apk";
              break;
            case "pm450":
              intentName = "com.alnotor.barcoding.PM450BarcodeService";
              fileName = "com.alnotor.android.MobileSMARTS.v3.PM450.apk";
              break;
          }
          break;
        #endregion
        #region GlobalPos
        case "basewin":
        case "qualcomm":
        case "odm":
          if (model.StartsWith("c6000") || model.StartsWith("c5000"))
          {
            intentName = "alnotor.com.plugin.globalposbarcodescanner";
            fileName = "com.alnotor.android.MobileSMARTS.v3.GlobalPos.apk";
          }
          else if (model.StartsWith("nls-mt66") || model.StartsWith("nls-mt65"))
          {
            intentName = "alnotor.com.plugin.newlandnlsmt65barcodescanner";
            fileName = "com.alnotor.android.MobileSMARTS.NLSMT65W.apk";
          }
          break;
        #endregion
        #region Bitatek
        case "bitatek":
          switch (model)
          {
            case "it4301":
            case "et5001":
              intentName = "alnotor.com.plugin.bitatekfreyscanner";
              fileName = "com.alnotor.android.MobileSMARTS.v3.Bitatek.apk";
              break;
          }
          break;
        #endregion
        #region Supoin
        case "supoin":
        case "csi":
          switch (model)
          {
            case "mcs63":
            case "pda":
            case "sht3x-4g":
            case "mobypro":
            case "mobyone":
            case "mobymini":
              intentName = "alnotor.com.plugin.supoins63barcodescanner";
              fileName = "com.alnotor.android.MobileSMARTS.v3.Supoin.apk";
              break;
            case "sht":
              intentName = "alnotor.com.plugin.supoins63barcodescanner";
              fileName = "com.alnotor.android.MobileSMARTS.v3.SupoinOld.apk";
              break;
          }
          break;
        #endregion
        #region Sunmi
        case "sunmi":
          switch (model)
          {
            case "l2":
            case "l2k":
            case "l2s":
              intentName = "alnotor.com.plugin.SunmiBarcodeScanner";
              fileName = "com.alnotor.android.MobileSMARTS.Sunmi.apk";
              break;
          }
          break;
        #endregion

        #region Datalogic
        case "datalogic":
          {
            intentName = "alnotor.com.plugin.datalogicscanner";
            fileName = "com.alnotor.android.MobileSMARTS.v3.Datalogic.apk";
            break;
          }
        #endregion
      }

      return (intentName, fileName);
    }

    public void TryStopPlugin(string pluginIntentName)
    {
      try
      {
        // Services that answer the action are stopped. If none answer, every installed package is
        // searched for a service whose class name equals the action text. Exceptions are logged
        // and not rethrown.
        PackageManager pm = Alnotor.Common.Context.PackageManager;

        Intent queryIntent = new Intent(pluginIntentName);

        IList<ResolveInfo> serviceInfoList = pm.QueryIntentServices(queryIntent, PackageInfoFlags.Services);

        if (serviceInfoList.Count == 0)
        {
          FindServiceAndStopServiceInAllPackages(pluginIntentName);
        }
        else
        {
          foreach (ResolveInfo service in serviceInfoList)
          {
            StopServiceByIntent(pluginIntentName, service.ServiceInfo);
          }
        }
      }
      catch (Exception ex)
      {
        Log.Write(String.Format(LR.Get("Возникло исключение в '{0}'."), "TryStopPlugin"), ex);
      }
    }

    private void FindServiceAndStopServiceInAllPackages(string pluginIntentName)
    {
      foreach (var p in Alnotor.Common.Context.PackageManager.GetInstalledPackages(PackageInfoFlags.Services))
      {
        if (p.Services != null)
        {
          foreach (var svc in p.Services)
          {
            if (svc.Name == pluginIntentName)
            {
              StopServiceByIntent(pluginIntentName, svc);
            }
          }
        }
      }
    }

    private void StopServiceByIntent(string pluginIntentName, ServiceInfo svc)
    {
      try
      {
        // The action text doubles as the service class name in the component.
        ComponentName comp = new ComponentName(svc.PackageName, pluginIntentName);
        Intent closeService = new Intent();
        closeService.SetComponent(comp);
        StopService(closeService);
      }
      catch (Exception ex)
      {
        Log.Write(string.Format(LR.Get("Возникло исключение в ходе закрытия службы '{0}'."), svc?.Name ?? "null"), ex);
      }
    }

    private void AfterInitHardwareInt()
    {
      // Fallback order: the generic SDK plugin, then a plain Android device. After that, the code
      // waits up to about 10 seconds for a connection and registers the device id. The device's
      // arrows, Enter and Escape codes are applied. Its bottom-panel preference overrides any
      // value set during detection, because this runs afterwards.
      if (CommonDevice.Current == null)
      {
        CommonDevice.Current = Alnotor.Warehouse.Compact.Plugins.PluginBarcodeMobileComputer.ConnectPluginMobileComputerByIntent("com.alnotor.intent.barcodeSdkDevicePlugin");
        if (CommonDevice.Current == null)
          CommonDevice.Current = AndroidMobileComputer.CreateAndroidMobile();
      }


      WaitUntilPluginScannerConnected(CommonDevice.Current);
      MainApp.RegisterDeviceId();
      var current = CommonDevice.Current;
      if (current != null)
      {
        Alnotor.Common.IsArrows = current.HasArrows;
        if (current.CustomEnterKeyCode != null)
          FormOptions.EnterKey = (Keycode)current.CustomEnterKeyCode;
        if (current.CustomEscapeKeyCode != null)
          FormOptions.EscapeKey = (Keycode)current.CustomEscapeKeyCode;

        if (current.PreferredBottomPanelHidden != null)
        {
          MainApp.ShowBottomPanel = !current.PreferredBottomPanelHidden.Value;
        }

      }
    }

    private void InitHardware()
    {
      // AfterInitHardwareInt runs now unless a plugin download question is pending and no device
      // exists; in that case the answer to the question runs it. A plugin that timed out leaves no
      // device and no pending flag, so the fallback applies here.
      Log.Write("Manufacturer: " + Build.Manufacturer.ToLower() + " Model: " + Build.Model.ToLower());
      InitKnownHardwareInt();
      if (CommonDevice.Current != null || !_loadPluginRequested)
      {
        AfterInitHardwareInt();
      }
    }

    private void LoadPlugin(string intentName, string fileName, TimeSpan timeout)
    {
      // An installed plugin is connected and given the timeout. If it times out, a notice is shown
      // and Current is left unchanged. A missing plugin sets the pending flag and asks on a pool
      // thread, over the splash. Yes downloads it on another pool thread and reports a failure.
      // Either answer then completes hardware set-up, and some listed devices also get a reboot
      // notice.
      if (Alnotor.Warehouse.Compact.Plugins.PluginManagerBase.FindPlugins(intentName))
      {
        var comp = Alnotor.Warehouse.Compact.Plugins.PluginBarcodeMobileComputer.ConnectPluginMobileComputer(intentName);
        if (!comp.WaitForConnection(timeout))
        {
          NotifyPluginConnectionTimedOut(intentName, timeout);
        }
        else
        {
          CommonDevice.Current = comp;
        }
      }
      else
      {
        _loadPluginRequested = true;
        ThreadPool.QueueUserWorkItem(o =>
      {
        var simInstance = Splash.WaitForInstance();
        var pdtName = Build.Manufacturer.ToLower() + Build.Model.ToLower();
        MessageBox.Show(simInstance, string.Format(LR.Get("Для правильной работы оборудования требуется скачать плагин {0}"), fileName) + "\r\n" +
                                     LR.Get("После установки приложение требуется запустить заново. В случае отказа работа некоторых функций будет ограничена.") + "\r\n" +
                                     LR.Get("Скачать?"),
           LR.Get("Скачивание плагина"), MessageBoxButtons.YesNo, bres =>
           {
             if (bres)
             {
               ThreadPool.QueueUserWorkItem(o1 =>
               {
                 if (
                   !Alnotor.Warehouse.Compact.Plugins.PluginManagerBase.DeployFromUrl(fileName, simInstance))
                 {
                   MessageBox.Show(LR.Get("Скачивание плагина не завершено. Некоторые функции устройства могут работать некорректно."), LR.Get("Скачивание плагина"));
                 }
                 AfterInitHardwareInt();
                 AfterInitHardwareThread();
                 if (PDTRequiringDeviceRebootAfterInstallationPlugin.Contains(pdtName))
                 {
                   MessageBox.Show(LR.Get("Необходимо перезагрузить устройство для корректной работы плагина интеграции!"));
                 }
               });
             }
             else
             {
               AfterInitHardwareInt();
               AfterInitHardwareThread();
             }
           });
      });
      }
    }

    /// <summary>
    /// Показывает сообщение и предлагает перейти по ссылке
    /// </summary>
    private void NotifyPluginConnectionTimedOut(string intentName, TimeSpan timeout)
    {
      // This link appears in the message, and the Yes answer opens it in a browser.
      var helpUri = "https://help.example/support/70235/";

      Log.Write(string.Format(LR.Get("Не удалось подключиться к плагину '{0}' за {1:c}."), intentName, timeout));
      var message = string.Format(LR.Get(" Не удалось запустить плагин интеграции мобильного устройства." +
                                         " Без плагина корректная работа устройства невозможна.\n" +
                                         "Как решить проблему, <a href=\"{0}\">читайте здесь</a>."), helpUri);
      var title = LR.Get("Не удалось запустить плагин");
      MessageBox.Show(Splash.WaitForInstance(), message, title, MessageBoxButtons.YesNo, result =>
      {
        if (result == DialogResult.Yes)
        {
          var Url = Android.Net.Uri.Parse(helpUri);
          var myIntent = new Intent(Intent.ActionView, Url);
          // Starting an activity from the application context instead of an activity requires
          // NewTask.
          myIntent.AddFlags(ActivityFlags.NewTask);
          Android.App.Application.Context.StartActivity(myIntent);
        }
      });
    }
    #endregion

    #region Font initialization
    private void InitDefaultFonts()
    {
      // Default sizes are in sp, so they follow the user's system font scale: 16 for list and
      // normal text, 18 for bigger text, and 20 bold for large text.
      FormStyle.CurrentStyle.DefaultListFont = new Font(FontName, 16, ComplexUnitType.Sp, TypefaceStyle.Normal, false);
      FormStyle.CurrentStyle.DefaultNormalFont = new Font(FontName, 16, ComplexUnitType.Sp, TypefaceStyle.Normal, false);
      FormStyle.CurrentStyle.DefaultBiggerFont = new Font(FontName, 18, ComplexUnitType.Sp, TypefaceStyle.Normal, false);
      FormStyle.CurrentStyle.DefaultLargeFont = new Font(FontName, 20, ComplexUnitType.Sp, TypefaceStyle.Bold, false);
    }
    #endregion
    private static object _createLockObject = new object(); // static т.к. связан с статическими NavigationMenuManager.MainMenu и др.

    private void SetHardKeyboard()
    {
      // Only two manufacturer-and-model cases enable the hardware keyboard, one of them only when
      // not on JellyBean; every other device gets an explicit disable.
      bool enable = false;
      string manufacturer = Build.Manufacturer.ToLower();
      string model = Build.Model.ToLower();

      switch (manufacturer)
      {
        case "motorola solutions":
          {
            if (model == "mc32n0" && Build.VERSION.SdkInt != BuildVersionCodes.JellyBean)
              enable = true;
            break;
          }

        case "alps":
          {
            if (model == "ww808_emmc")
              enable = true;
            break;
          }
      }

      SetHardKeyboard(enable);
    }

    private void SetHardKeyboard(bool fEnable)
    {
      try
      {
        // Uses reflection on the status bar service: a declared getService method yields the inner
        // service, and its setHardKeyboardEnabled method is called. Any missing step returns
        // quietly, and exceptions are logged.
        var statusbar = GetSystemService("statusbar");
        if (statusbar == null)
          return;

        var method = (from method1 in statusbar.Class.GetDeclaredMethods() where method1.Name == "getService" select method1).
          FirstOrDefault();
        if (method == null)
          return;

        method.Accessible = true;
        var svc = method.Invoke(statusbar);

        if (svc == null)
          return;

        Java.Lang.Boolean called = new Java.Lang.Boolean(fEnable);

        var meth = (from method2 in svc.Class.GetMethods() where method2.Name == "setHardKeyboardEnabled" select method2).
          FirstOrDefault();
        if (meth != null)
          meth.Invoke(svc, called);
      }
      catch (System.Exception ex)
      {
        Log.Write("SetHardKeyboard", ex);
      }
    }

    #region class LockReceiver
    // Holds its callback only through a weak reference. The callback runs only for the helper
    // result action, only when resultFlag is true, and only while the target is still alive.
    class LockReceiver : BroadcastReceiver
    {
      WeakReference<System.Action> registerLock;

      public LockReceiver(System.Action action)
      {
        if (action != null)
        {
          registerLock = new WeakReference<System.Action>(action);
        }
      }

      public override void OnReceive(Context context, Intent intent)
      {
        if (intent.Action == "alnotor.InstallHelper.Result")
        {
          bool resultFlag = false;
          try
          {
            // A failure while reading the extra is swallowed and treated as false.
            if (intent.HasExtra("resultFlag"))
              resultFlag = intent.GetBooleanExtra("resultFlag", false);
          }
          catch (System.Exception)
          {
          }

          System.Action requeredAction;
          if (resultFlag && registerLock != null && registerLock.TryGetTarget(out requeredAction) && requeredAction != null)
            requeredAction();

        }
      }
    }
    #endregion
  }
}
