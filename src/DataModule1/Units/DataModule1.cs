/*
 * Holds one static TDM1 instance, DM1, whose members the forms below read and write as shared
 * state.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using DataModule1.Units;

namespace DataModule1.Units
{
	public sealed class DataModule1
	{
		public static TDM1 DM1;
	}
}
