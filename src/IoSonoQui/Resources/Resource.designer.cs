#pragma warning disable 1591

namespace IoSonoQui {
	
	
	/// <summary>
	///  Resource definition file
	///  
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

        public static void UpdateIdValues()
        {
        }

        public class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Dimension {
			
			public const int activity_horizontal_margin = 2130968578;
			
			public const int activity_vertical_margin = 2130968579;
			
			public const int nav_header_height = 2130968577;
			
			public const int nav_header_vertical_spacing = 2130968576;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			public const int border = 2130837504;
			
			public const int button_shape = 2130837505;
			
			public const int cell_shape = 2130837506;
			
			public const int delete = 2130837507;
			
			public const int gradient_bg = 2130837508;
			
			public const int gradient_bg_alternate = 2130837509;
			
			public const int gradient_bg_hover = 2130837510;
			
			public const int gradient_bg_hover_alternate = 2130837511;
			
			public const int Icon = 2130837512;
			
			public const int image_bg = 2130837513;
			
			public const int input_shape = 2130837514;
			
			public const int IoSonoQui = 2130837515;
			
			public const int list_selector = 2130837516;
			
			public const int list_selector_alternate = 2130837517;
			
			public const int SMS = 2130837518;
			
			public const int WA = 2130837519;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			public const int btnAnnulla = 2131165217;
			
			public const int btnEsci = 2131165211;
			
			public const int btnInviaPosizione = 2131165209;
			
			public const int btnInviaWA = 2131165210;
			
			public const int btnOK = 2131165216;
			
			public const int btnRegistraPosizione = 2131165206;
			
			public const int btnRubrica = 2131165207;
			
			public const int btnSeleziona = 2131165220;
			
			public const int contactList_listView = 2131165214;
			
			public const int lblIndirizzo = 2131165200;
			
			public const int lblLatitudine = 2131165194;
			
			public const int lblLongitudine = 2131165197;
			
			public const int lblNumero = 2131165203;
			
			public const int linearLayout1 = 2131165208;
			
			public const int ListaContatti = 2131165219;
			
			public const int linearLayout2 = 2131165205;
			
			public const int list = 2131165218;
			
			public const int lr_Alias = 2131165184;
			
			public const int lr_Indirizzo = 2131165185;
			
			public const int lr_InviaWhatsAPP = 2131165189;
			
			public const int lr_Latitudine = 2131165186;
			
			public const int lr_Longitudine = 2131165187;
			
			public const int lr_deleteBtn = 2131165188;
			
			public const int tab1 = 2131165191;
			
			public const int tab2 = 2131165213;
			
			public const int tabhost = 2131165190;
			
			public const int tableLayout = 2131165215;
			
			public const int tableLayout1 = 2131165192;
			
			public const int tableRow1 = 2131165193;
			
			public const int tableRow2 = 2131165196;
			
			public const int tableRow3 = 2131165199;
			
			public const int tableRow4 = 2131165202;
			
			public const int txtIndirizzo = 2131165201;
			
			public const int txtLatitudine = 2131165195;
			
			public const int txtLongitudine = 2131165198;
			
			public const int txtName = 2131165204;
			
			public const int txtNumero = 2131165212;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			public const int list_row_contact_list = 2130903040;
			
			public const int Main = 2130903041;
			
			public const int Rubrica = 2130903042;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			public const int Annulla = 2131034119;
			
			public const int ApplicationName = 2131034112;
			
			public const int ConfermaElimina = 2131034133;
			
			public const int Contatti = 2131034140;
			
			public const int DomandaElimina = 2131034134;
			
			public const int Download = 2131034127;
			
			public const int Esci = 2131034118;
			
			public const int Etichetta = 2131034136;
			
			public const int Indirizzo = 2131034137;
			
			public const int InviaSMS = 2131034116;
			
			public const int InviaWhatsApp = 2131034117;
			
			public const int Latitudine = 2131034138;
			
			public const int LinkMaps = 2131034125;
			
			public const int Longitudine = 2131034139;
			
			public const int OK = 2131034113;
			
			public const int PosizioneAggiunta = 2131034130;
			
			public const int PosizioneEliminata = 2131034135;
			
			public const int Registra = 2131034115;
			
			public const int Rubrica = 2131034114;
			
			public const int SegnaPosto = 2131034129;
			
			public const int Titolo1Tab = 2131034131;
			
			public const int Titolo2Tab = 2131034132;
			
			public const int WathsApp = 2131034120;
			
			public const int msgDownload = 2131034126;
			
			public const int msgGPS = 2131034121;
			
			public const int msgSMS = 2131034123;
			
			public const int msgWA = 2131034124;
			
			public const int smsInviato = 2131034128;
			
			public const int titlemsgGPS = 2131034122;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			public const int button_style = 2131099649;
			
			public const int input_style = 2131099648;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
