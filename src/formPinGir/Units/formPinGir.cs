using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using DataModule1.Units;

namespace formPinGir.Units
{
	public sealed class formPinGir
	{
		/// <summary>
		/// Static reference to the PIN entry form; it is null until assigned.
		/// </summary>
		public static TfrmPinGir frmPinGir;
	}
}
