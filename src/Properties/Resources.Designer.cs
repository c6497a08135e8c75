namespace Calranex.Unity.Connection.MessageShuttle.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up the images of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Calranex.Unity.Connection.MessageShuttle.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        private static global::System.Drawing.Bitmap Image(string name)
        {
            return (global::System.Drawing.Bitmap)ResourceManager.GetObject(name);
        }

        internal static global::System.Drawing.Bitmap refresh_24 { get { return Image("refresh_24"); } }
        internal static global::System.Drawing.Bitmap keys_24 { get { return Image("keys_24"); } }
        internal static global::System.Drawing.Bitmap next_24 { get { return Image("next_24"); } }
        internal static global::System.Drawing.Bitmap x_24 { get { return Image("x_24"); } }
        internal static global::System.Drawing.Bitmap arrow_24 { get { return Image("arrow_24"); } }
        internal static global::System.Drawing.Bitmap ok_24 { get { return Image("ok_24"); } }
        internal static global::System.Drawing.Bitmap more_24 { get { return Image("more_24"); } }
        internal static global::System.Drawing.Bitmap binoculars_32 { get { return Image("binoculars_32"); } }
    }
}
