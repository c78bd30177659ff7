/*
 * Declares the program's objects as empty structs that carry nothing but a byte size. The code
 * reaches their fields through byte offsets, so each size must cover the highest offset used. For
 * example, CFolderDialog's 1244 bytes end with the int at 1240 that holds the browser's handle.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 176)] internal struct CGetVolumeApp { }
[StructLayout(LayoutKind.Sequential, Size = 1768)] internal struct CGetVolumeDlg { }
[StructLayout(LayoutKind.Sequential, Size = 220)] internal struct CAboutDlg { }
[StructLayout(LayoutKind.Sequential, Size = 488)] internal struct DlgSmtpSetting { }
[StructLayout(LayoutKind.Sequential, Size = 1600)] internal struct CDlgTempSetting { }
[StructLayout(LayoutKind.Sequential, Size = 352)] internal struct CDlgTestMail { }
[StructLayout(LayoutKind.Sequential, Size = 212)] internal struct CDlgTestMailSend { }
[StructLayout(LayoutKind.Sequential, Size = 224)] internal struct CDlgUserAddress { }
[StructLayout(LayoutKind.Sequential, Size = 220)] internal struct CDlgVolumeSetting { }
[StructLayout(LayoutKind.Sequential, Size = 1244)] internal struct CFolderDialog { }
[StructLayout(LayoutKind.Sequential, Size = 744)] internal struct CGeigerDlg { }
[StructLayout(LayoutKind.Sequential, Size = 760)] internal struct COwlDlg { }
/// <summary>The class table at 0, then fourteen CStrings.</summary>
[StructLayout(LayoutKind.Sequential, Size = 60)] internal struct CMail { }
/// <summary>A CString, then four ints.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct CUserAddress { }
/// <summary>The tick's time (CTime) at 0 and the pulses counted since the previous tick at 8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct CGeigerRecord { }
/// <summary>
/// A CArray's 20 bytes: class table, data pointer, size, maximum and grow step, one int each.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct CGeigerRecordArray { }
/// <summary>
/// With no size given, this takes the one byte of an empty struct; it appears as the element type
/// of CArray&lt;COwlRecord&gt;.
/// </summary>
internal struct COwlRecord { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct COwlRecordArray { }

namespace CameraMonitor
{
    [StructLayout(LayoutKind.Sequential, Size = 1120)] internal struct CCameraDlg { }
    /// <summary>
    /// Holds the address array at 212 and the list handle read at 1664, among others.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 9904)] internal struct CDlgSetting { }
    [StructLayout(LayoutKind.Sequential, Size = 796)] internal struct CDlgGeigerSetting { }
    [StructLayout(LayoutKind.Sequential, Size = 1472)] internal struct CDlgOwlSetting { }
    [StructLayout(LayoutKind.Sequential, Size = 216)] internal struct CDlg3gp { }
}
