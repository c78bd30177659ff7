// Stand-in for Win32's windows: a table of windows (an HWND is its index), the calls the program
// makes on them, and one printed line for each visible effect.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class Window
{
    public int Handle, Parent, Id, Object, Check, Selection = -1, RadioGroup, Result, X, Y, Width, Height;
    public bool Enabled = true, Ended, Destroyed;
    public string Text = "";
    public List<string> Items;
}

internal partial class Module1
{
    internal static readonly List<Window> Windows = new() { null };

    internal static Window CreateWindow(int parent, int id)
    {
        var window = new Window { Handle = Windows.Count, Parent = parent, Id = id };
        Windows.Add(window);
        return window;
    }

    internal static Window FromHandle(int handle) => handle > 0 && handle < Windows.Count ? Windows[handle] : null;

    internal static unsafe Window FromObject(void* window) => FromHandle(((int*)window)[8]);

    /// <summary>A dialog's child control, created on first use.</summary>
    internal static Window Child(int dialog, int id) =>
        Windows.FirstOrDefault(w => w != null && w.Parent == dialog && w.Id == id && !w.Destroyed) ?? CreateWindow(dialog, id);

    internal static Window Child(Window dialog, int id) => Child(dialog.Handle, id);

    internal static int EnableWindow(int handle, int enable)
    {
        var window = FromHandle(handle);
        if (window == null)
        {
            return 0;
        }
        bool wasDisabled = !window.Enabled;
        if (window.Enabled != (enable != 0))
        {
            window.Enabled = enable != 0;
            Console.WriteLine($"{(enable != 0 ? "enable" : "disable")} {window.Id}");
        }
        return wasDisabled ? 1 : 0;
    }

    internal static int KillTimer(int handle, uint timer)
    {
        Console.WriteLine($"kill timer {timer}");
        // Any existing window counts as success whatever the timer id, whereas Win32's KillTimer
        // fails for a timer that was never set.
        return FromHandle(handle) != null ? 1 : 0;
    }

    internal static unsafe int InvalidateRect(int handle, void* rect, int erase)
    {
        // The handle and rectangle are ignored and the call always succeeds, whereas Win32
        // invalidates only the given area of the given window.
        Console.WriteLine(erase != 0 ? "redraw erase" : "redraw");
        return 1;
    }

    internal static int MessageBeep(uint type)
    {
        Console.WriteLine("beep");
        return 1;
    }

    internal static int AfxMessageBox(string text)
    {
        Console.WriteLine($"message box: {text}");
        // This always returns 1 (IDOK) without showing anything, whereas MFC waits and returns the
        // button the user picks.
        return 1;
    }

    /// <summary>The list-box messages: LB_ADDSTRING, LB_RESETCONTENT, LB_GETCURSEL.</summary>
    internal static unsafe int SendMessageW(int handle, uint message, uint wParam, int lParam)
    {
        var list = FromHandle(handle);
        if (list == null)
        {
            return 0;
        }
        switch (message)
        {
            case 384:
                (list.Items ??= new()).Add(new string((char*)lParam));
                Console.WriteLine($"list {list.Id} add {new string((char*)lParam)}");
                return list.Items.Count - 1;
            case 388:
                list.Items = new();
                list.Selection = -1;
                Console.WriteLine($"list {list.Id} cleared");
                return 0;
            case 392:
                return list.Selection;
        }
        return 0;
    }

    /// <summary>BFFM_SETSELECTIONW: the folder browser shows the folder (wParam 1: a path) if it exists.</summary>
    internal static unsafe int SendMessageW(int handle, uint message, uint wParam, void* lParam)
    {
        var browser = FromHandle(handle);
        if (browser == null || message != 1127 || wParam == 0 || !Directory.Exists(new string((char*)lParam)))
        {
            return 0;
        }
        browser.Text = new string((char*)lParam);
        Console.WriteLine($"folder {browser.Text}");
        return 1;
    }

    internal static void EndDialog(Window dialog, int result)
    {
        dialog.Ended = true;
        dialog.Result = result;
        Console.WriteLine($"end {result}");
    }

    internal static void ShowChildren(Window dialog)
    {
        foreach (var w in Windows.Where(w => w != null && w.Parent == dialog.Handle && !w.Destroyed))
        {
            Console.WriteLine($"{w.Id} {(w.Enabled ? "enabled" : "disabled")} \"{w.Text}\" check {w.Check} selection {w.Selection} at {w.X},{w.Y} {w.Width}x{w.Height}");
        }
    }
}
