using System;

/// <summary>
/// Summary description for NewSampleWarningEventArgs.
/// </summary>
public delegate void RaiseWarningDelegate(String Message);
