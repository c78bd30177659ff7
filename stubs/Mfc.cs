// Stand-in for MFC: class tables and message maps, dispatch, modal and modeless dialogs driven by
// lines of standard input, dialog data exchange, CString, CArchive, CArray and CPlex.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>What pDX-&gt;Fail() throws after a failed exchange or validation.</summary>
internal sealed class CUserException : Exception { }

internal partial class Module1
{
    static readonly Dictionary<Type, int> ClassTables = new();
    static readonly Dictionary<string, nint> MessageMaps = new();
    static readonly List<FileStream> ArchiveFiles = new() { null };
    internal static readonly List<int> Icons = new();
    static uint currentMessage;
    static int activeWindow;
    const int RadioGroupSize = 2;

    /// <summary>Allocates a zeroed object (empty CStrings and CArrays) with its class table at 0.</summary>
    internal static unsafe T* Construct<T>(delegate*<CRuntimeClass*> runtimeClass, delegate*<T*, CDataExchange*, void> doDataExchange,
        delegate*<T*, AFX_MSGMAP*> messageMap, delegate*<T*, int> onInitDialog = null, delegate*<T*, uint, void*> delete = null) where T : unmanaged
    {
        if (!ClassTables.TryGetValue(typeof(T), out int table))
        {
            var entries = (CLASS_TABLE*)@new((uint)sizeof(CLASS_TABLE));
            entries->GetRuntimeClass = runtimeClass;
            entries->DoDataExchange = doDataExchange != null ? (delegate*<void*, CDataExchange*, void>)doDataExchange
                : (delegate*<void*, CDataExchange*, void>)(delegate*<CWnd*, CDataExchange*, void>)&CameraMonitor.Module1.WndDoDataExchange;
            entries->GetMessageMap = (delegate*<void*, AFX_MSGMAP*>)messageMap;
            entries->OnInitDialog = (delegate*<void*, int>)onInitDialog;
            entries->Delete = (delegate*<void*, uint, void*>)delete;
            ClassTables[typeof(T)] = table = (int)entries;
        }
        var instance = (T*)@new((uint)sizeof(T));
        *(int*)instance = table;
        return instance;
    }

    internal static unsafe CLASS_TABLE* Table(void* instance) => (CLASS_TABLE*)*(int*)instance;

    internal static unsafe AFX_MSGMAP* MessageMap(string name, AFX_MSGMAP* baseMap, params AFX_MSGMAP_ENTRY[] entries)
    {
        if (!MessageMaps.TryGetValue(name, out nint map))
        {
            var created = (AFX_MSGMAP*)@new((uint)sizeof(AFX_MSGMAP));
            created->pBaseMap = baseMap;
            created->lpEntries = (AFX_MSGMAP_ENTRY*)@new((uint)((entries.Length + 1) * sizeof(AFX_MSGMAP_ENTRY)));
            entries.CopyTo(new Span<AFX_MSGMAP_ENTRY>(created->lpEntries, entries.Length));
            MessageMaps[name] = map = (nint)created;
        }
        return (AFX_MSGMAP*)map;
    }

    /// <summary>CDialog's own map: IDOK and IDCANCEL.</summary>
    internal static unsafe AFX_MSGMAP* DialogMap() =>
        MessageMap("CDialog", null, Command<CDialog>(1, &DialogOnOK), Command<CDialog>(2, &DialogOnCancel));

    static unsafe AFX_MSGMAP_ENTRY Entry(uint message, void* handler) => new() { nMessage = message, pfn = handler };

    internal static unsafe AFX_MSGMAP_ENTRY Command<T>(uint id, delegate*<T*, void> handler, uint code = 0, uint lastId = 0) where T : unmanaged =>
        new() { nMessage = 273, nCode = code, nID = id, nLastID = Math.Max(id, lastId), pfn = handler };

    internal static unsafe AFX_MSGMAP_ENTRY OnSize<T>(delegate*<T*, uint, int, int, void> handler) where T : unmanaged => Entry(5, handler);

    internal static unsafe AFX_MSGMAP_ENTRY OnGetMinMaxInfo<T>(delegate*<T*, tagMINMAXINFO*, void> handler) where T : unmanaged => Entry(36, handler);

