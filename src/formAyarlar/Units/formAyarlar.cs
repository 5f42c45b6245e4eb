using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using DataModule1.Units;

namespace formAyarlar.Units
{
	public sealed class formAyarlar
	{
		/// <summary>
		/// Static reference to the settings form; it is null until assigned.
		/// </summary>
		public static TfrmAyarlar frmAyarlar;
	}
}
