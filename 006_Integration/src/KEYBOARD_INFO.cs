/*
 * A value type with a single integer, insert, which is zero by default.
 */
using UnityEngine;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;

public struct KEYBOARD_INFO
{
	public int insert;
}