    internal static unsafe AFX_MSGMAP_ENTRY OnEndSession<T>(delegate*<T*, int, void> handler) where T : unmanaged => Entry(22, handler);

    internal static unsafe AFX_MSGMAP_ENTRY OnTimer<T>(delegate*<T*, uint, void> handler) where T : unmanaged => Entry(275, handler);

    internal static unsafe AFX_MSGMAP_ENTRY OnClose<T>(delegate*<T*, void> handler) where T : unmanaged => Entry(16, handler);

    internal static unsafe AFX_MSGMAP_ENTRY OnDestroy<T>(delegate*<T*, void> handler) where T : unmanaged => Entry(2, handler);

    internal static unsafe AFX_MSGMAP_ENTRY OnQueryDragIcon<T>(delegate*<T*, HICON__*> handler) where T : unmanaged => Entry(55, handler);

    static unsafe AFX_MSGMAP_ENTRY* FindEntry(void* instance, uint message, uint wParam)
    {
        var getMap = Table(instance)->GetMessageMap;
        for (var map = getMap != null ? getMap(instance) : DialogMap(); map != null; map = map->pBaseMap)
        {
            for (var entry = map->lpEntries; entry->nMessage != 0; entry++)
            {
                if (entry->nMessage == message && (message != 273
                    || entry->nCode == wParam >> 16 && entry->nID <= (wParam & 65535) && (wParam & 65535) <= entry->nLastID))
                {
                    return entry;
                }
            }
        }
        return null;
    }

    /// <summary>Sends a message to an object through its message map; what no entry takes goes to WindowDefault.</summary>
    internal static unsafe nint SendMessage(void* window, uint message, uint wParam = 0, nint lParam = 0)
    {
        uint outer = currentMessage;
        currentMessage = message;
        try
        {
            var entry = FindEntry(window, message, wParam);
            if (entry == null)
            {
                WindowDefault((CWnd*)window);
                return 0;
            }
            switch (message)
            {
                case 5:
                    ((delegate*<void*, uint, int, int, void>)entry->pfn)(window, wParam, (int)(lParam & 65535), (int)(lParam >> 16));
                    break;
                case 22:
                    ((delegate*<void*, int, void>)entry->pfn)(window, (int)wParam);
                    break;
                case 36:
                    ((delegate*<void*, void*, void>)entry->pfn)(window, (void*)lParam);
                    break;
                case 55:
                    return (nint)((delegate*<void*, void*>)entry->pfn)(window);
                case 275:
                    ((delegate*<void*, uint, void>)entry->pfn)(window, wParam);
                    break;
                default:
                    ((delegate*<void*, void>)entry->pfn)(window);
                    break;
            }
            return 0;
        }
        finally
        {
            currentMessage = outer;
        }
    }

    /// <summary>CWnd::Default: the dialog procedure's default, which turns WM_CLOSE into IDCANCEL.</summary>
    internal static unsafe void WndDefault(CWnd* window)
    {
        // Only WM_CLOSE gets a default here, and every other message does nothing, whereas
        // CWnd::Default hands the message to the window's default procedure.
        if (currentMessage == 16)
        {
            SendMessage(window, 273, 2);
        }
    }

    /// <summary>Gives the dialog a window and sends it WM_INITDIALOG.</summary>
    internal static unsafe int OpenDialog(void* dialog, int parent)
    {
        var window = CreateWindow(parent, 0);
        window.Object = (int)dialog;
        ((int*)dialog)[8] = window.Handle;
        var onInitDialog = Table(dialog)->OnInitDialog;
        return onInitDialog != null ? onInitDialog(dialog) : DialogOnInitDialog((CDialog*)dialog);
    }

    internal static unsafe int DoModal(void* dialog)
    {
        OpenDialog(dialog, DialogPreModal((CDialog*)dialog));
        int result = RunDialog(dialog);
        DialogPostModal((CDialog*)dialog);
        return result;
    }

