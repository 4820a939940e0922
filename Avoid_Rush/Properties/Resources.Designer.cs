namespace Avoid_Rush.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("Avoid_Rush.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap Cursor
        {
            get
            {
                object obj = ResourceManager.GetObject("Cursor", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Icon icon
        {
            get
            {
                object obj = ResourceManager.GetObject("icon", resourceCulture);
                return (Icon)obj;
            }
        }

        internal static byte[] Rush
        {
            get
            {
                object obj = ResourceManager.GetObject("Rush", resourceCulture);
                return (byte[])obj;
            }
        }
    }
}
