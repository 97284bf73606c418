/*
 * Strongly typed access to the embedded resources; the norlavio property loads the bitmap of that
 * name from the Properties.Resources resource set on each get.
 */
namespace courseware.net.Properties
{
	/// <summary>
	/// Properties/Resources.resx 的强类型资源类。
	/// </summary>
	internal class Resources
	{
		private static System.Resources.ResourceManager resourceMan = new System.Resources.ResourceManager("courseware.net.Properties.Resources", typeof(Resources).Assembly);
		internal static System.Drawing.Bitmap norlavio
		{
			get { return (System.Drawing.Bitmap)resourceMan.GetObject("norlavio"); }
		}
	}
}
