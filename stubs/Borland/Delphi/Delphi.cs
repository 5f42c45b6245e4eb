// Stand-in for Borland's VCL.NET runtime (Borland.Delphi, Borland.Delphi.Units): only the members this
// program calls, handed on to the .NET Framework.
using System;
using System.Reflection;
using System.Text;

namespace Borland.Delphi
{
	/// <summary>
	/// Names the Delphi unit of a class; a form's view is read from the resource "unit.dfm".
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class TUnitNameAttribute : Attribute
	{
		public string UnitName;

		public TUnitNameAttribute(string AUnitName)
		{
			UnitName = AUnitName;
		}
	}

	public class TIdentifierAttribute : Attribute
	{
		public TIdentifierAttribute(string AName)
		{
		}
	}

	public static class TObjectHelper
	{
		public static void Free(object AObject)
		{
			(AObject as IDisposable)?.Dispose();
		}

		public static object FieldAddress(object AObject, string AName)
		{
			return AObject.GetType().GetField(AName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(AObject);
		}

		/// <summary>
		/// No class of this program declares message methods, so there is nothing to dispatch to.
		/// </summary>
		public static void Dispatch(object AObject, ref object Message)
		{
		}
	}

	/// <summary>
	/// A string of one-byte characters: each char holds one byte.
	/// </summary>
	public struct AnsiString
	{
		internal string Deger;

		public static implicit operator AnsiString(string S)
		{
			return new AnsiString { Deger = S };
		}
	}
}

namespace Borland.Delphi.Units
{
	public static class System
	{
		/// <summary>
		/// The command line, the program itself first.
		/// </summary>
		public static string[] Parametreler = Environment.GetCommandLineArgs();

		/// <summary>
		/// 1-based; the count is clamped to the string's end, and an index outside it gives "".
		/// </summary>
		public static string Copy(string S, int Index, int Count)
		{
			if (S == null || Index < 1 || Index > S.Length || Count <= 0)
			{
				return "";
			}
			return S.Substring(Index - 1, Math.Min(Count, S.Length - Index + 1));
		}

		public static string UTF8Decode(AnsiString S)
		{
			string metin = S.Deger ?? "";
			byte[] baytlar = new byte[metin.Length];
			for (int i = 0; i < metin.Length; i++)
			{
				baytlar[i] = (byte)metin[i];
			}
			return Encoding.UTF8.GetString(baytlar);
		}

		public static string ParamStr(int Index)
		{
			return Index < Parametreler.Length ? Parametreler[Index] : "";
		}

		public static int ParamCount()
		{
			return Parametreler.Length - 1;
		}
	}
}
