/*
 * Checks that IP and Port set on one Config are read back by a second Config on the same file,
 * while unset values read as empty or -1.
 */
using System.IO;
using courseware.net;
using Xunit;

namespace Tests
{
	public class ClientTests
	{
		[Fact]
		public void SavedOptionsAreReadBackAndUnsetValuesReadMinusOne()
		{
			Config config = new Config();
			config.Path = Path.Combine(Helpers.Temp, "options.ini");
			Assert.Equal(string.Empty, config.IP);
			Assert.Equal(-1, config.Port);
			config.IP = "127.0.0.1";
			config.Port = 8000;
			Config again = new Config();
			again.Path = config.Path;
			Assert.Equal("127.0.0.1", again.IP);
			Assert.Equal(8000, again.Port);
			Assert.Equal(-1, again.OpenExeMode);
		}
	}
}
