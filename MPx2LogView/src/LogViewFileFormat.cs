/*
 * Builds the text blocks that head each exported controller log: a header and an information block
 * for event, temperature, PTI and comment logs. Every output line is a comma-separated record that
 * starts with a two-letter tag and continues with quoted text. The public getters pass a tag
 * ending in "h" to MakeHeader for headers. Information blocks join a hardware-dependent title with
 * MakeUnitConfiguration and MakeRuntimeInfo, using a tag ending in "i", or "Cd" for comment data.
 * Output also depends on the ini.showDida and ini.showFingerPrint switches, which are read on
 * every call, so changing them affects the next block built.
 */
using System;
using System.Text;
using System.Globalization;

namespace MPx2LogView
{
   /// <summary>
   /// Stateless helpers that only format strings from a parsed log header. The tag prefix is the
   /// one thing that tells the record kinds apart in the output.
   /// </summary>
   internal static class LogViewFileFormat
   {
      #region Header
      /// <summary>
      /// Writes twelve fixed header records, then optional correction-factor and port/voyage
      /// records. DIDA and PowerModuleDIDA must each hold at least 18 characters, or Substring
      /// throws ArgumentOutOfRangeException.
      /// </summary>
      private static string MakeHeader(MPxLogFileHeader header, string prefix)
      {
         // A fixed en-us culture makes "F1" write a dot decimal separator on any machine, so a
         // value like 2.5 never becomes "2,5" and splits a comma-separated field.
         CultureInfo ci = new CultureInfo("en-us");
         StringBuilder sb = new StringBuilder();

         sb.AppendLine(String.Format(prefix + ",\"Time for transfer     : {0}\"", header.TransferDateTime));
         sb.AppendLine(String.Format(prefix + ",\"Retriever ID          : {0}\"", header.RetrieverID));
         sb.AppendLine(String.Format(prefix + ",\"Controller id         : {0}\"", header.Special.ControllerId));
         sb.AppendLine(String.Format(prefix + ",\"Controller SN         : {0}\"", header.Extended.DIDA.Substring(0, 18)));
         sb.AppendLine(String.Format(prefix + ",\"Firmware version      : {0} {1}\"", header.ApplicationVersion, header.ApplicationRevision));
         sb.AppendLine(String.Format(prefix + ",\"Package version       : {0}\"", header.PackageVersion));
         sb.AppendLine(String.Format(prefix + ",\"Power module id       : {0}\"", header.Special.PowerModuleId));
         sb.AppendLine(String.Format(prefix + ",\"Power module SN       : {0}\"", header.Extended.PowerModuleDIDA.Substring(0, 18)));
         sb.AppendLine(String.Format(prefix + ",\"Power Module firmware : {0} {1}\"", header.PowerModuleVersion, header.PowerModuleRevision));
         sb.AppendLine(String.Format(prefix + ",\"TK Unit id            : {0}\"", header.Special.UnitId));
         sb.AppendLine(String.Format(prefix + ",\"TK Serial number      : {0}\"", header.Special.SerialNumber));
         sb.AppendLine(String.Format(prefix + ",\"Trip begin            : {0}\"", header.TransferTripStart));

         // Correction factors appear only in the temperature header ("Th"), and only when at least
         // one sensor bit is set. For example, UsdaSensors = 5 (bits 1 and 4) writes "USDA1 = x
         // USDA3 = y" and skips USDA2 and CARGO.
         if ((prefix == "Th") && (header.Special.UsdaSensors != 0))
         {
            // Append rather than AppendLine keeps the label and all selected factors on a single
            // quoted record.
            sb.Append(String.Format(prefix + ",\"Corr. fact. in C      : ", Environment.NewLine));

            // Bit 1 maps to CorrectionFactor[0], bit 2 to [1], bit 4 to [2] and bit 8 (CARGO) to
            // [3]. The array must hold four entries whenever the higher bits can be set.
            if ((header.Special.UsdaSensors & 1) != 0)
               sb.Append(String.Format("USDA1 = {0} ", header.CorrectionFactor[0].ToString("F1", ci)));

            if ((header.Special.UsdaSensors & 2) != 0)
               sb.Append(String.Format("USDA2 = {0} ", header.CorrectionFactor[1].ToString("F1", ci)));

            if ((header.Special.UsdaSensors & 4) != 0)
               sb.Append(String.Format("USDA3 = {0} ", header.CorrectionFactor[2].ToString("F1", ci)));

            if ((header.Special.UsdaSensors & 8) != 0)
               sb.Append(String.Format("CARGO = {0} ", header.CorrectionFactor[3].ToString("F1", ci)));

            // The closing quote and line break finish the record opened above, including its
            // trailing space after the last factor.
            sb.AppendLine(String.Format("\"", Environment.NewLine));
         }

         // Check if load and discharge port exists in header
         if (header.Comment.Length >= 11 * 6 + 7)
         {
            // {0,-11} left-aligns the first value in 11 columns, so the second label lines up in
            // every record. A 3-character port is padded with 8 spaces.
            sb.AppendLine(String.Format(prefix + ",\"Load port           : {0,-11}    Dis. port : {1}\"", header.Comment.Substring(0, 3), header.Comment.Substring(3, 3)));
            sb.AppendLine(String.Format(prefix + ",\"Comment to Cont.    : {0,-11}    Loc. Brt. : {1}\"", header.Comment.Substring(6, 11), header.Comment.Substring(19, 11)));
            sb.AppendLine(String.Format(prefix + ",\"Contents            : {0,-11}    Date      : {1}\"", header.Comment.Substring(30, 11), header.Comment.Substring(41, 11)));
            sb.AppendLine(String.Format(prefix + ",\"Voyage              : {0,-11}    Ship      : {1}\"", header.Comment.Substring(52, 11), header.Comment.Substring(63, 10)));
         }

         return sb.ToString();
      }
      #endregion
      #region Unit configuration and runtime

