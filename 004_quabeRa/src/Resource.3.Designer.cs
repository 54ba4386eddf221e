#pragma warning disable 1591

namespace quabeRa {
	
	
	public partial class Resource {
		
		public partial class Drawable
        {
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		/// <summary>Fonts resources.</summary>
		public class Font {
			
			/// <summary>Font avenir_font_families</summary>
			public const int avenir_font_families = 2131296256;
			
			/// <summary>Font avenir_heavy</summary>
			public const int avenir_heavy = 2131296257;
			
			/// <summary>Font avenir_medium</summary>
			public const int avenir_medium = 2131296258;
			
			static Font() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Font() {
			}
		}
	}
}
#pragma warning restore 1591
