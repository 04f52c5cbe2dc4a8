namespace OBVATOR.GUI.Properties {
    /// <summary>
    ///   En starkt typad resursklass för att söka efter lokalanpassade strängar osv.
    /// </summary>
    // StronglyTypedResourceBuilder har skapat den här klassen automatiskt med hjälp av ett verktyg som StronglyTypedResourceBuilder
    // klass via ett verktyg som ResGen eller Visual Studio.
    // För att lägga till eller ta bort ett medlem, redigera din .ResX-fil och kör sedan om ResGen
    // med alternativet /str eller bygg om ditt VS-projekt.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returnerar den cachelagrade instansen ResourceManager som används av den här klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("OBVATOR.GUI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Åsidosätt den aktuella trådens CurrentUICulture-egenskap för alla
        ///   resursuppslagningar som använder den här starkt typade resursklassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static global::System.Drawing.Bitmap Ikon_Info_32bit_13x13 {
            get {
                object obj = ResourceManager.GetObject("Ikon_Info_32bit_13x13", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Verktygsknapp_Autosynka_46x52 {
            get {
                object obj = ResourceManager.GetObject("Verktygsknapp_Autosynka_46x52", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Verktygsknapp_Egenskaper_46x52 {
            get {
                object obj = ResourceManager.GetObject("Verktygsknapp_Egenskaper_46x52", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Verktygsknapp_Installningar_46x52 {
            get {
                object obj = ResourceManager.GetObject("Verktygsknapp_Installningar_46x52", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Verktygsknapp_Logg_46x52 {
            get {
                object obj = ResourceManager.GetObject("Verktygsknapp_Logg_46x52", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Verktygsknapp_Mejla_46x52 {
            get {
                object obj = ResourceManager.GetObject("Verktygsknapp_Mejla_46x52", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Verktygsknapp_Ny_46x52 {
            get {
                object obj = ResourceManager.GetObject("Verktygsknapp_Ny_46x52", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Verktygsknapp_Pausa_46x52 {
            get {
                object obj = ResourceManager.GetObject("Verktygsknapp_Pausa_46x52", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Verktygsknapp_Starta_46x52 {
            get {
                object obj = ResourceManager.GetObject("Verktygsknapp_Starta_46x52", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Verktygsknapp_StartaAlla_46x52 {
            get {
                object obj = ResourceManager.GetObject("Verktygsknapp_StartaAlla_46x52", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Verktygsknapp_Stoppa_46x52 {
            get {
                object obj = ResourceManager.GetObject("Verktygsknapp_Stoppa_46x52", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Verktygsknapp_Tabort_46x52 {
            get {
                object obj = ResourceManager.GetObject("Verktygsknapp_Tabort_46x52", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Verktygsknapp_Test_46x52 {
            get {
                object obj = ResourceManager.GetObject("Verktygsknapp_Test_46x52", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Verktygsknapp_Tvinga_46x52 {
            get {
                object obj = ResourceManager.GetObject("Verktygsknapp_Tvinga_46x52", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
