// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
// ReSharper disable UnusedMember.Global

class ProcessedByFody
{
    /// <summary>
    /// Versions of Fody and its Costura add-in applied to this assembly.
    /// </summary>
    internal const string FodyVersion = "4.0.2.0";
    internal const string Costura = "3.3.3.0";
}
