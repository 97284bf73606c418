/*
 * Creates, checks and removes Windows network shares by running the net share command in a hidden
 * child process and reading its text output. A share name and an existing directory are set
 * through the two-argument constructor or the properties, and NetShareAdd and NetShareDelete then
 * act on that pair. NetShareDelete first calls NetShareExists, so it only issues a delete for a
 * share that is listed.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace CWN_server
{
	/// <summary>
	/// 创建或删除共享，验证对像是否已共享
	/// </summary>
	public class NetShare
	{
		private string	shareName;
		private string	sharePath;
		public NetShare()
		{}
		/// <summary>
		/// 共享目录，共享名,完整路径
		/// </summary>
		public NetShare(string	shareName,string	sharePath)
		{
			this.shareName	= shareName;
			this.sharePath	= sharePath;
			// The fields are assigned before this check, so the path is already stored when the
			// exception is thrown.
			if(!Directory.Exists(sharePath))
				throw new ArgumentException(sharePath+" 不存在！","sharePath");
		}
        /// <summary>
        /// 如果共享目录创建失败，返回相应错误信息
        /// </summary>
		public	string NetShareAdd()
		{
			string netShareResult=string.Empty;
			// Returns an empty string without running anything when either value is empty or the
			// directory no longer exists.
			if(shareName!=string.Empty&&sharePath!=string.Empty&&Directory.Exists(sharePath))
			{
				using(Process	cmd			=	new	Process())
				{
					cmd.StartInfo.FileName	=	"net";
					// The path is quoted so a directory with spaces passes as one argument, e.g.
					// share DATA="D:\My Data".
					cmd.StartInfo.Arguments	=	" share "+shareName + "=\""+sharePath+"\"";
					cmd.StartInfo.WindowStyle	=	ProcessWindowStyle.Hidden;
					cmd.StartInfo.CreateNoWindow=true;
					cmd.StartInfo.UseShellExecute=false;
					cmd.StartInfo.RedirectStandardOutput=true;
					cmd.StartInfo.RedirectStandardError=true;
					cmd.Start();
					cmd.WaitForExit();
					StreamReader	output		=	cmd.StandardOutput;
					// Joins the first line of standard output with all of standard error, so a
					// failure message is returned in place of a success line.
					netShareResult	=	output.ReadLine()+cmd.StandardError.ReadToEnd().Trim();
				}
			}
			return	netShareResult;
		}
		/// <summary>
		/// 判断是否已共享
		/// </summary>
		/// <returns>相同共享名返回true,否则false</returns>
		public bool NetShareExists()
		{
			using(Process		cmd			=	new	Process())
			{
				cmd.StartInfo.FileName	=	"cmd";
				cmd.StartInfo.Arguments	=	" /c net share ";
				cmd.StartInfo.WindowStyle	=	ProcessWindowStyle.Hidden;
				cmd.StartInfo.UseShellExecute=false;
				cmd.StartInfo.RedirectStandardOutput=true;
				cmd.StartInfo.CreateNoWindow=true;
				cmd.Start();
				StreamReader	output		=	cmd.StandardOutput;
				string	line;
				string	name				=	shareName.ToUpper();
				while((line=output.ReadLine())!=null)
				{
					line	=	line.ToUpper();
					// Compares the first space-separated token of each uppercased line with the
					// uppercased name, which makes the match case-insensitive; it returns on the
					// first hit without waiting for the process to exit.
					if(line.Split(' ')[0]==name)	
						return	true;
				}
				cmd.WaitForExit();
				return	false;
			}
		}
		/// <summary>
		/// 删除共享
		/// </summary>
		/// <returns>返回结果信息</returns>
		public string NetShareDelete()
		{
			string netShareResult=string.Empty;
			if(shareName!=string.Empty&&this.NetShareExists())
			{		
				using(Process		cmd			=	new	Process())
				{
					cmd.StartInfo.FileName	=	"net";
					cmd.StartInfo.Arguments	=	" share "+ shareName+ " /DELETE";
					cmd.StartInfo.WindowStyle	=	ProcessWindowStyle.Hidden;
					cmd.StartInfo.CreateNoWindow=true;
					cmd.StartInfo.UseShellExecute=false;
					cmd.StartInfo.RedirectStandardOutput=true;
					cmd.Start();
					cmd.WaitForExit();
					StreamReader	output		=	cmd.StandardOutput;
					// Only the first output line is returned, and standard error is not redirected
					// here.
					netShareResult	=	output.ReadLine();
				}
			}
			return	netShareResult;
		}
        /// <summary>
        /// 共享名
        /// </summary>
		public	string	ShareName
		{
			get
			{return	shareName;	}
			set
			{shareName	=	value;	}
		}
        /// <summary>
        /// 共享目录
        /// </summary>
		public	string	SharePath
		{
			get
			{	return	sharePath;	}
			// Unlike ShareName, this setter rejects a directory that does not exist.
			set
			{
				if (!Directory.Exists(value)) throw new ArgumentException("目录不存在！","sharePath");
				sharePath	=	value;
			}
		}
	}
}
