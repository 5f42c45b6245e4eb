/*
 * Holds a static reference to a TfrmProgramHakkinda form instance for shared use across the
 * program.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using DataModule1.Units;

namespace formProgramHakkinda.Units
{
	public sealed class formProgramHakkinda
	{
		public static TfrmProgramHakkinda frmProgramHakkinda;
	}
}
