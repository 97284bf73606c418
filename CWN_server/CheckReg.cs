/*
 * Reads and writes three string values (install path, serial number and registration ID) under one
 * subkey of HKEY_LOCAL_MACHINE, built from OriginalRegPath plus softName. Each getter opens the
 * subkey read-only and returns an empty string when the subkey is absent. Each setter opens the
 * subkey writable, creating it first when it is missing, and reports success as a bool, turning
 * any exception into false. ServerWin compares the stored serial number with one derived from the
 * MAC address at startup, and it takes the shared data directory from the install path.
 */
using Microsoft.Win32;

namespace CWN_server
{
	/// <summary>
	/// CheckReg 的摘要说明。
	/// </summary>
	public class CheckReg
	{
        /// <summary>
        /// Subkey name appended to OriginalRegPath; ServerWin also uses it as the name of the
        /// network share.
        /// </summary>
        public const string softName = "CWNServer";
        /// <summary>
        /// Registry value names used by the getters and setters below: regID, serialKey and
        /// installPath.
        /// </summary>
        public const string key = "regID";
        public const string serialKey = "serialKey";
        public const string path = "installPath";
        /// <summary>
        /// Base path under HKEY_LOCAL_MACHINE; the trailing backslash separates it from softName
        /// when the two are joined.
        /// </summary>
        public const string OriginalRegPath    =   "SOFTWARE\\norlaviosoft\\";

        public CheckReg()
        {
        }
        public string GetInstallPath()
        {
            // The using block disposes the key; a missing subkey gives null, which is handled
            // below.
            using (RegistryKey rsgKey = Registry.LocalMachine.OpenSubKey(OriginalRegPath + CheckReg.softName))
            {
                if (rsgKey != null)
                {
                    // The cast yields null when the subkey exists but the value does not, so
                    // callers can get null as well as an empty string; a non-string value would
                    // make the cast throw.
                    return (string)rsgKey.GetValue(CheckReg.path);
                }
                else
                {
                    return string.Empty;
                }
            }
		}
        public bool SetInstallPath(string install)
        {
            try
            {
                string strSubKeyPath    =   OriginalRegPath + CheckReg.softName;
                // The second argument true asks for write access, which SetValue needs; null means
                // the subkey does not exist yet.
                RegistryKey rsgKey = Registry.LocalMachine.OpenSubKey(strSubKeyPath,true);
                if (rsgKey == null)
                {
                    rsgKey  =   Registry.LocalMachine;
                    // CreateSubKey creates any missing parent keys; the returned handle is closed
                    // and the key is then reopened writable.
                    rsgKey.CreateSubKey(strSubKeyPath).Close();
                    rsgKey  =   rsgKey.OpenSubKey(strSubKeyPath,true);
                }
                rsgKey.SetValue(CheckReg.path, install);
                rsgKey.Close();
                return true;
            }
            catch 
            {
                // Any failure, such as lacking the rights to write under HKEY_LOCAL_MACHINE, is
                // reported only as false.
                return false;
            }
        }
        public string GetSerialNum()
        {
            // Same lookup as GetInstallPath, giving null when serialKey is not set in an existing
            // subkey.
            RegistryKey rsgKey = Registry.LocalMachine.OpenSubKey(OriginalRegPath + CheckReg.softName);
            if (rsgKey != null)
            {
                return (string)rsgKey.GetValue(CheckReg.serialKey);
            }
            else
            {
                return string.Empty;
            }		
        }
        public bool SetSerialNum(string serialNum)
        {
            try
            {
                string strSubKeyPath    =   OriginalRegPath + CheckReg.softName;
                RegistryKey rsgKey = Registry.LocalMachine.OpenSubKey(strSubKeyPath,true);
                // Same create-then-reopen step as SetInstallPath when the subkey is missing.
                if (rsgKey == null)
                {
                    rsgKey  =   Registry.LocalMachine;
                    rsgKey.CreateSubKey(strSubKeyPath);
                    rsgKey  =   rsgKey.OpenSubKey(strSubKeyPath,true);
                }
                rsgKey.SetValue(CheckReg.serialKey, serialNum);
                return true;
            }
            catch 
            {
                return false;
            }

        }
        public string GetRegID()
        {
            // Same lookup as GetInstallPath, reading the regID value.
            RegistryKey rsgKey = Registry.LocalMachine.OpenSubKey(OriginalRegPath + CheckReg.softName);
            if (rsgKey != null)
            {
                return (string)rsgKey.GetValue(CheckReg.key);
            }
            else
            {
                return string.Empty;
            }
		}
        /// <summary>
        /// 修改或创建一个注册表
        /// </summary>
        public bool SetRegID(string value)
        {
            try
            {
                string strSubKeyPath    =   OriginalRegPath + CheckReg.softName;
                RegistryKey rsgKey = Registry.LocalMachine.OpenSubKey(strSubKeyPath,true);
                // Same create-then-reopen step as SetInstallPath when the subkey is missing.
                if (rsgKey == null)
                {
                    rsgKey  =   Registry.LocalMachine;
                    rsgKey.CreateSubKey(strSubKeyPath);
                    rsgKey  =   rsgKey.OpenSubKey(strSubKeyPath,true);
                }
                rsgKey.SetValue(CheckReg.key, value);
                return true;
            }
            catch 
            {
                return false;
            }
        }
	}
}
