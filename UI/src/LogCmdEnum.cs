/// <summary>
/// Ten lowercase command values; an enum's ToString returns these exact lowercase names.
/// </summary>
public enum LogCmdEnum { res, prem, pwr, chest, apply, buy, buyapply, report, torepair, repair }