      /// <summary>
      /// Turns numeric configuration codes into readable words through the Text helpers and writes
      /// one record per setting. Temperatures and humidity go through the invariant-style en-us
      /// culture.
      /// </summary>
      private static string MakeUnitConfiguration(MPxLogFileHeader header, string prefix)
      {
         CultureInfo ci = new CultureInfo("en-us");
         StringBuilder sb = new StringBuilder();

         // The empty quoted field before the title puts the section name in the next column,
         // separating it visually from the preceding records.
         sb.AppendLine(prefix + ",\"\",\"Unit configuration:\"");
         sb.AppendLine(String.Format(prefix + ",\"Unit type               {0}\"", Text.UnitTypeText(header.Special.UnitType)));
         sb.AppendLine(String.Format(prefix + ",\"Evaporator fan          {0}\"", Text.EvaporatorFanTypeText(header.Special.EvaporatorFan)));
         sb.AppendLine(String.Format(prefix + ",\"Condenser fan           {0}\"", Text.CondenserFanTypeText(header.Special.CondenserFan)));
         sb.AppendLine(String.Format(prefix + ",\"20'/40'                 {0}\"", Text.UnitSizeText(header.Special.ContainerSize)));
         sb.AppendLine(String.Format(prefix + ",\"Inrange                 {0} C\"", header.Special.Inrange.ToString("F1", ci)));
         sb.AppendLine(String.Format(prefix + ",\"Economy mode            {0}\"", Text.EconomyModeText(header.Special.EconomyMode)));
         sb.AppendLine(String.Format(prefix + ",\"Econimy min             {0} C\"", header.Special.EconomyMin.ToString("F1", ci)));
         sb.AppendLine(String.Format(prefix + ",\"Economy max             {0} C\"", header.Special.EconomyMax.ToString("F1", ci)));
         sb.AppendLine(String.Format(prefix + ",\"CA option               {0}\"", Text.CaOptionText(header.Special.CaOption)));
         sb.AppendLine(String.Format(prefix + ",\"Humidity type           {0}\"", Text.HumidityModeText(header.Special.HumidityMode)));
         sb.AppendLine(String.Format(prefix + ",\"Humidity set point      {0} %\"", header.Special.HumiditySetPoint.ToString("F0", ci)));
         sb.AppendLine(String.Format(prefix + ",\"AFAM mode               {0}\"", Text.AfamModeText(header.Special.AfamMode)));
         sb.AppendLine(String.Format(prefix + ",\"Bulb mode               {0}\"", Text.BulbModeText(header.Special.BulbMode)));
         sb.AppendLine(String.Format(prefix + ",\"Suction press. option   {0}\"", Text.SuctionPressureOptionText(header.Special.SuctionPressureOption)));
         sb.AppendLine(String.Format(prefix + ",\"Discharge press. option {0}\"", Text.DischargePressureOptionText(header.Special.DischargePressureOption)));
         sb.AppendLine(String.Format(prefix + ",\"AVL option              {0}\"", Text.AvlOptionText(header.Special.AvlOption)));
         // If the USDA option is enabled, the record shows which sensors are fitted, from the
         // UsdaSensors bitmask. Otherwise it shows the option's own text.
         sb.AppendLine(String.Format(prefix + ",\"USDA option             {0}\"", ((header.Special.UsdaOption != 0) ? Text.UsdaSensorText(header.Special.UsdaSensors) : Text.UsdaOptionText(header.Special.UsdaOption))));
         // The unit is singular only for exactly 1. For example, 0 writes "0 days" and 1 writes "1
         // day".
         sb.AppendLine(String.Format(prefix + ",\"PTI max age             {0} {1}\"", header.Special.PtiMaxAge.ToString("F0", ci), ((header.Special.PtiMaxAge != 1) ? "days" : "day")));
         sb.AppendLine(String.Format(prefix + ",\"Expansion module 1      {0}\"", Text.CompatibilityText(header.Extended.ExpansionModule1Compatibility)));
         // The showDida switch chooses between the full DIDA string and the module serial number.
         // Each module gets exactly one identity record either way.
         if (ini.showDida)
            sb.AppendLine(String.Format(prefix + ",\"Expansion module 1 DIDA {0}\"", header.Extended.ExpansionModule1DIDA));
         else
            sb.AppendLine(String.Format(prefix + ",\"Expansion module 1 id   {0}\"", header.Extended.ExpansionModule1SerialNumber));
         sb.AppendLine(String.Format(prefix + ",\"Expansion module 2      {0}\"", Text.CompatibilityText(header.Extended.ExpansionModule2Compatibility)));
         if (ini.showDida)
            sb.AppendLine(String.Format(prefix + ",\"Expansion module 2 DIDA {0}\"", header.Extended.ExpansionModule2DIDA));
         else
            sb.AppendLine(String.Format(prefix + ",\"Expansion module 2 id   {0}\"", header.Extended.ExpansionModule2SerialNumber));

         return sb.ToString();
      }

