namespace googlescan.Properties
{
	[System.Diagnostics.DebuggerNonUserCode]
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	public class Resources
	{
		private static System.Globalization.CultureInfo resourceCulture;
		private static System.Resources.ResourceManager resourceMan;

		public Resources()
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new System.Resources.ResourceManager("googlescan.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public static System.Globalization.CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		public static System.Drawing.Bitmap ababa
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ababa", resourceCulture); }
		}

		public static System.Drawing.Bitmap Cancel
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Cancel", resourceCulture); }
		}

		public static System.Drawing.Bitmap GO
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("GO", resourceCulture); }
		}

		public static System.Drawing.Icon main
		{
			get { return (System.Drawing.Icon)ResourceManager.GetObject("main", resourceCulture); }
		}

		public static System.Drawing.Bitmap minus
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("minus", resourceCulture); }
		}

		public static System.Drawing.Bitmap plus
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("plus", resourceCulture); }
		}

		public static System.Drawing.Bitmap refresh
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("refresh", resourceCulture); }
		}

		public static System.Drawing.Bitmap toolssm
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolssm", resourceCulture); }
		}
	}
}
