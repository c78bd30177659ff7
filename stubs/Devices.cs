// Stand-ins for the shell's folder browser, the camera library (ewclib over DirectShow) with a
// camera that only reports what it is asked to do, and the Geiger counter, which counts the pulses
// that the input line `pulses N` gives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal partial class Module1
{
    internal static readonly List<nint> BrowseCallbacks = new() { 0 };
    internal static readonly HashSet<int> OpenCameras = new();
    internal static int GeigerPulses;
    internal static _GUID ewc_type, ewc_device_type, GUID_NULL;
    internal static _GUID MEDIASUBTYPE_RGB32 = new() { Data1 = 0xE436EB7E, Data2 = 0x524F, Data3 = 0x11CE, Data4 = 0x70A70BAF2000539F };

    /// <summary>BROWSEINFO's 4-byte callback slot holds the index this returns.</summary>
    internal static unsafe int RegisterBrowseCallback(delegate*<int, uint, int, int, int> callback)
    {
        if (!BrowseCallbacks.Contains((nint)callback))
        {
            BrowseCallbacks.Add((nint)callback);
        }
        return BrowseCallbacks.IndexOf((nint)callback);
    }

    /// <summary>
    /// BROWSEINFO: owner 0, title 12, flags 16, callback 20, lParam 24. Reads `text PATH` (the edit
    /// box), `click 1` (OK) and `click 2` (Cancel); a typed folder that does not exist goes to the
    /// callback as BFFM_VALIDATEFAILEDW, and the browser stays open while it answers 1.
    /// </summary>
    internal static unsafe _ITEMIDLIST* SHBrowseForFolderW(_browseinfoW* info)
    {
        int* fields = (int*)info;
        var browser = CreateWindow(fields[0], 0);
        browser.Text = Directory.GetCurrentDirectory();
        var callback = (delegate*<int, uint, int, int, int>)BrowseCallbacks[fields[5]];
        if (callback != null)
        {
            callback(browser.Handle, 1, 0, fields[6]);
        }
        string typed = null, chosen = null;
        for (string line; chosen == null && (line = Console.In.ReadLine()) != null && line != "click 2";)
        {
            if (line.StartsWith("text "))
            {
                typed = line.Substring(5);
            }
            else if (line == "click 1" && (typed == null || Directory.Exists(typed)))
            {
                chosen = Path.GetFullPath(typed ?? browser.Text);
            }
            else if (line == "click 1" && (fields[4] & 32) != 0 && callback != null)
            {
                fixed (char* path = typed)
                {
                    var copy = SysAllocString(path);
                    int stayOpen = callback(browser.Handle, 4, (int)copy, fields[6]);
                    SysFreeString((uint)copy);
                    if (stayOpen == 0)
                    {
                        break;
                    }
                }
            }
        }
        browser.Destroyed = true;
        if (chosen == null)
        {
            return null;
        }
        fixed (char* path = chosen)
        {
            return (_ITEMIDLIST*)SysAllocString(path);
        }
    }

    internal static unsafe int SHGetPathFromIDListW(_ITEMIDLIST* item, char* path)
    {
        string folder = item == null ? "" : new string((char*)item);
        if (folder.Length == 0 || folder.Length >= 260)
        {
            return 0;
        }
        folder.CopyTo(new Span<char>(path, 260));
        path[folder.Length] = '\0';
        return 1;
    }

    internal static int EWC_Open(int camera, int width, int height, double framesPerSecond)
    {
        if (!OpenCameras.Add(camera))
        {
            return 1;
        }
        Console.WriteLine($"camera {camera} open {width}x{height} at {framesPerSecond} fps");
        return 0;
    }

    internal static int EWC_Stop(int camera)
    {
        if (!OpenCameras.Contains(camera))
        {
            return 1;
        }
        Console.WriteLine($"camera {camera} stopped");
        return 0;
    }

    internal static int EWC_Close(int camera)
    {
        if (!OpenCameras.Remove(camera))
        {
            return 1;
        }
        Console.WriteLine($"camera {camera} closed");
        return 0;
    }

    /// <summary>Shows the property page on a thread of its own; the stand-in's page closes at once, so the thread is awaited.</summary>
    internal static unsafe int EWC_PropertyPage(int camera)
    {
        var argument = (int*)@new(4);
        *argument = camera;
        var thread = new Thread(() => CameraMonitor.Module1.ewc_PropertyPage_th(argument));
        thread.Start();
        thread.Join();
        delete(argument);
        return 0;
    }

    internal static int EWC_PropertyPage1(int camera)
    {
        if (!OpenCameras.Contains(camera))
        {
            return 1;
        }
        Console.WriteLine($"property page of camera {camera}");
        return 0;
    }

    /// <summary>Reading the counter returns the pulses counted since the last read and clears them.</summary>
    internal static int GeigerCounterRead() => Interlocked.Exchange(ref GeigerPulses, 0);
}
