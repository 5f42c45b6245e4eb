/*
 * Declares an empty sealed class named Windows in the Borland.Vcl.Units namespace.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;

namespace Borland.Vcl.Units
{
	internal sealed class Windows
	{
	}
}
