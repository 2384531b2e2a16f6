using System;
using Ctr4Lv;
using MPx2LogView;

namespace LogViewHost
{
    /// <summary>
    /// Does the host program's part: creates the plug-in classes as the host would and calls
    /// their members from the command line, printing what comes back.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            ICtr ctr = new Ctr();
            ILogFileConverter[] converters = { new MPx2LogView.LogFileConverter(), new SGPlus2LogView.LogFileConverter() };
            try
            {
                switch (args.Length > 0 ? args[0] : string.Empty)
                {
                    case "info":
                        Console.WriteLine("DLL name: {0}", ctr.GetDllName());
                        Console.WriteLine("DLL version: {0}", ctr.GetDllVersion());
                        Console.WriteLine("Program data folder: {0}", ctr.GetProgramDataFolder("LogView"));
                        foreach (ILogFileConverter converter in converters)
                        {
                            Console.WriteLine("Converter: {0} {1}, identifiers '{2}', extensions '{3}'",
                                converter.GetName(), converter.GetRevision(), converter.GetIdentifiers(), converter.GetExtensions());
                        }
                        return 0;
                    case "id":
                        Console.WriteLine(ConverterFor(converters, args[1]).GetContainerID(args[1]));
                        return 0;
                    case "convert":
                        bool append = args.Length > 4 && args[4] == "append";
                        ConverterFor(converters, args[3].Split(',')[0]).ConvertLogs(args[3], args[1], append, int.Parse(args[2]));
                        Console.WriteLine("Converted into {0}", args[1]);
                        return 0;
                    case "ctr":
                        Console.WriteLine("GenerateReport returned {0}", ctr.GenerateReport(args[1], args[2]));
                        return 0;
                    case "usda":
                        bool allow2decimals = args.Length > 4 && args[4] == "2";
                        Console.WriteLine("GenerateUSDAreport returned {0}", ctr.GenerateUSDAreport(args[1], args[2], args[3], allow2decimals));
                        return 0;
                    default:
                        Console.Error.WriteLine("usage: LogViewHost info | id FILE | convert OUT DETAIL FILE[,FILE...] [append] | ctr IN OUT | usda CONTAINER IN OUT [2]");
                        return 2;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("{0}: {1}", ex.GetType().Name, ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// The converter whose identifiers hold the first letter of the file's name; the first
        /// converter when none does, which then reports the file as unknown.
        /// </summary>
        static ILogFileConverter ConverterFor(ILogFileConverter[] converters, string fileName)
        {
            string name = System.IO.Path.GetFileName(fileName.Trim()).ToUpper();
            foreach (ILogFileConverter converter in converters)
            {
                if (name.Length > 0 && converter.GetIdentifiers().IndexOf(name[0]) >= 0) return converter;
            }
            return converters[0];
        }
    }
}
