// Stand-in declarations of the host's types (MFC, ATL, Win32, COM, GDI+, the camera library and the
// compiler's helper holders), with the 32-bit sizes the program's byte offsets assume.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CObject { }
[StructLayout(LayoutKind.Sequential, Size = 36)] internal struct CWnd { }
[StructLayout(LayoutKind.Sequential, Size = 208)] internal struct CDialog { }
[StructLayout(LayoutKind.Sequential, Size = 208)] internal struct CDialogEx { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal struct CListBox { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal struct CCheckListBox { }
[StructLayout(LayoutKind.Sequential, Size = 176)] internal struct CWinApp { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct CRuntimeClass { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CDumpContext { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct CRect { }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct tagMINMAXINFO { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HICON__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HBITMAP__ { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct _RTL_CRITICAL_SECTION { }
[StructLayout(LayoutKind.Sequential, Size = 2)] internal struct _ITEMIDLIST { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct _browseinfoW { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IUnknown { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IMediaSample { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ewc_SampleGrabberCB { }
/// <summary>The archive's stream is an index into the stand-in's open files at 0; its mode is at 24.</summary>
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct CArchive { }
/// <summary>Saving flag at 0 and the dialog (an int-held pointer) at 4, as MFC lays them out.</summary>
internal struct CDataExchange { public int m_bSaveAndValidate; public int m_pDlgWnd; }
internal unsafe struct AFX_MSGMAP { public AFX_MSGMAP* pBaseMap; public AFX_MSGMAP_ENTRY* lpEntries; }
/// <summary>One message-map row: message, notify code, first and last id, handler. A zero message ends the map.</summary>
internal unsafe struct AFX_MSGMAP_ENTRY { public uint nMessage, nCode, nID, nLastID; public void* pfn; }
/// <summary>The stand-in's class table: the virtual functions that the host calls on an object.</summary>
internal unsafe struct CLASS_TABLE
{
    public delegate*<CRuntimeClass*> GetRuntimeClass;
    public delegate*<void*, CDataExchange*, void> DoDataExchange;
    public delegate*<void*, AFX_MSGMAP*> GetMessageMap;
    public delegate*<void*, int> OnInitDialog;
    public delegate*<void*, uint, void*> Delete;
}
internal struct _GUID { public uint Data1; public ushort Data2, Data3; public ulong Data4; }
/// <summary>CList (head 4, tail 8, count 12, free 16, blocks 20).</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct CList { [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct CNode { } }
/// <summary>CArray: data 4, size 8, max 12, grow-by 16.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct CArray<T> where T : unmanaged { }
internal struct c { internal struct __clr_placement_new_t { } }
internal struct d { internal struct __clr_placement_new_t { } }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _bstr_t { [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct Data_t { } }
namespace ATL
{
    /// <summary>CString: the address of its characters, or 0 when empty.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CStringT { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct cd { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CTime { }
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct CImage { [StructLayout(LayoutKind.Sequential, Size = 36)] internal struct CInitGDIPlus { } }
}