    /// <summary>Reads the user's actions, one a line, until the dialog ends (end of input closes it), then destroys it.</summary>
    internal static unsafe int RunDialog(void* dialog)
    {
        var window = FromObject(dialog);
        int outer = activeWindow;
        activeWindow = window.Handle;
        while (!window.Ended)
        {
            string line = Console.In.ReadLine();
            if (line == null)
            {
                SendMessage(dialog, 16);
                break;
            }
            string[] word = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            int number = word.Length > 1 && int.TryParse(word[1], out int parsed) ? parsed : 0;
            int second = word.Length > 2 && int.TryParse(word[2], out parsed) ? parsed : 0;
            string command = word.Length > 0 ? word[0] : "";
            var child = command is "text" or "check" or "select" ? Child(window, number) : null;
            switch (command)
            {
                case "text":
                    child.Text = word.Length > 2 ? word[2] : "";
                    break;
                case "check":
                    foreach (var other in Windows)
                    {
                        if (second != 0 && child.RadioGroup != 0 && other?.Parent == window.Handle && other.RadioGroup == child.RadioGroup)
                        {
                            other.Check = 0;
                        }
                    }
                    child.Check = second;
                    SendMessage(dialog, 273, (uint)number);
                    break;
                case "select":
                    child.Selection = child.Items == null || second < child.Items.Count ? second : -1;
                    SendMessage(dialog, 273, (uint)number | 1u << 16);
                    break;
                case "click":
                    SendMessage(dialog, 273, (uint)number);
                    break;
                case "size":
                    Resize(dialog, number, second);
                    break;
                case "timer":
                    SendMessage(dialog, 275, (uint)number);
                    break;
                case "close":
                    SendMessage(dialog, 16);
                    break;
                case "endsession":
                    SendMessage(dialog, 22, 1);
                    break;
                case "pulses":
                    GeigerPulses += number;
                    break;
                case "show":
                    ShowChildren(window);
                    break;
                default:
                    Console.WriteLine($"unknown input: {line}");
                    break;
            }
        }
        SendMessage(dialog, 2);
        foreach (var w in Windows)
        {
            if (w == window || w?.Parent == window.Handle)
            {
                w.Destroyed = true;
            }
        }
        ((int*)dialog)[8] = 0;
        activeWindow = outer;
        return window.Result;
    }

    /// <summary>WM_GETMINMAXINFO first, the size clamped to its track sizes, then WM_SIZE.</summary>
    static unsafe void Resize(void* dialog, int width, int height)
    {
        int* info = stackalloc int[10];
        new Span<int>(info, 10).Clear();
        // The minimum track size starts at 0 and the maximum at 65535 in both directions, while
        // Windows fills these from the screen and system metrics before sending WM_GETMINMAXINFO.
        info[8] = info[9] = 65535;
        SendMessage(dialog, 36, 0, (nint)info);
        var window = FromObject(dialog);
        window.Width = Math.Clamp(width, info[6], info[8]);
        window.Height = Math.Clamp(height, info[7], info[9]);
        Console.WriteLine($"size {window.Width} {window.Height}");
        SendMessage(dialog, 5, 0, window.Width | (nint)window.Height << 16);
    }

    internal static unsafe void DialogOnOK(CDialog* dialog)
    {
        if (WndUpdateData((CWnd*)dialog, 1) != 0)
        {
            EndDialog(FromObject(dialog), 1);
        }
    }

    /// <summary>CDialog::OnCancel.</summary>
    internal static unsafe void DialogOnCancel(CDialog* dialog) => EndDialog(FromObject(dialog), 2);

    /// <summary>CDialog::OnInitDialog.</summary>
    internal static unsafe int DialogOnInitDialog(CDialog* dialog)
    {
        WndUpdateData((CWnd*)dialog, 0);
        return 1;
    }

    /// <summary>CDialog::PreModal: the owner window, disabled while the dialog runs.</summary>
    internal static unsafe int DialogPreModal(CDialog* dialog)
    {
        var owner = FromHandle(activeWindow);
        if (owner != null)
        {
            owner.Enabled = false;
        }
        return activeWindow;
    }

    /// <summary>CDialog::PostModal: the owner is enabled again.</summary>
    internal static unsafe void DialogPostModal(CDialog* dialog)
    {
        var owner = FromHandle(activeWindow);
        if (owner != null)
        {
            owner.Enabled = true;
        }
    }

