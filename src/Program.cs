using Borland.Vcl.Units;
using System;

/// <summary>
/// The start: the data module first, since the main form's FormCreate reads it, then the main form.
/// </summary>
public static class Program
{
	[STAThread]
	public static void Main()
	{
		DataModule1.Units.DataModule1.DM1 = new DataModule1.TDM1(Forms.Application);
		formMain.Units.formMain.frmMain = new formMain.TfrmMain(Forms.Application);
		Forms.Application.Run(formMain.Units.formMain.frmMain);
	}
}
