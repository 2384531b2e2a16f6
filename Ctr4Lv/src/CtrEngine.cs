/*
 * Exposes report generation to COM clients through the ICtr interface, whose fixed GUID keeps the
 * contract stable for callers. Ctr keeps no state: the two report methods forward their arguments
 * and integer result to ReportEngine, the name and version come from the running assembly by
 * reflection, and the data folder path is built and created on demand.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Ctr4Lv
{
	// this interface specifies the ICtr we will use to communicate with
	[Guid("9BFD7C7A-DF0A-11d1-8417-00A0C932A8FE")]
	public interface ICtr
	{
		int GenerateReport(string InFileName, string OutFileName);
		int GenerateUSDAreport(string ContainerID, string InFileName, string OutFileName, bool Allow2decimals);
		string GetDllName();
		string GetDllVersion();
		string GetProgramDataFolder(string appFolderName);
	}
	
	// Class Guid
	[Guid("3A9CE7C5-A5B7-4f9a-9E2F-B9A1DA9F6508")]
	[ClassInterface(ClassInterfaceType.None)]
	public class Ctr : ICtr
	{
		/// <summary>
		/// COM activation needs a public parameterless constructor.
		/// </summary>
		public Ctr()
		{
		}
		public int GenerateReport(string InFileName, string OutFileName) {
			return ReportEngine.GenerateReport(InFileName, OutFileName);
		}
		public int GenerateUSDAreport(string ContainerID, string InFileName, string OutFileName, bool Allow2decimals) {
			return ReportEngine.GenerateUSDAReport(ContainerID, InFileName, OutFileName, Allow2decimals);
		}
		public string GetDllName() {
			System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			return myAssembly.GetName().Name;
		}
		public string GetDllVersion() {
			System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			// Version is returned in major.minor.build.revision form.
			return myAssembly.GetName().Version.ToString();
		}
		/// <summary>
		/// Returns the roaming application data folder plus a fixed subfolder plus appFolderName,
		/// creating each missing level.
		/// </summary>
		public string GetProgramDataFolder(string appFolderName) {
			// gets the application data folder
			string our_data_folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
		
			// then the Velledex folder
			our_data_folder = Path.Combine(our_data_folder, "Velledex");
			// Each level is created before the next is combined so the returned path exists.
			if(!Directory.Exists(our_data_folder))
				Directory.CreateDirectory(our_data_folder);
		
			// then the application folder
			our_data_folder = Path.Combine(our_data_folder, appFolderName);
			if(!Directory.Exists(our_data_folder))
				Directory.CreateDirectory(our_data_folder);
			
			return our_data_folder;
		}
	}
}
