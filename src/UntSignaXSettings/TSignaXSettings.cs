/*
 * Keeps OCSP, smart-card and proxy settings in an INI file and mirrors them in public fields. The
 * constructor creates the file, filled with defaults, only when it does not exist yet. Oku then
 * copies every key into the fields, and Yaz writes every field back. Each of the three opens its
 * own TIniFile on DosyaAdi and frees it before returning, so IniFile never stays open between
 * calls. Because Yaz writes all six keys, callers read with Oku before changing some fields;
 * otherwise the remaining fields would go to the file unset.
 */
using System;
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;

namespace UntSignaXSettings
{
	[TUnitName("UntSignaXSettings")]
	public class TSignaXSettings : IDisposable
	{
		internal string DosyaAdi;

		internal TIniFile IniFile;

		public bool OCSPAktif;

		public int AkilliKartTipi;

		public string AkilliKartDLL;

		public bool ProxyKullanilacak;

		public string ProxySunucu;

		public string ProxyPort;

		protected internal bool Disposed_;

		public TSignaXSettings(string DosyaAdiStr)
		{
			DosyaAdi = DosyaAdiStr;
			// An existing file is left untouched, and the defaults written here are the same
			// fallbacks Oku uses for missing keys.
			if (!SysUtils.FileExists(DosyaAdi))
			{
				IniFile = new TIniFile(DosyaAdi);
				IniFile.WriteBool("OCSP", "OCSPAktif", true);
				IniFile.WriteInteger("Smart Card", "Card Type", 0);
				IniFile.WriteString("Smart Card", "Card DLL", "siecap11.dll");
				IniFile.WriteBool("Proxy", "ProxyKullanilacak", false);
				IniFile.WriteString("Proxy", "ProxySunucu", "");
				IniFile.WriteString("Proxy", "ProxyPort", "");
				IniFile.UpdateFile();
				IniFile.Free();
			}
		}

		public virtual void Dispose()
		{
			if (!Disposed_)
			{
				Disposed_ = true;
			}
		}

		public void Oku()
		{
			IniFile = new TIniFile(DosyaAdi);
			OCSPAktif = IniFile.ReadBool("OCSP", "OCSPAktif", true);
			AkilliKartTipi = IniFile.ReadInteger("Smart Card", "Card Type", 0);
			AkilliKartDLL = IniFile.ReadString("Smart Card", "Card DLL", "siecap11.dll");
			ProxyKullanilacak = IniFile.ReadBool("Proxy", "ProxyKullanilacak", false);
			ProxySunucu = IniFile.ReadString("Proxy", "ProxySunucu", "");
			ProxyPort = IniFile.ReadString("Proxy", "ProxyPort", "");
			IniFile.Free();
		}

		public void Yaz()
		{
			IniFile = new TIniFile(DosyaAdi);
			IniFile.WriteBool("OCSP", "OCSPAktif", OCSPAktif);
			IniFile.WriteInteger("Smart Card", "Card Type", AkilliKartTipi);
			IniFile.WriteString("Smart Card", "Card DLL", AkilliKartDLL);
			IniFile.WriteBool("Proxy", "ProxyKullanilacak", ProxyKullanilacak);
			IniFile.WriteString("Proxy", "ProxySunucu", ProxySunucu);
			IniFile.WriteString("Proxy", "ProxyPort", ProxyPort);
			IniFile.UpdateFile();
			IniFile.Free();
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		public object FieldAddress(string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
	}
}
