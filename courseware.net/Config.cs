/*
 * Reads and writes key=value lines in an INI-style file at Path, re-reading the whole file on
 * every property get and rewriting it on every set, so nothing is cached. Keys are matched by line
 * prefix in any section. A missing or unparsable number reads as -1. A file written from scratch
 * starts with a [norlavio] section header.
 */
using System.IO;
using System.Text;

namespace courseware.net
{
	/// <summary>
	/// norlavio.ini 的读写，每次读取都重新读文件。
	/// </summary>
	public class Config
	{
		private string path;
		public string Path
		{
			get { return path; }
			set { path = value; }
		}
		public string IP
		{
			get { return Read("IP"); }
			set { Write("IP", value); }
		}
		public int Port
		{
			get { return ReadInt("Port"); }
			set { Write("Port", value.ToString()); }
		}
		public int OpenExeMode
		{
			get { return ReadInt("OpenExeMode"); }
			set { Write("OpenExeMode", value.ToString()); }
		}
		private int ReadInt(string key)
		{
			int value;
			// -1 means unset or invalid; OptionWin shows an empty port box for it.
			return int.TryParse(Read(key), out value) ? value : -1;
		}
		private string Read(string key)
		{
			if (path == null || !File.Exists(path))
				return string.Empty;
			foreach (string line in File.ReadAllLines(path, Encoding.Default))
			{
				// The first line starting with the key and '=' wins; for example, the line
				// "Port=8000 " gives "8000" after Trim.
				if (line.StartsWith(key + "="))
					return line.Substring(key.Length + 1).Trim();
			}
			return string.Empty;
		}
		private void Write(string key, string value)
		{
			StringBuilder sb = new StringBuilder();
			bool found = false;
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path, Encoding.Default))
				{
					if (line.StartsWith(key + "="))
					{
						// Replaces every line with this key in place, keeping all other lines and
						// their order.
						sb.AppendLine(key + "=" + value);
						found = true;
					}
					else sb.AppendLine(line);
				}
			}
			if (!found)
			{
				// The header is written only when the file was missing or had no lines.
				if (sb.Length == 0) sb.AppendLine("[norlavio]");
				sb.AppendLine(key + "=" + value);
			}
			File.WriteAllText(path, sb.ToString(), Encoding.Default);
		}
	}
}
