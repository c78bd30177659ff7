/*
 * Builds the camera monitor's dialogs and wires each one's message map onto DialogMap().
 * NewSetting sizes the address array at byte 212 and copies every given address into its element
 * before the dialog opens. SettingFillAddressList later mirrors that array into the list box.
 * CameraDlgOnInitDialog opens camera 0 and allocates the frame buffers. The pointer arithmetic
 * treats a dialog as an int array, so index n means byte 4·n: index 54 is byte 216 and index 67 is
 * byte 268.
 */
namespace CameraMonitor
{
    internal partial class Module1 : global::Module1
    {
        internal static unsafe CCameraDlg* NewCameraDlg() =>
            Construct<CCameraDlg>(&GetCameraDlgRuntimeClass, &CameraDlgDoDataExchange, &CameraDlgGetMessageMap, &CameraDlgOnInitDialog);

        /// <summary>The settings dialog, handed its address list.</summary>
        internal static unsafe CDlgSetting* NewSetting(string[] addresses)
        {
            var dialog = Construct<CDlgSetting>(&GetSettingRuntimeClass, &SettingDoDataExchange, &SettingGetMessageMap, &SettingOnInitDialog);
            // Sizing comes first so that every address has an element to be copied into; growBy -1
            // leaves the array's grow step unchanged. Three addresses give three 20-byte elements,
            // 60 bytes in all.
            ArraySetSize((CArray<CUserAddress>*)((byte*)dialog + 212L), addresses.Length, -1);
            for (int index = 0; index < addresses.Length; index++)
            {
                // Index 54 is byte 216, the array's data pointer (array at 212, data at +4). Each
                // element starts with its CString, so address i lands at data + 20·i, e.g. the
                // third at data + 40.
                SetCString((ATL.CStringT*)(((int*)dialog)[54] + index * 20), addresses[index]);
            }
            return dialog;
        }

        internal static unsafe CDlgGeigerSetting* NewGeigerSetting() =>
            Construct<CDlgGeigerSetting>(&GetGeigerSettingRuntimeClass, &GeigerSettingDoDataExchange, &GeigerSettingGetMessageMap, &GeigerSettingOnInitDialog);

        internal static unsafe CDlgOwlSetting* NewOwlSetting() =>
            Construct<CDlgOwlSetting>(&GetOwlSettingRuntimeClass, &OwlSettingDoDataExchange, &OwlSettingGetMessageMap, &OwlSettingOnInitDialog);

        internal static unsafe CDlg3gp* NewDlg3gp() => Construct<CDlg3gp>(&GetDlg3gpRuntimeClass, &Dlg3gpDoDataExchange, &Dlg3gpGetMessageMap);

        /// <summary>Opens camera 0 (its number kept at 268) at 320x240 and allocates the four frame buffers at 240..252.</summary>
        internal static unsafe int CameraDlgOnInitDialog(CCameraDlg* dialog)
        {
            DialogOnInitDialog((CDialog*)dialog);
            ((int*)dialog)[67] = 0;
            // The camera number is stored at byte 268 before the open, and CameraDlgStopCamera
            // reads it from there, so both act on the same camera.
            EWC_Open(((int*)dialog)[67], 320, 240, 30d);
            // Indexes 60 to 63 are bytes 240, 244, 248 and 252; each gets 320·240·4 = 307,200
            // bytes, one 320 by 240 frame at four bytes a pixel.
            for (int index = 60; index < 64; index++)
            {
                ((int*)dialog)[index] = (int)@new(320u * 240u * 4u);
            }
            // Returning 1 tells the dialog framework to set the default focus itself.
            return 1;
        }

        internal static unsafe int SettingOnInitDialog(CDlgSetting* dialog)
        {
            DialogOnInitDialog((CDialog*)dialog);
            // The base init runs before the list is filled, so addresses put in by NewSetting, or
            // loaded in Main before DoModal, appear when the dialog opens.
            SettingFillAddressList(dialog);
            return 1;
        }

        internal static unsafe AFX_MSGMAP* CameraDlgGetThisMessageMap() => MessageMap(nameof(CameraDlgGetThisMessageMap), DialogMap(),
            OnEndSession<CCameraDlg>(&CameraDlgOnEndSession), OnDestroy<CCameraDlg>(&CameraDlgOnDestroy),
            OnGetMinMaxInfo<CCameraDlg>(&CameraDlgOnGetMinMaxInfo), Command<CCameraDlg>(1021, &CameraDlgOnPropertyPage));

        internal static unsafe AFX_MSGMAP* Dlg3gpGetThisMessageMap() => MessageMap(nameof(Dlg3gpGetThisMessageMap), DialogMap());

        internal static unsafe AFX_MSGMAP* GeigerSettingGetThisMessageMap() =>
            MessageMap(nameof(GeigerSettingGetThisMessageMap), DialogMap(),
                Command<CDlgGeigerSetting>(1023, &GeigerSettingOnFirstCheck), Command<CDlgGeigerSetting>(1026, &GeigerSettingOnSecondCheck));

        internal static unsafe AFX_MSGMAP* OwlSettingGetThisMessageMap() =>
            MessageMap(nameof(OwlSettingGetThisMessageMap), DialogMap(), Command<CDlgOwlSetting>(1022, &OwlSettingOnCheck));

        /// <summary>
        /// With code: 1, the entry for list 1003 answers only notifications with code 1, the list's
        /// selection change, while the other entries take the plain command code 0. Ids such as
        /// 1022 and 1023 name different controls in different dialogs, because each map is
        /// separate.
        /// </summary>
        internal static unsafe AFX_MSGMAP* SettingGetThisMessageMap() => MessageMap(nameof(SettingGetThisMessageMap), DialogMap(),
            Command<CDlgSetting>(1010, &SettingOnDisableOption), Command<CDlgSetting>(1011, &SettingOnEnableOption),
            Command<CDlgSetting>(1023, &SettingOnCheckEnableEdit), Command<CDlgSetting>(1022, &SettingOnCheckEnableStartTime),
            Command<CDlgSetting>(1032, &SettingOnCheckEnableEndTime), Command<CDlgSetting>(1055, &SettingOnRemoveAddress),
            Command<CDlgSetting>(1003, &SettingOnAddressSelChange, code: 1), Command<CDlgSetting>(1052, &SettingUpdateData));

        internal static unsafe void CameraDlgStopCamera(CCameraDlg* dialog)
        {
            EWC_Stop(((int*)dialog)[67]);
        }

        /// <summary>Refills list 1003 from the address array at 212.</summary>
        internal static unsafe void SettingFillAddressList(CDlgSetting* dialog)
        {
            // The first message empties the list whose handle sits at index 416 (byte 1664). The
            // loop then adds one string per element, passing the element's first int (the
            // CString's character pointer) and taking the count from index 55 (byte 220, the
            // array's size).
            SendMessageW(((int*)dialog)[416], 388u, 0u, 0);
            for (int index = 0; index < ((int*)dialog)[55]; index++)
            {
                SendMessageW(((int*)dialog)[416], 384u, 0u, *(int*)(((int*)dialog)[54] + index * 20));
            }
        }
    }
}
