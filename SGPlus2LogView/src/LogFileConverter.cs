/*
 * Turns one or more SG+ genset log files into the viewer's text lines. ConvertLogs checks the
 * comma-separated input list and the output name, then loads LogView.ini and the alarm list from
 * the output's directory. For each accepted file it writes three "Eh" header lines, an "Ei" title
 * and one "Ed" line per decoded event. A file is accepted only when its name starts with G in
 * either case; any other file is skipped. The alarm list is static state, so it is replaced before
 * any event is decoded.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using MPx2LogView;

namespace SGPlus2LogView
{
	/// <summary>
	/// COM entry point for the host viewer, for SG+ genset logs (file names starting with G). It
	/// is registered under the ProgId and exposes only the interface.
	/// </summary>
	[ComVisible( true )]
	[ProgId( "SGPlus2LogView.LogFileConverter.1" )]
	[ClassInterface( ClassInterfaceType.None )]
	public class LogFileConverter : ILogFileConverter
	{
		#region ILogFileConverter Members

		public string GetName()
		{
			return "SGPlus Genset";
		}

		public string GetRevision()
		{
			System.Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

			string revision = string.Format( "{0}.{1}.{2}", version.Major, version.Minor, version.Build );
			if( version.Revision != 0 )
			{
				revision += string.Format( ".{0}", version.Revision );
			}

			return revision;
		}

		public string GetIdentifiers()
		{
			return "G";
		}

		public string GetExtensions()
		{
			return string.Empty;
		}

		public string GetContainerID( string fileName )
		{
			if( fileName == null )
			{
				throw new ArgumentNullException( "fileName" );
			}

			return new GenericLogFileHeader( fileName ).ContainerID;
		}

		public void ConvertLogs( string inFileNames, string outFileName, bool append, int detail )
		{
			int numFilesConverted = 0;

			if( inFileNames == null )
			{
				throw new ArgumentNullException( "inFileNames" );
			}

			if( outFileName == null )
			{
				throw new ArgumentNullException( "outFileName" );
			}

			// Empty entries are dropped here and each name is trimmed below, so " a.log,,Gb.log "
			// yields a.log and Gb.log.
			string[] files = inFileNames.Trim().Split( new[] { ',' }, StringSplitOptions.RemoveEmptyEntries );
			if( files.Length == 0 )
			{
				throw new ArgumentException( "At least one file must be specified", "inFileNames" );
			}

			outFileName = outFileName.Trim();
			if( outFileName.Length == 0 )
			{
				throw new ArgumentException( "An output filename must be specified", "outFileName" );
			}

			// The program settings and the configured alarm list are read from the output file's
			// directory.
			string path = Path.GetDirectoryName( Path.GetFullPath( outFileName ) );
			IniFileReader iniFile = new IniFileReader( Path.Combine( path, "LogView.ini" ) );
			XmlAlarmListFileReader.Read( Path.Combine( path, "AlarmList.xml" ) );

			// With append false an existing file is overwritten; every accepted input goes through
			// this one writer in list order.
			using( TextWriter outFile = new StreamWriter( outFileName, append, Encoding.ASCII ) )
			{
				foreach( string sourceFile in files )
				{
					string fileName = sourceFile.Trim();

					// Only file names starting with G are converted. Other files are skipped without
					// error.
					if( new FileInfo( fileName ).Name.ToUpper().StartsWith( "G" ) )
					{
						GenericLogFileHeader header = new GenericLogFileHeader( fileName );
						// Decoding reads the records after the 256-byte header and drops any that
						// fail to decode or carry an unknown event number.
						SGPlusEventLogFile events = new SGPlusEventLogFile( header );

						outFile.WriteLine( "Eh,\"Time for transfer     : {0}\"", header.DateTime.ToString( Settings.stdDateTimeFormat ) );
						outFile.WriteLine( "Eh,\"Retriever ID          : {0}\"", header.UserID );
						outFile.WriteLine( "Eh,\"Trip begin            : {0}\"", header.TripStart.ToString( Settings.stdDateTimeFormat ) );
						outFile.WriteLine( "Ei,\"SGPlus Genset Event Log:\"" );

						foreach( SGPlusEvent evt in events.Events )
						{
							outFile.WriteLine( evt.ToEventData() );
						}

						numFilesConverted++;
					}
				}
			}

			// By the time this throws, the output file has already been created or truncated.
			if( numFilesConverted == 0 )
			{
				throw new ArgumentException( string.Format( "None of the files had any of the known identifiers: '{0}'", GetIdentifiers() ), "inFileNames" );
			}
		}

		#endregion
	}
}
