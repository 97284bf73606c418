// Stand-in for System.Management (WMI; Mono throws NotImplementedException): the members
// StringEncrypt.GetMacAddress calls. The query is answered with this machine's network adapters
// that have a MAC address, read from NetworkInterface, as "00:D0:B7:B8:A0:E1".
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace System.Management
{
	internal class SelectQuery
	{
		public SelectQuery(string queryString)
		{
			QueryString = queryString;
		}
		public string QueryString { get; private set; }
	}

	internal class ManagementObject
	{
		private Dictionary<string, object> properties = new Dictionary<string, object>();
		internal ManagementObject(string macAddress)
		{
			properties["MACAddress"] = macAddress;
		}
		public object this[string propertyName]
		{
			get { return properties[propertyName]; }
		}
	}

	internal class ManagementObjectSearcher
	{
		public ManagementObjectSearcher(SelectQuery query)
		{
		}
		public IEnumerable<ManagementObject> Get()
		{
			List<ManagementObject> result = new List<ManagementObject>();
			foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
			{
				byte[] mac = adapter.GetPhysicalAddress().GetAddressBytes();
				if (mac.Length == 0 || Array.TrueForAll(mac, b => b == 0))
					continue;
				result.Add(new ManagementObject(BitConverter.ToString(mac).Replace('-', ':')));
			}
			return result;
		}
	}
}
