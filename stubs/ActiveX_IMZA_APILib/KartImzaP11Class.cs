// Kart kütüphanesinin (ActiveX_IMZA_API COM denetimi) yerine geçen sınıf: Pkcs11Interop ve BouncyCastle üzerinde.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Net.Pkcs11Interop.Common;
using Net.Pkcs11Interop.HighLevelAPI;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.X509.Qualified;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;

namespace ActiveX_IMZA_APILib
{
	public class KartImzaP11Class
	{
		public readonly short ISLEM_TAMAM = 0;
		public readonly short ORIJINAL_VERI_IMZA_SONUCUNDA_BULUNSUN = 1;
		public readonly short SERTIFIKA_GECERLI = 10;
		public readonly short DOGRULAMA_SONUCU_IMZA_GECERLI = 11;
		public readonly short OCSP_SERTIFIKA_GECERLI = 66;

		// Hata kodları (30-43) ve OCSP sonuçları (60-69); hataDetayNumarasiAl bunları ya da PKCS#11 hatasında CKR kodunu verir.
		private const short KUTUPHANE_HATASI = 30, SLOT_HATASI = 31, OTURUM_HATASI = 32, GIRIS_HATASI = 33, SERTIFIKA_HATASI = 34,
			DOSYA_HATASI = 35, KOK_BULUNAMADI = 36, SURE_DISI = 37, IMZA_OKUNAMADI = 38, IMZA_GECERSIZ = 39, ANAHTAR_YOK = 40,
			IMZA_YOK = 41, VERI_YOK = 42, IMZA_OLUSTURULAMADI = 43,
			OCSP_ADRES_YOK = 60, OCSP_BAGLANTI_YOK = 61, OCSP_YANIT_GECERSIZ = 62, OCSP_IPTAL = 67, OCSP_BILINMIYOR = 68, OCSP_KOK_YOK = 69;

		private static readonly string[] kullanimAdlari = { "Sayısal İmza", "İnkâr Edilemezlik", "Anahtar Şifreleme", "Veri Şifreleme",
			"Anahtar Anlaşması", "Sertifika İmzalama", "SİL İmzalama", "Yalnız Şifreleme", "Yalnız Şifre Çözme" };

		private IPkcs11Library kutuphane;
		private List<ISlot> slotlar = new List<ISlot>();
		private Dictionary<short, ISession> oturumlar = new Dictionary<short, ISession>();
		private List<X509Certificate> koklar = new List<X509Certificate>();
		private byte[] imza;
		private int hataDetay;

		public void imzaNesnesiOlustur()
		{
			koklar.Clear();
			imza = null;
		}

		public short akilliKartFirmaKutuphanesiYukle(string dll)
		{
			Pkcs11InteropFactories fabrikalar = new Pkcs11InteropFactories();
			akilliKartIslemleriniSonlandir();
			return dene(KUTUPHANE_HATASI, () =>
			{
				kutuphane = fabrikalar.Pkcs11LibraryFactory.LoadPkcs11Library(fabrikalar, yol(dll), AppType.MultiThreaded);
				return ISLEM_TAMAM;
			});
		}

		public short slotSayisiAl()
		{
			return dene(KUTUPHANE_HATASI, () => (short)(slotlar = kutuphane.GetSlotList(SlotsType.WithTokenPresent)).Count, (short)0);
		}

		public string slotIsmiAl(short slot)
		{
			return dene(SLOT_HATASI, () => slotlar[slot].GetSlotInfo().SlotDescription.Trim(), "");
		}

		public short kokSertifikaDosyadanYukle(string dosya)
		{
			return dene(DOSYA_HATASI, () => kokEkle(File.ReadAllBytes(yol(dosya))));
		}

		public short kokSertifikaBase64DosyadanYukle(string dosya)
		{
			return dene(DOSYA_HATASI, () => kokEkle(Convert.FromBase64String(string.Concat(File.ReadAllLines(yol(dosya)).Where(s => !s.StartsWith("-----"))))));
		}

