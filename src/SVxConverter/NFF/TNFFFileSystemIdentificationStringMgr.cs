/*
 * One shared instance, created when the class is first used, gives a fixed label followed by the
 * version of the assembly that holds TNFFFile; the string is rebuilt on every read.
 */
using System;

namespace SVxConverter.NFF
{
	// Gives the identification of the system writing NFF files
	public class TNFFFileSystemIdentificationStringMgr
	{
		private static readonly TNFFFileSystemIdentificationStringMgr FInstance = new TNFFFileSystemIdentificationStringMgr();

		protected TNFFFileSystemIdentificationStringMgr()
		{}

		public static TNFFFileSystemIdentificationStringMgr Instance
		{
			get { return FInstance; }
		}

		public string SystemIdentificationString
		{
			get { return "SVxConverter.NFF " + typeof(TNFFFile).Assembly.GetName().Version; }
		}
	}
}