      /// <summary>
      /// Writes the six lifetime counters in hours and whole days, then the runtime-state block
      /// when the header marks it valid. Runtime must hold at least six entries.
      /// </summary>
      private static string MakeRuntimeInfo(MPxLogFileHeader header, string prefix)
      {
         StringBuilder sb = new StringBuilder();

         sb.AppendLine(prefix + ",\"\",\"Runtime:\"");
         // Days use integer division, so 50 hours prints "   50 Hours (   2 days)". For 30 hours,
         // 30 / 24 = 1, so the day suffix is a space instead of "s", which keeps the column width
         // fixed. {0,5} and {2,4} right-align the numbers.
         sb.AppendLine(String.Format(prefix + ",\"Total time            {0,5} Hour{1} ({2,4} day{3})\"", header.Special.Runtime[0], (header.Special.Runtime[0] != 1) ? 's' : ' ', header.Special.Runtime[0] / 24, (header.Special.Runtime[0] / 24 != 1) ? 's' : ' '));
         sb.AppendLine(String.Format(prefix + ",\"Compressor            {0,5} Hour{1} ({2,4} day{3})\"", header.Special.Runtime[1], (header.Special.Runtime[1] != 1) ? 's' : ' ', header.Special.Runtime[1] / 24, (header.Special.Runtime[1] / 24 != 1) ? 's' : ' '));
         sb.AppendLine(String.Format(prefix + ",\"Condenser             {0,5} Hour{1} ({2,4} day{3})\"", header.Special.Runtime[2], (header.Special.Runtime[2] != 1) ? 's' : ' ', header.Special.Runtime[2] / 24, (header.Special.Runtime[2] / 24 != 1) ? 's' : ' '));
         sb.AppendLine(String.Format(prefix + ",\"Evaporator high       {0,5} Hour{1} ({2,4} day{3})\"", header.Special.Runtime[3], (header.Special.Runtime[3] != 1) ? 's' : ' ', header.Special.Runtime[3] / 24, (header.Special.Runtime[3] / 24 != 1) ? 's' : ' '));
         sb.AppendLine(String.Format(prefix + ",\"Evaporator low        {0,5} Hour{1} ({2,4} day{3})\"", header.Special.Runtime[4], (header.Special.Runtime[4] != 1) ? 's' : ' ', header.Special.Runtime[4] / 24, (header.Special.Runtime[4] / 24 != 1) ? 's' : ' '));
         sb.AppendLine(String.Format(prefix + ",\"Heater                {0,5} Hour{1} ({2,4} day{3})\"", header.Special.Runtime[5], (header.Special.Runtime[5] != 1) ? 's' : ' ', header.Special.Runtime[5] / 24, (header.Special.Runtime[5] / 24 != 1) ? 's' : ' '));

         // RuntimeState is read only when RuntimeStateValid is set, so an unset flag leaves out
         // the whole section, start date included.
         if (header.Extended.RuntimeStateValid)
         {
            sb.AppendLine(prefix + ",\"\",\"Runtime State:\"");
            // The date uses the shared log format with invariant info, so month and day names do
            // not depend on the machine's culture.
            sb.AppendLine(String.Format(prefix + ",\"Start date              {0}\"", header.Extended.RuntimeStateCreated.ToString(Settings.logDateTimeFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo)));
            // RuntimeState indexes follow their own order (condenser first, compressor at 4), not
            // the Runtime counter order above. Labels are tied to indexes, so they must move
            // together.
            sb.AppendLine(String.Format(prefix + ",\"Condenser               {0}\"", header.Extended.RuntimeState[0]));
            sb.AppendLine(String.Format(prefix + ",\"Evaporator high         {0}\"", header.Extended.RuntimeState[1]));
            sb.AppendLine(String.Format(prefix + ",\"Evaporator low          {0}\"", header.Extended.RuntimeState[2]));
            sb.AppendLine(String.Format(prefix + ",\"Heater                  {0}\"", header.Extended.RuntimeState[3]));
            sb.AppendLine(String.Format(prefix + ",\"Compressor              {0}\"", header.Extended.RuntimeState[4]));
            sb.AppendLine(String.Format(prefix + ",\"Digital valve           {0}\"", header.Extended.RuntimeState[5]));
            sb.AppendLine(String.Format(prefix + ",\"Economizer valve        {0}\"", header.Extended.RuntimeState[6]));
         }


         return sb.ToString();
      }