		public short akilliKartOturumAc(short slot)
		{
			return dene(OTURUM_HATASI, () =>
			{
				if (!oturumlar.ContainsKey(slot))
				{
					oturumlar[slot] = slotlar[slot].OpenSession(SessionType.ReadOnly);
				}
				return ISLEM_TAMAM;
			});
		}

		public short akilliKartOturumKapat(short slot)
		{
			try
			{
				oturumlar[slot].CloseSession();
				return ISLEM_TAMAM;
			}
			catch (Exception e)
			{
				return hata(OTURUM_HATASI, e);
			}
			finally
			{
				oturumlar.Remove(slot);
			}
		}

		public short akilliKartLogin(short slot, string pin)
		{
			try
			{
				oturumlar[slot].Login(CKU.CKU_USER, pin);
			}
			catch (Pkcs11Exception e) when (e.RV == CKR.CKR_USER_ALREADY_LOGGED_IN)
			{
			}
			catch (Exception e)
			{
				return hata(GIRIS_HATASI, e);
			}
			return ISLEM_TAMAM;
		}

		public short akilliKartLogout(short slot)
		{
			return dene(GIRIS_HATASI, () =>
			{
				oturumlar[slot].Logout();
				return ISLEM_TAMAM;
			});
		}

		public short akilliKartKalanPINDenemeHakSayisiAl(short slot)
		{
			// PKCS#11 sayı vermez, bayraklardan: kilitli 0, son hak 1, az kaldı 2, yoksa kartlardaki olağan 3
			return dene(SLOT_HATASI, () =>
			{
				ITokenFlags b = slotlar[slot].GetTokenInfo().TokenFlags;
				return (short)(b.UserPinLocked ? 0 : b.UserPinFinalTry ? 1 : b.UserPinCountLow ? 2 : 3);
			}, (short)-1);
		}

		public short akilliKartIslemleriniSonlandir()
		{
			short sonuc;
			foreach (short slot in oturumlar.Keys.ToList())
			{
				akilliKartOturumKapat(slot);
			}
			sonuc = dene(KUTUPHANE_HATASI, () =>
			{
				kutuphane?.Dispose();
				return ISLEM_TAMAM;
			});
			kutuphane = null;
			slotlar.Clear();
			return sonuc;
		}

		public void bellekTemizle()
		{
			imza = null;
		}

		public int hataDetayNumarasiAl()
		{
			return hataDetay;
		}

		public short sertifikaSayisiAl(short slot)
		{
			return dene(OTURUM_HATASI, () => (short)sertifikaNesneleri(slot).Count, (short)0);
		}

		public short karttakiSertifikayiDogrula(short slot, short sertifika)
		{
			return dene(SERTIFIKA_HATASI, () => sertifikaDogrula(sertifikaAl(slot, sertifika)));
		}

		public short akilliKarttakiSertifikaOCSPSorgusuYap(short slot, short sertifika)
		{
			return dene(SERTIFIKA_HATASI, () => ocspSorgula(sertifikaAl(slot, sertifika)));
		}

		public short sertifikaNitelikliIbaresiKontrol(short slot, short sertifika)
		{
			return dene(SERTIFIKA_HATASI, () => (short)(Asn1Sequence.GetInstance(sertifikaAl(slot, sertifika).GetExtensionParsedValue(X509Extensions.QCStatements))?
				.Any(q => EtsiQCObjectIdentifiers.IdEtsiQcsQcCompliance.Equals(QCStatement.GetInstance(q).StatementId)) == true ? 1 : 0), (short)0);
		}

