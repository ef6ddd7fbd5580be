using Microsoft.Win32;
using SiENotifier;
using SiENotifier.Properties;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;
namespace SiENotifier.Properties
{
	[DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal class Resources
	{
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(SiENotifier.Properties.Resources.resourceMan, null))
				{
					ResourceManager resourceManager = new ResourceManager("SiENotifier.Properties.Resources", typeof(SiENotifier.Properties.Resources).Assembly);
					SiENotifier.Properties.Resources.resourceMan = resourceManager;
				}
				return SiENotifier.Properties.Resources.resourceMan;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return SiENotifier.Properties.Resources.resourceCulture;
			}
			set
			{
				SiENotifier.Properties.Resources.resourceCulture = value;
			}
		}
		internal static Icon epp_main
		{
			get
			{
				object @object = SiENotifier.Properties.Resources.ResourceManager.GetObject("epp_main", SiENotifier.Properties.Resources.resourceCulture);
				return (Icon)@object;
			}
		}
		internal static Icon epp_tray_no
		{
			get
			{
				object @object = SiENotifier.Properties.Resources.ResourceManager.GetObject("epp_tray_no", SiENotifier.Properties.Resources.resourceCulture);
				return (Icon)@object;
			}
		}
		internal static Icon epp_tray_yes
		{
			get
			{
				object @object = SiENotifier.Properties.Resources.ResourceManager.GetObject("epp_tray_yes", SiENotifier.Properties.Resources.resourceCulture);
				return (Icon)@object;
			}
		}
		internal static Icon sie_main
		{
			get
			{
				object @object = SiENotifier.Properties.Resources.ResourceManager.GetObject("sie_main", SiENotifier.Properties.Resources.resourceCulture);
				return (Icon)@object;
			}
		}
		internal static Icon sie_tray_no
		{
			get
			{
				object @object = SiENotifier.Properties.Resources.ResourceManager.GetObject("sie_tray_no", SiENotifier.Properties.Resources.resourceCulture);
				return (Icon)@object;
			}
		}
		internal static Icon sie_tray_yes
		{
			get
			{
				object @object = SiENotifier.Properties.Resources.ResourceManager.GetObject("sie_tray_yes", SiENotifier.Properties.Resources.resourceCulture);
				return (Icon)@object;
			}
		}
		internal static Icon transparent_icon
		{
			get
			{
				object @object = SiENotifier.Properties.Resources.ResourceManager.GetObject("transparent_icon", SiENotifier.Properties.Resources.resourceCulture);
				return (Icon)@object;
			}
		}
		internal Resources()
		{
		}
	}
}
