/*
 * Tests for the settings dialogs, each opened modally through Session.Run with a script of check,
 * text, select and click events. The assertions read the printed trace for enable and disable
 * calls and message boxes, then read the dialog's fields at fixed byte offsets after OK. Range
 * checks are exercised by entering bad text, clicking OK, then correcting the value and clicking
 * OK again, so the dialog must stay open after each rejection.
 */
using Xunit;
using static Session;

public unsafe class SettingsDialogTests
{
    /// <summary>
    /// Presets a double at a byte offset before the dialog opens.
    /// </summary>
    static void SetDouble(void* dialog, int offset, double value) => *(double*)((byte*)dialog + offset) = value;

    [Fact]
    public void SmtpRadio1010DisablesUserAndPasswordAndOkReadsTheFields()
    {
        var dialog = Module1.NewSmtpSetting();
        // Checking radio 1010 disables 1012 and 1013, yet text scripted into 1013 is still read
        // into byte 224 on OK.
        string output = Run("check 1010 1\ntext 1005 smtp.example.org\ntext 1013 secret\nclick 1\n", () => Module1.DoModal(dialog));
        Assert.Contains("disable 1012\ndisable 1013\n", output);
        Assert.Equal("smtp.example.org", Text(dialog, 208));
        Assert.Equal("secret", Text(dialog, 224));
        Assert.Equal(0, Int(dialog, 212));
    }

    [Fact]
    public void TemperatureRangesAndChecksDriveTheDialog()
    {
        var dialog = Module1.NewTempSetting();
        // These four doubles are preset to 1 before the dialog opens.
        foreach (int offset in new[] { 216, 232, 272, 280 })
        {
            SetDouble(dialog, offset, 1);
        }
        // 0 in 1006 fails the 0.1 to 100 range, and 0.1 passes. Then "warm" in 1005 is not a
        // number, 1001 fails the -273 to 1000 range, and 25.5 finally ends the dialog with 1.
        string output = Run("text 1006 0\nclick 1\ntext 1006 0.1\ncheck 1026 1\ncheck 1022 1\ntext 1005 warm\nclick 1\ntext 1005 1001\nclick 1\ntext 1005 25.5\nclick 1\n",
            () => Assert.Equal(1, Module1.DoModal(dialog)));
        Assert.Contains("message box: Enter a number between 0.1 and 100.\ndisable 1005\ndisable 1006\n", output);
        Assert.Contains("enable 1009\nenable 1013\n", output);
        Assert.Contains("message box: Enter a number.\n", output);
        Assert.Contains("message box: Enter a number between -273 and 1000.\n", output);
        Assert.EndsWith("end 1\n", output);
        // The stored results are 25.5 at byte 208, 0.1 at byte 216 and the check state 1 at byte
        // 1592.
        Assert.Equal(25.5, Double(dialog, 208));
        Assert.Equal(0.1, Double(dialog, 216));
        Assert.Equal(1, Int(dialog, 1592));
    }

    [Fact]
    public void TestMailDialogsShowTheirTextsAnd1003DoesNothing()
    {
        var dialog = Module1.NewTestMail();
        // Clicking 1003 prints nothing, so the trace holds only the two opening texts and the end.
        Assert.Equal("text 1005 \ntext 1006 \nend 1\n", Run("click 1003\ntext 1005 me@example.org\nclick 1\n", () => Module1.DoModal(dialog)));
        Assert.Equal("me@example.org", Text(dialog, 212));
        var sent = Module1.NewTestMailSend();
        Run("text 1006 sent\nclick 1\n", () => Module1.DoModal(sent));
        Assert.Equal("sent", Text(sent, 208));
    }

    [Fact]
    public void UserAddressReadsTheAddressAndItsThreeFlags()
    {
        var dialog = Module1.NewUserAddressDialog();
        Run("text 1005 a@example.org\ncheck 1044 1\ncheck 1024 1\nclick 1\n", () => Module1.DoModal(dialog));
        Assert.Equal("a@example.org", Text(dialog, 208));
        // Checking 1044 and 1024 sets the ints at bytes 212 and 220, while the one at byte 216
        // stays 0.
        Assert.Equal((1, 0, 1), (Int(dialog, 212), Int(dialog, 216), Int(dialog, 220)));
    }

