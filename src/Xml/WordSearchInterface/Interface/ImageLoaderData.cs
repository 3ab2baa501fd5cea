/*
 * Describes an image for interop: its name, a pointer to its data, a length and its width and
 * height, kept in declared order.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct ImageLoaderData{
	public string imageName;
	public System.IntPtr image;
	public int length;
	public int width;
	public int height;
}