      #endregion

      #region Header

      /// <summary>
      /// The event header differs from other headers only by its "Eh" tag, so it never includes
      /// correction factors.
      /// </summary>
      public static string GetEventHeader(MPxLogFileHeader header)
      {
         return MakeHeader(header, "Eh");
      }

      #endregion
      #region Additional information

      /// <summary>
      /// A nonzero extraInfo appends a legend of every MPxEventSource member. Zero returns an empty
      /// string.
      /// </summary>
      public static string GetEventInformationExtra(MPxLogFileHeader header, int extraInfo)
      {
         StringBuilder sb = new StringBuilder();

         if (extraInfo != 0)
         {
            sb.AppendLine("Ei,\"\",\"Extra:\"");

            string[] names = Enum.GetNames(typeof(MPxEventSource));
            // Finds the longest enum name so every name is padded to the same width and the dashes
            // line up. For names of 3 and 7 characters, both are padded to 7.
            int longName = 0;
            foreach (string item in names)
               if (item.Length > longName)
                  longName = item.Length;

            foreach (string item in names)
               sb.AppendLine("Ei,\" " + item.PadRight(longName) + " - " + MPxEvent.GetEventSourceText((MPxEventSource)Enum.Parse(typeof(MPxEventSource), item)) + "\"");
         }

         return sb.ToString();
      }

      #endregion
      #region Event data

      /// <summary>
      /// Joins a title, configuration, runtime and the optional legend. Each block already ends
      /// with a line break, so AppendLine leaves a blank line between blocks. An empty legend still
      /// adds one blank line.
      /// </summary>
      public static string GetEventInformation(MPxLogFileHeader header, int extraInfo)
      {
         StringBuilder sb = new StringBuilder();

         if (header.Extended.HardwareType == HardwareIdType.Synergy)
            sb.AppendLine("Ei,\"Emerson Synergy Controller Event Log:\"");
         else
            sb.AppendLine("Ei,\"MP-4000 Event Log:\"");

         sb.AppendLine(MakeUnitConfiguration(header, "Ei"));
         sb.AppendLine(MakeRuntimeInfo(header, "Ei"));
         sb.AppendLine(GetEventInformationExtra(header, extraInfo));

         return sb.ToString();
      }

