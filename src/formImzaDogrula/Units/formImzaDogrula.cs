/*
 * Holds a static reference to a TfrmImzaDogrula form instance for shared use.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using DataModule1.Units;

namespace formImzaDogrula.Units
{
	public sealed class formImzaDogrula
	{
		public static TfrmImzaDogrula frmImzaDogrula;
	}
}
