/*
 * Declares a COM view of Word's document interface that exposes only the document name and the
 * SaveAs call. The Guid ties the declaration to the native interface. Each member carries the
 * dispatch ID and marshaling that the COM object expects, so calls pass straight through to Word.
 */
namespace Microsoft.Office.Interop.Word {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Reflection;


    /// <summary>
    /// TypeIdentifier lets the runtime treat this local declaration as equivalent to other
    /// declarations with the same Guid, so it can stand in for the full interop type.
    /// </summary>
    [TypeIdentifier()]
    [DefaultMember("Name")]
    [ComImport()]
    [Guid("0002096B-0000-0000-C000-000000000046")]
    public interface _Document {
        
        /// <summary>
        /// Dispatch ID 0 makes Name the COM object's default value, which matches the DefaultMember
        /// attribute on the interface.
        /// </summary>
        [DispId(0)]
        string Name {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Every argument is an optional by-ref object marshaled as a VARIANT, so callers can pass
        /// only what they need, such as FileName and FileFormat, and omit the rest.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(376)]
        void SaveAs(
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object FileName, 
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object FileFormat, 
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object LockComments, 
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Password, 
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AddToRecentFiles, 
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object WritePassword, 
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object ReadOnlyRecommended, 
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object EmbedTrueTypeFonts, 
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveNativePictureFormat, 
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveFormsData, 
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveAsAOCELetter, 
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Encoding, 
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object InsertLineBreaks, 
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AllowSubstitutions, 
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object LineEnding,
            [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AddBiDiMarks);
    }
}
