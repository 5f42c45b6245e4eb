using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using DataModule1.Units;

namespace formSertifikaBilgileri.Units
{
	public sealed class formSertifikaBilgileri
	{
		/// <summary>
		/// Static reference to the certificate details form; it is null until assigned.
		/// </summary>
		public static TfrmSertifikaBilgileri frmSertifikaBilgileri;
	}
}
