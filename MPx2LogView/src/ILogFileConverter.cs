/*
 * Exposes a log converter to COM clients, which call it late-bound through IDispatch.
 */
using System.Runtime.InteropServices;

namespace MPx2LogView
{
    /// <summary>
    /// The Guid is this interface's COM identity, so changing it breaks clients already registered
    /// against it.
    /// </summary>
    [ComVisible(true), Guid("0535D400-E285-40D6-8561-55EA4B4F6FA8"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ILogFileConverter
    {
        string GetName();
        string GetRevision();
        string GetIdentifiers();
        string GetExtensions();
        string GetContainerID(string fileName);
        void ConvertLogs(string inFileNames, string outFileName, bool append, int detail);
    }
}
