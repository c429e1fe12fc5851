// Stands in for: the outside namespace Regiomontanus.CalendarCalc. Only a `using` names it
// (src/GlobalFunctions.cs); no member of it is called. A namespace exists in a
// compiled assembly only through a type, so it holds one empty internal marker class.
namespace Regiomontanus.CalendarCalc
{
    internal static class NamespaceMarker
    {
    }
}
