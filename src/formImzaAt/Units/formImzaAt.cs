using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using DataModule1.Units;

namespace formImzaAt.Units
{
	public sealed class formImzaAt
	{
		/// <summary>
		/// Static reference to the certificate choice form; it is null until assigned.
		/// </summary>
		public static TfrmImzaAt frmImzaAt;
	}
}