      #endregion


      #region Header

      /// <summary>
      /// The "Th" tag is the only one that enables the USDA correction-factor record in MakeHeader.
      /// </summary>
      public static string GetTemperatureHeader(MPxLogFileHeader header)
      {
         return MakeHeader(header, "Th");
      }

      #endregion

      #region States, flags and misc information

      /// <summary>
      /// Emits a fixed legend for the single-letter FLAGS and STATE codes; nothing in it depends on
      /// the header. Letters are case-sensitive, so "h" (humidity) and "H" (high pressure) are
      /// different codes.
      /// </summary>
      public static string GetTemperatureInformationFlagsNStates(MPxLogFileHeader header)
      {
         StringBuilder sb = new StringBuilder();

         sb.AppendLine("Ti, \"\",\"Status Flags (FLAGS):\"");
         sb.AppendLine("Ti, \" T - Tripstart activated\"");
         sb.AppendLine("Ti, \" P - Primary power off\"");
         sb.AppendLine("Ti, \" D - Defrost in last interval\"");
         sb.AppendLine("Ti, \" O - Temperature not in range\"");
         sb.AppendLine("Ti, \" h - Humidity control active\"");
         sb.AppendLine("Ti, \" E - Evaporator high temperature\"");
         sb.AppendLine("Ti, \" H - High refrigeration pressure\"");
         sb.AppendLine("Ti, \" e - Mode Economy activated\"");
         sb.AppendLine("Ti, \" m - Mode Optimized activated\"");
         sb.AppendLine("Ti, \" n - Mode Dry Cargo activated\"");
         sb.AppendLine("Ti, \" s - Reefer unit stopped (after PTI, etc.)\"");
         sb.AppendLine("Ti, \" w - Water cooled\"");
         sb.AppendLine("Ti, \" A - Alarm in last interval\"");
         sb.AppendLine("Ti, \" F - PTI activity\"");
         sb.AppendLine("Ti, \" b - Bulb mode\"");
         sb.AppendLine("Ti, \" W - Warning in last interval\"");
         sb.AppendLine("Ti, \" C - O2/CO2 active\"");
         sb.AppendLine("Ti, \" c - Compressor high temperature\"");
         sb.AppendLine("Ti, \" S - Shutdown in last interval\"");
         sb.AppendLine("Ti, \" M - MTS - Control active in last interval\"");
         sb.AppendLine("Ti, \" U - CT - Control active in last interval\"");
         sb.AppendLine("Ti, \" L - Capacity limitation active\"");
         sb.AppendLine("Ti, \" j - Pull down activity 1\"");
         sb.AppendLine("Ti, \" J - Pull down activity 2\"");
         // STATE reuses some letters from FLAGS with other meanings, such as "E", "H" and "C", so
         // each letter is read against its own column.
         sb.AppendLine("Ti, \"\",\"Running Status (STATE):\"");
         sb.AppendLine("Ti, \" A - Ecomomizer value\"");
         sb.AppendLine("Ti, \" B - Digital valve\"");
         sb.AppendLine("Ti, \" H - Heater\"");
         sb.AppendLine("Ti, \" E - Evaporator high\"");
         sb.AppendLine("Ti, \" e - Evaporator low\"");
         sb.AppendLine("Ti, \" C - Compressor\"");
         sb.AppendLine("Ti, \" c - Condenser\"");

         return sb.ToString();
      }

      #endregion
      #region Event data

      /// <summary>
      /// Same composition as the event block, but it ends with the flags legend instead of the
      /// event-source legend.
      /// </summary>
      public static string GetTemperatureInformation(MPxLogFileHeader header)
      {
         StringBuilder sb = new StringBuilder();

         if (header.Extended.HardwareType == HardwareIdType.Synergy)
            sb.AppendLine("Ti,\"Emerson Synergy Controller Temperature Log:\"");
         else
            sb.AppendLine("Ti,\"MP-4000 Temperature Log:\"");

         sb.AppendLine(MakeUnitConfiguration(header, "Ti"));
         sb.AppendLine(MakeRuntimeInfo(header, "Ti"));
         sb.AppendLine(GetTemperatureInformationFlagsNStates(header));

         return sb.ToString();
      }

