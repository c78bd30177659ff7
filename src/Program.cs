/*
 * Creates the app and every dialog Main can open, defines their message maps, and moves
 * user-address and Geiger-record arrays to and from files through CArchive. Main creates the app
 * and then the one window named by its first argument. The folder picker prints the chosen path,
 * the camera dialog runs modeless, the settings dialog loads address.dat before it opens and
 * writes it after OK, and the other dialogs run modal. Geiger records live in the array at byte
 * 208. GeigerDialogOnInitDialog loads them from geiger.dat, GeigerDialogAddRecord appends to them,
 * and GeigerDialogStoreRecords writes them back to the same file.
 */
using System;

internal partial class Module1
{
    internal static unsafe CGetVolumeApp* NewGetVolumeApp()
    {
        // Null runtime class and data exchange: the app's class table holds only its message-map
        // function.
        var app = Construct<CGetVolumeApp>(null, null, &AppGetMessageMap);
        // AFX_RESTART_MANAGER_SUPPORT_RESTART.
        *(int*)((nint)app + 172) = 1;
        return app;
    }

    internal static unsafe CGetVolumeDlg* NewGetVolumeDlg()
    {
        // Byte 220 keeps the handle LoadIcon gives for icon resource 128.
        var dialog = Construct<CGetVolumeDlg>(&DialogExGetThisClass, &VolumeDialogDoDataExchange, &VolumeDialogGetMessageMap);
        *(int*)((nint)dialog + 220) = LoadIcon(128);
        // Monitoring runs from the start; Stop, close and shutdown clear the flag.
        *(int*)((nint)dialog + 280) = 1;
        return dialog;
    }

    internal static unsafe CAboutDlg* NewAboutDlg() =>
        Construct<CAboutDlg>(&DialogExGetThisClass, &AboutDoDataExchange, &AboutGetMessageMap);

    internal static unsafe DlgSmtpSetting* NewSmtpSetting() =>
        Construct<DlgSmtpSetting>(&SmtpSettingGetRuntimeClass, &SmtpSettingDoDataExchange, &SmtpSettingGetMessageMap);

    internal static unsafe CDlgTempSetting* NewTempSetting() =>
        Construct<CDlgTempSetting>(&TempSettingGetRuntimeClass, &TempSettingDoDataExchange, &TempSettingGetMessageMap, &TempSettingOnInitDialog);

    internal static unsafe CDlgTestMail* NewTestMail() =>
        Construct<CDlgTestMail>(&TestMailGetRuntimeClass, &TestMailDoDataExchange, &TestMailGetMessageMap);

    internal static unsafe CDlgTestMailSend* NewTestMailSend() =>
        Construct<CDlgTestMailSend>(&TestMailSendGetRuntimeClass, &TestMailSendDoDataExchange, &TestMailSendGetMessageMap);

    /// <summary>
    /// This dialog, CDlgVolumeSetting, CFolderDialog and CMail pass null for their message-map
    /// function.
    /// </summary>
    internal static unsafe CDlgUserAddress* NewUserAddressDialog() =>
        Construct<CDlgUserAddress>(&UserAddressDialogGetRuntimeClass, &UserAddressDialogDoDataExchange, null);

    internal static unsafe CDlgVolumeSetting* NewVolumeSetting() =>
        Construct<CDlgVolumeSetting>(&VolumeSettingGetRuntimeClass, &VolumeSettingDoDataExchange, null);

    internal static unsafe CGeigerDlg* NewGeigerDlg() =>
        Construct<CGeigerDlg>(&GeigerDialogGetRuntimeClass, &GeigerDialogDoDataExchange, &GeigerDialogGetMessageMap, &GeigerDialogOnInitDialog);

    /// <summary>The records go on from where the last run stored them.</summary>
    internal static unsafe int GeigerDialogOnInitDialog(CGeigerDlg* dialog)
    {
        DialogOnInitDialog((CDialog*)dialog);
        // If geiger.dat cannot be opened, SerializeFile returns without touching the array, so a
        // first run starts with no records.
        SerializeFile("geiger.dat", true, (CArray<CGeigerRecord>*)((nint)dialog + 208), &SerializeGeigerRecordArray);
        return 1;
    }

    internal static unsafe COwlDlg* NewOwlDlg() => Construct<COwlDlg>(&OwlDialogGetRuntimeClass, &OwlDialogDoDataExchange, &OwlDialogGetMessageMap);

    /// <summary>
    /// MailDelete fills only the class table's delete slot; every other slot is null.
    /// </summary>
    internal static unsafe CMail* NewMail() => Construct<CMail>(null, null, null, null, &MailDelete);

