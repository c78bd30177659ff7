/*
 * Tests for the top-level windows, opened through Module1.Main by class name or through their
 * factory and driven by scripted events via Session.Run. The Geiger and address tests run in a new
 * folder from Session.InTempFolder, so their data files start absent and carry over only between
 * runs inside one test. The checks cover the folder picker, Geiger data added up across runs,
 * storage of the address list, the owl window's layout and timers, the camera window's open and
 * close sequence, and the value history.
 */
using System;
using System.IO;
using Xunit;
using static Session;

public unsafe class WindowTests
{
    [Fact]
    public void FolderPickerOpensAtTheFolderBeepsOnAMissingOneAndReturnsTheChoice()
    {
        // The trailing slash is trimmed so the path matches the folder the picker prints.
        string folder = Path.GetTempPath().TrimEnd('/');
        string missing = Path.Combine(folder, Guid.NewGuid().ToString());
        // OK on a missing folder beeps and keeps the picker open. OK on an existing folder returns
        // 1 with that path.
        Assert.Equal($"folder {folder}\nbeep\nbeep\nresult 1 {folder}\n",
            Run($"text {missing}\nclick 1\nclick 1\ntext {folder}\nclick 1\n", () => Module1.Main(new[] { "CFolderDialog", folder })));
        // Cancel returns 2 with an empty path, and a missing start folder returns the current
        // directory.
        Assert.Equal($"folder {folder}\nresult 2 \n", Run("click 2\n", () => Module1.Main(new[] { "CFolderDialog", folder })));
        Assert.Equal($"result 1 {Environment.CurrentDirectory}\n", Run("click 1\n", () => Module1.Main(new[] { "CFolderDialog", missing })));
    }

    [Fact]
    public void GeigerTicksAreRecordedStoredAndGoOnInTheNextRun() => InTempFolder(() =>
    {
        // Three ticks record 5, 0 and 7 and write 50 bytes. The next run adds a tick of 2 and
        // writes 66 bytes, so each tick adds 16 bytes and byte 0 ends at 4.
        string output = Run("pulses 5\ntimer 26\ntimer 26\npulses 7\ntimer 27\nsize 100 100\nclose\n", () => Module1.Main(new[] { "CGeigerDlg" }));
        Assert.Contains("redraw\nredraw\nredraw\nwrote geiger.dat (50 bytes)\nsize 320 240\nend 2\nkill timer 26\nkill timer 27\nwrote geiger.dat", output);
        output = Run("pulses 2\ntimer 26\nendsession\n", () => Module1.Main(new[] { "CGeigerDlg" }));
        Assert.StartsWith("redraw\nwrote geiger.dat (66 bytes)\n", output);
        byte[] stored = File.ReadAllBytes("geiger.dat");
        Assert.Equal((4, 5, 0, 7, 2), (stored[0], stored[10], stored[26], stored[42], stored[58]));
        File.Delete("geiger.dat");
        // With a folder in place of the file, no write is reported, yet the window still ends with
        // 2 and kills both timers.
        Directory.CreateDirectory("geiger.dat");
        Assert.EndsWith("end 2\nkill timer 26\nkill timer 27\nDoModal 2\n", Run("timer 27\nclose\n", () => Module1.Main(new[] { "CGeigerDlg" })));
    });

    [Fact]
    public void AddressListIsStoredOnOkAndLoadedWhenNoneAreGiven() => InTempFolder(() =>
    {
        // Removing the second of three addresses and clicking OK writes 94 bytes. A run given no
        // addresses loads the other two, and cancelling it writes nothing.
        string output = Run("select 1003 1\nclick 1055\nclick 1\n",
            () => Module1.Main(new[] { "CDlgSetting", "a@example.org", "b@example.org", "c@example.org" }));
        Assert.EndsWith("end 1\nwrote address.dat (94 bytes)\nDoModal 1\n", output);
        output = Run("select 1003 0\nclick 1055\nclick 2\n", () => Module1.Main(new[] { "CDlgSetting" }));
        Assert.Contains("list 1003 cleared\nlist 1003 add a@example.org\nlist 1003 add c@example.org\nlist 1003 cleared\nlist 1003 add c@example.org\n", output);
        Assert.DoesNotContain("wrote", output);
        Assert.Equal(94, new FileInfo("address.dat").Length);
        var dialog = CameraMonitor.Module1.NewSetting(new[] { "a@example.org" });
        var first = (CUserAddress*)Int(dialog, 216);
        *(int*)((byte*)first + 8) = 1;
        var copy = (CUserAddress*)Module1.@new(20);
        Module1.CopyUserAddress(copy, first);
        Assert.Equal(("a@example.org", 1), (Text(copy, 0), Int(copy, 8)));
    });

    [Fact]
    public void OwlWindowLaysOutAndStopsItsTimers()
    {
        // At 800×600 the four controls are placed, and 10×10 is clamped to 320×240. Ending the
        // session and then closing each kill timers 38 and 39.
        string output = Run("size 800 600\nsize 10 10\nendsession\nclose\n", () => Module1.Main(new[] { "COwlDlg" }));
        Assert.Contains("size 800 600\nmove 1022 12 12 484 28\nmove 1009 544 12 242 28\nmove 1062 52 52 368 518\nmove 1046 420 52 368 518\nredraw erase\n", output);
        Assert.Contains("size 320 240\n", output);
        Assert.Contains("kill timer 38\nkill timer 39\nend 2\nkill timer 38\nkill timer 39\n", output);
    }

    [Fact]
    public void CameraWindowShowsItsPropertyPageAndFreesEverythingOnClose()
    {
        var dialog = CameraMonitor.Module1.NewCameraDlg();
        string output = Run("click 1021\nsize 10 10\nclose\n", () =>
        {
            // CreateDialog opens camera 0 and fills byte 252 before the dialog runs. Closing stops
            // and closes the camera and frees all four blocks at bytes 240 to 252.
            CameraMonitor.Module1.CreateDialog((CDialog*)dialog, 0, null);
            Assert.Contains(0, Module1.OpenCameras);
            Assert.True(Module1.LiveBlocks.ContainsKey(Int(dialog, 252)));
            Module1.RunDialog(dialog);
        });
        Assert.Equal("camera 0 open 320x240 at 30 fps\nproperty page of camera 0\nsize 320 240\nend 2\ncamera 0 stopped\ncamera 0 closed\n", output);
        Assert.DoesNotContain(0, Module1.OpenCameras);
        for (int offset = 240; offset < 256; offset += 4)
        {
            Assert.False(Module1.LiveBlocks.ContainsKey(Int(dialog, offset)));
        }
        int camera = 0;
        Assert.Equal(1u, CameraMonitor.Module1.ewc_PropertyPage_th(&camera));
    }

    [Fact]
    public void HistoryKeepsTheNewestThirtyValuesNewestFirst()
    {
        var dialog = CameraMonitor.Module1.NewCameraDlg();
        // 31 values overflow a history of 30, so the doubles from byte 288 run 31 down to 2 and
        // value 1 is dropped.
        for (int value = 1; value <= 31; value++)
        {
            CameraMonitor.Module1.AddHistoryValue(dialog, value);
        }
        for (int index = 0; index < 30; index++)
        {
            Assert.Equal(31 - index, Double(dialog, 288 + 8 * index));
        }
    }
}
