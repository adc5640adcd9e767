/*
 * Declares an empty, eight-byte sequential struct that the module reaches only by pointer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct NativeChar
	{
	}
}
