// Stand-in for Borland's VCL.NET runtime: reads a form's or data module's view, a Delphi text .dfm
// embedded as "unit.dfm", into System.Windows.Forms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// Each "object Name: TType" is created, put in the root's field of that name and parented;
	/// properties go by their VCL names, and "OnXxx = Method" wires the root's handler once the whole
	/// view is read. OnCreate runs last.
	/// </summary>
	internal class TReader
	{
		private Component FKok;
		private List<string> FParcalar;
		private int FSira;
		private List<Action> FOlaylar = new List<Action>();
		private MethodInfo FOnCreate;

		internal static void Yukle(Component Kok)
		{
			string birim = ((TUnitNameAttribute)Attribute.GetCustomAttribute(Kok.GetType(), typeof(TUnitNameAttribute))).UnitName;
			TReader okuyucu = new TReader();
			okuyucu.FKok = Kok;
			using (StreamReader akis = new StreamReader(typeof(TReader).Assembly.GetManifestResourceStream(birim + ".dfm")))
			{
				okuyucu.FParcalar = Regex.Matches(akis.ReadToEnd(), @"'(?:[^']|'')*'|[^\s=:()<>']+|[=:()<>]").Cast<Match>().Select(m => m.Value).ToList();
			}
			okuyucu.Nesne(null);
			foreach (Action baglan in okuyucu.FOlaylar)
			{
				baglan();
			}
			if (okuyucu.FOnCreate != null)
			{
				Cagir(okuyucu.FOnCreate, Kok, new object[] { Kok });
			}
		}

		private string Al()
		{
			return FParcalar[FSira++];
		}

		private void Nesne(object Ebeveyn)
		{
			Al();
			string ad = Al();
			Al();
			string tip = Al();
			object nesne = FKok;
			if (Ebeveyn != null)
			{
				nesne = Activator.CreateInstance(typeof(TReader).Assembly.GetType("Borland.Vcl." + tip));
				FKok.GetType().GetField(ad)?.SetValue(FKok, nesne);
				if (nesne is Control kontrol)
				{
					kontrol.Name = ad;
					((Control)Ebeveyn).Controls.Add(kontrol);
				}
			}
			while (FParcalar[FSira] != "end")
			{
				if (FParcalar[FSira] == "object")
				{
					Nesne(nesne);
				}
				else
				{
					string ozellik = Al();
					Al();
					Ata(nesne, ozellik, Deger());
				}
			}
			Al();
			// Docked controls take their place in the order they are read, the last one in what is left.
			if (Ebeveyn != null && (nesne as Control)?.Dock > DockStyle.None)
			{
				((Control)nesne).BringToFront();
			}
		}

		/// <summary>
		/// A string, a word or number, a list "( .. )" of strings, or a collection "&lt; item .. end &gt;".
		/// </summary>
		private object Deger()
		{
			string parca = Al();
			if (parca == "(")
			{
				List<string> satirlar = new List<string>();
				while (FParcalar[FSira] != ")")
				{
					satirlar.Add((string)Deger());
				}
				Al();
				return satirlar;
			}
			if (parca == "<")
			{
				List<List<KeyValuePair<string, object>>> ogeler = new List<List<KeyValuePair<string, object>>>();
				while (Al() == "item")
				{
					List<KeyValuePair<string, object>> oge = new List<KeyValuePair<string, object>>();
					while (FParcalar[FSira] != "end")
					{
						string ozellik = Al();
						Al();
						oge.Add(new KeyValuePair<string, object>(ozellik, Deger()));
					}
					Al();
					ogeler.Add(oge);
				}
				return ogeler;
			}
			return parca.StartsWith("'") ? parca.Substring(1, parca.Length - 2).Replace("''", "'") : parca;
		}

		private void Ata(object Hedef, string Ad, object Deger)
		{
			int nokta = Ad.IndexOf('.');
			if (nokta > 0)
			{
				Ata(Ozellik(Hedef, Ad.Substring(0, nokta)).GetValue(Hedef), Ad.Substring(nokta + 1), Deger);
			}
			else if (Deger is List<string> satirlar)
			{
				satirlar.ForEach(((TStrings)Hedef).Append);
			}
			else if (Deger is List<List<KeyValuePair<string, object>>> ogeler)
			{
				object koleksiyon = Ozellik(Hedef, Ad).GetValue(Hedef);
				MethodInfo ekle = koleksiyon.GetType().GetMethods().First(m => m.Name == "Add" && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType != typeof(string));
				foreach (List<KeyValuePair<string, object>> oge in ogeler)
				{
					object yeni = Activator.CreateInstance(ekle.GetParameters()[0].ParameterType);
					oge.ForEach(o => Ata(yeni, o.Key, o.Value));
					ekle.Invoke(koleksiyon, new[] { yeni });
				}
			}
			else if (Ad == "OnCreate")
			{
				FOnCreate = FKok.GetType().GetMethod((string)Deger);
			}
			else if (Ad.StartsWith("On"))
			{
				EventInfo olay = Hedef.GetType().GetEvent(Ad == "OnShow" ? "Shown" : Ad == "OnDestroy" ? "Disposed" : Ad == "OnChange" ? (Hedef is ListView ? "ItemSelectionChanged" : "TextChanged") : Ad.Substring(2));
				TOlay isleyici = new TOlay { FKok = FKok, FYontem = FKok.GetType().GetMethod((string)Deger) };
				FOlaylar.Add(() => olay.AddEventHandler(Hedef, Delegate.CreateDelegate(olay.EventHandlerType, isleyici, typeof(TOlay).GetMethod("Tetikle"))));
			}
			else if (Ad == "Align")
			{
				((Control)Hedef).Dock = (string)Deger == "alClient" ? DockStyle.Fill : (DockStyle)Enum.Parse(typeof(DockStyle), ((string)Deger).Substring(2));
			}
			else
			{
				PropertyInfo ozellik = Ozellik(Hedef, Ad) ?? (Ad == "Caption" ? Ozellik(Hedef, "Text") : null);
				Type tip = ozellik.PropertyType;
				ozellik.SetValue(Hedef, tip.IsEnum ? Enum.Parse(tip, (string)Deger) : Convert.ChangeType(Deger, tip, CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// The most derived property of that name, so a VCL member hiding its WinForms twin wins.
		/// </summary>
		private static PropertyInfo Ozellik(object Hedef, string Ad)
		{
			for (Type tip = Hedef.GetType(); tip != null; tip = tip.BaseType)
			{
				PropertyInfo ozellik = tip.GetProperty(Ad, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (ozellik != null)
				{
					return ozellik;
				}
			}
			return null;
		}

		private static void Cagir(MethodInfo Yontem, object Kok, object[] Parametreler)
		{
			try
			{
				Yontem.Invoke(Kok, Parametreler);
			}
			catch (TargetInvocationException Hata)
			{
				ExceptionDispatchInfo.Capture(Hata.InnerException).Throw();
			}
		}

		private class TOlay
		{
			internal object FKok;
			internal MethodInfo FYontem;

			/// <summary>
			/// A list view's OnChange also gets the item and the kind of change.
			/// </summary>
			public void Tetikle(object Sender, EventArgs e)
			{
				Cagir(FYontem, FKok, FYontem.GetParameters().Length == 1 ? new[] { Sender } : new[] { Sender, (e as ListViewItemSelectionChangedEventArgs)?.Item, TItemChange.ctState });
			}
		}
	}
}