    [Fact]
    public void VolumeSettingsKeepTheirIntsInRange()
    {
        var dialog = Module1.NewVolumeSetting();
        // -3 in 1005 is stored unchecked. 11 and "ten" in 1006 are rejected and 10 passes, then 25
        // in 1007 is rejected and 24 is accepted.
        string output = Run("text 1005 -3\ntext 1006 11\nclick 1\ntext 1006 ten\nclick 1\ntext 1006 10\ntext 1007 25\nclick 1\ntext 1007 24\nclick 1\n",
            () => Module1.DoModal(dialog));
        Assert.Contains("message box: Enter an integer between 1 and 10.\nmessage box: Enter an integer.\nmessage box: Enter an integer between 1 and 24.\nend 1\n", output);
        Assert.Equal((-3, 10, 24), (Int(dialog, 208), Int(dialog, 212), Int(dialog, 216)));
    }

    [Fact]
    public void SettingsChecksRadiosAndTheAddressList()
    {
        // The dialog is built with two addresses, which are listed in the order given.
        var dialog = CameraMonitor.Module1.NewSetting(new[] { "a@example.org", "b@example.org" });
        string output = Run("check 1023 0\ncheck 1022 0\ncheck 1032 1\ncheck 1010 1\ncheck 1011 1\nselect 1003 0\nclick 1055\nselect 1003 0\nclick 1\n",
            () => Module1.DoModal(dialog));
        Assert.Contains("list 1003 add a@example.org\nlist 1003 add b@example.org\n", output);
        Assert.Contains("disable 1024\ndisable 1015\ndisable 1029\ndisable 1049\nenable 1049\n", output);
        Assert.Contains("list 1003 cleared\nlist 1003 add b@example.org\ndisable 1054\ndisable 1055\nenable 1054\nenable 1055\nend 1\n", output);
        Assert.Equal(1, Int(dialog, 220));
        // Byte 216 holds a pointer to the first address object, whose string is at offset 0, and
        // byte 220 holds the count.
        Assert.Equal("b@example.org", Text((void*)Int(dialog, 216), 0));
        Assert.Equal(1, Int(dialog, 236));
    }

    [Fact]
    public void GeigerSettingsRangesAndChecks()
    {
        var dialog = CameraMonitor.Module1.NewGeigerSetting();
        // With both doubles preset to 1, the checks print 1 into 1013 and enable 1010 and 1013.
        // 201 fails the 0.1 to 200 range, and 200 is stored at byte 232.
        SetDouble(dialog, 216, 1);
        SetDouble(dialog, 232, 1);
        string output = Run("check 1023 1\ncheck 1026 1\ntext 1013 201\nclick 1\ntext 1013 200\nclick 1\n", () => Module1.DoModal(dialog));
        Assert.Contains("text 1013 1\nenable 1010\nenable 1013\n", output);
        Assert.Contains("disable 1005\ndisable 1006\n", output);
        Assert.Contains("message box: Enter a number between 0.1 and 200.\nend 1\n", output);
        Assert.Equal(200, Double(dialog, 232));
    }

    [Fact]
    public void OwlSettingsCheckDisablesItsSixControls()
    {
        var dialog = CameraMonitor.Module1.NewOwlSetting();
        // Checking 1022 disables six controls, and 2.5 typed into 1010 is stored as a double at
        // byte 1464.
        string output = Run("check 1022 1\ntext 1010 2.5\nclick 1\n", () => Module1.DoModal(dialog));
        Assert.Contains("disable 1006\ndisable 1007\ndisable 1008\ndisable 1074\ndisable 1078\ndisable 1090\n", output);
        Assert.Equal(2.5, Double(dialog, 1464));
    }

    [Fact]
    public void Dlg3gpShowsAndReadsItsTwoTexts()
    {
        var dialog = CameraMonitor.Module1.NewDlg3gp();
        // Both texts print empty when the dialog opens and are read into bytes 208 and 212 on OK.
        Assert.StartsWith("text 1005 \ntext 1006 \n", Run("text 1005 in.3gp\ntext 1006 out.3gp\nclick 1\n", () => Module1.DoModal(dialog)));
        Assert.Equal(("in.3gp", "out.3gp"), (Text(dialog, 208), Text(dialog, 212)));
    }
}
