using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using DataModule1.Units;

namespace formSertifikalar.Units
{
	public sealed class formSertifikalar
	{
		/// <summary>
		/// Static reference to the certificate list form; it is null until assigned.
		/// </summary>
		public static TfrmSertifikalar frmSertifikalar;
	}
}
