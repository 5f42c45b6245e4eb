// Stand-in for Borland's VCL.NET runtime (Borland.Vcl.Units: SysUtils, Forms, Dialogs): only the members
// this program calls, handed on to the .NET Framework and System.Windows.Forms.
using System.IO;
using System.Windows.Forms;

namespace Borland.Vcl.Units
{
	public static class SysUtils
	{
		private static readonly char[] Ayiraclar = { '\\', '/' };

		/// <summary>
		/// Keeps the trailing separator.
		/// </summary>
		public static string ExtractFilePath(string FileName)
		{
			return FileName.Substring(0, FileName.LastIndexOfAny(Ayiraclar) + 1);
		}

		public static string ExtractFileName(string FileName)
		{
			return FileName.Substring(FileName.LastIndexOfAny(Ayiraclar) + 1);
		}

		public static string ExtractFileExt(string FileName)
		{
			string ad = ExtractFileName(FileName);
			int nokta = ad.LastIndexOf('.');
			return nokta < 0 ? "" : ad.Substring(nokta);
		}

		public static string UpperCase(string S)
		{
			return S.ToUpperInvariant();
		}

		public static string Trim(string S)
		{
			return S.Trim();
		}

		public static bool FileExists(string FileName)
		{
			return File.Exists(YerelYol(FileName));
		}

		public static string IntToStr(int Value)
		{
			return Value.ToString();
		}

		/// <summary>
		/// The program writes paths as Windows does ("crt\\CrtList.txt"); here "\" is the separator too.
		/// </summary>
		internal static string YerelYol(string FileName)
		{
			return FileName.Replace('\\', Path.DirectorySeparatorChar);
		}
	}

	public static class Forms
	{
		public static TApplication Application = new TApplication();
	}

	public static class Dialogs
	{
		public static void ShowMessage(string Msg)
		{
			MessageBox.Show(Msg);
		}
	}
}
