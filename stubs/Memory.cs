// Stand-in for the CRT heap, BSTRs, COM's task allocator and GDI+'s allocator. Every block comes from
// one mapping below 2 GB, because the program keeps pointers in 4-byte ints.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;
using System.Text;

internal partial class Module1
{
    const uint ArenaSize = 1u << 28;
    static unsafe byte* arenaTop, arenaEnd;
    static unsafe int* errnoCell;
    internal static readonly Dictionary<int, uint> LiveBlocks = new();
    static readonly Dictionary<uint, Stack<int>> FreeBlocks = new();

    [DllImport("libc")]
    static extern nint mmap(nint address, nuint length, int protection, int flags, int fd, nint offset);

    static unsafe void MapArena()
    {
        // MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE | MAP_FIXED_NOREPLACE, read and write.
        for (nint hint = 0x10000000; arenaTop == null && hint < 0x70000000; hint += 0x10000000)
        {
            nint block = mmap(hint, ArenaSize, 3, 0x104022, -1, 0);
            if (block == hint)
            {
                arenaTop = (byte*)block + 16;
                arenaEnd = (byte*)block + ArenaSize;
            }
        }
        if (arenaTop == null)
        {
            throw new OutOfMemoryException("no address range below 2 GB is free");
        }
    }

    internal static unsafe void* @new(uint size)
    {
        lock (LiveBlocks)
        {
            if (arenaTop == null)
            {
                MapArena();
            }
            size = (Math.Max(size, 1) + 15) & ~15u;
            int block;
            if (FreeBlocks.TryGetValue(size, out var free) && free.Count > 0)
            {
                block = free.Pop();
            }
            else
            {
                if (arenaTop + size > arenaEnd)
                {
                    // An exhausted arena gives null here, while the CRT's operator new throws
                    // std::bad_alloc instead of returning.
                    return null;
                }
                block = (int)arenaTop;
                arenaTop += size;
            }
            // Every block comes back zeroed, which the CRT heap does not promise.
            new Span<byte>((void*)block, (int)size).Clear();
            LiveBlocks[block] = size;
            return (void*)block;
        }
    }

    internal static unsafe void delete(void* block)
    {
        lock (LiveBlocks)
        {
            if (LiveBlocks.Remove((int)block, out uint size))
            {
                if (!FreeBlocks.TryGetValue(size, out var free))
                {
                    FreeBlocks[size] = free = new Stack<int>();
                }
                free.Push((int)block);
            }
        }
    }

    internal static unsafe void delete(void* block, uint size) => delete(block);

    internal static unsafe void delete(int block, uint size) => delete((void*)block);

    internal static unsafe void* memmove(void* destination, void* source, uint count)
    {
        Buffer.MemoryCopy(source, destination, count, count);
        return destination;
    }

    internal static unsafe int* _errno()
    {
        if (errnoCell == null)
        {
            errnoCell = (int*)@new(4);
        }
        return errnoCell;
    }

    /// <summary>
    /// Only prints; the CRT's default invalid-parameter handler ends the process.
    /// </summary>
    internal static void _invalid_parameter_noinfo() => Console.WriteLine("invalid parameter");

    /// <summary>A BSTR: its byte length in the 4 bytes before the characters, which end in a 0.</summary>
    internal static unsafe char* SysAllocString(char* text)
    {
        if (text == null)
        {
            return null;
        }
        int length = new string(text).Length;
        var block = (int*)@new((uint)(4 + 2 * length + 2));
        if (block == null)
        {
            return null;
        }
        *block = 2 * length;
        memmove(block + 1, text, (uint)(2 * length));
        return (char*)(block + 1);
    }

    internal static unsafe void SysFreeString(uint text)
    {
        if (text != 0)
        {
            delete((void*)(text - 4));
        }
    }

    internal static unsafe void CoTaskMemFree(void* block) => delete(block);

    internal static unsafe void GdipFree(void* block) => delete(block);

    /// <summary>_com_util::ConvertStringToBSTR: the narrow text in the ANSI code page.</summary>
    internal static unsafe int ConvertStringToBSTR(sbyte* text)
    {
        if (text == null)
        {
            return 0;
        }
        // Each byte becomes the character of the same number (Latin-1), while the library converts
        // through the system's ANSI code page, so bytes such as 0x80 to 0x9F can come out
        // differently.
        fixed (char* wide = Encoding.Latin1.GetString((byte*)text, new string(text).Length))
        {
            return (int)SysAllocString(wide);
        }
    }

    /// <summary>delete[] of the narrow copy.</summary>
    internal static void DeleteArray(uint text) => delete((int)text, 0);

    /// <summary>_bstr_t::Data_t's constructor that joins two _bstr_t's, with a reference count of 1.</summary>
    internal static unsafe _bstr_t.Data_t* ConstructBstrData(_bstr_t.Data_t* data, _bstr_t* left, _bstr_t* right)
    {
        fixed (char* joined = BstrText(left) + BstrText(right))
        {
            int wide = (int)SysAllocString(joined);
            if (wide == 0)
            {
                _com_issue_error(-2147024882);
            }
            *(int*)data = wide;
        }
        ((int*)data)[1] = 0;
        ((int*)data)[2] = 1;
        return data;
    }

    internal static unsafe string BstrText(_bstr_t* text)
    {
        int data = *(int*)text;
        return data == 0 || *(int*)data == 0 ? "" : new string((char*)*(int*)data);
    }

    /// <summary>_bstr_t::Data_t::Release: at a count of zero the strings and the block are freed.</summary>
    internal static unsafe void ReleaseBstrData(uint data)
    {
        if (--((int*)data)[2] == 0)
        {
            CameraMonitor.Module1.FreeBstrData((_bstr_t.Data_t*)data);
            delete((int)data, 12);
        }
    }

    internal static void _com_issue_error(int hr) => CameraMonitor.Module1.ThrowHResult(hr);

    /// <summary>
    /// Throws .NET's InsufficientMemoryException, where MFC throws a CMemoryException.
    /// </summary>
    internal static void AfxThrowMemoryException() => throw new InsufficientMemoryException();

    internal static void AfxThrowOleException(int hr) => throw new COMException(null, hr);

    internal static readonly List<uint> GdiplusTokensShutDown = new();

    internal static void GdiplusShutdown(uint token)
    {
        GdiplusTokensShutDown.Add(token);
        Console.WriteLine($"GDI+ shut down ({token})");
    }

    static readonly Dictionary<int, object> CriticalSections = new();

    internal static unsafe int InitializeCriticalSectionEx(_RTL_CRITICAL_SECTION* section, uint spinCount, uint flags)
    {
        lock (CriticalSections)
        {
            CriticalSections[(int)section] = new object();
        }
        ((int*)section)[5] = (int)spinCount;
        return 1;
    }

    internal static unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* section)
    {
        Monitor.Enter(CriticalSections[(int)section]);
        ((int*)section)[2]++;
    }

    internal static unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* section)
    {
        ((int*)section)[2]--;
        Monitor.Exit(CriticalSections[(int)section]);
    }

    internal static int GetLastError() => Marshal.GetLastSystemError();

    internal static unsafe int lstrlenW(char* text) => text == null ? 0 : new string(text).Length;
}
