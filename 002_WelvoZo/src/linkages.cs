/*
 * Delegate signatures for unmanaged calls: bool and float getters and setters, plus two
 * string-based signatures.
 */
using System.Runtime.InteropServices;

/// <summary>
/// U1 marshals the bool as one byte rather than the default four-byte BOOL.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal delegate bool GetBoolDelegate();

internal delegate float GetFloatDelegate();

internal delegate void SetBoolDelegate([MarshalAs(UnmanagedType.U1)] bool p0);

internal delegate void SetFloatDelegate(float p0);

internal delegate string Char4CharDelegate(string p0);

internal delegate void Char2CharDelegate(string p0, string p1);
