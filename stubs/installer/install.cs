// Stand-in for the program's installer, which these machines lack: writes the values that it leaves
// under HKEY_CURRENT_USER\Software\NetTimeSaver, here into Mono's registry. Run from the project's
// root, after the build:
//   csharp stubs/installer/install.cs [-- LOG_FOLDER ["SELECTED_CONN_TYPES"]]
using System.IO;
using Microsoft.Win32;

string key = @"HKEY_CURRENT_USER\Software\NetTimeSaver";
Registry.SetValue(key, "AppPath", Path.GetFullPath("src/bin/Debug/net48"));
Registry.SetValue(key, "LogPath", Args.Length > 0 ? Path.GetFullPath(Args[0]) : "");
Registry.SetValue(key, "SelectedConnTypes", Args.Length > 1 ? Args[1] : "Modem, ISDN, PPPoE, VPN");
