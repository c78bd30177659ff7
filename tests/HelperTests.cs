/*
 * Unit tests that call single native-style helpers through raw pointers at fixed byte offsets and
 * check their effects on memory and on the host's bookkeeping. Blocks come from Module1.@new. A
 * free is proven by looking up the block's address in Module1.LiveBlocks, so each test reads that
 * address with Session.Int before the call that may free it. Helpers that touch windows run inside
 * Session.Run, which swaps console input and output for a script and a capture. The cases cover
 * mail and string teardown, BSTR joining and release, checked addition and HRESULT mapping, GDI+
 * counting, rects, GUIDs, list clearing, record arrays and size-checked copies.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
using static Session;

public unsafe class HelperTests
{
    [Fact]
    public void DeletingAMailDestroysItsStringsAndFreesIt()
    {
        var mail = Module1.NewMail();
        // The strings are set at byte offsets 4 and 56 of the mail object so that their data
        // blocks exist and can be checked after deletion.
        Module1.SetCString((ATL.CStringT*)((byte*)mail + 4), "smtp.example.org");
        Module1.SetCString((ATL.CStringT*)((byte*)mail + 56), "body");
        // These addresses must be read now, because Delete frees the memory that holds them.
        int server = Int(mail, 4), body = Int(mail, 56);
        // Delete is reached through the object's table with argument 1 and must return the same
        // pointer it was given.
        Assert.True(Module1.Table(mail)->Delete(mail, 1) == mail);
        Assert.False(Module1.LiveBlocks.ContainsKey(server) || Module1.LiveBlocks.ContainsKey(body) || Module1.LiveBlocks.ContainsKey((int)mail));
    }

    [Fact]
    public void BstrJoinsAndReleasesOnce()
    {
        var left = (_bstr_t*)Module1.@new(4);
        var right = (_bstr_t*)Module1.@new(4);
        // The narrow text carries its own terminator in the literal, while a fixed char* over a
        // string is already terminated.
        fixed (byte* narrow = "ab\0"u8)
        {
            CameraMonitor.Module1.ConstructBstr(left, (sbyte*)narrow);
        }
        fixed (char* wide = "cd")
        {
            CameraMonitor.Module1.ConstructBstr(right, wide);
        }
        // The old data block of left is kept so the test can show that AssignBstr drops it after
        // joining the two texts into "abcd".
        int oldData = Int(left, 0);
        CameraMonitor.Module1.AssignBstr(left, right);
        Assert.Equal("abcd", Module1.BstrText(left));
        Assert.False(Module1.LiveBlocks.ContainsKey(oldData));
        int data = Int(left, 0);
        // Releasing left twice must not fail, and right's data must stay live because only left
        // was released.
        CameraMonitor.Module1.ReleaseBstr(left);
        CameraMonitor.Module1.ReleaseBstr(left);
        Assert.False(Module1.LiveBlocks.ContainsKey(data));
        Assert.True(Module1.LiveBlocks.ContainsKey(Int(right, 0)));
    }

    [Fact]
    public void AtlAddThrowsPastTheEdgeAndHResultsBecomeExceptions()
    {
        // An addition that lands exactly on uint.MaxValue succeeds, and one more overflows into a
        // COMException carrying this HResult.
        Assert.Equal(uint.MaxValue, CameraMonitor.Module1.AddWithOverflowCheck(uint.MaxValue - 5, 5));
        Assert.Equal(-2147024362, Assert.Throws<COMException>(() => CameraMonitor.Module1.AddWithOverflowCheck(uint.MaxValue - 5, 6)).HResult);
        // ThrowHResult turns this code into InsufficientMemoryException rather than a plain
        // COMException.
        Assert.Throws<InsufficientMemoryException>(() => CameraMonitor.Module1.ThrowHResult(-2147024882));
    }

    [Fact]
    public void GdiPlusShutsDownOnceWhenTheCountReachesZero()
    {
        // The token (int 0) and the count (int 7, byte 28) are written after construction, so
        // construction cannot overwrite them.
        var init = (ATL.CImage.CInitGDIPlus*)Module1.@new(36);
        CameraMonitor.Module1.ConstructInitGdiPlus(init);
        *(int*)init = 77;
        ((int*)init)[7] = 2;
        // With the count at 2, the first release leaves token 77 running. After the second release
        // and ShutdownGdiPlus, 77 appears once in the shutdown list and the stored token is 0.
        CameraMonitor.Module1.ReleaseGdiPlus(init);
        Assert.DoesNotContain(77u, Module1.GdiplusTokensShutDown);
        CameraMonitor.Module1.ReleaseGdiPlus(init);
        CameraMonitor.Module1.ShutdownGdiPlus(init);
        Assert.Single(Module1.GdiplusTokensShutDown, 77u);
        Assert.Equal(0, Int(init, 0));
    }

    [Fact]
    public void ImagesRectsGuidsAndListsAreHandledInPlace()
    {
        // Ints 1 and 4 (bytes 4 and 16) are set. DetachImage returns the value at byte 4 and
        // resets bytes 4, 16 and 32 to 0, 0 and -1.
        var image = (ATL.CImage*)Module1.@new(40);
        ((int*)image)[1] = 1234;
        ((int*)image)[4] = 320;
        Assert.Equal(1234, (int)CameraMonitor.Module1.DetachImage(image));
        Assert.Equal((0, 0, -1), (Int(image, 4), Int(image, 16), Int(image, 32)));

        // Both coordinate pairs start reversed (50 > 20, 30 > 10), so normalising swaps the first
        // with the third and the second with the fourth.
        int* rect = stackalloc int[] { 50, 30, 20, 10 };
        CameraMonitor.Module1.NormalizeRect((CRect*)rect);
        Assert.Equal((20, 10, 50, 30), (rect[0], rect[1], rect[2], rect[3]));

        // After InitSampleType the sample type must equal MEDIASUBTYPE_RGB32 and differ from
        // GUID_NULL, and IsEqualGUID reports each result as 1 or 0.
        CameraMonitor.Module1.InitSampleType();
        fixed (_GUID* type = &Module1.ewc_type, rgb32 = &Module1.MEDIASUBTYPE_RGB32, none = &Module1.GUID_NULL)
        {
            Assert.Equal((1, 0), (CameraMonitor.Module1.IsEqualGUID(type, rgb32), CameraMonitor.Module1.IsEqualGUID(type, none)));
        }

        // A hand-built list: two 28-byte blocks linked through block[0], with header ints 1, 2, 3
        // and 5 set to pointers into block and the value 2. ListRemoveAll must zero header ints 1
        // to 5 and free both blocks.
        var list = (int*)Module1.@new(24);
        var block = (int*)Module1.@new(28);
        var second = (int*)Module1.@new(28);
        block[0] = (int)second;
        block[1] = (int)(block + 4);
        (list[1], list[2], list[3], list[5]) = ((int)(block + 1), (int)(block + 4), 2, (int)block);
        Module1.ListRemoveAll((CList*)list);
        Assert.Equal((0, 0, 0, 0, 0), (list[1], list[2], list[3], list[4], list[5]));
        Assert.False(Module1.LiveBlocks.ContainsKey((int)block) || Module1.LiveBlocks.ContainsKey((int)second));
    }

    [Fact]
    public void WindowsAndRecordArraysAreReleased()
    {
        // The dialog is created outside Run but opened inside it, so its window calls read the
        // script and write to the capture.
        var dialog = Module1.NewGeigerDlg();
        Run("", () =>
        {
            Module1.OpenDialog(dialog, 0);
            // Control 1022 is turned off and on, and its Enabled state is read back through
            // FromObject after each call.
            var button = Module1.WndGetDlgItem((CWnd*)dialog, 1022);
            CameraMonitor.Module1.DisableWnd(button);
            Assert.False(Module1.FromObject(button).Enabled);
            CameraMonitor.Module1.EnableWnd(button);
            Assert.True(Module1.FromObject(button).Enabled);
            // The check list box sits at byte 360 of the dialog. ForwardToListBox must destroy its
            // window and zero byte 32 of the list object.
            var list = (CCheckListBox*)((byte*)dialog + 360);
            var window = Module1.FromObject(list);
            Module1.ForwardToListBox(list);
            Assert.True(window.Destroyed);
            Assert.Equal(0, Int(list, 32));
        });
        var records = (CGeigerRecordArray*)((byte*)dialog + 208);
        // Adding a record gives the array a data block at byte 4, whose address is kept to prove
        // that GeigerRecordArrayDestroy frees it.
        Module1.GeigerDialogAddRecord(dialog);
        int data = Int(records, 4);
        Module1.GeigerRecordArrayDestroy(records);
        Assert.False(Module1.LiveBlocks.ContainsKey(data));
        // The owl array is built by hand, with its 64-byte data block stored at int 1.
        var owl = (int*)Module1.@new(20);
        owl[1] = (int)Module1.@new(64);
        int owlData = owl[1];
        Module1.OwlRecordArrayDestroy((COwlRecordArray*)owl);
        Assert.False(Module1.LiveBlocks.ContainsKey(owlData));
        var block = Module1.@new(8);
        CameraMonitor.Module1.DeleteObjectMemory(block);
        Assert.False(Module1.LiveBlocks.ContainsKey((int)block));
        // With a null object, AddRef returns 2 and Release returns 1.
        Assert.Equal((2u, 1u), (CameraMonitor.Module1.SampleGrabberAddRef(null), CameraMonitor.Module1.SampleGrabberRelease(null)));
    }

    [Fact]
    public void SafeCopiesRejectNullsAndShortDestinations()
    {
        byte* source = stackalloc byte[] { 1, 2, 3, 4 };
        byte* target = stackalloc byte[4];
        // A zero-length copy between nulls returns 0. A null destination with a count of 4 returns
        // 22 and sets errno to 22.
        Assert.Equal(0, Module1.MemcpySafe(null, 0, null, 0));
        Assert.Equal(22, Module1.MemcpySafe(null, 4, source, 4));
        Assert.Equal(22, *Module1._errno());
        // A 3-byte destination for 4 source bytes returns 34 and sets errno. An exact fit returns
        // 0 and copies all four bytes, checked through the last one.
        Assert.Equal(34, Module1.GeigerMemcpySafe(target, 3, source, 4));
        Assert.Equal(34, *Module1._errno());
        Assert.Equal(0, Module1.GeigerMemcpySafe(target, 4, source, 4));
        Assert.Equal(4, target[3]);
    }
}
