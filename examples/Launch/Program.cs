/*
 * Parses the command line into device options and an optional launching intent, then runs the
 * device while a background thread turns stdin lines into taps, typed text, keys, scans,
 * broadcasts and navigation. Main fills a DeviceOptions and builds an Intent only when an action,
 * data or extra was given, then hands the options to Device.Run. ReadInput calls the static Device
 * methods once per line and calls Device.Quit when stdin ends. PutExtras serves both the --extra
 * options and the broadcast command, so both parse KEY=VALUE the same way.
 */
using System;
using System.Threading;
using Android.Content;
using Android.StandIn;
using Android.Views;

namespace Launch
{
  /// <summary>
  /// The start: does the Android system's part. Takes the device, its folder and the launching intent from the
  /// arguments, starts the app's launcher activity on the stand-in and turns the lines typed on stdin into the
  /// user's touches, keys and scans.
  /// </summary>
  static class Program
  {
    const string Usage = "usage: Launch [--manufacturer M] [--model M] [--sdk N] [--folder DIR] [--screen WxH] [--dpi N]\n" +
      "              [--action A] [--data URI] [--extra KEY=VALUE]... [--boot]\n" +
      "input lines: tap TEXT | type TEXT | key KEYCODE | scan BARCODE | broadcast ACTION [KEY=VALUE]... | rotate | back | home | quit";

    static void Main(string[] args)
    {
      var options = new DeviceOptions();
      string action = null, data = null;
      var extras = new System.Collections.Generic.List<string>();
      for (int i = 0; i < args.Length; i++)
      {
        // value is the next argument, or null after the last one; options that use it skip past it
        // with i++, while --boot does not.
        string value = i + 1 < args.Length ? args[i + 1] : null;
        switch (args[i])
        {
          case "--manufacturer": options.Manufacturer = value; i++; break;
          case "--model": options.Model = value; i++; break;
          case "--sdk": options.Sdk = int.Parse(value); i++; break;
          case "--folder": options.Folder = value; i++; break;
          case "--screen":
            // WxH is split on 'x', so "480x800" gives Width 480 and Height 800.
            var size = value.Split('x');
            options.Width = int.Parse(size[0]);
            options.Height = int.Parse(size[1]);
            i++;
            break;
          case "--dpi": options.Dpi = int.Parse(value); i++; break;
          case "--action": action = value; i++; break;
          case "--data": data = value; i++; break;
          case "--extra": extras.Add(value); i++; break;
          case "--boot": options.Boot = true; break;
          // Any unrecognised argument prints the usage to stderr and ends the process with exit
          // code 2.
          default:
            Console.Error.WriteLine(Usage);
            System.Environment.Exit(2);
            break;
        }
      }
      if (action != null || data != null || extras.Count > 0)
      {
        // With data, the default action is ActionView and the URI is attached; without data it is
        // ActionMain, so --extra alone still yields an ActionMain intent that carries the extras.
        options.Intent = data == null ? new Intent(action ?? Intent.ActionMain) : new Intent(action ?? Intent.ActionView, Android.Net.Uri.Parse(data));
        PutExtras(options.Intent, extras);
      }
      // A background thread does not keep the process alive once the foreground threads have
      // finished.
      new Thread(ReadInput) { IsBackground = true }.Start();
      Device.Run(options);
    }

    static void PutExtras(Intent intent, System.Collections.Generic.IEnumerable<string> extras)
    {
      foreach (var extra in extras)
      {
        // Splits at the first '=', so "a=b=c" gives key "a" and value "b=c".
        int n = extra.IndexOf('=');
        string key = extra.Substring(0, n), value = extra.Substring(n + 1);
        // Values that bool.TryParse accepts, such as "true" or "False", become boolean extras;
        // anything else stays a string.
        if (bool.TryParse(value, out bool flag))
          intent.PutExtra(key, flag);
        else
          intent.PutExtra(key, value);
      }
    }

    static void ReadInput()
    {
      string line;
      // ReadLine returns null at end of input, which ends the loop.
      while ((line = Console.ReadLine()) != null)
      {
        line = line.Trim();
        int n = line.IndexOf(' ');
        // The command is the text before the first space and the rest is its argument: "tap OK
        // Now" gives command "tap" and text "OK Now".
        string command = n < 0 ? line : line.Substring(0, n), text = n < 0 ? "" : line.Substring(n + 1);
        switch (command)
        {
          case "": break;
          case "tap": Device.Tap(text); break;
          case "type": Device.Type(text); break;
          case "key":
            // Names are matched against Keycode without regard to case, so "enter" gives
            // Keycode.Enter; Enum.TryParse also accepts a number.
            if (Enum.TryParse(text, true, out Keycode code))
              Device.Key(code);
            else
              Console.WriteLine("[input] unknown key: " + text);
            break;
          // A scan becomes the broadcast that BarcodeScanner registers for, with the barcode in
          // the "data" extra it reads.
          case "scan": Device.Broadcast(new Intent(Alnotor.Barcoding.Hardware.BarcodeScanner.ScanAction).PutExtra("data", text)); break;
          case "broadcast":
            // The first word is the action and the remaining words are KEY=VALUE extras; repeated
            // spaces produce no empty entries.
            var parts = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var intent = new Intent(parts[0]);
            PutExtras(intent, parts[1..]);
            Device.Broadcast(intent);
            break;
          case "rotate": Device.Rotate(); break;
          case "back": Device.Back(); break;
          case "home": Device.Home(); break;
          case "quit": Device.Quit(); break;
          default: Console.WriteLine("[input] unknown: " + line); break;
        }
      }
      Thread.Sleep(1000); // the screens that the last lines bring
      Device.Quit();
    }
  }
}