      #endregion

      #region Header

      /// <summary>
      /// The PTI header uses the "Ph" tag and has no extra records.
      /// </summary>
      public static string GetPtiHeader(MPxLogFileHeader header)
      {
         return MakeHeader(header, "Ph");
      }

      #endregion
      #region Additional information

      /// <summary>
      /// The PTI block has only the title, configuration and runtime sections, with no legend.
      /// </summary>
      public static string GetPtiInformation(MPxLogFileHeader header)
      {
         StringBuilder sb = new StringBuilder();

         if (header.Extended.HardwareType == HardwareIdType.Synergy)
            sb.AppendLine("Pi,\"Emerson Synergy Controller PTI Log:\"");
         else
            sb.AppendLine("Pi,\"MP-4000 PTI Log:\"");

         sb.AppendLine(MakeUnitConfiguration(header, "Pi"));
         sb.AppendLine(MakeRuntimeInfo(header, "Pi"));

         return sb.ToString();
      }

      #endregion
      #region Header

      /// <summary>
      /// The comment header uses the "Ch" tag.
      /// </summary>
      public static string GetCommentHeader(MPxLogFileHeader header)
      {
         return MakeHeader(header, "Ch");
      }

      #endregion
      #region Event data

      /// <summary>
      /// Writes identity and integrity records: optional full DIDAs, a fingerprint line for SHA1
      /// fingerprints only, and the first log index when it is nonzero.
      /// </summary>
      public static string GetCommentInformation(MPxLogFileHeader header)
      {
         StringBuilder sb = new StringBuilder();

         if (header.Extended.HardwareType == HardwareIdType.Synergy)
            sb.AppendLine("Ci,\"Emerson Synergy Controller Comment Log\",\"\"");
         else
            sb.AppendLine("Ci,\"MP-4000 Comment Log\",\"\"");

         if (ini.showDida)
         {
            sb.AppendLine(String.Format("Ci,\"Controller DIDA     : {0}\"", header.Extended.DIDA));
         }

         if (ini.showDida)
         {
            sb.AppendLine(String.Format("Ci,\"Power Module DIDA   : {0}\"", header.Extended.PowerModuleDIDA));
         }

         // Any other fingerprint type writes no fingerprint record at all.
         if (header.Special.Fingerprint.type == FingerprintType.SHA1)
         {
            string fingerPrint = String.Empty;
            int pos = 0;

            // A non-OK status always writes "No match". An OK status writes either the hex digest
            // or "Match", depending on showFingerPrint.
            if (header.Special.Fingerprint.status == FingerprintStatus.OK)
            {
               if (ini.showFingerPrint)
               {
                  // Print the fingerprint in hex, with a space after every four bytes
                  foreach (byte item in header.Special.Fingerprint.data)
                  {
                     // "{0,2:X2}" writes two uppercase hex digits per byte. A 20-byte SHA1 digest
                     // becomes five groups of 8 digits, each followed by a space, including a
                     // trailing one.
                     fingerPrint = fingerPrint + String.Format("{0,2:X2}", item);
                     if (++pos >= 4)
                     {
                        pos = 0;
                        fingerPrint = fingerPrint + " ";
                     }
                  }
               }
               else
               {
                  fingerPrint = "Match";
               }
            }
            else
            {
               fingerPrint = "No match";
            }
            sb.AppendLine(String.Format("Ci,\"Fingerprint (SHA1)  : {0}\"", fingerPrint));
         }

         // Zero is treated as "no index" and produces no record.
         if (header.Special.FirstLogIndex != 0)
         {
            sb.AppendLine(String.Format("Ci,\"First index in file : {0}\"", header.Special.FirstLogIndex));
         }

         return sb.ToString();
      }

      /// <summary>
      /// Reuses the configuration and runtime sections under the "Cd" tag, so comment logs keep
      /// their identity records ("Ci") apart from unit data.
      /// </summary>
      public static string GetCommentData(MPxLogFileHeader header)
      {
         StringBuilder sb = new StringBuilder();

         sb.AppendLine(MakeUnitConfiguration(header, "Cd"));
         sb.AppendLine(MakeRuntimeInfo(header, "Cd"));

         return sb.ToString();
      }

      #endregion
   }
}
