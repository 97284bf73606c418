// Stand-in for the commercial skin engine Sunisoft.IrisSkin.SkinEngine (not served by any registry):
// it keeps the settings that norlavio.InitializeComponent sets and skins nothing.
using System.ComponentModel;
using System.IO;

namespace Sunisoft.IrisSkin
{
	internal class SkinEngine : Component
	{
		public SkinEngine(Component owner)
		{
		}
		public string SerialNumber { get; set; }
		public string SkinFile { get; set; }
		public Stream SkinStreamMain { get; set; }
	}
}