    /// <summary>CFolderDialog(title, initial folder): the BROWSEINFO at 168 with the edit box and validation, the initial path at 200.</summary>
    internal static unsafe CFolderDialog* NewFolderDialog(string title, string folder)
    {
        var dialog = Construct<CFolderDialog>(&FolderDialogGetRuntimeClass, null, null);
        // browseInfo indexes ints: [3] is byte 12 (title), [4] byte 16 (flags), [5] byte 20
        // (callback) and [6] byte 24 (the value handed back to the callback).
        int* browseInfo = (int*)((nint)dialog + 168);
        fixed (char* text = title)
        {
            // The title goes into a newly allocated BSTR, because the fixed pointer into the
            // managed string is valid only inside this block.
            browseInfo[3] = (int)SysAllocString(text);
        }
        // BIF_RETURNONLYFSDIRS | BIF_EDITBOX | BIF_VALIDATE | BIF_NEWDIALOGSTYLE.
        browseInfo[4] = 1 | 16 | 32 | 64;
        // The data slot takes the dialog's own address, which FolderDialogBrowseCallback casts
        // back from its last argument.
        browseInfo[5] = RegisterBrowseCallback(&FolderDialogBrowseCallback);
        browseInfo[6] = (int)dialog;
        // At most 259 characters go into the 260-character buffer at byte 200, so its last
        // character is never written; a 300-character folder keeps its first 259. The buffer ends
        // at 200 + 520 = 720, where Main reads the picked path.
        folder.AsSpan(0, Math.Min(folder.Length, 259)).CopyTo(new Span<char>((void*)((nint)dialog + 200), 260));
        return dialog;
    }

    internal static unsafe int FolderDialogBrowseCallback(int window, uint message, int lParam, int data)
    {
        // The browser's window handle is saved at byte 1240 on every message, before dispatch, so
        // each handler sees the current browser window.
        var dialog = (CFolderDialog*)data;
        *(int*)((nint)dialog + 1240) = window;
        switch (message)
        {
            // Message 1 comes once after the browser opens. Message 4 comes when a typed folder
            // fails validation, and its answer is returned: nonzero keeps the browser open.
            // Message 5 carries an IUnknown pointer in lParam.
            case 1:
                FolderDialogOnInitialized(dialog);
                break;
            case 4:
                return FolderDialogOnValidateFailed(dialog, (char*)lParam);
            case 5:
                FolderDialogOnUnknown(dialog, (IUnknown*)lParam);
                break;
        }
        // Every other message, and messages 1 and 5 after their handlers, answer 0.
        return 0;
    }

    internal static unsafe AFX_MSGMAP* SmtpSettingGetThisMessageMap() =>
        MessageMap(nameof(SmtpSettingGetThisMessageMap), DialogMap(), Command<DlgSmtpSetting>(1010, &SmtpSettingUpdateControls));

    internal static unsafe AFX_MSGMAP* TempSettingGetThisMessageMap() => MessageMap(nameof(TempSettingGetThisMessageMap), DialogMap(),
        Command<CDlgTempSetting>(1022, &TempSettingOnControlChanged1), Command<CDlgTempSetting>(1023, &TempSettingOnControlChanged2),
        Command<CDlgTempSetting>(1024, &TempSettingOnControlChanged3), Command<CDlgTempSetting>(1025, &TempSettingOnControlChanged4),
        Command<CDlgTempSetting>(1026, &TempSettingOnControlChanged5), Command<CDlgTempSetting>(1027, &TempSettingOnControlChanged6));

    internal static unsafe AFX_MSGMAP* TestMailGetThisMessageMap() =>
        MessageMap(nameof(TestMailGetThisMessageMap), DialogMap(), Command<CDlgTestMail>(1003, &TestMailHandler));

    internal static unsafe AFX_MSGMAP* TestMailSendGetThisMessageMap() => MessageMap(nameof(TestMailSendGetThisMessageMap), DialogMap());

    internal static unsafe AFX_MSGMAP* AboutGetThisMessageMap() => MessageMap(nameof(AboutGetThisMessageMap), DialogMap());

    /// <summary>
    /// No entries and no base map: the app's map handles nothing.
    /// </summary>
    internal static unsafe AFX_MSGMAP* AppGetThisMessageMap() => MessageMap(nameof(AppGetThisMessageMap), null);

    internal static unsafe AFX_MSGMAP* GeigerDialogGetThisMessageMap() => MessageMap(nameof(GeigerDialogGetThisMessageMap), DialogMap(),
        OnGetMinMaxInfo<CGeigerDlg>(&GeigerDialogOnGetMinMaxInfo), OnEndSession<CGeigerDlg>(&GeigerDialogOnEndSession),
        OnDestroy<CGeigerDlg>(&GeigerDialogOnDestroy), OnTimer<CGeigerDlg>(&GeigerDialogOnTimer));