		public int karttaDosyadanImzaOlustur(short slot, short sertifika, string dosya, short secenek)
		{
			ISession oturum;
			List<IObjectAttribute> nesne;
			X509Certificate imzaci;
			IObjectHandle anahtar;
			CmsSignedDataGenerator uretici = new CmsSignedDataGenerator();
			imza = null;
			try
			{
				oturum = oturumlar[slot];
				nesne = sertifikaNesneleri(slot)[sertifika];
				imzaci = new X509Certificate(nesne[1].GetValueAsByteArray());
				anahtar = oturum.FindAllObjects(sablon(oturum, CKO.CKO_PRIVATE_KEY, nesne[0].GetValueAsByteArray())).FirstOrDefault();
				if (anahtar == null)
				{
					return -hata(ANAHTAR_YOK);
				}
				uretici.AddSignerInfoGenerator(new SignerInfoGeneratorBuilder().Build(new KartImzalayici { oturum = oturum, anahtar = anahtar }, imzaci));
				uretici.AddCertificates(CollectionUtilities.CreateStore(new[] { imzaci }));
				imza = uretici.Generate(new CmsProcessableByteArray(File.ReadAllBytes(yol(dosya))),
					secenek == ORIJINAL_VERI_IMZA_SONUCUNDA_BULUNSUN).GetEncoded(Asn1Encodable.Der);
				return imza.Length;
			}
			catch (Exception e)
			{
				return -hata(IMZA_OLUSTURULAMADI, e);
			}
		}

		public object imzayiAl_VarOut()
		{
			return imza;
		}

		public short bellektekiImzayiDosyayaYaz(string dosya)
		{
			if (imza == null)
			{
				return hata(IMZA_YOK);
			}
			return dene(DOSYA_HATASI, () =>
			{
				File.WriteAllBytes(yol(dosya), imza);
				return ISLEM_TAMAM;
			});
		}

		public string imzadanOlusturmaZamaniAl(object imza)
		{
			return dene(IMZA_OKUNAMADI, () => tarih(Time.GetInstance(cmsAl(imza).GetSignerInfos().GetSigners().First()
				.SignedAttributes[PkcsObjectIdentifiers.Pkcs9AtSigningTime].AttrValues[0]).ToDateTime()), "");
		}

		public short imzaTekBasinaDogrula_VarInp(object imza)
		{
			CmsSignedData cms;
			X509Certificate sertifika;
			short sonuc = IMZA_OKUNAMADI;
			try
			{
				cms = cmsAl(imza);
				foreach (SignerInformation imzaci in cms.GetSignerInfos().GetSigners())
				{
					sonuc = IMZA_GECERSIZ;
					sertifika = cms.GetCertificates().EnumerateMatches(imzaci.SignerID).First();
					if (!imzaci.Verify(sertifika))
					{
						return hata(sonuc);
					}
					if ((sonuc = sertifikaDogrula(sertifika)) != SERTIFIKA_GECERLI)
					{
						return sonuc;
					}
				}
				return sonuc == SERTIFIKA_GECERLI ? DOGRULAMA_SONUCU_IMZA_GECERLI : hata(sonuc);
			}
			catch (Exception e)
			{
				return hata(sonuc, e);
			}
		}

		public short imzadanSertifikaOCSPSorgusuYap(object imza)
		{
			return dene(IMZA_OKUNAMADI, () => ocspSorgula(imzaSertifikasi(imza)));
		}

		public short imzadanOrijinalVeriyiDosyayaYaz(object imza, string dosya)
		{
			CmsSignedData cms;
			short kod = IMZA_OKUNAMADI;
			try
			{
				cms = cmsAl(imza);
				if (cms.SignedContent == null)
				{
					return hata(VERI_YOK);
				}
				kod = DOSYA_HATASI;
				using (FileStream akis = File.Create(yol(dosya)))
				{
					cms.SignedContent.Write(akis);
				}
				return ISLEM_TAMAM;
			}
			catch (Exception e)
			{
				return hata(kod, e);
			}
		}

