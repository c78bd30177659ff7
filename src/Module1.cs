internal partial class Module1
{
    /// <summary>
    /// Keeps the element count and the elements in one stream. When bit 0 of the flag word at
    /// archive offset 24 is clear, the count at array offset 8 is written. When it is set, a count
    /// is read and the array is resized to it before any element is touched, so the element pass
    /// below has storage for every item. The element pass then runs in either direction over the
    /// data pointer at offset 4 and the count at offset 8.
    /// </summary>
    internal static unsafe void SerializeUserAddressArray(CArray<CUserAddress>* array, CArchive* archive)
    {
        if ((*(int*)((nint)archive + 24) & 1) == 0)
        {
            Module1.ArchiveWriteCount(archive, (uint)(*(int*)((nint)array + 8)));
        }
        else
        {
            uint count = Module1.ArchiveReadCount(archive);
            // After this call the count at offset 8 matches the value just read, and the element
            // pass below relies on that.
            Module1.ArraySetSize(array, (int)count, -1);
        }
        // Both branches reach this line, so the element pass always comes after the count is
        // settled. With a count of 0 it gets an empty range.
        Module1.SerializeUserAddressElements(archive, (CUserAddress*)*(int*)((nint)array + 4), *(int*)((nint)array + 8));
    }
    /// <summary>
    /// This copies the first member through AssignCString, then the four ints at offsets 4..16 by value. It
    /// returns target so calls can be chained.
    /// </summary>
    internal static unsafe CUserAddress* CopyUserAddress(CUserAddress* target, CUserAddress* source)
    {
        Module1.AssignCString((ATL.CStringT*)target, (ATL.CStringT*)source);
        *(int*)((nint)target + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)target + 8) = *(int*)((nint)source + 8);
        *(int*)((nint)target + 12) = *(int*)((nint)source + 12);
        *(int*)((nint)target + 16) = *(int*)((nint)source + 16);
        return target;
    }
    internal static unsafe void delete(void* A_0, void* A_1, d.__clr_placement_new_t A_2)
    {
    }
    /// <summary>
    /// Copies _SourceSize bytes with memmove, so overlapping ranges are allowed, after three checks
    /// made in a fixed order. A zero size returns 0 before any pointer is checked, so null pointers
    /// pass when the size is 0. A null destination or a null source sets errno to 22, calls
    /// _invalid_parameter_noinfo and returns 22. A destination smaller than the source does the
    /// same with 34, and nothing is copied; for example, an 8-byte destination with a 16-byte
    /// source returns 34.
    /// </summary>
    internal static unsafe int MemcpySafe(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize)
    {
        if (_SourceSize == 0)
        {
            return 0;
        }
        if (_Destination == null)
        {
            *Module1._errno() = 22;
            Module1._invalid_parameter_noinfo();
            return 22;
        }
        if (_Source == null)
        {
            *Module1._errno() = 22;
            Module1._invalid_parameter_noinfo();
            return 22;
        }
        if (_DestinationSize < _SourceSize)
        {
            *Module1._errno() = 34;
            Module1._invalid_parameter_noinfo();
            return 34;
        }
        // The size check above guarantees that no more than _DestinationSize bytes are written
        // here.
        Module1.memmove(_Destination, _Source, _SourceSize);
        return 0;
    }
    /// <summary>
    /// Returns the class from DialogExGetThisClass. Every dialog runtime-class method here returns
    /// that same value, except the folder dialog's.
    /// </summary>
    internal static unsafe CRuntimeClass* SmtpSettingGetRuntimeClass()
    {
        return Module1.DialogExGetThisClass();
    }
    /// <summary>
    /// Binds each control ID to a member at a fixed offset, and the same calls serve both
    /// directions. Text fields 1005, 1007, 1012 and 1013 map to strings at 208, 228, 220 and 224.
    /// The radio group starting at 1010 maps its selected index to the int at 212.
    /// </summary>
    internal static unsafe void SmtpSettingDoDataExchange(DlgSmtpSetting* dialog, CDataExchange* pDX)
    {
        Module1.DDX_Text(pDX, 1005, (ATL.CStringT*)((nint)dialog + 208));
        Module1.DDX_Text(pDX, 1007, (ATL.CStringT*)((nint)dialog + 228));
        Module1.DDX_Radio(pDX, 1010, (int*)((nint)dialog + 212));
        Module1.DDX_Text(pDX, 1012, (ATL.CStringT*)((nint)dialog + 220));
        Module1.DDX_Text(pDX, 1013, (ATL.CStringT*)((nint)dialog + 224));
        // IDs 1012 and 1013 appear twice, once for their text and once as window objects at 232
        // and 360. The objects are what SmtpSettingUpdateControls later passes to cnu.
        Module1.DDX_Control(pDX, 1012, (CWnd*)((nint)dialog + 232));
        Module1.DDX_Control(pDX, 1013, (CWnd*)((nint)dialog + 360));
    }
    internal static unsafe AFX_MSGMAP* SmtpSettingGetMessageMap(DlgSmtpSetting* dialog)
    {
        return Module1.SmtpSettingGetThisMessageMap();
    }
    /// <summary>
    /// Pulls the current control values into the members first with WndUpdateData(…, 1). It then
    /// passes 0 to cnu for both attached windows, whatever the radio or text values are.
    /// </summary>
    internal static unsafe void SmtpSettingUpdateControls(DlgSmtpSetting* dialog)
    {
        Module1.WndUpdateData((CWnd*)dialog, 1);
        Module1.cnu((CWnd*)((nint)dialog + 232), 0);
        Module1.cnu((CWnd*)((nint)dialog + 360), 0);
    }
    internal static unsafe CRuntimeClass* TempSettingGetRuntimeClass()
    {
        return Module1.DialogExGetThisClass();
    }
    /// <summary>
    /// Exchanges ten doubles, six checks, ten attached controls and two combo indexes. The doubles
    /// sit at 8-byte steps from 208 to 280, with IDs rising from 1005 to 1014. Each one except 1005
    /// is range-checked right after its exchange; 1005 is checked against -273..1000 after field
    /// 1006. The other ranges are: 1006, 1013 and 1014 take 0.1..100; 1007, 1011 and 1012 take
    /// 0..100; 1008 takes 0.01..100; 1009 and 1010 take -273..200.
    /// </summary>
    internal static unsafe void TempSettingDoDataExchange(CDlgTempSetting* dialog, CDataExchange* pDX)
    {
        CDlgTempSetting* value1014;
        CDlgTempSetting* value1013;
        CDlgTempSetting* value1012;
        CDlgTempSetting* value1011;
        CDlgTempSetting* value1010;
        CDlgTempSetting* value1009;
        CDlgTempSetting* value1008;
        CDlgTempSetting* value1007;
        CDlgTempSetting* value1006;
        CDlgTempSetting* value1005 = (CDlgTempSetting*)((nint)dialog + 208);
        Module1.DDX_Text(pDX, 1005, (double*)value1005);
        value1006 = (CDlgTempSetting*)((nint)dialog + 216);
        Module1.DDX_Text(pDX, 1006, (double*)value1006);
        Module1.DDV_MinMaxDouble(pDX, (double*)value1006, 0.1d, 100d);
        Module1.DDV_MinMaxDouble(pDX, (double*)value1005, -273d, 1000d);
        value1007 = (CDlgTempSetting*)((nint)dialog + 224);
        Module1.DDX_Text(pDX, 1007, (double*)value1007);
        Module1.DDV_MinMaxDouble(pDX, (double*)value1007, 0d, 100d);
        value1008 = (CDlgTempSetting*)((nint)dialog + 232);
        Module1.DDX_Text(pDX, 1008, (double*)value1008);
        Module1.DDV_MinMaxDouble(pDX, (double*)value1008, 0.01d, 100d);
        value1009 = (CDlgTempSetting*)((nint)dialog + 240);
        Module1.DDX_Text(pDX, 1009, (double*)value1009);
        Module1.DDV_MinMaxDouble(pDX, (double*)value1009, -273d, 200d);
        value1010 = (CDlgTempSetting*)((nint)dialog + 248);
        Module1.DDX_Text(pDX, 1010, (double*)value1010);
        Module1.DDV_MinMaxDouble(pDX, (double*)value1010, -273d, 200d);
        value1011 = (CDlgTempSetting*)((nint)dialog + 256);
        Module1.DDX_Text(pDX, 1011, (double*)value1011);
        Module1.DDV_MinMaxDouble(pDX, (double*)value1011, 0d, 100d);
        value1012 = (CDlgTempSetting*)((nint)dialog + 264);
        Module1.DDX_Text(pDX, 1012, (double*)value1012);
        Module1.DDV_MinMaxDouble(pDX, (double*)value1012, 0d, 100d);
        value1013 = (CDlgTempSetting*)((nint)dialog + 272);
        Module1.DDX_Text(pDX, 1013, (double*)value1013);
        Module1.DDV_MinMaxDouble(pDX, (double*)value1013, 0.1d, 100d);
        value1014 = (CDlgTempSetting*)((nint)dialog + 280);
        Module1.DDX_Text(pDX, 1014, (double*)value1014);
        Module1.DDV_MinMaxDouble(pDX, (double*)value1014, 0.1d, 100d);
        // The first four checks sit at 288..300, but checks 1026 and 1027 sit at 1592 and 1596,
        // after the control objects. TempSettingUpdateControls reads these same six offsets.
        Module1.DDX_Check(pDX, 1022, (int*)((nint)dialog + 288));
        Module1.DDX_Check(pDX, 1023, (int*)((nint)dialog + 292));
        Module1.DDX_Check(pDX, 1024, (int*)((nint)dialog + 296));
        Module1.DDX_Check(pDX, 1025, (int*)((nint)dialog + 300));
        Module1.DDX_Check(pDX, 1026, (int*)((nint)dialog + 1592));
        Module1.DDX_Check(pDX, 1027, (int*)((nint)dialog + 1596));
        // Controls 1009..1014 take 128-byte slots from 304 to 944, and controls 1005..1008 take
        // slots from 1080 to 1464. The combo indexes at 1072 and 1076 sit between the two runs,
        // and the last two checks sit right after them.
        Module1.DDX_Control(pDX, 1009, (CWnd*)((nint)dialog + 304));
        Module1.DDX_Control(pDX, 1010, (CWnd*)((nint)dialog + 432));
        Module1.DDX_Control(pDX, 1011, (CWnd*)((nint)dialog + 560));
        Module1.DDX_Control(pDX, 1012, (CWnd*)((nint)dialog + 688));
        Module1.DDX_Control(pDX, 1013, (CWnd*)((nint)dialog + 816));
        Module1.DDX_Control(pDX, 1014, (CWnd*)((nint)dialog + 944));
        Module1.DDX_Control(pDX, 1005, (CWnd*)((nint)dialog + 1080));
        Module1.DDX_Control(pDX, 1006, (CWnd*)((nint)dialog + 1208));
        Module1.DDX_Control(pDX, 1007, (CWnd*)((nint)dialog + 1336));
        Module1.DDX_Control(pDX, 1008, (CWnd*)((nint)dialog + 1464));
        // The selected combo indexes for 1021 and 1030 go to the ints at 1072 and 1076.
        Module1.DDX_CBIndex(pDX, 1021, (int*)((nint)dialog + 1072));
        Module1.DDX_CBIndex(pDX, 1030, (int*)((nint)dialog + 1076));
    }
    internal static unsafe AFX_MSGMAP* TempSettingGetMessageMap(CDlgTempSetting* dialog)
    {
        return Module1.TempSettingGetThisMessageMap();
    }
    /// <summary>
    /// Reads the dialog into its members, derives one value per attached control from the six
    /// checks, passes each to cnu, then writes the members back with WndUpdateData(…, 0). Control
    /// 1009 follows check 1022 and control 1010 follows check 1023. Control 1013 gets 1 when either
    /// of those two checks is set. Controls 1011, 1012 and 1014 follow checks 1024 and 1025 in the
    /// same way. Controls 1005 and 1006 get the inverse of check 1026, and 1007 and 1008 the
    /// inverse of 1027.
    /// </summary>
    internal static unsafe void TempSettingUpdateControls(CDlgTempSetting* dialog)
    {
        Module1.WndUpdateData((CWnd*)dialog, 1);
        Module1.cnu((CWnd*)((nint)dialog + 304), *(int*)((nint)dialog + 288));
        Module1.cnu((CWnd*)((nint)dialog + 432), *(int*)((nint)dialog + 292));
        int secondGroupEnabled;
        int firstGroupEnabled;
        // Example: with 1022 checked and 1023 clear, 288 holds 1 and 292 holds 0, so control 1013
        // at 816 receives 1. Only when both are clear does it receive 0.
        if (*(int*)((nint)dialog + 288) == 0 && *(int*)((nint)dialog + 292) == 0)
        {
            firstGroupEnabled = 0;
        }
        else
        {
            firstGroupEnabled = 1;
        }
        Module1.cnu((CWnd*)((nint)dialog + 816), firstGroupEnabled);
        Module1.cnu((CWnd*)((nint)dialog + 560), *(int*)((nint)dialog + 296));
        Module1.cnu((CWnd*)((nint)dialog + 688), *(int*)((nint)dialog + 300));
        if (*(int*)((nint)dialog + 296) == 0 && *(int*)((nint)dialog + 300) == 0)
        {
            secondGroupEnabled = 0;
        }
        else
        {
            secondGroupEnabled = 1;
        }
        Module1.cnu((CWnd*)((nint)dialog + 944), secondGroupEnabled);
        int enableFourthValue;
        int enableThirdValue;
        int enableSecondValue;
        // Inverted: a set check at 1592 gives 0 to both controls 1005 and 1006, and a clear check
        // gives 1.
        int enableFirstValue = *(int*)((nint)dialog + 1592) == 0 ? 1 : 0;
        Module1.cnu((CWnd*)((nint)dialog + 1080), enableFirstValue);
        enableSecondValue = *(int*)((nint)dialog + 1592) == 0 ? 1 : 0;
        Module1.cnu((CWnd*)((nint)dialog + 1208), enableSecondValue);
        enableThirdValue = *(int*)((nint)dialog + 1596) == 0 ? 1 : 0;
        Module1.cnu((CWnd*)((nint)dialog + 1336), enableThirdValue);
        enableFourthValue = *(int*)((nint)dialog + 1596) == 0 ? 1 : 0;
        Module1.cnu((CWnd*)((nint)dialog + 1464), enableFourthValue);
        // The write-back comes after every cnu call, so the refresh ends with the controls showing
        // the member values read at the top.
        Module1.WndUpdateData((CWnd*)dialog, 0);
    }
    /// <summary>
    /// All six change handlers share one body. Each re-reads the dialog and recomputes all ten
    /// control values, so it does not matter which control changed.
    /// </summary>
    internal static unsafe void TempSettingOnControlChanged1(CDlgTempSetting* dialog)
    {
        Module1.TempSettingUpdateControls(dialog);
    }
    internal static unsafe void TempSettingOnControlChanged2(CDlgTempSetting* dialog)
    {
        Module1.TempSettingUpdateControls(dialog);
    }
    internal static unsafe void TempSettingOnControlChanged3(CDlgTempSetting* dialog)
    {
        Module1.TempSettingUpdateControls(dialog);
    }
    internal static unsafe void TempSettingOnControlChanged4(CDlgTempSetting* dialog)
    {
        Module1.TempSettingUpdateControls(dialog);
    }
    internal static unsafe void TempSettingOnControlChanged5(CDlgTempSetting* dialog)
    {
        Module1.TempSettingUpdateControls(dialog);
    }
    internal static unsafe void TempSettingOnControlChanged6(CDlgTempSetting* dialog)
    {
        Module1.TempSettingUpdateControls(dialog);
    }
    /// <summary>
    /// Runs the base initialization first, then derives the control values from the initial
    /// members, so the dialog opens matching its checks. Returning 1 lets Windows set the default
    /// focus.
    /// </summary>
    internal static unsafe int TempSettingOnInitDialog(CDlgTempSetting* dialog)
    {
        Module1.DialogOnInitDialog((CDialog*)dialog);
        Module1.TempSettingUpdateControls(dialog);
        return 1;
    }
    internal static unsafe CRuntimeClass* TestMailGetRuntimeClass()
    {
        return Module1.DialogExGetThisClass();
    }
    /// <summary>
    /// Exchanges the strings at 212 and 216 with text controls 1005 and 1006, and attaches control
    /// 1003 as a window object at 224.
    /// </summary>
    internal static unsafe void TestMailDoDataExchange(CDlgTestMail* dialog, CDataExchange* pDX)
    {
        Module1.DDX_Text(pDX, 1005, (ATL.CStringT*)((nint)dialog + 212));
        Module1.DDX_Text(pDX, 1006, (ATL.CStringT*)((nint)dialog + 216));
        Module1.DDX_Control(pDX, 1003, (CWnd*)((nint)dialog + 224));
    }
    internal static unsafe AFX_MSGMAP* TestMailGetMessageMap(CDlgTestMail* dialog)
    {
        return Module1.TestMailGetThisMessageMap();
    }
    internal static unsafe void TestMailHandler(CDlgTestMail* dialog)
    {
    }
    internal static unsafe void ForwardToListBox(CCheckListBox* listBox)
    {
        Module1.DestructListBox((CListBox*)listBox);
    }
    internal static unsafe CRuntimeClass* TestMailSendGetRuntimeClass()
    {
        return Module1.DialogExGetThisClass();
    }
    /// <summary>
    /// Exchanges a single field: text control 1006 with the string at 208.
    /// </summary>
    internal static unsafe void TestMailSendDoDataExchange(CDlgTestMailSend* dialog, CDataExchange* pDX)
    {
        Module1.DDX_Text(pDX, 1006, (ATL.CStringT*)((nint)dialog + 208));
    }
    internal static unsafe AFX_MSGMAP* TestMailSendGetMessageMap(CDlgTestMailSend* dialog)
    {
        return Module1.TestMailSendGetThisMessageMap();
    }
    internal static unsafe CRuntimeClass* UserAddressDialogGetRuntimeClass()
    {
        return Module1.DialogExGetThisClass();
    }
    /// <summary>
    /// Text 1005 maps to the string at 208, and checks 1044, 1023 and 1024 map to the ints at 212,
    /// 216 and 220. None of these values is range-checked.
    /// </summary>
    internal static unsafe void UserAddressDialogDoDataExchange(CDlgUserAddress* dialog, CDataExchange* pDX)
    {
        Module1.DDX_Text(pDX, 1005, (ATL.CStringT*)((nint)dialog + 208));
        Module1.DDX_Check(pDX, 1044, (int*)((nint)dialog + 212));
        Module1.DDX_Check(pDX, 1023, (int*)((nint)dialog + 216));
        Module1.DDX_Check(pDX, 1024, (int*)((nint)dialog + 220));
    }
    internal static unsafe CRuntimeClass* VolumeSettingGetRuntimeClass()
    {
        return Module1.DialogExGetThisClass();
    }
    /// <summary>
    /// Exchanges three ints. Field 1005 at 208 has no range check, 1006 at 212 must be 1..10, and
    /// 1007 at 216 must be 1..24.
    /// </summary>
    internal static unsafe void VolumeSettingDoDataExchange(CDlgVolumeSetting* dialog, CDataExchange* pDX)
    {
        Module1.DDX_Text(pDX, 1005, (int*)((nint)dialog + 208));
        CDlgVolumeSetting* value1007;
        CDlgVolumeSetting* value1006 = (CDlgVolumeSetting*)((nint)dialog + 212);
        Module1.DDX_Text(pDX, 1006, (int*)value1006);
        // DDV_MinMaxInt takes the value rather than the pointer, so the dereference reads what
        // DDX_Text has just stored.
        Module1.DDV_MinMaxInt(pDX, *(int*)value1006, 1, 10);
        value1007 = (CDlgVolumeSetting*)((nint)dialog + 216);
        Module1.DDX_Text(pDX, 1007, (int*)value1007);
        Module1.DDV_MinMaxInt(pDX, *(int*)value1007, 1, 24);
    }
    internal static unsafe CRuntimeClass* FolderDialogGetRuntimeClass()
    {
        return Module1.CommonDialogGetThisClass();
    }
    /// <summary>
    /// Shows the shell folder browser using the browse structure embedded at offset 168, and
    /// returns 1, 2 or -1. If the browser returns an item list and its path is copied into the
    /// buffer at 720, the result is 1. If that copy fails, the result stays -1. If no list comes
    /// back, the result is 2. DialogPostModal runs on every path.
    /// </summary>
    internal static unsafe int FolderDialogDoModal(CFolderDialog* dialog)
    {
        int result = -1;
        _ITEMIDLIST* idList;
        CFolderDialog* browseInfo = (CFolderDialog*)((nint)dialog + 168);
        *(int*)browseInfo = Module1.DialogPreModal((CDialog*)dialog);
        idList = Module1.SHBrowseForFolderW((_browseinfoW*)browseInfo);
        if (idList != null)
        {
            int selected;
            if (Module1.SHGetPathFromIDListW(idList, (char*)((nint)dialog + 720)) == 0)
            {
                selected = result;
            }
            else
            {
                selected = 1;
            }
            result = selected;
            // The shell allocates the item list with the COM task allocator, so it is freed here
            // after the path step, whether that step succeeded or failed.
            Module1.CoTaskMemFree((void*)idList);
        }
        else
        {
            result = 2;
        }
        Module1.DialogPostModal((CDialog*)dialog);
        return result;
    }
    /// <summary>
    /// Only when the string at 200 is non-empty, sends message 1127 with wParam 1 and that string
    /// to the window whose handle is stored at 1240. An empty string leaves the browser's default
    /// selection.
    /// </summary>
    internal static unsafe void FolderDialogOnInitialized(CFolderDialog* dialog)
    {
        CFolderDialog* initialPath = (CFolderDialog*)((nint)dialog + 200);
        if (Module1.lstrlenW((char*)initialPath) > 0)
        {
            Module1.SendMessageW(*(int*)((nint)dialog + 1240), 1127, 1, initialPath);
        }
    }
    /// <summary>
    /// Calls MessageBeep(16) and returns 1 for every path, without reading the path.
    /// </summary>
    internal static unsafe int FolderDialogOnValidateFailed(CFolderDialog* dialog, char* path)
    {
        Module1.MessageBeep(16);
        return 1;
    }
    internal static unsafe void FolderDialogOnUnknown(CFolderDialog* dialog, IUnknown* unknown)
    {
    }
    internal static unsafe CRuntimeClass* GeigerDialogGetRuntimeClass()
    {
        return Module1.DialogExGetThisClass();
    }
    internal static unsafe void GeigerRecordArrayDestroy(CGeigerRecordArray* array)
    {
        Module1.DestructArray((CArray<CGeigerRecord>*)array);
    }
    /// <summary>
    /// The check at 356 and the window object at 616 both use ID 1022, so one control is read as a
    /// value and also held as an object. Controls 1046 and 1062 are attached at 360 and 488.
    /// </summary>
    internal static unsafe void GeigerDialogDoDataExchange(CGeigerDlg* dialog, CDataExchange* pDX)
    {
        Module1.DDX_Check(pDX, 1022, (int*)((nint)dialog + 356));
        Module1.DDX_Control(pDX, 1046, (CWnd*)((nint)dialog + 360));
        Module1.DDX_Control(pDX, 1062, (CWnd*)((nint)dialog + 488));
        Module1.DDX_Control(pDX, 1022, (CWnd*)((nint)dialog + 616));
    }
    internal static unsafe AFX_MSGMAP* GeigerDialogGetMessageMap(CGeigerDlg* dialog)
    {
        return Module1.GeigerDialogGetThisMessageMap();
    }
    /// <summary>
    /// Sets the MINMAXINFO minimum tracking size (offsets 24 and 28) to 320 by 240 so the window
    /// cannot be dragged smaller, then lets default processing run.
    /// </summary>
    internal static unsafe void GeigerDialogOnGetMinMaxInfo(CGeigerDlg* dialog, tagMINMAXINFO* lpMMI)
    {
        *(int*)((nint)lpMMI + 24) = 320;
        *(int*)((nint)lpMMI + 28) = 240;
        Module1.WndDefault((CWnd*)dialog);
    }
    /// <summary>
    /// Stores the records after the base end-session handling, so a session end also saves them, in
    /// addition to the save in OnDestroy.
    /// </summary>
    internal static unsafe void GeigerDialogOnEndSession(CGeigerDlg* dialog, int bEnding)
    {
        Module1.DialogOnEndSession((CDialog*)dialog, bEnding);
        Module1.GeigerDialogStoreRecords(dialog);
    }
    /// <summary>
    /// The base destroy runs first. Then timers 26 and 27 are killed on the window handle at offset
    /// 32, before the final store of the records.
    /// </summary>
    internal static unsafe void GeigerDialogOnDestroy(CGeigerDlg* dialog)
    {
        Module1.DialogExOnDestroy((CDialogEx*)dialog);
        Module1.KillTimer(*(int*)((nint)dialog + 32), 26);
        Module1.KillTimer(*(int*)((nint)dialog + 32), 27);
        Module1.GeigerDialogStoreRecords(dialog);
    }
    /// <summary>
    /// Every tick from either timer adds one record and invalidates the whole client area without
    /// erasing it. Only timer 27 also stores the records, so timer 26 only adds and repaints.
    /// </summary>
    internal static unsafe void GeigerDialogOnTimer(CGeigerDlg* dialog, uint nIDEvent)
    {
        Module1.GeigerDialogAddRecord(dialog);
        Module1.InvalidateRect(*(int*)((nint)dialog + 32), null, 0);
        if (nIDEvent == 27)
        {
            Module1.GeigerDialogStoreRecords(dialog);
        }
        Module1.WndDefault((CWnd*)dialog);
    }
    /// <summary>
    /// Follows the same count-then-elements order as SerializeUserAddressArray, applied to the
    /// record array. The count at offset 8 is written when bit 0 of the archive flags is clear, or
    /// read and used to resize the array when it is set. The element pass runs afterward in both
    /// directions.
    /// </summary>
    internal static unsafe void SerializeGeigerRecordArray(CArray<CGeigerRecord>* array, CArchive* archive)
    {
        if ((*(int*)((nint)archive + 24) & 1) == 0)
        {
            Module1.ArchiveWriteCount(archive, (uint)(*(int*)((nint)array + 8)));
        }
        else
        {
            uint count = Module1.ArchiveReadCount(archive);
            Module1.ArraySetSize(array, (int)count, -1);
        }
        Module1.SerializeGeigerRecordElements(archive, (CGeigerRecord*)*(int*)((nint)array + 4), *(int*)((nint)array + 8));
    }
    /// <summary>
    /// Same checks, codes and copy as MemcpySafe. Size 0 returns 0, a null pointer gives 22, and a
    /// short destination gives 34. Otherwise memmove copies _SourceSize bytes and the method
    /// returns 0.
    /// </summary>
    internal static unsafe int GeigerMemcpySafe(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize)
    {
        if (_SourceSize == 0)
        {
            return 0;
        }
        if (_Destination == null)
        {
            *Module1._errno() = 22;
            Module1._invalid_parameter_noinfo();
            return 22;
        }
        if (_Source == null)
        {
            *Module1._errno() = 22;
            Module1._invalid_parameter_noinfo();
            return 22;
        }
        if (_DestinationSize < _SourceSize)
        {
            *Module1._errno() = 34;
            Module1._invalid_parameter_noinfo();
            return 34;
        }
        Module1.memmove(_Destination, _Source, _SourceSize);
        return 0;
    }
    internal static unsafe AFX_MSGMAP* AppGetMessageMap(CGetVolumeApp* app)
    {
        return Module1.AppGetThisMessageMap();
    }
    /// <summary>
    /// Empties the list in place. The header fields at 4, 8, 12 and 16 are zeroed, then the block
    /// chain at 20 is released with PlexFreeDataChain and its pointer cleared. Afterward the list
    /// reads as empty and keeps no pointer into the freed chain.
    /// </summary>
    internal static unsafe void ListRemoveAll(CList* list)
    {
        CList.CNode* node = (CList.CNode*)*(int*)((nint)list + 4);
        if (node != null)
        {
            do
            {
                node = (CList.CNode*)*(int*)node;
            } while (node != null);
        }
        *(int*)((nint)list + 12) = 0;
        *(int*)((nint)list + 16) = 0;
        *(int*)((nint)list + 8) = 0;
        *(int*)((nint)list + 4) = 0;
        // The chain pointer must be read before it is cleared; swapping this line and the next
        // would pass 0 instead.
        Module1.PlexFreeDataChain(*(int*)((nint)list + 20));
        *(int*)((nint)list + 20) = 0;
    }
    /// <summary>
    /// Returns fixed values for any app: a ping interval of 5000, a null recovery parameter and
    /// restart flags of 0.
    /// </summary>
    internal static unsafe uint AppGetApplicationRecoveryPingInterval(CWinApp* app)
    {
        return 5000;
    }
    internal static unsafe void* AppGetApplicationRecoveryParameter(CWinApp* app)
    {
        return null;
    }
    internal static unsafe uint AppGetApplicationRestartFlags(CWinApp* app)
    {
        return 0;
    }
    /// <summary>
    /// These methods return the masked bit itself, not 0 or 1. For example,
    /// AppRestoreAutosavedFilesAtRestart returns 32 or 0, so callers should test for a non-zero result.
    /// </summary>
    internal static unsafe int AppRestoreAutosavedFilesAtRestart(CWinApp* app)
    {
        return *(int*)((nint)app + 172) & 32;
    }
    internal static unsafe int AppReopenPreviousFilesAtRestart(CWinApp* app)
    {
        return *(int*)((nint)app + 172) & 16;
    }
    internal static unsafe int AppSupportsAutosaveAtInterval(CWinApp* app)
    {
        return *(int*)((nint)app + 172) & 8;
    }
    internal static unsafe int AppSupportsAutosaveAtRestart(CWinApp* app)
    {
        return *(int*)((nint)app + 172) & 4;
    }
    internal static unsafe int AppSupportsApplicationRecovery(CWinApp* app)
    {
        return *(int*)((nint)app + 172) & 2;
    }
    /// <summary>
    /// With mask 1, this is the only one of the six flag tests whose result is already 0 or 1.
    /// </summary>
    internal static unsafe int AppSupportsRestartManager(CWinApp* app)
    {
        return *(int*)((nint)app + 172) & 1;
    }
    /// <summary>
    /// Always runs DestructMail, and frees the 60-byte block only when bit 0 of flags is set. The
    /// same pointer is returned in both cases.
    /// </summary>
    internal static unsafe void* MailDelete(CMail* mail, uint flags)
    {
        Module1.DestructMail(mail);
        if ((flags & 1) != 0)
        {
            Module1.delete((void*)mail, 60);
        }
        return (void*)mail;
    }
    /// <summary>
    /// Exchanges the three strings at 208, 212 and 216 with text controls 1074, 1030 and 1031.
    /// </summary>
    internal static unsafe void AboutDoDataExchange(CAboutDlg* dialog, CDataExchange* pDX)
    {
        Module1.DDX_Text(pDX, 1074, (ATL.CStringT*)((nint)dialog + 208));
        Module1.DDX_Text(pDX, 1030, (ATL.CStringT*)((nint)dialog + 212));
        Module1.DDX_Text(pDX, 1031, (ATL.CStringT*)((nint)dialog + 216));
    }
    internal static unsafe AFX_MSGMAP* AboutGetMessageMap(CAboutDlg* dialog)
    {
        return Module1.AboutGetThisMessageMap();
    }
    /// <summary>
    /// Attaches eight controls and exchanges seven checks. The six IDs 1023 and 1032..1035, 1037
    /// are each attached as objects (976..1616) and also exchanged as check values (1744..1764).
    /// Check 1022 is exchanged into 260 only, and controls 1003 and 1030 are attached at 592 and
    /// 720.
    /// </summary>
    internal static unsafe void VolumeDialogDoDataExchange(CGetVolumeDlg* dialog, CDataExchange* pDX)
    {
        Module1.DDX_Control(pDX, 1003, (CWnd*)((nint)dialog + 592));
        Module1.DDX_Control(pDX, 1030, (CWnd*)((nint)dialog + 720));
        Module1.DDX_Check(pDX, 1022, (int*)((nint)dialog + 260));
        Module1.DDX_Control(pDX, 1023, (CWnd*)((nint)dialog + 976));
        Module1.DDX_Control(pDX, 1032, (CWnd*)((nint)dialog + 1104));
        Module1.DDX_Control(pDX, 1033, (CWnd*)((nint)dialog + 1232));
        Module1.DDX_Control(pDX, 1034, (CWnd*)((nint)dialog + 1360));
        Module1.DDX_Control(pDX, 1035, (CWnd*)((nint)dialog + 1488));
        Module1.DDX_Control(pDX, 1037, (CWnd*)((nint)dialog + 1616));
        Module1.DDX_Check(pDX, 1023, (int*)((nint)dialog + 1744));
        Module1.DDX_Check(pDX, 1032, (int*)((nint)dialog + 1748));
        Module1.DDX_Check(pDX, 1033, (int*)((nint)dialog + 1752));
        Module1.DDX_Check(pDX, 1034, (int*)((nint)dialog + 1756));
        Module1.DDX_Check(pDX, 1035, (int*)((nint)dialog + 1760));
        Module1.DDX_Check(pDX, 1037, (int*)((nint)dialog + 1764));
    }
    internal static unsafe AFX_MSGMAP* VolumeDialogGetMessageMap(CGetVolumeDlg* dialog)
    {
        return Module1.VolumeDialogGetThisMessageMap();
    }
    /// <summary>
    /// Returns the icon handle stored at offset 220, without loading or copying an icon.
    /// </summary>
    internal static unsafe HICON__* VolumeDialogGetIcon(CGetVolumeDlg* dialog)
    {
        return (HICON__*)*(int*)((nint)dialog + 220);
    }
    /// <summary>
    /// Default processing runs first. The layout is then applied only if control 1029 exists, so
    /// size messages that arrive before the controls are created are skipped. The width is split
    /// into three columns of (cx-32)/3 and six check slots of (cx-64)/6, with 8-pixel gaps. For
    /// cx=800 and cy=600 this gives columnWidth 256, innerWidth 784, checkWidth 122, listHeight
    /// 436, thirdColumnX 536 and bottomY 560.
    /// </summary>
    internal static unsafe void VolumeDialogOnSize(CGetVolumeDlg* dialog, uint nType, int cx, int cy)
    {
        Module1.WndDefault((CWnd*)dialog);
        if (Module1.WndGetDlgItem((CWnd*)dialog, 1029) != null)
        {
            int checkWidth;
            int columnWidth = (cx - 32) / 3;
            int bottomY;
            int thirdColumnX;
            int listHeight;
            int innerWidth = cx - 16;
            checkWidth = (innerWidth - 48) / 6;
            listHeight = cy - 164;
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1022), 8, 8, columnWidth * 2 + 8, 32, 1);
            // The third column starts after two columns plus gaps. In the 800-wide example that is
            // (256+8)*2+8 = 536, so the column ends at 792, 8 pixels from the edge.
            thirdColumnX = (columnWidth + 8) * 2 + 8;
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1030), thirdColumnX, 8, columnWidth, 32, 1);
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1072), 8, 48, innerWidth, 60, 1);
            // The six checks share one row at y 67 inside group 1072. They start at x 16 and step
            // by checkWidth+8, so in the example the third check, 1033, sits at (122+8)*2+16 =
            // 276.
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1023), 16, 67, checkWidth, 32, 1);
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1032), checkWidth + 24, 67, checkWidth, 32, 1);
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1033), (checkWidth + 8) * 2 + 16, 67, checkWidth, 32, 1);
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1034), (checkWidth + 8) * 3 + 16, 67, checkWidth, 32, 1);
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1035), (checkWidth + 8) * 4 + 16, 67, checkWidth, 32, 1);
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1037), (checkWidth + 8) * 5 + 16, 67, checkWidth, 32, 1);
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1003), 8, 116, cx - 16, listHeight, 1);
            // The list starts at 116 and is cy-164 tall, so the bottom row lands 8 pixels below
            // it. For cy=600 the row covers 560..592, leaving 8 pixels at the bottom.
            bottomY = listHeight + 124;
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1029), 8, bottomY, columnWidth, 32, 1);
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1031), columnWidth + 8 + 8, bottomY, columnWidth, 32, 1);
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1), thirdColumnX, bottomY, columnWidth, 32, 1);
            // Invalidates the whole client area with erase, because every control may have moved.
            Module1.InvalidateRect(*(int*)((nint)dialog + 32), null, 1);
        }
    }
    /// <summary>
    /// Sets the minimum tracking size to 320 by 480 and the maximum to 2560 by 1920 (MINMAXINFO
    /// offsets 24..36) before default processing.
    /// </summary>
    internal static unsafe void VolumeDialogOnGetMinMaxInfo(CGetVolumeDlg* dialog, tagMINMAXINFO* lpMMI)
    {
        *(int*)((nint)lpMMI + 24) = 320;
        *(int*)((nint)lpMMI + 28) = 480;
        *(int*)((nint)lpMMI + 32) = 2560;
        *(int*)((nint)lpMMI + 36) = 1920;
        Module1.WndDefault((CWnd*)dialog);
    }
    /// <summary>
    /// Calls VolumeDialogStopMonitoring after the base end-session handling.
    /// </summary>
    internal static unsafe void VolumeDialogOnEndSession(CGetVolumeDlg* dialog, int bEnding)
    {
        Module1.DialogOnEndSession((CDialog*)dialog, bEnding);
        Module1.VolumeDialogStopMonitoring(dialog);
    }
    /// <summary>
    /// Clears the int at 280 before the cancel closes the dialog. VolumeDialogOnStop clears the
    /// same int but leaves the dialog open.
    /// </summary>
    internal static unsafe void VolumeDialogOnClose(CGetVolumeDlg* dialog)
    {
        *(int*)((nint)dialog + 280) = 0;
        Module1.DialogOnCancel((CDialog*)dialog);
    }
    internal static unsafe void VolumeDialogOnStop(CGetVolumeDlg* dialog)
    {
        *(int*)((nint)dialog + 280) = 0;
        Module1.WndDefault((CWnd*)dialog);
    }
    /// <summary>
    /// Only reads controls into members (argument 1); nothing is written back to the controls.
    /// </summary>
    internal static unsafe void VolumeDialogUpdateData(CGetVolumeDlg* dialog)
    {
        Module1.WndUpdateData((CWnd*)dialog, 1);
    }
    internal static unsafe void WindowDefault(CWnd* window)
    {
        Module1.WndDefault(window);
    }
    internal static unsafe CRuntimeClass* OwlDialogGetRuntimeClass()
    {
        return Module1.DialogExGetThisClass();
    }
    internal static unsafe void OwlRecordArrayDestroy(COwlRecordArray* array)
    {
        Module1.DestructArray((CArray<COwlRecord>*)array);
    }
    /// <summary>
    /// Same pattern as the Geiger dialog: ID 1022 is a check at 368 and an object at 632, while
    /// 1046 and 1062 are attached at 376 and 504.
    /// </summary>
    internal static unsafe void OwlDialogDoDataExchange(COwlDlg* dialog, CDataExchange* pDX)
    {
        Module1.DDX_Check(pDX, 1022, (int*)((nint)dialog + 368));
        Module1.DDX_Control(pDX, 1046, (CWnd*)((nint)dialog + 376));
        Module1.DDX_Control(pDX, 1062, (CWnd*)((nint)dialog + 504));
        Module1.DDX_Control(pDX, 1022, (CWnd*)((nint)dialog + 632));
    }
    internal static unsafe AFX_MSGMAP* OwlDialogGetMessageMap(COwlDlg* dialog)
    {
        return Module1.OwlDialogGetThisMessageMap();
    }
    /// <summary>
    /// Lays out only once control 1022 exists. For cx=640 and cy=480: columnWidth is (640-72)/3 =
    /// 189, innerWidth is 576, halfWidth is 288 and listHeight is 398. Control 1022 goes at (12,12)
    /// with width 378, and 1009 at x 438 with width 189. Lists 1062 and 1046 sit side by side at x
    /// 52 and x 340, each 288 wide and 398 tall from y 52.
    /// </summary>
    internal static unsafe void OwlDialogOnSize(COwlDlg* dialog, uint nType, int cx, int cy)
    {
        Module1.WndDefault((CWnd*)dialog);
        if (Module1.WndGetDlgItem((CWnd*)dialog, 1022) != null)
        {
            int halfWidth;
            int columnWidth = (cx - 72) / 3;
            int innerWidth = cx - 64;
            int listHeight = cy - 82;
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1022), 12, 12, columnWidth * 2, 28, 1);
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1009), columnWidth * 2 + 60, 12, columnWidth, 28, 1);
            halfWidth = innerWidth / 2;
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1062), 52, 52, halfWidth, listHeight, 1);
            Module1.WndMoveWindow(Module1.WndGetDlgItem((CWnd*)dialog, 1046), halfWidth + 52, 52, halfWidth, listHeight, 1);
            Module1.InvalidateRect(*(int*)((nint)dialog + 32), null, 1);
        }
    }
    /// <summary>
    /// Same 320 by 240 minimum tracking size as the Geiger dialog.
    /// </summary>
    internal static unsafe void OwlDialogOnGetMinMaxInfo(COwlDlg* dialog, tagMINMAXINFO* lpMMI)
    {
        *(int*)((nint)lpMMI + 24) = 320;
        *(int*)((nint)lpMMI + 28) = 240;
        Module1.WndDefault((CWnd*)dialog);
    }
    /// <summary>
    /// The end-session path calls only OwlDialogStopTimers, while OnDestroy below also kills timers
    /// 38 and 39 first.
    /// </summary>
    internal static unsafe void OwlDialogOnEndSession(COwlDlg* dialog, int bEnding)
    {
        Module1.DialogOnEndSession((CDialog*)dialog, bEnding);
        Module1.OwlDialogStopTimers(dialog);
    }
    /// <summary>
    /// The base destroy runs first, then timers 38 and 39 are killed on the handle at offset 32,
    /// then OwlDialogStopTimers runs.
    /// </summary>
    internal static unsafe void OwlDialogOnDestroy(COwlDlg* dialog)
    {
        Module1.DialogExOnDestroy((CDialogEx*)dialog);
        Module1.KillTimer(*(int*)((nint)dialog + 32), 38);
        Module1.KillTimer(*(int*)((nint)dialog + 32), 39);
        Module1.OwlDialogStopTimers(dialog);
    }
}