    /// <summary>
    /// lastId makes an entry a range: ids 1022–1023, 1032–1035 and 1037 all run
    /// VolumeDialogUpdateData, so 1033 behaves as 1032 does, while 1031 alone goes to
    /// VolumeDialogOnStop.
    /// </summary>
    internal static unsafe AFX_MSGMAP* VolumeDialogGetThisMessageMap() => MessageMap(nameof(VolumeDialogGetThisMessageMap), DialogMap(),
        OnSize<CGetVolumeDlg>(&VolumeDialogOnSize), OnGetMinMaxInfo<CGetVolumeDlg>(&VolumeDialogOnGetMinMaxInfo),
        OnEndSession<CGetVolumeDlg>(&VolumeDialogOnEndSession), OnClose<CGetVolumeDlg>(&VolumeDialogOnClose),
        OnQueryDragIcon<CGetVolumeDlg>(&VolumeDialogGetIcon), Command<CGetVolumeDlg>(1031, &VolumeDialogOnStop),
        Command<CGetVolumeDlg>(1022, &VolumeDialogUpdateData, lastId: 1023), Command<CGetVolumeDlg>(1032, &VolumeDialogUpdateData, lastId: 1035),
        Command<CGetVolumeDlg>(1037, &VolumeDialogUpdateData));

    internal static unsafe AFX_MSGMAP* OwlDialogGetThisMessageMap() => MessageMap(nameof(OwlDialogGetThisMessageMap), DialogMap(),
        OnSize<COwlDlg>(&OwlDialogOnSize), OnGetMinMaxInfo<COwlDlg>(&OwlDialogOnGetMinMaxInfo),
        OnEndSession<COwlDlg>(&OwlDialogOnEndSession), OnDestroy<COwlDlg>(&OwlDialogOnDestroy));

    /// <summary>
    /// Bit 0 of the int at byte 24 of the archive picks the direction: clear writes, set reads.
    /// Both branches take the CString at 0, then the 16 raw bytes from 4, in the same order, so a
    /// stored file reads back field by field.
    /// </summary>
    internal static unsafe void SerializeUserAddressElements(CArchive* archive, CUserAddress* elements, int count)
    {
        for (int index = 0; index < count; index++)
        {
            // Elements are 20 bytes apart, e.g. element 2 starts 40 bytes in.
            var element = (CUserAddress*)((nint)elements + index * 20);
            if ((*(int*)((nint)archive + 24) & 1) == 0)
            {
                ArchiveWriteString(archive, (ATL.CStringT*)element);
                ArchiveWrite(archive, (void*)((nint)element + 4), 16);
            }
            else
            {
                ArchiveReadString(archive, (ATL.CStringT*)element);
                ArchiveRead(archive, (void*)((nint)element + 4), 16);
            }
        }
    }

    /// <summary>The records are plain data and go as their bytes.</summary>
    internal static unsafe void SerializeGeigerRecordElements(CArchive* archive, CGeigerRecord* records, int count)
    {
        // The whole block goes in one call, count·16 bytes (48 for three records). When reading,
        // the array must already hold count elements.
        if ((*(int*)((nint)archive + 24) & 1) == 0)
        {
            ArchiveWrite(archive, records, (uint)(count * 16));
        }
        else
        {
            ArchiveRead(archive, records, (uint)(count * 16));
        }
    }

    /// <summary>A tick: the counter's reading since the last tick becomes a new record.</summary>
    internal static unsafe void GeigerDialogAddRecord(CGeigerDlg* dialog)
    {
        var records = (CArray<CGeigerRecord>*)((nint)dialog + 208);
        // The size at byte 8 is read before growing and becomes the new record's index.
        int count = *(int*)((nint)records + 8);
        // Growing can move the elements to a larger block, so the data pointer at byte 4 is read
        // only afterwards; with five records the new one is index 5, at data + 80.
        Module1.ArraySetSize(records, count + 1, -1);
        var record = (CGeigerRecord*)(*(int*)((nint)records + 4) + count * 16);
        *(long*)record = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        *(int*)((nint)record + 8) = Module1.GeigerCounterRead();
    }

    internal static unsafe void GeigerDialogStoreRecords(CGeigerDlg* dialog)
    {
        // Same file and serializer as the load in GeigerDialogOnInitDialog, so the next run starts
        // from these records.
        SerializeFile("geiger.dat", false, (CArray<CGeigerRecord>*)((nint)dialog + 208), &SerializeGeigerRecordArray);
    }

    /// <summary>Loads or stores an array through CArchive; a file that can't be opened is skipped.</summary>
    internal static unsafe void SerializeFile<T>(string path, bool load, T* array, delegate*<T*, CArchive*, void> serialize) where T : unmanaged
    {
        // A null archive means the file could not be opened: the array stays as it was, and
        // nothing is reported.
        var archive = ArchiveOpen(path, load);
        if (archive != null)
        {
            serialize(array, archive);
            ArchiveClose(archive);
        }
    }