		// Karttaki ve imzadaki sertifikanın alanları
		public string sertifikaninSeriNumarasiniAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, seriNo);
		}

		public string sertifikaSahibiIsimAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, sahipIsim);
		}

		public string sertifikaSahibiTanimlayiciNumarasiAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, c => ad(c.SubjectDN, X509Name.SerialNumber));
		}

		public string sertifikaSahibiKurumAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, c => ad(c.SubjectDN, X509Name.O));
		}

		public string sertifikaSahibiKurumsalBirimAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, c => ad(c.SubjectDN, X509Name.OU));
		}

		public string sertifikaSahibiSehirAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, c => ad(c.SubjectDN, X509Name.L));
		}

		public string sertifikaSahibiUlkeKoduAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, c => ad(c.SubjectDN, X509Name.C));
		}

		public string sertifikaSahibiEPostaAdresiAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, ePosta);
		}

		public string sertifikaKokIsimAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, kokIsim);
		}

		public string sertifikaKokKurumAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, c => ad(c.IssuerDN, X509Name.O));
		}

		public string sertifikaKokKurumsalBirimAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, c => ad(c.IssuerDN, X509Name.OU));
		}

		public string sertifikaKokUlkeKoduAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, c => ad(c.IssuerDN, X509Name.C));
		}

		public string sertifikaGecerlilikBaslangicZamaniAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, c => tarih(c.NotBefore));
		}

		public string sertifikaGecerlilikBitisZamaniAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, c => tarih(c.NotAfter));
		}

		public string sertifikaKullanimAmaciAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, kullanimAmaci);
		}

		public string sertifikaIlkeNumarasiAl(short slot, short sertifika)
		{
			return alan(slot, sertifika, ilkeNo);
		}

		public string imzadanSertifikaSahibiIsimAl(object imza)
		{
			return alan(imza, sahipIsim);
		}

		public string imzadanSertifikaKokIsimAl(object imza)
		{
			return alan(imza, kokIsim);
		}

		public string imzadanSertifikaSahibiEPostaAdresiAl(object imza)
		{
			return alan(imza, ePosta);
		}

		public string imzadanSertifikaKullanimAmaciAl(object imza)
		{
			return alan(imza, kullanimAmaci);
		}

		public string imzadanSertifikaninSeriNumarasiniAl(object imza)
		{
			return alan(imza, seriNo);
		}

		public int sertifikaAnahtarUzunluguAl(short slot, short sertifika)
		{
			return dene(SERTIFIKA_HATASI, () => ((RsaKeyParameters)sertifikaAl(slot, sertifika).GetPublicKey()).Modulus.BitLength, 0);
		}

		private short hata(short kod, Exception e = null)
		{
			hataDetay = e is Pkcs11Exception p ? (int)p.RV : kod;
			return kod;
		}

		// Hatada ayrıntıyı saklar, hatadaDonus'u (yoksa kodu) döndürür
		private T dene<T>(short kod, Func<T> islem, T hatadaDonus)
		{
			try
			{
				return islem();
			}
			catch (Exception e)
			{
				hata(kod, e);
				return hatadaDonus;
			}
		}

		private short dene(short kod, Func<short> islem)
		{
			return dene(kod, islem, kod);
		}

		private static string yol(string dosya)
		{
			return dosya.Replace('\\', Path.DirectorySeparatorChar);
		}

		private static string tarih(DateTime zaman)
		{
			return zaman.ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		}

		private short kokEkle(byte[] der)
		{
			koklar.Add(new X509Certificate(der));
			return ISLEM_TAMAM;
		}

		// Sertifika nesneleri [CKA_ID, CKA_VALUE]: kimliğe göre sıralı ki sıra her oturumda aynı olsun
		private List<List<IObjectAttribute>> sertifikaNesneleri(short slot)
		{
			ISession oturum = oturumlar[slot];
			return oturum.FindAllObjects(sablon(oturum, CKO.CKO_CERTIFICATE)).Select(n => oturum.GetAttributeValue(n, new List<CKA> { CKA.CKA_ID, CKA.CKA_VALUE }))
				.OrderBy(a => Hex.ToHexString(a[0].GetValueAsByteArray())).ToList();
		}

		private static List<IObjectAttribute> sablon(ISession oturum, CKO sinif, params byte[][] kimlik)
		{
			var f = oturum.Factories.ObjectAttributeFactory;
			return kimlik.Select(k => f.Create(CKA.CKA_ID, k)).Append(f.Create(CKA.CKA_CLASS, sinif)).ToList();
		}

		private X509Certificate sertifikaAl(short slot, short sertifika)
		{
			return new X509Certificate(sertifikaNesneleri(slot)[sertifika][1].GetValueAsByteArray());
		}

		private static CmsSignedData cmsAl(object imza)
		{
			return new CmsSignedData((byte[])imza);
		}

		private static X509Certificate imzaSertifikasi(object imza)
		{
			CmsSignedData cms = cmsAl(imza);
			return cms.GetCertificates().EnumerateMatches(cms.GetSignerInfos().GetSigners().First().SignerID).First();
		}

		private string alan(short slot, short sertifika, Func<X509Certificate, string> deger)
		{
			return dene(SERTIFIKA_HATASI, () => deger(sertifikaAl(slot, sertifika)) ?? throw new KeyNotFoundException(), "");
		}

		private string alan(object imza, Func<X509Certificate, string> deger)
		{
			return dene(SERTIFIKA_HATASI, () => deger(imzaSertifikasi(imza)) ?? throw new KeyNotFoundException(), "");
		}

		private static string ad(X509Name isim, DerObjectIdentifier tur)
		{
			return isim.GetValueList(tur).FirstOrDefault();
		}

		private static string sahipIsim(X509Certificate c)
		{
			return ad(c.SubjectDN, X509Name.CN);
		}

		private static string kokIsim(X509Certificate c)
		{
			return ad(c.IssuerDN, X509Name.CN);
		}

		private static string seriNo(X509Certificate c)
		{
			return Hex.ToHexString(c.SerialNumber.ToByteArrayUnsigned()).ToUpperInvariant();
		}

		private static string ePosta(X509Certificate c)
		{
			return ad(c.SubjectDN, X509Name.EmailAddress) ?? c.GetSubjectAlternativeNames()?
				.Where(n => (int)n[0] == GeneralName.Rfc822Name).Select(n => n[1].ToString()).FirstOrDefault();
		}

		// Çağıran UTF8Decode((AnsiString)s) yaptığından UTF-8 baytları, her biri bir karakter olarak döner
		private static string kullanimAmaci(X509Certificate c)
		{
			bool[] bitler = c.GetKeyUsage();
			return new string(Encoding.UTF8.GetBytes(string.Join(", ", kullanimAdlari.Where((a, i) => i < bitler.Length && bitler[i])))
				.Select(b => (char)b).ToArray());
		}

		private static string ilkeNo(X509Certificate c)
		{
			return CertificatePolicies.GetInstance(c.GetExtensionParsedValue(X509Extensions.CertificatePolicies))?.GetPolicyInformation()[0].PolicyIdentifier.Id;
		}

		// Sertifikayı veren yüklü kök: DN eşit ve sertifikanın imzası kökün anahtarıyla doğrulanıyor
		private X509Certificate kokBul(X509Certificate c)
		{
			return koklar.FirstOrDefault(k => k.SubjectDN.Equivalent(c.IssuerDN) && c.IsSignatureValid(k.GetPublicKey()));
		}

		private short sertifikaDogrula(X509Certificate c)
		{
			if (kokBul(c) == null)
			{
				return hata(KOK_BULUNAMADI);
			}
			if (!c.IsValidNow)
			{
				return hata(SURE_DISI);
			}
			return SERTIFIKA_GECERLI;
		}

		private short ocspSorgula(X509Certificate c)
		{
			X509Certificate kok = kokBul(c);
			string adres;
			CertificateID kimlik;
			OcspReqGenerator istek = new OcspReqGenerator();
			HttpWebRequest http;
			byte[] govde;
			MemoryStream yanit = new MemoryStream();
			BasicOcspResp temel;
			SingleResp tekYanit;
			short kod = OCSP_BAGLANTI_YOK;

			if (kok == null)
			{
				return hata(OCSP_KOK_YOK);
			}
			adres = AuthorityInformationAccess.GetInstance(c.GetExtensionParsedValue(X509Extensions.AuthorityInfoAccess))?.GetAccessDescriptions()
				.FirstOrDefault(a => a.AccessMethod.Equals(AccessDescription.IdADOcsp))?.AccessLocation.Name.ToString();
			if (adres == null)
			{
				return hata(OCSP_ADRES_YOK);
			}
			kimlik = new CertificateID(CertificateID.DigestSha1, kok, c.SerialNumber);
			istek.AddRequest(kimlik);
			govde = istek.Generate().GetEncoded();
			try
			{
				http = (HttpWebRequest)WebRequest.Create(adres);
				http.Method = "POST";
				http.ContentType = "application/ocsp-request";
				http.Timeout = http.ReadWriteTimeout = 5000;
				http.KeepAlive = false;
				using (Stream akis = http.GetRequestStream())
				{
					akis.Write(govde, 0, govde.Length);
				}
				using (WebResponse w = http.GetResponse())
				{
					w.GetResponseStream().CopyTo(yanit);
				}
				kod = OCSP_YANIT_GECERSIZ;
				temel = new OcspResp(yanit.ToArray()).GetResponseObject() as BasicOcspResp;
				tekYanit = temel?.Verify(kok.GetPublicKey()) == true ? temel.Responses.FirstOrDefault(r => r.GetCertID().Equals(kimlik)) : null;
			}
			catch (WebException e) when (e.Status == WebExceptionStatus.ProtocolError)
			{
				return hata(OCSP_YANIT_GECERSIZ, e);
			}
			catch (Exception e)
			{
				return hata(kod, e);
			}
			if (tekYanit == null)
			{
				return hata(OCSP_YANIT_GECERSIZ);
			}
			if (tekYanit.GetCertStatus() == null)
			{
				return OCSP_SERTIFIKA_GECERLI;
			}
			return hata(tekYanit.GetCertStatus() is RevokedStatus ? OCSP_IPTAL : OCSP_BILINMIYOR);
		}

		// İmzalanacak baytlar bellekte toplanır, imza kartta C_Sign (CKM_SHA256_RSA_PKCS) ile atılır
		private class KartImzalayici : ISignatureFactory, IStreamCalculator<IBlockResult>, IBlockResult
		{
			public ISession oturum;
			public IObjectHandle anahtar;
			private MemoryStream veri;

			public object AlgorithmDetails
			{
				get
				{
					return new AlgorithmIdentifier(PkcsObjectIdentifiers.Sha256WithRsaEncryption, DerNull.Instance);
				}
			}

			public Stream Stream
			{
				get
				{
					return veri;
				}
			}

			public IStreamCalculator<IBlockResult> CreateCalculator()
			{
				veri = new MemoryStream();
				return this;
			}

			public IBlockResult GetResult()
			{
				return this;
			}

			public int GetMaxResultLength()
			{
				return 1024;
			}

			public byte[] Collect()
			{
				return oturum.Sign(oturum.Factories.MechanismFactory.Create(CKM.CKM_SHA256_RSA_PKCS), anahtar, veri.ToArray());
			}

			public int Collect(byte[] hedef, int konum)
			{
				byte[] sonuc = Collect();
				sonuc.CopyTo(hedef, konum);
				return sonuc.Length;
			}
		}
	}
}
