/*
 * Turns the machine's MAC address into a user serial, and turns that serial into the expected
 * registration code. GetMacAddress reads an address over WMI, and Encrypt picks one hex digit from
 * each of six colon-separated groups and shifts it into a letter. MakeString undoes that shift and
 * maps the decimal digits of each recovered character through a fixed table into a code of three
 * dash-separated groups of four.
 */
using System;
using System.Management;
using System.Text;

namespace CWN_server
{
	/// <summary>
	/// StringEncrypt 的摘要说明。
	/// </summary>
	public class StringEncrypt
	{
		public StringEncrypt()
		{}
		/// <summary>
		/// 取得机的MAC地址
		/// </summary>
		public static string GetMacAddress()
		{
            string strMacAddress = null;
            SelectQuery   sq=new   SelectQuery("SELECT MACAddress FROM Win32_NetworkAdapter WHERE ((MACAddress Is Not NULL) AND (Manufacturer <> 'Microsoft'))");

            ManagementObjectSearcher   searcher   =   new   ManagementObjectSearcher(sq);
            // When several adapters match, each overwrites the previous one, so the address of the
            // last one returned wins; with none, the method returns null.
            foreach( ManagementObject wmi in searcher.Get())
            {
                strMacAddress = wmi["MACAddress"].ToString();
            }

            return strMacAddress;
		}
		/// <param name="MacStr">mac地址字符串包括':',如 00:D0:B7:B8:A0:E1</param>
		public static string Encrypt(string MacStr)
		{
			try
			{
				string	strMac	=	MacStr;
				string[] tmpArray	=	strMac.Split(':');
				//第一个偏移量8
				//第二个第2个偏移量为4
				//第三个第2个偏移量为3，再加一个中划
				//第四个第一个偏移量为6
				//第五个第2个字符偏移量为5
				//第六个第一个字符偏移量为1
				StringBuilder	sBuilder	=	new StringBuilder();
				for(int i=0;i<tmpArray.Length;i++)
				{
					// Each group uses a fixed digit position and offset: a letter digit (above
					// 0x39, '9') gets the group's own offset, while a decimal digit always gets
					// 33, so '0'..'9' become 'Q'..'Z'. For 00:D0:..., the '0' of group 0 becomes
					// 'Q', while a group 0 starting with 'D' (0x44) would become 'L'. A dash
					// follows the third character.
					switch(i)
					{
						case 0:
							if(tmpArray[i][0]>0x39)	sBuilder.Append(Convert.ToChar(Convert.ToByte(tmpArray[i][0])+8));
							else					sBuilder.Append(Convert.ToChar(Convert.ToByte(tmpArray[i][0])+33));
							break;
						case 1:
							if(tmpArray[i][1]>0x39)	sBuilder.Append(Convert.ToChar(Convert.ToByte(tmpArray[i][1])+4));
							else					sBuilder.Append(Convert.ToChar(Convert.ToByte(tmpArray[i][1])+33));
							break;
						case 2:
							if(tmpArray[i][1]>0x39)	sBuilder.Append(Convert.ToChar(Convert.ToByte(tmpArray[i][1])+3));
							else					sBuilder.Append(Convert.ToChar(Convert.ToByte(tmpArray[i][1])+33));
							sBuilder.Append("-");
							break;
						case 3:
							if(tmpArray[i][0]>0x39)	sBuilder.Append(Convert.ToChar(Convert.ToByte(tmpArray[i][0])+6));
							else					sBuilder.Append(Convert.ToChar(Convert.ToByte(tmpArray[i][0])+33));
							break;
						case 4:
							if(tmpArray[i][1]>0x39)	sBuilder.Append(Convert.ToChar(Convert.ToByte(tmpArray[i][1])+5));
							else					sBuilder.Append(Convert.ToChar(Convert.ToByte(tmpArray[i][1])+33));
							break;
						case 5:
							if(tmpArray[i][0]>0x39)	sBuilder.Append(Convert.ToChar(Convert.ToByte(tmpArray[i][0])+1));
							else					sBuilder.Append(Convert.ToChar(Convert.ToByte(tmpArray[i][0])+33));
							break;
						default:
							break;
					}
				}
				return sBuilder.ToString();
			}
			catch
			{
				// Any failure, such as a null address or a group shorter than two characters,
				// yields null instead of an exception.
				return null;
			}
		}
		/// <param name="macEnryptString">加密后的字符串</param>
		public static string MakeString(string macEnryptString)
		{
			char[,] strBuffer=new char[,]
				{
					{'Q','W','K','E','R','3','T','Y','U','I'},
					{'9','J','P','A','5','S','D','F','4','G'},
					{'H','B','J','7','K','8','G','R','6','X'},
					{'C','V','5','N','P','M','Q','W','V','E'},
					{'T','Y','U','I','9','S','P','A','J','3'},
					{'Q','W','F','E','R','3','T','Y','U','I'},
					{'9','H','P','A','3','S','D','F','4','G'},
					{'H','B','J','7','K','8','W','G','6','X'},
					{'C','V','5','N','S','M','Q','W','P','E'},
					{'T','Y','U','I','9','6','P','A','H','T'},
					{'H','B','J','7','K','8','3','E','6','X'},
					{'9','U','P','A','8','S','D','F','4','G'},
					{'Q','W','K','E','R','3','T','Y','U','I'},
					{'9','J','P','A','5','S','D','F','4','G'},
					{'H','B','J','7','K','8','G','R','6','X'},
					{'C','V','5','N','P','M','Q','W','V','E'},
					{'T','Y','U','I','9','S','P','A','J','3'},
					{'Q','W','F','E','R','3','T','Y','U','I'},
					{'9','H','P','A','3','S','D','F','4','G'},
					{'H','B','J','7','K','8','W','G','6','X'},
					{'C','V','5','N','S','M','Q','W','P','E'},
					{'T','Y','U','I','9','6','P','A','H','T'},
					{'H','B','J','7','K','8','3','E','6','X'},
					{'9','U','P','A','8','S','D','F','4','G'}
				};

			StringBuilder sBuider		=	new StringBuilder();
			byte[] kk					=	{8,4,3,0,6,5,1};
			for(int i=0;i<macEnryptString.Length;i++)
			{
				// The dash is skipped but still counts in i, which is why kk has 0 at index 3, so
				// the later characters line up with their offsets from Encrypt.
				if( macEnryptString[i] != '-' )
				{
					// Characters from 'Q' upward came from decimal digits and lose 33; lower
					// letters lose their group offset, so 'L' at index 0 returns to 'D'.
					if(macEnryptString[i] < 'Q')
						sBuider.Append(Convert.ToChar(Convert.ToByte(macEnryptString[i])-kk[i]));
					else
						sBuider.Append(Convert.ToChar(Convert.ToByte(macEnryptString[i])-33));
				}
			}
			byte[] cc					=	new byte[12];
			int m						=	0;
			for(int i = 0;	i<sBuider.Length;	i++)
			{
				// Each recovered character contributes its code's tens and units digits, two per
				// character, so six characters fill all 12 slots; 'D' (68) gives 6 and 8.
				byte ss=(byte)sBuider[i];
				cc[m++]			=	(byte)(ss/10);
				cc[m++]			=	(byte)(ss%10);
			}
			StringBuilder	mm	=	new StringBuilder();
			for(int i=0;i<cc.Length;i++)
			{	
				// Row i of the table picks a letter by the digit in slot i, and the dashes after
				// slots 3 and 7 give the XXXX-XXXX-XXXX layout.
				mm.Append(strBuffer[i,cc[i]]);	
				if((i==3)||(i==7))
				{
					mm.Append("-");
				}
			}

			return mm.ToString();
		}
	}
}
