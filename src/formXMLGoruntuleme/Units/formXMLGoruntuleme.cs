using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using DataModule1.Units;

namespace formXMLGoruntuleme.Units
{
	public sealed class formXMLGoruntuleme
	{
		/// <summary>
		/// Static reference to the document viewer form; it is null until assigned.
		/// </summary>
		public static TfrmXMLGoruntuleme frmXMLGoruntuleme;
	}
}
