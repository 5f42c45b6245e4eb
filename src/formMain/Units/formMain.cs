using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using DataModule1.Units;

namespace formMain.Units
{
	public sealed class formMain
	{
		/// <summary>
		/// Static reference to the main form; it is null until assigned.
		/// </summary>
		public static TfrmMain frmMain;
	}
}
