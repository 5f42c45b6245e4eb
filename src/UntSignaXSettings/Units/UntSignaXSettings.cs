/*
 * Declares an empty sealed class named UntSignaXSettings in its own units namespace.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;

namespace UntSignaXSettings.Units
{
	public sealed class UntSignaXSettings
	{
	}
}