    /// <summary>CDialog::Create: a modeless dialog.</summary>
    internal static unsafe int DialogCreate(CDialog* dialog, ushort template, CWnd* parent)
    {
        // The template id is ignored and no dialog resource is loaded, unlike CDialog::Create,
        // which builds the controls from it.
        OpenDialog(dialog, parent == null ? 0 : ((int*)parent)[8]);
        return 1;
    }

    /// <summary>CWnd::OnEndSession.</summary>
    internal static unsafe void DialogOnEndSession(CDialog* dialog, int ending) => WndDefault((CWnd*)dialog);

    /// <summary>CDialogEx::OnDestroy.</summary>
    internal static unsafe void DialogExOnDestroy(CDialogEx* dialog) => WndDefault((CWnd*)dialog);

    /// <summary>CWnd::EnableWindow.</summary>
    internal static unsafe int cnu(CWnd* window, int enable) => EnableWindow(((int*)window)[8], enable);

    /// <summary>CWnd::GetDlgItem: a temporary CWnd for the child, or null while the dialog has no window.</summary>
    internal static unsafe CWnd* WndGetDlgItem(CWnd* window, int id)
    {
        var dialog = FromObject(window);
        if (dialog == null)
        {
            return null;
        }
        var child = Child(dialog, id);
        if (child.Object == 0)
        {
            child.Object = (int)@new(128);
            ((int*)child.Object)[8] = child.Handle;
        }
        return (CWnd*)child.Object;
    }

    /// <summary>CWnd::MoveWindow.</summary>
    internal static unsafe void WndMoveWindow(CWnd* window, int x, int y, int width, int height, int repaint)
    {
        // The repaint flag is ignored.
        var moved = FromObject(window);
        (moved.X, moved.Y, moved.Width, moved.Height) = (x, y, width, height);
        Console.WriteLine($"move {moved.Id} {x} {y} {width} {height}");
    }

    /// <summary>~CListBox: its window is destroyed.</summary>
    internal static unsafe void DestructListBox(CListBox* listBox)
    {
        var window = FromObject(listBox);
        if (window != null)
        {
            window.Destroyed = true;
            ((int*)listBox)[8] = 0;
        }
    }

    static readonly Dictionary<string, nint> RuntimeClasses = new();

    static unsafe CRuntimeClass* RuntimeClass(string name, int size)
    {
        if (!RuntimeClasses.TryGetValue(name, out nint runtimeClass))
        {
            var created = (int*)@new(24);
            var chars = (byte*)@new((uint)name.Length + 1);
            Encoding.ASCII.GetBytes(name, new Span<byte>(chars, name.Length));
            created[0] = (int)chars;
            created[1] = size;
            created[2] = 65535;
            RuntimeClasses[name] = runtimeClass = (nint)created;
        }
        return (CRuntimeClass*)runtimeClass;
    }

    internal static unsafe CRuntimeClass* DialogExGetThisClass() => RuntimeClass("CDialogEx", 208);

    internal static unsafe CRuntimeClass* CommonDialogGetThisClass() => RuntimeClass("CCommonDialog", 208);

    /// <summary>CWnd::UpdateData through the object's DoDataExchange; 0 when an exchange or a check failed.</summary>
    internal static unsafe int WndUpdateData(CWnd* window, int save)
    {
        var exchange = new CDataExchange { m_bSaveAndValidate = save, m_pDlgWnd = (int)window };
        try
        {
            Table(window)->DoDataExchange(window, &exchange);
            return 1;
        }
        catch (CUserException)
        {
            return 0;
        }
    }

    static unsafe Window Control(CDataExchange* exchange, int id) => Child(FromHandle(((int*)exchange->m_pDlgWnd)[8]), id);

    static void Fail(string message)
    {
        AfxMessageBox(message);
        // Only shows the message and throws; MFC's CDataExchange::Fail also puts the focus back on
        // the control that failed.
        throw new CUserException();
    }

    static void ShowText(Window control, string text)
    {
        control.Text = text;
        Console.WriteLine($"text {control.Id} {text}");
    }

