using System;
using System.Runtime.InteropServices;

namespace SolraFen
{
  public static class PlatformApi
  {
    /// <summary>
    /// Return codes of the Win32 wait functions; INFINITE passed as a timeout makes the wait never
    /// expire.
    /// </summary>
    public const UInt32 WAIT_OBJECT_0 = 0x00000000;
    public const UInt32 WAIT_ABANDONED = 0x00000080;
    public const UInt32 INFINITE = 0xFFFFFFFF;
    public const UInt32 WAIT_TIMEOUT = 258;

    /// <summary>
    /// Constant values passed to the <see cref="ShellExecuteEx"/> <c>fMask</c> parameter.
    /// </summary>
    public enum SEE_MASK
    {
      /// <summary>
      /// Use the <c>hProcess</c> member to retrieve the process handle.
      /// </summary>
      NOCLOSEPROCESS = 0x00000040,
      /// <summary>
      /// Waits for the execute operation to complete before returning.
      /// </summary>
      NOASYNC = 0x00000100,
      /// <summary>
      /// Waits for the new process to become idle before returning.
      /// </summary>
      WAITFORINPUTIDLE = 0x02000000
    }

    /// <summary>
    /// Values that specify how an application is to be shown when it is opened.
    /// </summary>
    public enum SW
    {
      /// <summary>
      /// Hides the window and activates another window.
      /// </summary>
      HIDE = 0,

      /// <summary>
      /// Activates and displays a window.
      /// </summary>
      SHOWNORMAL = 1,

      /// <summary>
      /// Activates and displays a window.
      /// </summary>
      NORMAL = 1,

      /// <summary>
      /// Activates the window and displays it as a minimized window.
      /// </summary>
      SHOWMINIMIZED = 2,

      /// <summary>
      /// Maximizes the specified window.
      /// </summary>
      SHOWMAXIMIZED = 3,

      /// <summary>
      /// Maximizes the specified window.
      /// </summary>
      MAXIMIZE = 3,

      /// <summary>
      /// Displays a window in its most recent size and position.
      /// </summary>
      SHOWNOACTIVATE = 4,

      /// <summary>
      /// Displays the window in the current size and position.
      /// </summary>
      SHOW = 5,

      /// <summary>
      /// Minimizes the specified window.
      /// </summary>
      MINIMIZE = 6,

      /// <summary>
      /// Displays the window as a minimized window.
      /// </summary>
      SHOWMINNOACTIVE = 7,

      /// <summary>
      /// Displays a window in its current state.
      /// </summary>
      SHOWNA = 8,

      /// <summary>
      /// Activates and displays the window.
      /// </summary>
      RESTORE = 9,

      /// <summary>
      /// Sets the show state based on the SW_* value specified in the STARTUPINFO structure passed to the CreateProcess function by the program that started the application.
      /// </summary>
      SHOWDEFAULT = 10,

      /// <summary>
      /// Minimizes a window, even if the thread that owns the window is not responding.
      /// </summary>
      FORCEMINIMIZE = 11,

      /// <summary>
      /// Minimizes a window, even if the thread that owns the window is not responding.
      /// </summary>
      MAX = 11
    }
    /// <summary>
    /// Field order and types must match the native SHELLEXECUTEINFO exactly. CharSet.Auto here and
    /// on the import keep the strings and the chosen function variant in the same character width.
    /// Set cbSize to Marshal.SizeOf of this struct before calling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SHELLEXECUTEINFO
    {
      public int cbSize;
      /// <summary>
      /// Takes SEE_MASK values combined with bitwise OR and cast to uint.
      /// </summary>
      public uint fMask;
      public IntPtr hwnd;
      [MarshalAs(UnmanagedType.LPTStr)]
      public string lpVerb;
      [MarshalAs(UnmanagedType.LPTStr)]
      public string lpFile;
      [MarshalAs(UnmanagedType.LPTStr)]
      public string lpParameters;
      [MarshalAs(UnmanagedType.LPTStr)]
      public string lpDirectory;
      /// <summary>
      /// Takes an SW value cast to int.
      /// </summary>
      public int nShow;
      public IntPtr hInstApp;
      public IntPtr lpIDList;
      [MarshalAs(UnmanagedType.LPTStr)]
      public string lpClass;
      public IntPtr hkeyClass;
      public uint dwHotKey;
      public IntPtr hIcon;
      /// <summary>
      /// Filled only when NOCLOSEPROCESS is set; the caller then owns the handle and must close it.
      /// </summary>
      public IntPtr hProcess;
    }
    /// <summary>
    /// SetLastError lets Marshal.GetLastWin32Error give the failure reason after a false return.
    /// </summary>
    [DllImport("shell32.dll", SetLastError = true, CharSet = CharSet.Auto)]
    public static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);
  }
}
