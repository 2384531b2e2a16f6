/*
 * Decodes an option change event holding three big-endian 32-bit integers: a bay and the old and
 * new option codes. It renders one line naming the bay and whether an option was removed, mounted
 * or swapped.
 */
using System;


namespace MPx2LogView
{
  internal sealed class MPxOptionChangeEvent : MPxEvent
  {
    private readonly int m_optionBay = 0;
    private readonly int m_oldOption = 0;
    private readonly int m_newOption = 0;

    /// <summary>
    /// A buffer that ends early leaves the unread fields at 0, which the text then treats as EMPTY.
    /// </summary>
    public MPxOptionChangeEvent(Byte[] data, Int32 numBytes) : base(data, "Option Change")
    {
      try
      {
        // Each int is built high byte first; a set top bit in the first byte yields a negative
        // number.
        m_optionBay = data[8] << 24 | data[9] << 16 | data[10] << 8 | data[11];
        m_oldOption = data[12] << 24 | data[13] << 16 | data[14] << 8 | data[15];
        m_newOption = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
      }
      catch (Exception ) { }
    }

    public string GetLogText()
    {
      #region  Log String
      string logStr = "";
      string oldOptionStr = "";
      string newOptionStr = "";

      // Codes 0 to 14 map to names, and any other code, negative ones included, prints as its
      // number; the new option below uses the same table.
      if (m_oldOption == 0) oldOptionStr = "EMPTY";
      else if (m_oldOption == 1) oldOptionStr = "AFAM+";
      else if (m_oldOption == 2) oldOptionStr = "4-POLE";
      else if (m_oldOption == 3) oldOptionStr = "GPIO";
      else if (m_oldOption == 4) oldOptionStr = "RMM+";
      else if (m_oldOption == 5) oldOptionStr = "YBOX";
      else if (m_oldOption == 6) oldOptionStr = "TEST-BOX";
      else if (m_oldOption == 7) oldOptionStr = "3-RELAY-OUT";
      else if (m_oldOption == 8) oldOptionStr = "GasAnalyzer";
      else if (m_oldOption == 9) oldOptionStr = "HumiditySensor";
      else if (m_oldOption == 10) oldOptionStr = "eTxValve";
      else if (m_oldOption == 11) oldOptionStr = "VarFanEvapLeft";
      else if (m_oldOption == 12) oldOptionStr = "VarFanEvapRight";
      else if (m_oldOption == 13) oldOptionStr = "VarFanCond";
      else if (m_oldOption == 14) oldOptionStr = "VarComp";
      else oldOptionStr = m_oldOption.ToString();

      if (m_newOption == 0) newOptionStr = "EMPTY";
      else if (m_newOption == 1) newOptionStr = "AFAM+";
      else if (m_newOption == 2) newOptionStr = "4-POLE";
      else if (m_newOption == 3) newOptionStr = "GPIO";
      else if (m_newOption == 4) newOptionStr = "RMM+";
      else if (m_newOption == 5) newOptionStr = "YBOX";
      else if (m_newOption == 6) newOptionStr = "TEST-BOX";
      else if (m_newOption == 7) newOptionStr = "3-RELAY-OUT";
      else if (m_newOption == 8) newOptionStr = "GasAnalyzer";
      else if (m_newOption == 9) newOptionStr = "HumiditySensor";
      else if (m_newOption == 10) newOptionStr = "eTxValve";
      else if (m_newOption == 11) newOptionStr = "VarFanEvapLeft";
      else if (m_newOption == 12) newOptionStr = "VarFanEvapRight";
      else if (m_newOption == 13) newOptionStr = "VarFanCond";
      else if (m_newOption == 14) newOptionStr = "VarComp";
      else newOptionStr = m_newOption.ToString();
      // Bays 0 to 2 have names; any other bay prints as "Option Bay: n".
      if (m_optionBay == 0) logStr = string.Format("Left Side Option Bay");
      else if (m_optionBay == 1) logStr = string.Format("Right Side Option Bay");
      else if (m_optionBay == 2) logStr = string.Format("External RS-485");
      else logStr = string.Format("Option Bay: {0}", m_optionBay);
      // A new code of zero or less means removal; otherwise an old code of zero or less means
      // mounting; otherwise both parts are shown. For example, bay 1, old 0, new 4 gives "Right
      // Side Option Bay RMM+ Mounted", and old 0, new 0 gives "EMPTY Removed".
      if (m_newOption <= 0) logStr += string.Format(" {0} Removed", oldOptionStr);
      else if (m_oldOption <= 0) logStr += string.Format(" {0} Mounted", newOptionStr);
      else logStr += string.Format(" {0} Removed - {1} Mounted", oldOptionStr, newOptionStr);
      #endregion

      return logStr;
    }

    protected override UInt16 GetEventSubNumber()
    {
      return 0;
    }

    /// <summary>
    /// The whole change is reported as a single data line.
    /// </summary>
    protected override string[] GetEventDataLines()
    {
      return new[] {GetLogText()};
    }
  }
}