    static string Format(double value) => value.ToString("G15", CultureInfo.InvariantCulture);

    internal static unsafe void DDX_Control(CDataExchange* exchange, int id, CWnd* control)
    {
        if (((int*)control)[8] == 0)
        {
            var child = Control(exchange, id);
            child.Object = (int)control;
            ((int*)control)[8] = child.Handle;
        }
    }

    internal static unsafe void DDX_Text(CDataExchange* exchange, int id, ATL.CStringT* value)
    {
        if (exchange->m_bSaveAndValidate != 0)
        {
            SetCString(value, Control(exchange, id).Text);
        }
        else
        {
            ShowText(Control(exchange, id), CStringText(value));
        }
    }

    internal static unsafe void DDX_Text(CDataExchange* exchange, int id, int* value)
    {
        if (exchange->m_bSaveAndValidate == 0)
        {
            ShowText(Control(exchange, id), value->ToString(CultureInfo.InvariantCulture));
        }
        else if (int.TryParse(Control(exchange, id).Text.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int number))
        {
            *value = number;
        }
        else
        {
            Fail("Enter an integer.");
        }
    }

    internal static unsafe void DDX_Text(CDataExchange* exchange, int id, double* value)
    {
        if (exchange->m_bSaveAndValidate == 0)
        {
            ShowText(Control(exchange, id), Format(*value));
        }
        else if (double.TryParse(Control(exchange, id).Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
        {
            *value = number;
        }
        else
        {
            Fail("Enter a number.");
        }
    }

    internal static unsafe void DDV_MinMaxDouble(CDataExchange* exchange, double* value, double min, double max)
    {
        if (exchange->m_bSaveAndValidate != 0 && (*value < min || *value > max))
        {
            Fail($"Enter a number between {Format(min)} and {Format(max)}.");
        }
    }

    internal static unsafe void DDV_MinMaxInt(CDataExchange* exchange, int value, int min, int max)
    {
        if (exchange->m_bSaveAndValidate != 0 && (value < min || value > max))
        {
            Fail($"Enter an integer between {min} and {max}.");
        }
    }

    internal static unsafe void DDX_Check(CDataExchange* exchange, int id, int* value)
    {
        var control = Control(exchange, id);
        if (exchange->m_bSaveAndValidate != 0)
        {
            *value = control.Check;
        }
        else
        {
            control.Check = *value;
        }
    }

    /// <summary>The group is the buttons from the first id on; without the dialog templates, each group holds two.</summary>
    internal static unsafe void DDX_Radio(CDataExchange* exchange, int id, int* value)
    {
        if (exchange->m_bSaveAndValidate != 0)
        {
            *value = -1;
        }
        for (int index = 0; index < RadioGroupSize; index++)
        {
            var button = Control(exchange, id + index);
            button.RadioGroup = id;
            if (exchange->m_bSaveAndValidate == 0)
            {
                button.Check = *value == index ? 1 : 0;
            }
            else if (button.Check != 0 && *value == -1)
            {
                *value = index;
            }
        }
    }

    internal static unsafe void DDX_CBIndex(CDataExchange* exchange, int id, int* value)
    {
        var control = Control(exchange, id);
        if (exchange->m_bSaveAndValidate != 0)
        {
            *value = control.Selection;
        }
        else
        {
            control.Selection = *value;
        }
    }

    /// <summary>The picker shows the CTime (seconds since 1970, UTC); a text it cannot read keeps the time.</summary>
    internal static unsafe void DDX_DateTimeCtrl(CDataExchange* exchange, int id, ATL.CTime* value)
    {
        const string format = "yyyy-MM-dd HH:mm:ss";
        if (exchange->m_bSaveAndValidate == 0)
        {
            ShowText(Control(exchange, id), DateTimeOffset.FromUnixTimeSeconds(*(long*)value).ToString(format, CultureInfo.InvariantCulture));
        }
        else if (DateTimeOffset.TryParseExact(Control(exchange, id).Text, format, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var time))
        {
            *(long*)value = time.ToUnixTimeSeconds();
        }
    }

    internal static unsafe string CStringText(ATL.CStringT* text) => *(int*)text == 0 ? "" : new string((char*)*(int*)text);

    internal static unsafe void SetCString(ATL.CStringT* target, string text)
    {
        DestructCString(target);
        if (text.Length > 0)
        {
            var chars = (char*)@new((uint)(2 * text.Length + 2));
            text.CopyTo(new Span<char>(chars, text.Length));
            *(int*)target = (int)chars;
        }
    }

    /// <summary>CString::operator=.</summary>
    internal static unsafe ATL.CStringT* AssignCString(ATL.CStringT* target, ATL.CStringT* source)
    {
        if (target != source)
        {
            // Copies the characters into a new buffer, while ATL's CString shares the source's
            // reference-counted buffer where it can.
            SetCString(target, CStringText(source));
        }
        return target;
    }

    /// <summary>~CString.</summary>
    internal static unsafe void DestructCString(ATL.CStringT* text)
    {
        // Frees the buffer at once, whereas an ATL CString drops one reference and frees the data
        // only when the count reaches zero.
        delete((void*)*(int*)text);
        *(int*)text = 0;
    }

    /// <summary>A CArchive over a file (bit 0 of the mode at 24 set = loading), or null when the file cannot be opened.</summary>
    internal static unsafe CArchive* ArchiveOpen(string path, bool load)
    {
        FileStream file;
        try
        {
            file = new FileStream(path, load ? FileMode.Open : FileMode.Create, load ? FileAccess.Read : FileAccess.Write);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            return null;
        }
        var archive = (int*)@new(28);
        archive[0] = ArchiveFiles.Count;
        archive[6] = load ? 1 : 0;
        ArchiveFiles.Add(file);
        return (CArchive*)archive;
    }

    internal static unsafe void ArchiveClose(CArchive* archive)
    {
        var file = ArchiveFiles[*(int*)archive];
        ArchiveFiles[*(int*)archive] = null;
        if ((((int*)archive)[6] & 1) == 0)
        {
            // Closing a written archive also prints the file's name and size, which
            // CArchive::Close does not.
            Console.WriteLine($"wrote {Path.GetFileName(file.Name)} ({file.Length} bytes)");
        }
        file.Dispose();
        delete(archive);
    }

    internal static unsafe void ArchiveWrite(CArchive* archive, void* data, uint size) =>
        ArchiveFiles[*(int*)archive].Write(new ReadOnlySpan<byte>(data, (int)size));

    internal static unsafe void ArchiveRead(CArchive* archive, void* data, uint size) =>
        ArchiveFiles[*(int*)archive].ReadExactly(new Span<byte>(data, (int)size));

    /// <summary>CArchive::WriteCount: a WORD, or 0xFFFF and a DWORD.</summary>
    internal static unsafe void ArchiveWriteCount(CArchive* archive, uint count)
    {
        ushort word = (ushort)Math.Min(count, 65535);
        ArchiveWrite(archive, &word, 2);
        if (word == 65535)
        {
            ArchiveWrite(archive, &count, 4);
        }
    }

    /// <summary>CArchive::ReadCount.</summary>
    internal static unsafe uint ArchiveReadCount(CArchive* archive)
    {
        ushort word;
        ArchiveRead(archive, &word, 2);
        uint count = word;
        if (word == 65535)
        {
            ArchiveRead(archive, &count, 4);
        }
        return count;
    }

    /// <summary>A CString as MFC stores it: 0xFF 0xFFFE for UTF-16, then the length (a byte, or 0xFF and a WORD), then the characters.</summary>
    internal static unsafe void ArchiveWriteString(CArchive* archive, ATL.CStringT* text)
    {
        string chars = CStringText(text);
        byte* header = stackalloc byte[] { 255, 254, 255, (byte)Math.Min(chars.Length, 255), (byte)chars.Length, (byte)(chars.Length >> 8) };
        ArchiveWrite(archive, header, chars.Length < 255 ? 4u : 6u);
        fixed (char* data = chars)
        {
            ArchiveWrite(archive, data, (uint)(2 * chars.Length));
        }
    }

    static unsafe int ArchiveReadLength(CArchive* archive)
    {
        byte length = 0;
        ArchiveRead(archive, &length, 1);
        if (length < 255)
        {
            return length;
        }
        ushort word;
        ArchiveRead(archive, &word, 2);
        return word == 65534 ? -1 : word;
    }

    internal static unsafe void ArchiveReadString(CArchive* archive, ATL.CStringT* text)
    {
        int length = ArchiveReadLength(archive);
        bool wide = length == -1;
        if (wide)
        {
            length = ArchiveReadLength(archive);
        }
        var data = new byte[wide ? 2 * length : length];
        fixed (byte* bytes = data)
        {
            ArchiveRead(archive, bytes, (uint)data.Length);
        }
        SetCString(text, wide ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data));
    }

    /// <summary>CArray::SetSize (data 4, size 8, max 12, grow-by 16): growing copies through copy, dropped elements go through destroy.</summary>
    static unsafe void ResizeArray(int* array, int newSize, int growBy, int elementSize,
        delegate*<void*, uint, void*, uint, int> copy, delegate*<CUserAddress*, void> destroy)
    {
        if (growBy >= 0)
        {
            array[4] = growBy;
        }
        if (newSize > array[3])
        {
            int max = Math.Max(newSize, array[3] + (array[4] != 0 ? array[4] : Math.Clamp(array[2] / 8, 4, 1024)));
            var data = @new((uint)(max * elementSize));
            if (data == null)
            {
                AfxThrowMemoryException();
            }
            copy(data, (uint)(max * elementSize), (void*)array[1], (uint)(array[2] * elementSize));
            delete((void*)array[1]);
            array[1] = (int)data;
            array[3] = max;
        }
        for (int index = newSize; index < array[2] && destroy != null; index++)
        {
            destroy((CUserAddress*)(array[1] + index * elementSize));
        }
        if (newSize > array[2])
        {
            new Span<byte>((byte*)array[1] + array[2] * elementSize, (newSize - array[2]) * elementSize).Clear();
        }
        array[2] = newSize;
    }

    internal static unsafe void ArraySetSize(CArray<CUserAddress>* array, int newSize, int growBy) =>
        ResizeArray((int*)array, newSize, growBy, 20, &MemcpySafe, &CameraMonitor.Module1.DestroyUserAddress);

    internal static unsafe void ArraySetSize(CArray<CGeigerRecord>* array, int newSize, int growBy) =>
        ResizeArray((int*)array, newSize, growBy, 16, &GeigerMemcpySafe, null);

    /// <summary>CArray&lt;CUserAddress&gt;::RemoveAt.</summary>
    internal static unsafe void ArrayRemoveAt(CArray<CUserAddress>* array, int index, int count)
    {
        int* fields = (int*)array;
        byte* data = (byte*)fields[1];
        for (int removed = index; removed < index + count; removed++)
        {
            CameraMonitor.Module1.DestroyUserAddress((CUserAddress*)(data + 20 * removed));
        }
        memmove(data + 20 * index, data + 20 * (index + count), (uint)(20 * (fields[2] - index - count)));
        fields[2] -= count;
    }

    static unsafe void ArrayFree(int* array)
    {
        delete((void*)array[1]);
        array[1] = array[2] = array[3] = 0;
    }

    internal static unsafe void DestructArray(CArray<CGeigerRecord>* array) => ArrayFree((int*)array);

    internal static unsafe void DestructArray(CArray<COwlRecord>* array) => ArrayFree((int*)array);

    /// <summary>CPlex::FreeDataChain: each block holds the next one's address at 0.</summary>
    internal static unsafe void PlexFreeDataChain(int blocks)
    {
        while (blocks != 0)
        {
            int next = *(int*)blocks;
            delete((void*)blocks);
            blocks = next;
        }
    }

    /// <summary>CWinApp::LoadIcon: a handle into the table of loaded icons.</summary>
    internal static int LoadIcon(int resource)
    {
        Icons.Add(resource);
        // No resource is read; the handle is the icon's place in the list, counting from 1, so two
        // loads of the same id give two handles, unlike LoadIcon, which returns the same handle
        // for the same resource.
        return Icons.Count;
    }
}
