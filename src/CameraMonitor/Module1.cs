/*
 * Backs the dialogs of an MFC application with raw-pointer helpers: data exchange and
 * enable/disable logic for a camera dialog and four settings dialogs, a 30-slot history of
 * doubles, and low-level support for _bstr_t strings, GDI+ start-up bookkeeping, rectangles and
 * GUIDs. Each dialog routine takes an object pointer and reaches members by byte or int offset, so
 * a DoDataExchange offset matches the int index an update handler reads (byte 240 is int index
 * 60). Settings handlers call WndUpdateData with 1, read a check flag, then pass 0 or 1 to cnu for
 * dependent controls. The _bstr_t helpers build a 12-byte data block and free it if construction
 * throws.
 */
namespace CameraMonitor
{
    internal partial class Module1
    {
        /// <summary>
        /// Pushes value onto the front of a 30-double history stored from byte 288 (double index
        /// 36) to byte 520 of the dialog, dropping the oldest entry. Example: history [a, b, c,
        /// ...] becomes [value, a, b, ...].
        /// </summary>
        internal static unsafe void AddHistoryValue(CCameraDlg* dialog, double value)
        {
            CCameraDlg* slot;
            // 29 copies move slots 1 through 29. Slot 0 is written after the loop.
            int remaining = 29;
            // Starts at the last slot: 288 + 29 * 8 = 520.
            slot = (CCameraDlg*)((byte*)dialog + 520L);
            // Walks from the high end down so each slot is copied before the copy step overwrites
            // it. Walking upward would spread slot 0 into every slot.
            do
            {
                *(double*)slot = *(double*)((byte*)slot - 8L);
                remaining = remaining - 1;
                slot = (CCameraDlg*)((byte*)slot - 8L);
            }
            while (remaining > 0);
            ((double*)dialog)[36] = value;
        }
        internal static void InitSampleType()
        {
            // Sets the shared ewc_type static to MEDIASUBTYPE_RGB32. Other code reads this static.
            ewc_type = MEDIASUBTYPE_RGB32;
        }
        internal static void InitDeviceType()
        {
            // Clears the shared device type to GUID_NULL.
            ewc_device_type = GUID_NULL;
        }
        /// <summary>
        /// Returns a fixed 2 and keeps no count, so the callback object's lifetime does not depend
        /// on AddRef/Release pairs.
        /// </summary>
        internal static unsafe uint SampleGrabberAddRef(ewc_SampleGrabberCB* callback)
        {
            return 2u;
        }
        /// <summary>
        /// Returns a fixed 1 and frees nothing, matching the fixed count in SampleGrabberAddRef.
        /// </summary>
        internal static unsafe uint SampleGrabberRelease(ewc_SampleGrabberCB* callback)
        {
            return 1u;
        }
        /// <summary>
        /// Accepts every sample and returns 0 without reading pSample.
        /// </summary>
        internal static unsafe int SampleGrabberSampleCB(ewc_SampleGrabberCB* callback, double SampleTime, IMediaSample* pSample)
        {
            return 0;
        }
        /// <summary>
        /// Reads an int from lpParam, passes it to EWC_PropertyPage1 and returns the result as
        /// uint. The caller must keep the pointed-to int alive until this read has happened.
        /// </summary>
        internal static unsafe uint ewc_PropertyPage_th(void* lpParam)
        {
            return (uint)EWC_PropertyPage1(*(int*)lpParam);
        }
        /// <summary>
        /// Returns DialogExGetThisClass, the same value the other Get*RuntimeClass methods here
        /// return.
        /// </summary>
        internal static unsafe CRuntimeClass* GetCameraDlgRuntimeClass()
        {
            return DialogExGetThisClass();
        }
        /// <summary>
        /// Binds the camera dialog's controls and flags. Control 1020 is bound both as a combo
        /// index at byte 976 and as a control object at byte 984.
        /// </summary>
        internal static unsafe void CameraDlgDoDataExchange(CCameraDlg* dialog, CDataExchange* pDX)
        {
            DDX_Control(pDX, 1002, (CWnd*)((byte*)dialog + 720L));
            DDX_CBIndex(pDX, 1020, (int*)((byte*)dialog + 976L));
            DDX_Control(pDX, 1020, (CWnd*)((byte*)dialog + 984L));
            DDX_Check(pDX, 1022, (int*)((byte*)dialog + 1112L));
            DDX_Check(pDX, 1023, (int*)((byte*)dialog + 1116L));
        }
        /// <summary>
        /// Forwards to CameraDlgGetThisMessageMap and ignores the dialog argument.
        /// </summary>
        internal static unsafe AFX_MSGMAP* CameraDlgGetMessageMap(CCameraDlg* dialog)
        {
            return CameraDlgGetThisMessageMap();
        }
        /// <summary>
        /// Runs the base dialog handling first, then stops the camera through CameraDlgStopCamera.
        /// </summary>
        internal static unsafe void CameraDlgOnEndSession(CCameraDlg* dialog, int bEnding)
        {
            DialogOnEndSession((CDialog*)dialog, bEnding);
            CameraDlgStopCamera(dialog);
        }
        /// <summary>
        /// Tears down in a fixed order: base OnDestroy, stop the camera, close the handle at int
        /// index 67 (byte 268), then delete four pointers stored at bytes 240, 244, 248 and 252.
        /// </summary>
        internal static unsafe void CameraDlgOnDestroy(CCameraDlg* dialog)
        {
            DialogExOnDestroy((CDialogEx*)dialog);
            CameraDlgStopCamera(dialog);
            EWC_Close(((int*)dialog)[67]);
            // Deletes the pointer at byte 240 before the loop deletes the next three.
            delete(((int*)dialog)[60], 1u);
            uint remaining;
            CCameraDlg* slot = (CCameraDlg*)((byte*)dialog + 244L);
            remaining = 3u;
            // Three iterations cover bytes 244, 248 and 252.
            do
            {
                delete(*(int*)slot, 1u);
                slot = (CCameraDlg*)((byte*)slot + 4L);
                remaining = remaining - 1u;
            }
            while (remaining > 0u);
        }
        internal static unsafe void CameraDlgOnPropertyPage(CCameraDlg* dialog)
        {
            // Passes the handle at int index 67, the same one OnDestroy closes, to
            // EWC_PropertyPage. It must run before OnDestroy.
            EWC_PropertyPage(((int*)dialog)[67]);
        }
        /// <summary>
        /// Writes int fields 6 and 7 of MINMAXINFO, which are ptMinTrackSize, so the window cannot
        /// be resized below 320 by 240. Default processing then runs.
        /// </summary>
        internal static unsafe void CameraDlgOnGetMinMaxInfo(CCameraDlg* dialog, tagMINMAXINFO* lpMMI)
        {
            ((int*)lpMMI)[6] = 320;
            ((int*)lpMMI)[7] = 240;
            WndDefault((CWnd*)dialog);
        }
        internal static unsafe int CreateDialog(CDialog* dialog, uint nIDTemplate, CWnd* pParentWnd)
        {
            // Narrows the template ID to 16 bits. For example 0x10065 becomes 0x65 (101).
            return DialogCreate(dialog, (ushort)nIDTemplate, pParentWnd);
        }
        /// <summary>
        /// Orders a RECT stored as left, top, right, bottom so that left &lt;= right and top &lt;=
        /// bottom. Example: (50, 10, 20, 30) becomes (20, 10, 50, 30). Equal edges are left
        /// unchanged.
        /// </summary>
        internal static unsafe void NormalizeRect(CRect* rect)
        {
            int bottom;
            int top;
            int right;
            int left = *(int*)rect;
            right = ((int*)rect)[2];
            int swap;
            if (left > right)
            {
                int previous = left;
                *(int*)rect = right;
                ((int*)rect)[2] = previous;
            }
            top = ((int*)rect)[1];
            bottom = ((int*)rect)[3];
            // The vertical pair is checked on its own, so both axes may be swapped in one call.
            if (top > bottom)
            {
                swap = top;
                ((int*)rect)[1] = bottom;
                ((int*)rect)[3] = swap;
            }
        }
        /// <summary>
        /// Builds a _bstr_t from a narrow string. It allocates a 12-byte data block holding the
        /// wide string (field 0), a narrow copy slot (field 1, cleared) and a third field that
        /// starts at 1.
        /// </summary>
        internal static unsafe _bstr_t* ConstructBstr(_bstr_t* self, sbyte* text)
        {
            var data = (_bstr_t.Data_t*)@new(12u);
            bool constructed = false;
            _bstr_t.Data_t* result;
            // If an exception escapes before constructed is set, the finally block frees the
            // 12-byte block so nothing leaks. On a normal path the block passes to self.
            try
            {
                if (data != null)
                {
                    ((int*)data)[1] = 0;
                    ((int*)data)[2] = 1;
                    *(int*)data = ConvertStringToBSTR(text);
                    result = data;
                }
                else
                {
                    result = null;
                }

                // Set only after every step of the try succeeded. This is what tells the finally
                // block to keep the allocation.
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)data, 12u);
                }
            }

            *(int*)self = (int)result;
            // A null block means the allocation failed. It is reported with the code that
            // ThrowHResult maps to a memory exception, after self has already been set to null.
            if (result == null)
            {
                _com_issue_error(-2147024882);
            }

            return self;
        }

        /// <summary>
        /// Wide-string version of ConstructBstr, with the same block layout and cleanup rules.
        /// </summary>
        internal static unsafe _bstr_t* ConstructBstr(_bstr_t* self, char* text)
        {
            var data = (_bstr_t.Data_t*)@new(12u);
            bool constructed = false;
            _bstr_t.Data_t* result;
            try
            {
                if (data != null)
                {
                    ((int*)data)[1] = 0;
                    ((int*)data)[2] = 1;
                    char* allocated = SysAllocString(text);
                    *(int*)data = (int)allocated;
                    // A null input text yields a null string without error. Only a failed copy of
                    // non-null text raises the memory-error code.
                    if (allocated == null && text != null)
                    {
                        _com_issue_error(-2147024882);
                    }

                    result = data;
                }
                else
                {
                    result = null;
                }

                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)data, 12u);
                }
            }

            *(int*)self = (int)result;
            if (result == null)
            {
                _com_issue_error(-2147024882);
            }

            return self;
        }

        /// <summary>
        /// Replaces self's contents with source's. The new data block is built by ConstructBstrData
        /// from both self and source before the old block is released. If construction fails or
        /// throws, self still holds its previous value.
        /// </summary>
        internal static unsafe _bstr_t* AssignBstr(_bstr_t* self, _bstr_t* source)
        {
            _bstr_t.Data_t* result;
            var data = (_bstr_t.Data_t*)@new(12u);
            bool constructed = false;
            try
            {
                if (data != null)
                {
                    result = (_bstr_t.Data_t*)ConstructBstrData(data, self, source);
                }
                else
                {
                    result = null;
                }

                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)data, 12u);
                }
            }

            // Raises the memory-error code if the 12-byte allocation returned null, before self is
            // touched.
            if (result == null)
            {
                _com_issue_error(-2147024882);
            }

            // Releases the old block only after the new one exists, because ConstructBstrData was
            // given self and may read it.
            uint previous = (uint)(*(int*)self);
            if (previous != 0u)
            {
                ReleaseBstrData(previous);
                *(int*)self = 0;
            }

            *(int*)self = (int)result;
            return self;
        }

        /// <summary>
        /// Frees the wide string in field 0 with SysFreeString and the narrow copy in field 1 with
        /// DeleteArray. Each field is zeroed after freeing, so a second call is a no-op.
        /// </summary>
        internal static unsafe void FreeBstrData(_bstr_t.Data_t* data)
        {
            uint narrow;
            uint wide = (uint)(*(int*)data);
            if (wide != 0u)
            {
                SysFreeString(wide);
                *(int*)data = 0;
            }

            narrow = (uint)(((int*)data)[1]);
            if (narrow != 0u)
            {
                DeleteArray(narrow);
                ((int*)data)[1] = 0;
            }
        }

        /// <summary>
        /// Releases self's data block if one is attached and clears the pointer, so releasing twice
        /// does nothing more.
        /// </summary>
        internal static unsafe void ReleaseBstr(_bstr_t* self)
        {
            uint data = (uint)(*(int*)self);
            if (data != 0u)
            {
                ReleaseBstrData(data);
                *(int*)self = 0;
            }
        }

        /// <summary>
        /// Returns tLeft + tRight, or calls ThrowHResult when the sum would exceed uint.MaxValue.
        /// Example: tLeft = 0xFFFFFFF0, tRight = 0x20; the headroom is 15, which is less than 32,
        /// so it throws. With tLeft = 10 and tRight = 20 it returns 30.
        /// </summary>
        internal static uint AddWithOverflowCheck(uint tLeft, uint tRight)
        {
            var sum = default(uint);
            // Comparing the headroom instead of adding first avoids the wrap-around that would
            // hide an overflow.
            if (uint.MaxValue - tLeft >= tRight)
            {
                sum = tLeft + tRight;
            }
            else
            {
                ThrowHResult(-2147024362);
            }

            return sum;
        }

        internal static unsafe void DestructAtlObject(ATL.cd* instance)
        {
        }

        /// <summary>
        /// Forwards the pointer to GdipFree. Use it only for memory GDI+ allocated.
        /// </summary>
        internal static unsafe void GdiPlusFree(void* in_pVoid)
        {
            GdipFree(in_pVoid);
        }

        /// <summary>
        /// Hands the bitmap handle in int field 1 to the caller and resets the image to an empty
        /// state. Size fields are zeroed, fields 8 and 9 are set to -1 and the flags at bytes 28
        /// and 29 are cleared. The caller then owns the returned handle; the image no longer refers
        /// to it.
        /// </summary>
        internal static unsafe HBITMAP__* DetachImage(ATL.CImage* image)
        {
            int bitmap = ((int*)image)[1];
            ((int*)image)[1] = 0;
            ((int*)image)[2] = 0;
            ((int*)image)[3] = 0;
            ((int*)image)[4] = 0;
            ((int*)image)[6] = 0;
            ((int*)image)[5] = 0;
            ((int*)image)[8] = -1;
            ((int*)image)[9] = -1;
            *(sbyte*)((byte*)image + 29L) = 0;
            *(sbyte*)((byte*)image + 28L) = 0;
            return (HBITMAP__*)bitmap;
        }

        /// <summary>
        /// Drops one user of GDI+. The counter at int index 7 is decremented under the critical
        /// section at byte offset 4, and GDI+ is shut down when the count reaches zero.
        /// </summary>
        internal static unsafe void ReleaseGdiPlus(ATL.CImage.CInitGDIPlus* init)
        {
            ATL.CImage.CInitGDIPlus* section = (ATL.CImage.CInitGDIPlus*)((byte*)init + 4L);
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)section);
            ((int*)init)[7] = ((int*)init)[7] - 1;
            if (((int*)init)[7] == 0)
            {
                // ShutdownGdiPlus enters the same critical section again. This works because a
                // Windows critical section can be re-entered by the thread that owns it.
                ShutdownGdiPlus(init);
            }

            LeaveCriticalSection((_RTL_CRITICAL_SECTION*)section);
        }

        /// <summary>
        /// Zeroes the token (field 0), the user count (field 7) and the status (field 8), then
        /// initialises the critical section at byte offset 4.
        /// </summary>
        internal static unsafe ATL.CImage.CInitGDIPlus* ConstructInitGdiPlus(ATL.CImage.CInitGDIPlus* init)
        {
            *(int*)init = 0;
            ((int*)init)[7] = 0;
            ((int*)init)[8] = 0;
            if (InitializeCriticalSectionEx((_RTL_CRITICAL_SECTION*)((byte*)init + 4L), 0u, 0u) == 0)
            {
                uint error = (uint)(GetLastError());
                var hr = default(int);
                // Values that are already zero or negative are stored as they are. A positive
                // error keeps its low 16 bits and gets the fixed high bits ORed in, giving a
                // negative failure code. Example: error 8 becomes 8 | 0x80070000.
                if ((int)error <= 0)
                {
                    hr = (int)error;
                }
                else
                {
                    hr = (int)error & 65535 | -2147024896;
                }

                ((int*)init)[8] = hr;
            }

            return init;
        }

        /// <summary>
        /// Calls GdiplusShutdown with the token in field 0, if there is one, and clears the token
        /// under the lock. A zero token makes the call a no-op, so repeated shutdowns are harmless.
        /// </summary>
        internal static unsafe void ShutdownGdiPlus(ATL.CImage.CInitGDIPlus* init)
        {
            uint token;
            ATL.CImage.CInitGDIPlus* section = (ATL.CImage.CInitGDIPlus*)((byte*)init + 4L);
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)section);
            token = (uint)(*(int*)init);
            if (token != 0u)
            {
                GdiplusShutdown(token);
            }

            *(int*)init = 0;
            LeaveCriticalSection((_RTL_CRITICAL_SECTION*)section);
        }

        internal static unsafe void WndDoDataExchange(CWnd* window, CDataExchange* pDX)
        {
        }

        /// <summary>
        /// Calls EnableWindow with FALSE on the handle stored at int index 8 (byte 32) of the CWnd.
        /// </summary>
        internal static unsafe void DisableWnd(CWnd* window)
        {
            EnableWindow(((int*)window)[8], 0);
        }

        /// <summary>
        /// Same as DisableWnd but passes TRUE.
        /// </summary>
        internal static unsafe void EnableWnd(CWnd* window)
        {
            EnableWindow(((int*)window)[8], 1);
        }

        /// <summary>
        /// Compares the 16 bytes of two GUIDs in order and stops at the first difference. It
        /// returns 1 when all match and 0 otherwise.
        /// </summary>
        internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
        {
            byte* left = (byte*)rguid1;
            byte* right = (byte*)rguid2;
            for (uint index = 0u; index < 16u; index++)
            {
                if (left[index] != right[index])
                {
                    return 0;
                }
            }

            return 1;
        }

        internal static unsafe void delete(void* A_0, void* A_1, c.__clr_placement_new_t A_2)
        {
        }

        /// <summary>
        /// Sets all four edges to 0 and returns the same pointer, so the call can be chained.
        /// </summary>
        internal static unsafe CRect* ConstructEmptyRect(CRect* rect)
        {
            *(int*)rect = 0;
            ((int*)rect)[1] = 0;
            ((int*)rect)[2] = 0;
            ((int*)rect)[3] = 0;
            return rect;
        }

        internal static unsafe void DestructObject(CObject* obj)
        {
        }

        /// <summary>
        /// Forwards to delete(p), which frees memory without running any destructor.
        /// </summary>
        internal static unsafe void DeleteObjectMemory(void* p)
        {
            delete(p);
        }

        internal static unsafe void SerializeObject(CObject* obj, CArchive* ar)
        {
        }

        internal static unsafe void AssertObjectValid(CObject* obj)
        {
        }

        internal static unsafe void DumpObject(CObject* obj, CDumpContext* dc)
        {
        }

        /// <summary>
        /// The memory-error code becomes an MFC memory exception. Every other code becomes an OLE
        /// exception carrying hr. AfxThrowMemoryException does not return, so the second call is
        /// reached only for other codes.
        /// </summary>
        internal static void ThrowHResult(int hr)
        {
            if (hr == -2147024882)
            {
                AfxThrowMemoryException();
            }

            AfxThrowOleException(hr);
        }

        /// <summary>
        /// Returns the same DialogExGetThisClass result as the other dialogs.
        /// </summary>
        internal static unsafe CRuntimeClass* GetDlg3gpRuntimeClass()
        {
            return DialogExGetThisClass();
        }

        /// <summary>
        /// Exchanges two string members, at bytes 208 and 212, with edit controls 1005 and 1006.
        /// </summary>
        internal static unsafe void Dlg3gpDoDataExchange(CDlg3gp* dialog, CDataExchange* pDX)
        {
            DDX_Text(pDX, 1005, (ATL.CStringT*)((byte*)dialog + 208L));
            DDX_Text(pDX, 1006, (ATL.CStringT*)((byte*)dialog + 212L));
        }

        internal static unsafe AFX_MSGMAP* Dlg3gpGetMessageMap(CDlg3gp* dialog)
        {
            return Dlg3gpGetThisMessageMap();
        }

        internal static unsafe CRuntimeClass* GetGeigerSettingRuntimeClass()
        {
            return DialogExGetThisClass();
        }

        /// <summary>
        /// Exchanges four doubles and checks their ranges. Byte 208 (control 1005) and byte 224
        /// (1010) must be within 0 to 1000, byte 216 (1006) within 0.1 to 1000, and byte 232 (1013)
        /// within 0.1 to 200. It also binds two check flags, four controls and seven combo indices.
        /// </summary>
        internal static unsafe void GeigerSettingDoDataExchange(CDlgGeigerSetting* dialog, CDataExchange* pDX)
        {
            var fourthField = default(CDlgGeigerSetting*);
            var thirdField = default(CDlgGeigerSetting*);
            var secondField = default(CDlgGeigerSetting*);
            CDlgGeigerSetting* firstField = (CDlgGeigerSetting*)((byte*)dialog + 208L);
            DDX_Text(pDX, 1005, (double*)firstField);
            secondField = (CDlgGeigerSetting*)((byte*)dialog + 216L);
            DDX_Text(pDX, 1006, (double*)secondField);
            DDV_MinMaxDouble(pDX, (double*)secondField, 0.1, 1000d);
            DDV_MinMaxDouble(pDX, (double*)firstField, 0d, 1000d);
            thirdField = (CDlgGeigerSetting*)((byte*)dialog + 224L);
            DDX_Text(pDX, 1010, (double*)thirdField);
            DDV_MinMaxDouble(pDX, (double*)thirdField, 0d, 1000d);
            fourthField = (CDlgGeigerSetting*)((byte*)dialog + 232L);
            DDX_Text(pDX, 1013, (double*)fourthField);
            DDV_MinMaxDouble(pDX, (double*)fourthField, 0.1, 200d);
            // The flag at byte 240 (int index 60) is what GeigerSettingUpdateControls reads for
            // controls 1010 and 1013.
            DDX_Check(pDX, 1023, (int*)((byte*)dialog + 240L));
            DDX_Control(pDX, 1010, (CWnd*)((byte*)dialog + 248L));
            DDX_Control(pDX, 1013, (CWnd*)((byte*)dialog + 376L));
            DDX_Control(pDX, 1005, (CWnd*)((byte*)dialog + 512L));
            DDX_Control(pDX, 1006, (CWnd*)((byte*)dialog + 640L));
            // The flag at byte 504 (int index 126) is read, inverted, for controls 1005 and 1006.
            DDX_Check(pDX, 1026, (int*)((byte*)dialog + 504L));
            DDX_CBIndex(pDX, 1021, (int*)((byte*)dialog + 768L));
            DDX_CBIndex(pDX, 1030, (int*)((byte*)dialog + 772L));
            DDX_CBIndex(pDX, 1031, (int*)((byte*)dialog + 776L));
            DDX_CBIndex(pDX, 1029, (int*)((byte*)dialog + 784L));
            DDX_CBIndex(pDX, 1036, (int*)((byte*)dialog + 780L));
            DDX_CBIndex(pDX, 1042, (int*)((byte*)dialog + 788L));
            DDX_CBIndex(pDX, 1034, (int*)((byte*)dialog + 792L));
        }

        internal static unsafe AFX_MSGMAP* GeigerSettingGetMessageMap(CDlgGeigerSetting* dialog)
        {
            return GeigerSettingGetThisMessageMap();
        }

        /// <summary>
        /// Reads the controls into members, passes the byte-240 flag directly to cnu for the
        /// controls at 248 and 376, and passes the inverted byte-504 flag for those at 512 and 640.
        /// It then writes members back to the controls.
        /// </summary>
        internal static unsafe void GeigerSettingUpdateControls(CDlgGeigerSetting* dialog)
        {
            WndUpdateData((CWnd*)dialog, 1);
            cnu((CWnd*)((byte*)dialog + 248L), (int)((int*)dialog)[60]);
            cnu((CWnd*)((byte*)dialog + 376L), (int)((int*)dialog)[60]);
            var enableSecond = default(int);
            // Inverts the flag: a stored 0 gives 1, and any nonzero value gives 0.
            int enableFirst = ((int*)dialog)[126] == 0 ? 1 : 0;
            cnu((CWnd*)((byte*)dialog + 512L), enableFirst);
            enableSecond = ((int*)dialog)[126] == 0 ? 1 : 0;
            cnu((CWnd*)((byte*)dialog + 640L), enableSecond);
            WndUpdateData((CWnd*)dialog, 0);
        }

        internal static unsafe void GeigerSettingOnFirstCheck(CDlgGeigerSetting* dialog)
        {
            GeigerSettingUpdateControls(dialog);
        }

        internal static unsafe void GeigerSettingOnSecondCheck(CDlgGeigerSetting* dialog)
        {
            GeigerSettingUpdateControls(dialog);
        }

        /// <summary>
        /// Runs the base initialisation first, so the controls exist before their state is set. It
        /// returns 1.
        /// </summary>
        internal static unsafe int GeigerSettingOnInitDialog(CDlgGeigerSetting* dialog)
        {
            DialogOnInitDialog((CDialog*)dialog);
            GeigerSettingUpdateControls(dialog);
            return 1;
        }

        internal static unsafe CRuntimeClass* GetOwlSettingRuntimeClass()
        {
            return DialogExGetThisClass();
        }

        /// <summary>
        /// Binds the Owl settings dialog. The check at byte 608 (int index 152) is the flag that
        /// OwlSettingUpdateControls reads. The controls at 640 through 1280, spaced 128 bytes
        /// apart, are the ones it drives.
        /// </summary>
        internal static unsafe void OwlSettingDoDataExchange(CDlgOwlSetting* dialog, CDataExchange* pDX)
        {
            DDX_Text(pDX, 1005, (double*)((byte*)dialog + 216L));
            DDX_Control(pDX, 1005, (CWnd*)((byte*)dialog + 224L));
            DDX_Control(pDX, 1072, (CWnd*)((byte*)dialog + 352L));
            DDX_Control(pDX, 1073, (CWnd*)((byte*)dialog + 480L));
            DDX_Check(pDX, 1022, (int*)((byte*)dialog + 608L));
            DDX_Text(pDX, 1006, (double*)((byte*)dialog + 616L));
            DDX_Text(pDX, 1007, (double*)((byte*)dialog + 624L));
            DDX_Text(pDX, 1008, (double*)((byte*)dialog + 632L));
            DDX_Control(pDX, 1006, (CWnd*)((byte*)dialog + 640L));
            DDX_Control(pDX, 1007, (CWnd*)((byte*)dialog + 768L));
            DDX_Control(pDX, 1008, (CWnd*)((byte*)dialog + 896L));
            DDX_Control(pDX, 1074, (CWnd*)((byte*)dialog + 1024L));
            DDX_Control(pDX, 1078, (CWnd*)((byte*)dialog + 1152L));
            DDX_Control(pDX, 1090, (CWnd*)((byte*)dialog + 1280L));
            DDX_CBIndex(pDX, 1021, (int*)((byte*)dialog + 1408L));
            DDX_CBIndex(pDX, 1030, (int*)((byte*)dialog + 1412L));
            DDX_CBIndex(pDX, 1031, (int*)((byte*)dialog + 1416L));
            DDX_CBIndex(pDX, 1024, (int*)((byte*)dialog + 1420L));
            DDX_CBIndex(pDX, 1028, (int*)((byte*)dialog + 1424L));
            DDX_CBIndex(pDX, 1029, (int*)((byte*)dialog + 1428L));
            DDX_CBIndex(pDX, 1034, (int*)((byte*)dialog + 1436L));
            DDX_Check(pDX, 1023, (int*)((byte*)dialog + 1440L));
            DDX_Check(pDX, 1032, (int*)((byte*)dialog + 1444L));
            DDX_Text(pDX, 1014, (double*)((byte*)dialog + 1448L));
            DDX_Text(pDX, 1019, (double*)((byte*)dialog + 1456L));
            DDX_Text(pDX, 1010, (double*)((byte*)dialog + 1464L));
        }

        internal static unsafe AFX_MSGMAP* OwlSettingGetMessageMap(CDlgOwlSetting* dialog)
        {
            return OwlSettingGetThisMessageMap();
        }

        /// <summary>
        /// Reads the controls into members, then passes the inverted byte-608 flag to cnu for six
        /// controls (1006, 1007, 1008, 1074, 1078, 1090), and writes members back. Example: flag 1
        /// passes 0 to each of them.
        /// </summary>
        internal static unsafe void OwlSettingUpdateControls(CDlgOwlSetting* dialog)
        {
            WndUpdateData((CWnd*)dialog, 1);
            var enabledSixth = default(int);
            var enabledFifth = default(int);
            var enabledFourth = default(int);
            var enabledThird = default(int);
            var enabledSecond = default(int);
            int enabledFirst = ((int*)dialog)[152] == 0 ? 1 : 0;
            cnu((CWnd*)((byte*)dialog + 640L), enabledFirst);
            enabledSecond = ((int*)dialog)[152] == 0 ? 1 : 0;
            cnu((CWnd*)((byte*)dialog + 768L), enabledSecond);
            enabledThird = ((int*)dialog)[152] == 0 ? 1 : 0;
            cnu((CWnd*)((byte*)dialog + 896L), enabledThird);
            enabledFourth = ((int*)dialog)[152] == 0 ? 1 : 0;
            cnu((CWnd*)((byte*)dialog + 1024L), enabledFourth);
            enabledFifth = ((int*)dialog)[152] == 0 ? 1 : 0;
            cnu((CWnd*)((byte*)dialog + 1152L), enabledFifth);
            enabledSixth = ((int*)dialog)[152] == 0 ? 1 : 0;
            cnu((CWnd*)((byte*)dialog + 1280L), enabledSixth);
            WndUpdateData((CWnd*)dialog, 0);
        }

        internal static unsafe void OwlSettingOnCheck(CDlgOwlSetting* dialog)
        {
            OwlSettingUpdateControls(dialog);
        }

        /// <summary>
        /// Runs the base initialisation, then syncs the six dependent controls, and returns 1.
        /// </summary>
        internal static unsafe int OwlSettingOnInitDialog(CDlgOwlSetting* dialog)
        {
            DialogOnInitDialog((CDialog*)dialog);
            OwlSettingUpdateControls(dialog);
            return 1;
        }

        internal static unsafe CRuntimeClass* GetSettingRuntimeClass()
        {
            return DialogExGetThisClass();
        }

        /// <summary>
        /// Binds the main settings dialog. Check flags sit in 4-byte steps from byte 2016 and their
        /// control objects in 128-byte steps from byte 2208, in the same ID order. Check k pairs
        /// with control k: for example 1041 is k = 3, with its flag at 2028 and its control at
        /// 2592.
        /// </summary>
        internal static unsafe void SettingDoDataExchange(CDlgSetting* dialog, CDataExchange* pDX)
        {
            DDX_Radio(pDX, 1010, (int*)((byte*)dialog + 236L));
            DDX_Text(pDX, 1008, (ATL.CStringT*)((byte*)dialog + 264L));
            // The flag at byte 268 (int index 67) controls edit 1024 at byte 304 in
            // SettingOnCheckEnableEdit.
            DDX_Check(pDX, 1023, (int*)((byte*)dialog + 268L));
            DDX_Text(pDX, 1024, (int*)((byte*)dialog + 272L));
            DDX_Control(pDX, 1024, (CWnd*)((byte*)dialog + 304L));
            // The flag at byte 276 (int index 69) controls the pickers at 432 and 832 in
            // SettingOnCheckEnableStartTime.
            DDX_Check(pDX, 1022, (int*)((byte*)dialog + 276L));
            DDX_Control(pDX, 1015, (CWnd*)((byte*)dialog + 432L));
            DDX_DateTimeCtrl(pDX, 1015, (ATL.CTime*)((byte*)dialog + 280L));
            DDX_Control(pDX, 1025, (CWnd*)((byte*)dialog + 688L));
            DDX_DateTimeCtrl(pDX, 1025, (ATL.CTime*)((byte*)dialog + 292L));
            DDX_Control(pDX, 1030, (CWnd*)((byte*)dialog + 560L));
            // The flag at byte 288 (int index 72) controls the pickers at 688 and 560 in
            // SettingOnCheckEnableEndTime.
            DDX_Check(pDX, 1032, (int*)((byte*)dialog + 288L));
            DDX_Control(pDX, 1029, (CWnd*)((byte*)dialog + 832L));
            DDX_CBIndex(pDX, 1029, (int*)((byte*)dialog + 960L));
            DDX_CBIndex(pDX, 1030, (int*)((byte*)dialog + 964L));
            DDX_Text(pDX, 1014, (ATL.CStringT*)((byte*)dialog + 972L));
            DDX_CBIndex(pDX, 1042, (int*)((byte*)dialog + 976L));
            DDX_Control(pDX, 1042, (CWnd*)((byte*)dialog + 984L));
            DDX_Control(pDX, 1052, (CWnd*)((byte*)dialog + 1504L));
            DDX_Check(pDX, 1052, (int*)((byte*)dialog + 816L));
            // The handle inside this control sits at byte 1632 + 32 = 1664, which is int index
            // 416. The address handlers send their selection query there.
            DDX_Control(pDX, 1003, (CWnd*)((byte*)dialog + 1632L));
            DDX_Control(pDX, 1054, (CWnd*)((byte*)dialog + 1760L));
            DDX_Control(pDX, 1055, (CWnd*)((byte*)dialog + 1888L));
            // 48 check flags follow (2016 to 2204), one for each of the 48 controls bound below
            // from 2208 to 8224.
            DDX_Check(pDX, 1033, (int*)((byte*)dialog + 2016L));
            DDX_Check(pDX, 1034, (int*)((byte*)dialog + 2020L));
            DDX_Check(pDX, 1035, (int*)((byte*)dialog + 2024L));
            DDX_Check(pDX, 1041, (int*)((byte*)dialog + 2028L));
            DDX_Check(pDX, 1092, (int*)((byte*)dialog + 2032L));
            DDX_Check(pDX, 1037, (int*)((byte*)dialog + 2036L));
            DDX_Check(pDX, 1038, (int*)((byte*)dialog + 2040L));
            DDX_Check(pDX, 1039, (int*)((byte*)dialog + 2044L));
            DDX_Check(pDX, 1043, (int*)((byte*)dialog + 2048L));
            DDX_Check(pDX, 1047, (int*)((byte*)dialog + 2052L));
            DDX_Check(pDX, 1093, (int*)((byte*)dialog + 2056L));
            DDX_Check(pDX, 1044, (int*)((byte*)dialog + 2060L));
            DDX_Check(pDX, 1056, (int*)((byte*)dialog + 2064L));
            DDX_Check(pDX, 1057, (int*)((byte*)dialog + 2068L));
            DDX_Check(pDX, 1058, (int*)((byte*)dialog + 2072L));
            DDX_Check(pDX, 1079, (int*)((byte*)dialog + 2076L));
            DDX_Check(pDX, 1094, (int*)((byte*)dialog + 2080L));
            DDX_Check(pDX, 1059, (int*)((byte*)dialog + 2084L));
            DDX_Check(pDX, 1083, (int*)((byte*)dialog + 2088L));
            DDX_Check(pDX, 1084, (int*)((byte*)dialog + 2092L));
            DDX_Check(pDX, 1085, (int*)((byte*)dialog + 2096L));
            DDX_Check(pDX, 1087, (int*)((byte*)dialog + 2100L));
            DDX_Check(pDX, 1098, (int*)((byte*)dialog + 2104L));
            DDX_Check(pDX, 1086, (int*)((byte*)dialog + 2108L));
            DDX_Check(pDX, 1100, (int*)((byte*)dialog + 2112L));
            DDX_Check(pDX, 1101, (int*)((byte*)dialog + 2116L));
            DDX_Check(pDX, 1102, (int*)((byte*)dialog + 2120L));
            DDX_Check(pDX, 1104, (int*)((byte*)dialog + 2124L));
            DDX_Check(pDX, 1105, (int*)((byte*)dialog + 2128L));
            DDX_Check(pDX, 1103, (int*)((byte*)dialog + 2132L));
            DDX_Check(pDX, 1060, (int*)((byte*)dialog + 2136L));
            DDX_Check(pDX, 1061, (int*)((byte*)dialog + 2140L));
            DDX_Check(pDX, 1062, (int*)((byte*)dialog + 2144L));
            DDX_Check(pDX, 1080, (int*)((byte*)dialog + 2148L));
            DDX_Check(pDX, 1095, (int*)((byte*)dialog + 2152L));
            DDX_Check(pDX, 1063, (int*)((byte*)dialog + 2156L));
            DDX_Check(pDX, 1064, (int*)((byte*)dialog + 2160L));
            DDX_Check(pDX, 1065, (int*)((byte*)dialog + 2164L));
            DDX_Check(pDX, 1066, (int*)((byte*)dialog + 2168L));
            DDX_Check(pDX, 1081, (int*)((byte*)dialog + 2172L));
            DDX_Check(pDX, 1096, (int*)((byte*)dialog + 2176L));
            DDX_Check(pDX, 1067, (int*)((byte*)dialog + 2180L));
            DDX_Check(pDX, 1068, (int*)((byte*)dialog + 2184L));
            DDX_Check(pDX, 1069, (int*)((byte*)dialog + 2188L));
            DDX_Check(pDX, 1070, (int*)((byte*)dialog + 2192L));
            DDX_Check(pDX, 1082, (int*)((byte*)dialog + 2196L));
            DDX_Check(pDX, 1097, (int*)((byte*)dialog + 2200L));
            DDX_Check(pDX, 1071, (int*)((byte*)dialog + 2204L));
            DDX_Control(pDX, 1033, (CWnd*)((byte*)dialog + 2208L));
            DDX_Control(pDX, 1034, (CWnd*)((byte*)dialog + 2336L));
            DDX_Control(pDX, 1035, (CWnd*)((byte*)dialog + 2464L));
            DDX_Control(pDX, 1041, (CWnd*)((byte*)dialog + 2592L));
            DDX_Control(pDX, 1092, (CWnd*)((byte*)dialog + 2720L));
            DDX_Control(pDX, 1037, (CWnd*)((byte*)dialog + 2848L));
            DDX_Control(pDX, 1038, (CWnd*)((byte*)dialog + 2976L));
            DDX_Control(pDX, 1039, (CWnd*)((byte*)dialog + 3104L));
            DDX_Control(pDX, 1043, (CWnd*)((byte*)dialog + 3232L));
            DDX_Control(pDX, 1047, (CWnd*)((byte*)dialog + 3360L));
            DDX_Control(pDX, 1093, (CWnd*)((byte*)dialog + 3488L));
            DDX_Control(pDX, 1044, (CWnd*)((byte*)dialog + 3616L));
            DDX_Control(pDX, 1056, (CWnd*)((byte*)dialog + 3744L));
            DDX_Control(pDX, 1057, (CWnd*)((byte*)dialog + 3872L));
            DDX_Control(pDX, 1058, (CWnd*)((byte*)dialog + 4000L));
            DDX_Control(pDX, 1079, (CWnd*)((byte*)dialog + 4128L));
            DDX_Control(pDX, 1094, (CWnd*)((byte*)dialog + 4256L));
            DDX_Control(pDX, 1059, (CWnd*)((byte*)dialog + 4384L));
            DDX_Control(pDX, 1083, (CWnd*)((byte*)dialog + 4512L));
            DDX_Control(pDX, 1084, (CWnd*)((byte*)dialog + 4640L));
            DDX_Control(pDX, 1085, (CWnd*)((byte*)dialog + 4768L));
            DDX_Control(pDX, 1087, (CWnd*)((byte*)dialog + 4896L));
            DDX_Control(pDX, 1098, (CWnd*)((byte*)dialog + 5024L));
            DDX_Control(pDX, 1086, (CWnd*)((byte*)dialog + 5152L));
            DDX_Control(pDX, 1100, (CWnd*)((byte*)dialog + 5280L));
            DDX_Control(pDX, 1101, (CWnd*)((byte*)dialog + 5408L));
            DDX_Control(pDX, 1102, (CWnd*)((byte*)dialog + 5536L));
            DDX_Control(pDX, 1104, (CWnd*)((byte*)dialog + 5664L));
            DDX_Control(pDX, 1105, (CWnd*)((byte*)dialog + 5792L));
            DDX_Control(pDX, 1103, (CWnd*)((byte*)dialog + 5920L));
            DDX_Control(pDX, 1060, (CWnd*)((byte*)dialog + 6048L));
            DDX_Control(pDX, 1061, (CWnd*)((byte*)dialog + 6176L));
            DDX_Control(pDX, 1062, (CWnd*)((byte*)dialog + 6304L));
            DDX_Control(pDX, 1080, (CWnd*)((byte*)dialog + 6432L));
            DDX_Control(pDX, 1095, (CWnd*)((byte*)dialog + 6560L));
            DDX_Control(pDX, 1063, (CWnd*)((byte*)dialog + 6688L));
            DDX_Control(pDX, 1064, (CWnd*)((byte*)dialog + 6816L));
            DDX_Control(pDX, 1065, (CWnd*)((byte*)dialog + 6944L));
            DDX_Control(pDX, 1066, (CWnd*)((byte*)dialog + 7072L));
            DDX_Control(pDX, 1081, (CWnd*)((byte*)dialog + 7200L));
            DDX_Control(pDX, 1096, (CWnd*)((byte*)dialog + 7328L));
            DDX_Control(pDX, 1067, (CWnd*)((byte*)dialog + 7456L));
            DDX_Control(pDX, 1068, (CWnd*)((byte*)dialog + 7584L));
            DDX_Control(pDX, 1069, (CWnd*)((byte*)dialog + 7712L));
            DDX_Control(pDX, 1070, (CWnd*)((byte*)dialog + 7840L));
            DDX_Control(pDX, 1082, (CWnd*)((byte*)dialog + 7968L));
            DDX_Control(pDX, 1097, (CWnd*)((byte*)dialog + 8096L));
            DDX_Control(pDX, 1071, (CWnd*)((byte*)dialog + 8224L));
            // These ten controls, from byte 8352 to 9504, have no matching check flag.
            DDX_Control(pDX, 1072, (CWnd*)((byte*)dialog + 8352L));
            DDX_Control(pDX, 1073, (CWnd*)((byte*)dialog + 8480L));
            DDX_Control(pDX, 1074, (CWnd*)((byte*)dialog + 8608L));
            DDX_Control(pDX, 1078, (CWnd*)((byte*)dialog + 8736L));
            DDX_Control(pDX, 1090, (CWnd*)((byte*)dialog + 8864L));
            DDX_Control(pDX, 1075, (CWnd*)((byte*)dialog + 8992L));
            DDX_Control(pDX, 1076, (CWnd*)((byte*)dialog + 9120L));
            DDX_Control(pDX, 1077, (CWnd*)((byte*)dialog + 9248L));
            DDX_Control(pDX, 1088, (CWnd*)((byte*)dialog + 9376L));
            DDX_Control(pDX, 1091, (CWnd*)((byte*)dialog + 9504L));
            DDX_CBIndex(pDX, 1031, (int*)((byte*)dialog + 9632L));
            DDX_Control(pDX, 1016, (CWnd*)((byte*)dialog + 9640L));
            DDX_Text(pDX, 1016, (ATL.CStringT*)((byte*)dialog + 9768L));
            DDX_Check(pDX, 1089, (int*)((byte*)dialog + 9772L));
            DDX_Control(pDX, 1049, (CWnd*)((byte*)dialog + 9776L));
        }

        internal static unsafe AFX_MSGMAP* SettingGetMessageMap(CDlgSetting* dialog)
        {
            return SettingGetThisMessageMap();
        }

        /// <summary>
        /// Reads the controls into members, then passes 0 to cnu for control 1049 at byte 9776.
        /// </summary>
        internal static unsafe void SettingOnDisableOption(CDlgSetting* dialog)
        {
            WndUpdateData((CWnd*)dialog, 1);
            cnu((CWnd*)((byte*)dialog + 9776L), 0);
        }

        /// <summary>
        /// Mirrors SettingOnDisableOption for control 1049 but passes 1.
        /// </summary>
        internal static unsafe void SettingOnEnableOption(CDlgSetting* dialog)
        {
            WndUpdateData((CWnd*)dialog, 1);
            cnu((CWnd*)((byte*)dialog + 9776L), 1);
        }

        /// <summary>
        /// Passes 1 to cnu for edit 1024 when the flag at int index 67 is nonzero, and 0 otherwise.
        /// The flag is read after WndUpdateData(1) so it reflects the checkbox.
        /// </summary>
        internal static unsafe void SettingOnCheckEnableEdit(CDlgSetting* dialog)
        {
            WndUpdateData((CWnd*)dialog, 1);
            if (((int*)dialog)[67] != 0)
            {
                cnu((CWnd*)((byte*)dialog + 304L), 1);
            }
            else
            {
                cnu((CWnd*)((byte*)dialog + 304L), 0);
            }
        }

        /// <summary>
        /// Drives both start-time controls (1015 and 1029) from the flag at int index 69.
        /// </summary>
        internal static unsafe void SettingOnCheckEnableStartTime(CDlgSetting* dialog)
        {
            WndUpdateData((CWnd*)dialog, 1);
            if (((int*)dialog)[69] == 0)
            {
                cnu((CWnd*)((byte*)dialog + 432L), 0);
                cnu((CWnd*)((byte*)dialog + 832L), 0);
            }
            else
            {
                cnu((CWnd*)((byte*)dialog + 432L), 1);
                cnu((CWnd*)((byte*)dialog + 832L), 1);
            }
        }

        /// <summary>
        /// Drives both end-time controls (1025 and 1030) from the flag at int index 72.
        /// </summary>
        internal static unsafe void SettingOnCheckEnableEndTime(CDlgSetting* dialog)
        {
            WndUpdateData((CWnd*)dialog, 1);
            if (((int*)dialog)[72] == 0)
            {
                cnu((CWnd*)((byte*)dialog + 688L), 0);
                cnu((CWnd*)((byte*)dialog + 560L), 0);
            }
            else
            {
                cnu((CWnd*)((byte*)dialog + 688L), 1);
                cnu((CWnd*)((byte*)dialog + 560L), 1);
            }
        }

        internal static unsafe void SettingUpdateData(CDlgSetting* dialog)
        {
            WndUpdateData((CWnd*)dialog, 1);
        }

        /// <summary>
        /// Destroys the string stored at the start of the address record.
        /// </summary>
        internal static unsafe void DestroyUserAddress(CUserAddress* address)
        {
            DestructCString((ATL.CStringT*)address);
        }

        /// <summary>
        /// Sends message 392 to the list handle at int index 416 and treats -1 as no selection,
        /// which does nothing. Otherwise it removes that one entry from the address array at byte
        /// 212, refills the list, and passes 0 to cnu for controls 1054 and 1055.
        /// </summary>
        internal static unsafe void SettingOnRemoveAddress(CDlgSetting* dialog)
        {
            int selection = SendMessageW(((int*)dialog)[416], 392u, 0u, 0);
            if (selection != -1)
            {
                // The returned index is used directly as the array position, so the list and the
                // array must stay in the same order.
                ArrayRemoveAt((CArray<CUserAddress>*)((byte*)dialog + 212L), selection, 1);
                SettingFillAddressList(dialog);
                cnu((CWnd*)((byte*)dialog + 1760L), 0);
                cnu((CWnd*)((byte*)dialog + 1888L), 0);
            }
        }

        /// <summary>
        /// Uses the same query as SettingOnRemoveAddress: -1 passes 0 to cnu for controls 1054 and
        /// 1055, and any index passes 1.
        /// </summary>
        internal static unsafe void SettingOnAddressSelChange(CDlgSetting* dialog)
        {
            if (SendMessageW(((int*)dialog)[416], 392u, 0u, 0) == -1)
            {
                cnu((CWnd*)((byte*)dialog + 1760L), 0);
                cnu((CWnd*)((byte*)dialog + 1888L), 0);
            }
            else
            {
                cnu((CWnd*)((byte*)dialog + 1760L), 1);
                cnu((CWnd*)((byte*)dialog + 1888L), 1);
            }
        }
    }
}