    internal static unsafe void VolumeDialogStopMonitoring(CGetVolumeDlg* dialog)
    {
        *(int*)((nint)dialog + 280) = 0;
    }

    internal static unsafe void OwlDialogStopTimers(COwlDlg* dialog)
    {
        // Timers 38 and 39 are killed on the window handle kept at byte 32.
        Module1.KillTimer(*(int*)((nint)dialog + 32), 38);
        Module1.KillTimer(*(int*)((nint)dialog + 32), 39);
    }

    /// <summary>~CMail: its fourteen CStrings.</summary>
    internal static unsafe void DestructMail(CMail* mail)
    {
        // Offsets 4, 8, … 56 give fourteen CStrings and skip the class table at 0; the last one
        // ends at byte 60, the size of CMail.
        for (int offset = 4; offset < 60; offset += 4)
        {
            Module1.DestructCString((ATL.CStringT*)((nint)mail + offset));
        }
    }

    /// <summary>
    /// The start: the library initialisers, the app, then the window named by the first argument
    /// (a class name; none = the main window).
    /// </summary>
    internal static unsafe int Main(string[] args)
    {
        // The sample and device types are set up before any object is built.
        CameraMonitor.Module1.InitSampleType();
        CameraMonitor.Module1.InitDeviceType();
        // The app object is created first and not kept.
        NewGetVolumeApp();
        // With no arguments the main volume dialog opens. Further arguments are used only as
        // CFolderDialog's starting folder or CDlgSetting's addresses.
        string name = args.Length > 0 ? args[0] : "CGetVolumeDlg";
        if (name == "CFolderDialog")
        {
            var picker = NewFolderDialog("Select a folder", args.Length > 1 ? args[1] : "");
            int picked = FolderDialogDoModal(picker);
            // The picked path is read as a zero-terminated string from byte 720, just past the
            // 260-character initial-path buffer.
            Console.WriteLine($"result {picked} {new string((char*)((nint)picker + 720))}");
            return 0;
        }
        // Names must match exactly, case included. For CDlgSetting every argument after the name
        // becomes an address, so "CDlgSetting a b" opens it with two.
        void* window = name switch
        {
            "CGetVolumeDlg" => NewGetVolumeDlg(),
            "CAboutDlg" => NewAboutDlg(),
            "DlgSmtpSetting" => NewSmtpSetting(),
            "CDlgTempSetting" => NewTempSetting(),
            "CDlgTestMail" => NewTestMail(),
            "CDlgTestMailSend" => NewTestMailSend(),
            "CDlgUserAddress" => NewUserAddressDialog(),
            "CDlgVolumeSetting" => NewVolumeSetting(),
            "CGeigerDlg" => NewGeigerDlg(),
            "COwlDlg" => NewOwlDlg(),
            "CCameraDlg" => CameraMonitor.Module1.NewCameraDlg(),
            "CDlgSetting" => CameraMonitor.Module1.NewSetting(args[1..]),
            "CDlgGeigerSetting" => CameraMonitor.Module1.NewGeigerSetting(),
            "CDlgOwlSetting" => CameraMonitor.Module1.NewOwlSetting(),
            "CDlg3gp" => CameraMonitor.Module1.NewDlg3gp(),
            _ => null,
        };
        // An unknown name ends the program with 1 before any window is shown.
        if (window == null)
        {
            Console.WriteLine($"unknown window: {name}");
            return 1;
        }
        if (name == "CCameraDlg")
        {
            // The camera dialog is created modeless and run by RunDialog directly, not through
            // DoModal.
            CameraMonitor.Module1.CreateDialog((CDialog*)window, 0, null);
            Console.WriteLine($"ended {RunDialog(window)}");
        }
        else if (name == "CDlgSetting")
        {
            var addresses = (CArray<CUserAddress>*)((nint)window + 212);
            // address.dat is loaded only when no addresses came from the command line. The load
            // happens before DoModal, so the dialog's init lists the loaded entries.
            if (args.Length == 1)
            {
                SerializeFile("address.dat", true, addresses, &SerializeUserAddressArray);
            }
            int result = DoModal(window);
            // Only OK (1) writes the array to address.dat, command-line addresses included; any
            // other result leaves the file alone.
            if (result == 1)
            {
                SerializeFile("address.dat", false, addresses, &SerializeUserAddressArray);
            }
            Console.WriteLine($"DoModal {result}");
        }
        else
        {
            Console.WriteLine($"DoModal {DoModal(window)}");
        }
        return 0;
    }
}
