/*
 * Tests for the main volume window and the application object. Each test drives a modal dialog
 * through Session.Run with a script of events, then checks the printed trace or fields read at
 * byte offsets. They cover layout on resize, the actions that clear the int at byte 280, check-box
 * exchange and the drag icon, the About box texts and the app's restart-manager answers.
 */
using Xunit;
using static Session;

public unsafe class MainWindowTests
{
    [Fact]
    public void ResizeLaysOutTheControlsWithinTheTrackSizes()
    {
        // 800×600 is kept and the controls are laid out for it. 100×100 and 3000×3000 are clamped,
        // so the window ends at 320×480 and 2560×1920.
        string output = Run("size 800 600\nsize 100 100\nsize 3000 3000\n", () => Module1.DoModal(Module1.NewGetVolumeDlg()));
        Assert.Contains("size 800 600\nmove 1022 8 8 520 32\n", output);
        Assert.Contains("move 1029 8 560 256 32\nmove 1031 272 560 256 32\nmove 1 536 560 256 32\nredraw erase\n", output);
        Assert.Contains("size 320 480\n", output);
        Assert.Contains("size 2560 1920\n", output);
    }

    [Fact]
    public void StopCloseAndShutdownStopMonitoring()
    {
        var stopped = Module1.NewGetVolumeDlg();
        // The int at byte 280 is 1 in a new dialog. Clicking 1031 then OK, closing, and ending the
        // session each leave it at 0.
        Assert.Equal(1, Int(stopped, 280));
        Assert.Contains("end 1", Run("click 1031\nshow\nclick 1\n", () => Module1.DoModal(stopped)));
        Assert.Equal(0, Int(stopped, 280));
        var closed = Module1.NewGetVolumeDlg();
        // Closing ends the dialog with 2, and DoModal returns that value.
        Assert.Equal("end 2\n", Run("close\n", () => Assert.Equal(2, Module1.DoModal(closed))));
        Assert.Equal(0, Int(closed, 280));
        var shutDown = Module1.NewGetVolumeDlg();
        Run("endsession\n", () => Module1.DoModal(shutDown));
        Assert.Equal(0, Int(shutDown, 280));
    }

    [Fact]
    public void CheckBoxesExchangeTheirStateAndTheDragIconIsTheWindowsIcon()
    {
        var dialog = Module1.NewGetVolumeDlg();
        Run("check 1022 1\ncheck 1035 1\nclose\n", () => Module1.DoModal(dialog));
        // Checking 1022 and 1035 sets the ints at bytes 260 and 1760 to 1, while the one at byte
        // 1744 stays 0.
        Assert.Equal(1, Int(dialog, 260));
        Assert.Equal(1, Int(dialog, 1760));
        Assert.Equal(0, Int(dialog, 1744));
        // Message 55 returns the non-zero handle stored at byte 220.
        Assert.Equal(Int(dialog, 220), (int)Module1.SendMessage(dialog, 55));
        Assert.NotEqual(0, Int(dialog, 220));
    }

    [Fact]
    public void AboutShowsItsThreeTextsAndReadsThemBack()
    {
        // Opening the About box by name with an empty script prints three empty texts and ends
        // with 2.
        Assert.Equal("text 1074 \ntext 1030 \ntext 1031 \nend 2\nDoModal 2\n", Run("", () => Module1.Main(new[] { "CAboutDlg" })));
        var dialog = Module1.NewAboutDlg();
        Run("text 1030 Version 2\nclick 1\n", () => Module1.DoModal(dialog));
        Assert.Equal("Version 2", Text(dialog, 212));
    }

    [Fact]
    public void TheAppAnswersTheRestartManagerAndHasNoMessagesOfItsOwn()
    {
        var app = Module1.NewGetVolumeApp();
        // The app's map is the one AppGetThisMessageMap returns, and its first entry has message
        // 0, so the map holds no entries of its own.
        var map = Module1.Table(app)->GetMessageMap(app);
        Assert.True(map == Module1.AppGetThisMessageMap());
        Assert.Equal(0u, map->lpEntries->nMessage);
        Assert.NotEqual(0, Module1.AppSupportsRestartManager((CWinApp*)app));
        Assert.Equal(0, Module1.AppSupportsApplicationRecovery((CWinApp*)app) | Module1.AppSupportsAutosaveAtRestart((CWinApp*)app)
            | Module1.AppSupportsAutosaveAtInterval((CWinApp*)app) | Module1.AppReopenPreviousFilesAtRestart((CWinApp*)app)
            | Module1.AppRestoreAutosavedFilesAtRestart((CWinApp*)app));
        // The recovery ping interval is 5000, and an unknown window name makes Main return 1.
        Assert.Equal(5000u, Module1.AppGetApplicationRecoveryPingInterval((CWinApp*)app));
        Assert.Equal(1, Module1.Main(new[] { "CNoSuchWindow" }));
    }
}
