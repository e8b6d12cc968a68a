/*
 * These are COM interop declarations for an external document library: a database connection, plus
 * nested document, entry and dimension objects. A document reaches its entry through Zapis, and an
 * entry reaches its dimension through Wymiar. Each of the three exposes a VARIANT indexer and an
 * int-returning Insert. Strings cross as BSTR, and IBtDatabase sets error reporting through
 * ErrorMode.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MXDokFKForte
{
    /// <summary>
    /// ComImport with this Guid binds the interface to the COM interface of that IID.
    /// TypeIdentifier makes it type-equivalent to the same interface declared in another assembly.
    /// </summary>
    [ComImport()]
	[Guid("3F707900-4714-4733-97EE-9E1B591F6DE0")]
	[System.Runtime.InteropServices.TypeIdentifier]
	public interface IBtDatabase
	{
        /// <summary>
        /// The password defaults to an empty string, so Open can be called with only a path and a
        /// user.
        /// </summary>
        [DispId(1)]
		void Open([In][MarshalAs(UnmanagedType.BStr)] string bstrPath,[In][MarshalAs(UnmanagedType.BStr)] string bstrUser,[In][MarshalAs(UnmanagedType.BStr)] string bstrPassword = "");
				
		[DispId(2)]
        int IsOpen();

		[DispId(7)]
        ErrorModeType ErrorMode { get; [param: System.Runtime.InteropServices.In] set; }

		[DispId(9)]
        string ErrorDesc { [return: MarshalAs(UnmanagedType.BStr)] get; }

		[DispId(315)]
        System.DateTime CurrentDate { get; [param: System.Runtime.InteropServices.In] set; }

    }

    [ComImport()]
	[Guid("3F707847-4714-4733-97EE-9E1B591F6DE0")]
	[System.Runtime.InteropServices.TypeIdentifier]
	public interface IPDokument
	{
        /// <summary>
        /// The default member (DispId 0) passes the index and the value as VARIANTs, marshalled as
        /// object. IndexerName gives the indexer the metadata name Value instead of Item.
        /// </summary>
        [IndexerName("Value")]
		[DispId(0)]
        object this[[MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Struct)] get; [param: System.Runtime.InteropServices.In, MarshalAs(UnmanagedType.Struct)] set; }

		[DispId(1)]
        PZapis Zapis { [return: MarshalAs(UnmanagedType.Interface)] get; }    
				
		[DispId(10)]
        int Insert();

		/// <summary>
		/// The database is passed as an interface pointer, together with a BSTR selection string.
		/// </summary>
		[DispId(17)]
        int Open([System.Runtime.InteropServices.In][MarshalAs(UnmanagedType.BStr)] string Sel, [System.Runtime.InteropServices.In][MarshalAs(UnmanagedType.Interface)] BtDatabase Firma);

		[DispId(18)]
        int Validate();

		[DispId(23)]
        int GetByID([System.Runtime.InteropServices.In] int ID);

		[DispId(26)]
		[return: MarshalAs(UnmanagedType.BStr)]
        string GiveXML([System.Runtime.InteropServices.In] int Validate);
	}

    [ComImport()]
	[Guid("3F707843-4714-4733-97EE-9E1B591F6DE0")]
	[System.Runtime.InteropServices.TypeIdentifier]
	public interface IPZapis
	{
		[IndexerName("Value")]
		[DispId(0)]
        object this [[MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Struct)] get; [param: System.Runtime.InteropServices.In, MarshalAs(UnmanagedType.Struct)] set; }

		[DispId(8)]
        int Insert();

		[DispId(17)]
        PWymiar Wymiar { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport()]
	[Guid("3F707870-4714-4733-97EE-9E1B591F6DE0")]
	[System.Runtime.InteropServices.TypeIdentifier]
	public interface IPWymiar
	{
		[IndexerName("Value")]
		[DispId(0)]
        object this [[MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Struct)] get; [param: System.Runtime.InteropServices.In, MarshalAs(UnmanagedType.Struct)] set; }

		[DispId(1)]
        int Insert();
	}

    /// <summary>
    /// The scope guid and the full name make this enum type-equivalent across assemblies. Its
    /// numbers cross to COM as integers, so they must match the library's values.
    /// </summary>
    [Guid("3F709100-4714-4733-97EE-9E1B591F6DE0")]
	[System.Runtime.InteropServices.TypeIdentifier("3F707000-4714-4733-97EE-9E1B591F6DE0", "MXDokFKForte.ErrorModeType")]
	public enum ErrorModeType
	{
		useParentSettings = 0,
		showErrorrsMode = 1,
		silentMode = 2,
		noRaiseError = 3,
	}


}
