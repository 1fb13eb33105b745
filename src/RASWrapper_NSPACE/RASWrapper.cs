/*
 * Wraps the Windows dial-up (RAS) API to find an active connection of a wanted device type and
 * report on it. The static isInstalled asks WinINet whether RAS is present. isConnected enumerates
 * the current connections and stores the first one whose device type matches
 * Global.selected_conn_types in the field r. isDisconnected, connectionInfos, connectionName and
 * connectionType all read that stored connection, so isConnected must succeed first for them to
 * describe a live link. isDisconnected clears the stored handle once the link is no longer
 * connected.
 */
using System;
using System.Runtime.InteropServices;

namespace RASWrapper_NSPACE {

  /// <summary>
  /// Surcouche pour RAS
  /// </summary>
  class RASWrapper {

    // Constants declaration.
    private const int MAX_PATH = 260;
    private const int RAS_MaxDeviceType = 16;
    private const int RAS_MaxPhoneNumber = 128;
    private const int RAS_MaxEntryName = 256;
    private const int RAS_MaxDeviceName = 128;
    /// <summary>
    /// Bit tested in the flags that InternetGetConnectedState fills in.
    /// </summary>
    private const int INTERNET_RAS_INSTALLED = 0x10;
    private const int RASCS_Connected = 0x2000;

    // The RASCONN structure was changed to accomadate Windows 2000's IPSEC.
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    private struct RASCONN {
      public int dwSize;
      public IntPtr hrasconn;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxEntryName + 1)]
      public String szEntryName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxDeviceType + 1)]
      public String szDeviceType;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxDeviceName + 1)]
      public String szDeviceName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
      public String szPhonebook;
      public int dwSubEntry;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    class RAS_STATS {
      /// <summary>
      /// RAS_STATS is a class, so it is passed by reference to RasGetConnectionStatistics, and
      /// setting the size here makes each new instance ready for that call.
      /// </summary>
      public int dwSize = Marshal.SizeOf(typeof(RAS_STATS));
      public int dwBytesXmited;
      public int dwBytesRcved;
      public int dwFramesXmited;
      public int dwFramesRcved;
      public int dwCrcErr;
      public int dwTimeoutErr;
      public int dwAlignmentErr;
      public int dwHardwareOverrunErr;
      public int dwFramingErr;
      public int dwBufferOverrunErr;
      public int dwCompressionRatioIn;
      public int dwCompressionRatioOut;
      public int dwBps;
      public int dwConnectDuration;

    };

    // The RASCONNSTATUS structure was changed to accomadate Windows 2000's IPSEC.
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    private struct RASCONNSTATUS {
      public int dwSize;
      public int rasconnstate;
      public int dwError;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxDeviceType + 1)]
      public String szDeviceType;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxDeviceName + 1)]
      public String szDeviceName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxPhoneNumber + 1)]
      public String szPhoneNumber;
    }

    // Imports dll declarations.
    [DllImport("WININET", CharSet = CharSet.Auto)]
    private static extern bool InternetGetConnectedState(ref int lpdwFlags, int dwReserved);

    [DllImport("RASAPI32", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern int RasEnumConnections([In, Out] RASCONN[] lprasconn, ref int lpcb, ref int lpcConnections);

    [DllImport("RASAPI32", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern int RasGetConnectStatus(IntPtr hrasconn, ref RASCONNSTATUS lprasconnstatus);

    [DllImport("RASAPI32", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern uint RasGetConnectionStatistics(IntPtr hRasConn, [In, Out] RAS_STATS lpStatistics);

    // Private members.
    private RASCONN r;
    /// <summary>
    /// connectionInfos reuses this one Infos instance, so each read overwrites the values a caller
    /// got from an earlier read.
    /// </summary>
    private Infos conn_infos;

    // Constructor
    public RASWrapper() {

      // Initialization.
      this.r = new RASCONN();
      this.r.hrasconn = IntPtr.Zero;
      this.conn_infos = new Infos();

    }

    // Check if dial up networking is installed on this computer.
    static public bool isInstalled() {

      int flags = 0;
      InternetGetConnectedState(ref flags, 0);
      // Only the flags decide the result, which is true when the RAS-installed bit is set.
      return (flags & INTERNET_RAS_INSTALLED) == INTERNET_RAS_INSTALLED;

    }

    // check if any of the specified connection type are connected
    public bool isConnected() {
      int lpcb = 0;
      int lpcConnections = 0;

      // There is room for 256 connections, and RAS reads the structure version from dwSize of the
      // first element only, so only that element gets a size.
      RASCONN[] rasconn_s = new RASCONN[RAS_MaxEntryName];

      rasconn_s.Initialize();
      rasconn_s[0].dwSize = Marshal.SizeOf(typeof(RASCONN));

      // lpcb is the buffer size in bytes: the size of one element times the 256 elements.
      lpcb = rasconn_s[0].dwSize * rasconn_s.Length;
      RasEnumConnections(rasconn_s, ref lpcb, ref lpcConnections);

      if (lpcConnections > 0) {
        // keep the first ras connection of a selected type
        for (int i = 0; i < lpcConnections; i++) {
          // This is a case-insensitive substring test. With a selected-types string such as
          // "Modem, VPN" and a device type "vpn", both sides lowercase to a match, so this
          // connection is kept.
          if (Global.selected_conn_types.ToLower().Contains(rasconn_s[i].szDeviceType.ToLower())) {
            this.r = rasconn_s[i];
            return true;
          }
        }
      }

      return false;
    }

    // Check if the connection is closed.
    public bool isDisconnected() {
      // No connection is stored, either because none was found or because it was cleared below.
      if (this.r.hrasconn == IntPtr.Zero)
        return true;

      RASCONNSTATUS rasconnstatus;
      rasconnstatus = new RASCONNSTATUS();
      rasconnstatus.dwSize = Marshal.SizeOf(typeof(RASCONNSTATUS));
      RasGetConnectStatus(this.r.hrasconn, ref rasconnstatus);

      if (rasconnstatus.rasconnstate == RASCS_Connected)
        return false;

      // Clearing the handle makes later calls return true at once, until isConnected stores a new
      // connection.
      this.r.hrasconn = IntPtr.Zero;

      return true;
    }

    // Returns various informations on the current ras connection.
    public Infos connectionInfos {
      get {

        // Various connction informations.
        RAS_STATS stats = new RAS_STATS();
        RasGetConnectionStatistics(this.r.hrasconn, stats);
        this.conn_infos.duration = stats.dwConnectDuration;
        this.conn_infos.bytes_received = stats.dwBytesRcved;
        this.conn_infos.bytes_sent = stats.dwBytesXmited;

        return this.conn_infos;
      }
    }

    // Phone book entry name.
    public string connectionName {
      get {
        // This value comes from the connection that isConnected stored, and it stays as last set
        // even after isDisconnected, which clears only the handle.
        return this.r.szEntryName;
      }
    }

    // What type of device is used (Modem, ISDN, PPPoE, VPN...)
    public string connectionType {
      get {
        return this.r.szDeviceType;
      }
    }

  }

}
