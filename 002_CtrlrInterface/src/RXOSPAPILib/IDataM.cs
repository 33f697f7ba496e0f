/*
 * Declares the managed view of a COM interface whose methods are all implemented by the native
 * object and called through runtime interop. Data is addressed by an index tuple of ss_idx,
 * major_idx, subscript, minor_idx and style: GetByString returns the value as a BSTR, while
 * SetByString, AddByString and CalByString send a BSTR and return an Int32 result. The "2"
 * variants take the same arguments but widen the three middle indexes from Int16 to Int32. An
 * Int32 result can be passed with ss_idx to GetErrMsg, GetErrData or GetErrStr, and GetByLastError
 * gives the last error number.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;																					
namespace RXOSPAPILib
{
    /// <summary>
    /// ComImport with this Guid binds the interface to the existing COM IID, so the declaration
    /// must keep matching the native one. No InterfaceType attribute is given, so the runtime
    /// treats the interface as dual: early-bound calls use vtable slots in declaration order, and
    /// late-bound calls use the DispId values. Reordering, inserting or removing members moves the
    /// slot each call reaches. The DispIds are not contiguous (6, 7, 13 and 15 are skipped), so a
    /// new member's id cannot be taken as the next number.
    /// </summary>
    [TypeLibType(0x0010)]
    [Guid("F02296AA-32DD-4100-82B0-2CB4862C5A25")]
    [ComImport]
    public interface IDataM
    {
        //
        // 情報取得処理 (strbuf)
        //
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetByString([In] Int16 ss_idx, [In] Int16 major_idx, [In] Int16 subscript, [In] Int16 minor_idx, [In] Int16 style);
        //
        // 更新命令処理 (strbuf)
        //
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Int32 SetByString([In] Int16 ss_idx, [In] Int16 major_idx, [In] Int16 subscript, [In] Int16 minor_idx, [In] Int16 style, [In, MarshalAs(UnmanagedType.BStr)] string bstr);
        //
        // データ追加命令処理 (strbuf)
        //
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Int32 AddByString([In] Int16 ss_idx, [In] Int16 major_idx, [In] Int16 subscript, [In] Int16 minor_idx, [In] Int16 style, [In, MarshalAs(UnmanagedType.BStr)] string bstr);
        //
        // 演算命令処理（strbuf)
        //
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Int32 CalByString([In] Int16 ss_idx, [In] Int16 major_idx, [In] Int16 subscript, [In] Int16 minor_idx, [In] Int16 style, [In, MarshalAs(UnmanagedType.BStr)] string bstr);
        //
        // 最終エラー番号の取得
        //
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Int32 GetByLastError();
        //
        // NC更新オブジェクトのバージョンの取得
        //
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVersion();
        //
        // エラーメッセージ情報取得処理
        //
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetErrMsg([In] Int16 ss_idx, [In] Int32 res, [In, MarshalAs(UnmanagedType.BStr)] string buf = "");
        //
        // エラーデータ取得処理
        //
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Int32 GetErrData([In] Int16 ss_idx, [In] Int32 res, [In, MarshalAs(UnmanagedType.BStr)] string buf = "");
        //
        // エラーデータ取得処理
        //
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetErrStr([In] Int16 ss_idx, [In] Int32 res, [In, MarshalAs(UnmanagedType.BStr)] string buf = "");
        //
        // 更新対象送り処理
        //
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Int32 StartUpdate([In] Int32 type = 0, [In] Int32 autowait = 1);
        //
        // NC起動中のインターロック禁止の 解除/復帰
        //
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Int32 NcRunInterLockRelease([In] Int32 ReleaseFlag);
        //
        // 情報取得処理 (strbuf)
        //
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetByString2([In] Int16 ss_idx, [In] Int32 major_idx, [In] Int32 subscript, [In] Int32 minor_idx, [In] Int16 style);
        //
        // 更新命令処理 (strbuf)
        //
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Int32 SetByString2([In] Int16 ss_idx, [In] Int32 major_idx, [In] Int32 subscript, [In] Int32 minor_idx, [In] Int16 style, [In, MarshalAs(UnmanagedType.BStr)] string bstr);
        //
        // データ追加命令処理 (strbuf)
        //
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Int32 AddByString2([In] Int16 ss_idx, [In] Int32 major_idx, [In] Int32 subscript, [In] Int32 minor_idx, [In] Int16 style, [In, MarshalAs(UnmanagedType.BStr)] string bstr);
        //
        // 演算命令処理（strbuf)
        //
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Int32 CalByString2([In] Int16 ss_idx, [In] Int32 major_idx, [In] Int32 subscript, [In] Int32 minor_idx, [In] Int16 style, [In, MarshalAs(UnmanagedType.BStr)] string bstr);
    }
}
